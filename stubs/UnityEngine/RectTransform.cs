// Stand-in for UnityEngine.RectTransform (Unity engine).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 __sizeDelta = new Vector2(100f, 100f), __pivot = new Vector2(0.5f, 0.5f), __min = new Vector2(0.5f, 0.5f), __max = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get { return __sizeDelta; } set { __sizeDelta = value; } }
		public Vector2 pivot { get { return __pivot; } set { __pivot = value; } }
		public Vector2 anchorMin { get { return __min; } set { __min = value; } }
		public Vector2 anchorMax { get { return __max; } set { __max = value; } }

		Vector2 __Size()
		{
			var p = __parent as RectTransform;
			if (p is null || __min == __max) return __sizeDelta;
			return __sizeDelta + Vector2.Scale(p.rect.size, __max - __min);
		}
		Vector2 __AnchorRef()
		{
			var p = __parent as RectTransform;
			if (p is null) return Vector2.zero;
			var r = p.rect;
			return new Vector2(r.x + r.width * Mathf.Lerp(__min.x, __max.x, __pivot.x), r.y + r.height * Mathf.Lerp(__min.y, __max.y, __pivot.y));
		}
		public Vector2 anchoredPosition
		{
			get { var r = __AnchorRef(); return new Vector2(__lp.x - r.x, __lp.y - r.y); }
			set { var r = __AnchorRef(); __lp = new Vector3(value.x + r.x, value.y + r.y, __lp.z); }
		}
		public Rect rect { get { var s = __Size(); return new Rect(-__pivot.x * s.x, -__pivot.y * s.y, s.x, s.y); } }

		/// <summary>
		/// An array shorter than four throws IndexOutOfRangeException here, whereas Unity logs an
		/// error and returns.
		/// </summary>
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			var r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}
	}
}
