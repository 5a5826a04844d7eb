// Stand-in for UnityEngine.UI.GridLayoutGroup (Unity engine): cells in rows (or columns), aligned by childAlignment (centred by default here).
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class GridLayoutGroup : LayoutGroup
	{
		public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
		public enum Axis { Horizontal, Vertical }
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

		public Corner startCorner { get; set; }
		public Axis startAxis { get; set; }
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
		public Constraint constraint { get; set; }
		public int constraintCount { get; set; } = 2;

		public GridLayoutGroup() { childAlignment = TextAnchor.MiddleCenter; }

		internal override void __Apply()
		{
			List<RectTransform> kids = __Children();
			int n = kids.Count, cols, rows;
			if (n == 0) return;
			var r = rectTransform.rect;
			if (constraint == Constraint.FixedColumnCount) cols = Mathf.Max(1, constraintCount);
			else if (constraint == Constraint.FixedRowCount) cols = Mathf.CeilToInt(n / (float)Mathf.Max(1, constraintCount));
			else cols = Mathf.Max(1, Mathf.FloorToInt((r.width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
			cols = Mathf.Min(cols, n);
			rows = Mathf.CeilToInt(n / (float)cols);
			if (constraint == Constraint.FixedRowCount) rows = Mathf.Min(Mathf.Max(1, constraintCount), n);
			var need = new Vector2(cols * cellSize.x + (cols - 1) * spacing.x, rows * cellSize.y + (rows - 1) * spacing.y);
			__FitTo(need);
			r = rectTransform.rect;
			float x0 = padding.left + (r.width - padding.horizontal - need.x) * __AlignX;
			float y0 = padding.top + (r.height - padding.vertical - need.y) * __AlignY;
			for (int i = 0; i < n; i++)
			{
				int cx = startAxis == Axis.Horizontal ? i % cols : i / rows, cy = startAxis == Axis.Horizontal ? i / cols : i % rows;
				if (startCorner == Corner.UpperRight || startCorner == Corner.LowerRight) cx = cols - 1 - cx;
				if (startCorner == Corner.LowerLeft || startCorner == Corner.LowerRight) cy = rows - 1 - cy;
				__Place(kids[i], x0 + cx * (cellSize.x + spacing.x), y0 + cy * (cellSize.y + spacing.y), cellSize);
			}
		}
	}
}
