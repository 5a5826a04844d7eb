// Stand-in for UnityEngine.LineRenderer (Unity engine): keeps its points, widths and colours.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		List<Vector3> __points = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };

		public bool useWorldSpace { get; set; } = true;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public int positionCount
		{
			get { return __points.Count; }
			set
			{
				while (__points.Count > value) __points.RemoveAt(__points.Count - 1);
				while (__points.Count < value) __points.Add(Vector3.zero);
			}
		}

		public void SetVertexCount(int count) { positionCount = count; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetPosition(int index, Vector3 position) { __points[index] = position; }
		public Vector3 GetPosition(int index) { return __points[index]; }
	}
}
