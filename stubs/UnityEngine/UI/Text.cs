// Stand-in for UnityEngine.UI.Text (Unity engine).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		string __text = "";

		public virtual string text { get { return __text; } set { __text = value ?? ""; } }
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
	}
}
