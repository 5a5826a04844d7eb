// Stand-in for TMPro.TMP_Text (TextMesh Pro).
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		string __text = "";

		public virtual string text
		{
			get { return __text; }
			set { __text = value; }
		}
	}
}
