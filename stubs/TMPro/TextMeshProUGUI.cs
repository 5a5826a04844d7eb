// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro).
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
		protected override void OnEnable()
		{
			base.OnEnable();
		}
	}
}
