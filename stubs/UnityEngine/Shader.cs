// Stand-in for UnityEngine.Shader (Unity engine).
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		Shader() { }

		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}
