// Stand-in for UnityEngine.UI.ContentSizeFitter (Unity engine): sizes its rect to the layout group's content.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		public FitMode horizontalFit { get; set; }
		public FitMode verticalFit { get; set; }
	}
}
