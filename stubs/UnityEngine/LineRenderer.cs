// Stand-in for UnityEngine.LineRenderer (Unity engine): keeps its points, widths and colours.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		List<Vector3> __points = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };

		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }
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
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetPosition(int index, Vector3 position) { __points[index] = position; }
		public Vector3 GetPosition(int index) { return __points[index]; }
		public void SetPositions(Vector3[] positions) { __points = new List<Vector3>(positions); }
		public int GetPositions(Vector3[] positions)
		{
			int n = Mathf.Min(positions.Length, __points.Count);
			__points.CopyTo(0, positions, 0, n);
			return n;
		}
	}
}
