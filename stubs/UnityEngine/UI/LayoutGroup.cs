// Stand-in for UnityEngine.UI.LayoutGroup (Unity engine): lays out its active children on Canvas.ForceUpdateCanvases and at the end of every frame.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor childAlignment { get; set; }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		protected float __AlignX { get { return (int)childAlignment % 3 * 0.5f; } }
		protected float __AlignY { get { return (int)childAlignment / 3 * 0.5f; } }

		internal abstract void __Apply();

		protected List<RectTransform> __Children()
		{
			var r = new List<RectTransform>();
			foreach (var t in transform.__children)
			{
				if (!(t is RectTransform rt) || !t.gameObject.activeSelf || t.__destroyed) continue;
				var le = t.GetComponent<LayoutElement>();
				if (!(le is null) && le.enabled && le.ignoreLayout) continue;
				r.Add(rt);
			}
			return r;
		}

		protected void __FitTo(Vector2 content)
		{
			var f = GetComponent<ContentSizeFitter>();
			if (f is null || !f.enabled) return;
			var s = rectTransform.sizeDelta;
			if (f.horizontalFit != ContentSizeFitter.FitMode.Unconstrained) s.x = content.x + padding.horizontal;
			if (f.verticalFit != ContentSizeFitter.FitMode.Unconstrained) s.y = content.y + padding.vertical;
			rectTransform.sizeDelta = s;
		}

		protected void __Place(RectTransform child, float left, float top, Vector2 size)
		{
			var r = rectTransform.rect;
			child.anchorMin = child.anchorMax = new Vector2(0.5f, 0.5f);
			child.sizeDelta = size;
			child.localPosition = new Vector3(r.xMin + left + child.pivot.x * size.x, r.yMax - top - (1f - child.pivot.y) * size.y, child.localPosition.z);
		}
	}
}
