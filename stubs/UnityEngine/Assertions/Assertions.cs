// Stand-in for the UnityEngine.Assertions namespace (Unity engine): the game only names it in a using.
namespace UnityEngine.Assertions { }
