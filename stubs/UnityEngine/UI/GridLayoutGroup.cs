// Stand-in for UnityEngine.UI.GridLayoutGroup (Unity engine): centred cells in rows, laid out on Canvas.ForceUpdateCanvases and at the end of every frame.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class GridLayoutGroup : UIBehaviour
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
		public Constraint constraint { get; set; }
		public int constraintCount { get; set; } = 2;

		/// <summary>
		/// Unlike Unity, the block of cells is always centred and filled row by row from the top
		/// left with no padding, and each cell is anchored at the parent's centre rather than its
		/// top left.
		/// </summary>
		internal void __Apply()
		{
			var kids = new List<RectTransform>();
			foreach (var t in transform.__children)
				if (t is RectTransform rt && t.gameObject.activeSelf && !t.__destroyed) kids.Add(rt);
			int n = kids.Count, cols, rows;
			if (n == 0) return;
			var r = ((RectTransform)transform).rect;
			if (constraint == Constraint.FixedColumnCount) cols = Mathf.Max(1, constraintCount);
			else if (constraint == Constraint.FixedRowCount) cols = Mathf.CeilToInt(n / (float)Mathf.Max(1, constraintCount));
			else cols = Mathf.Max(1, Mathf.FloorToInt((r.width + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
			cols = Mathf.Min(cols, n);
			rows = Mathf.CeilToInt(n / (float)cols);
			float x0 = r.xMin + (r.width - cols * cellSize.x - (cols - 1) * spacing.x) / 2f, y0 = r.yMax - (r.height - rows * cellSize.y - (rows - 1) * spacing.y) / 2f;
			for (int i = 0; i < n; i++)
			{
				var c = kids[i];
				c.anchorMin = c.anchorMax = new Vector2(0.5f, 0.5f);
				c.sizeDelta = cellSize;
				c.localPosition = new Vector3(x0 + i % cols * (cellSize.x + spacing.x) + c.pivot.x * cellSize.x, y0 - i / cols * (cellSize.y + spacing.y) - (1f - c.pivot.y) * cellSize.y, c.localPosition.z);
			}
		}
	}
}
