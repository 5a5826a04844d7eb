// Stand-in for UnityEngine.UI.HorizontalOrVerticalLayoutGroup (Unity engine): children in a row or column at their own sizes.
namespace UnityEngine.UI
{
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		internal bool __vertical;

		public float spacing { get; set; }

		internal override void __Apply()
		{
			var kids = __Children();
			float total = 0f, cross = 0f;
			foreach (var c in kids)
			{
				var s = c.sizeDelta;
				total += __vertical ? s.y : s.x;
				cross = Mathf.Max(cross, __vertical ? s.x : s.y);
			}
			total += Mathf.Max(0, kids.Count - 1) * spacing;
			__FitTo(__vertical ? new Vector2(cross, total) : new Vector2(total, cross));
			var r = rectTransform.rect;
			float pos = __vertical ? padding.top + (r.height - padding.vertical - total) * __AlignY : padding.left + (r.width - padding.horizontal - total) * __AlignX;
			foreach (var c in kids)
			{
				var s = c.sizeDelta;
				if (__vertical) { __Place(c, padding.left + (r.width - padding.horizontal - s.x) * __AlignX, pos, s); pos += s.y + spacing; }
				else { __Place(c, pos, padding.top + (r.height - padding.vertical - s.y) * __AlignY, s); pos += s.x + spacing; }
			}
		}
	}
}
