// Stand-in for UnityEngine.UI.ScrollRect (Unity engine): drags move the content, with inertia, elastic or clamped bounds.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		bool __dragging;
		Vector2 __prev;

		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public float elasticity { get; set; } = 0.1f;
		public bool inertia { get; set; } = true;
		public float decelerationRate { get; set; } = 0.135f;
		public Vector2 velocity { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		RectTransform __View { get { return viewport ? viewport : (RectTransform)transform; } }

		Rect __Content()
		{
			var c = new Vector3[4];
			content.GetWorldCorners(c);
			Vector2 a = __View.InverseTransformPoint(c[0]), b = a;
			for (int i = 1; i < 4; i++) { Vector2 p = __View.InverseTransformPoint(c[i]); a = Vector2.Min(a, p); b = Vector2.Max(b, p); }
			return new Rect(a, b - a);
		}

		Vector2 __Offset(Vector2 delta)
		{
			Rect v = __View.rect, c = __Content();
			var o = Vector2.zero;
			for (int axis = 0; axis < 2; axis++)
			{
				if (axis == 0 ? !horizontal : !vertical) continue;
				float cmin = (axis == 0 ? c.xMin : c.yMin) + (axis == 0 ? delta.x : delta.y), cmax = (axis == 0 ? c.xMax : c.yMax) + (axis == 0 ? delta.x : delta.y);
				float vmin = axis == 0 ? v.xMin : v.yMin, vmax = axis == 0 ? v.xMax : v.yMax, piv = axis == 0 ? content.pivot.x : content.pivot.y;
				float gap = (vmax - vmin) - (cmax - cmin);
				if (gap > 0f) { cmin -= gap * piv; cmax += gap * (1f - piv); }
				float d = cmin > vmin ? vmin - cmin : cmax < vmax ? vmax - cmax : 0f;
				if (axis == 0) o.x = d; else o.y = d;
			}
			return o;
		}

		void __Move(Vector2 delta)
		{
			if (!horizontal) delta.x = 0f;
			if (!vertical) delta.y = 0f;
			if (delta == Vector2.zero) return;
			var c = __Content();
			var from = __View.TransformPoint(c.position);
			var to = __View.TransformPoint(c.position + delta);
			content.position += to - from;
			__prev = __Content().position;
			onValueChanged.Invoke(normalizedPosition);
		}

		Vector2 __Local(Vector2 screen)
		{
			var cv = GetComponentInParent<Canvas>();
			while (!(cv is null) && !cv.isRootCanvas) cv = cv.transform.parent.GetComponentInParent<Canvas>();
			var cam = !(cv is null) && cv.renderMode == RenderMode.ScreenSpaceCamera ? cv.worldCamera : null;
			var w = cam ? cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f)) : new Vector3(screen.x, screen.y, 0f);
			return __View.InverseTransformPoint(w);
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !content) return;
			__dragging = true;
			velocity = Vector2.zero;
		}
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!__dragging || !content) return;
			var delta = __Local(eventData.position) - __Local(eventData.position - eventData.delta);
			if (movementType != MovementType.Unrestricted)
			{
				var o = __Offset(delta);
				if (movementType == MovementType.Clamped) delta += o;
				else delta += o - new Vector2(__Rubber(o.x, __View.rect.width), __Rubber(o.y, __View.rect.height));
			}
			__Move(delta);
			float dt = Time.unscaledDeltaTime > 0f ? Time.unscaledDeltaTime : 1f / 60f;
			if (inertia) velocity = Vector2.Lerp(velocity, delta / dt, 0.5f);
		}
		public virtual void OnEndDrag(PointerEventData eventData) { __dragging = false; }
		static float __Rubber(float overStretching, float viewSize) { return (1f - 1f / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * Mathf.Sign(overStretching) * (overStretching == 0f ? 0f : 1f); }

		protected virtual void LateUpdate()
		{
			if (!content) return;
			float dt = Time.unscaledDeltaTime;
			var c = __Content().position;
			if (c != __prev) { __prev = c; onValueChanged.Invoke(normalizedPosition); }
			if (__dragging || dt <= 0f) return;
			var o = movementType == MovementType.Unrestricted ? Vector2.zero : __Offset(Vector2.zero);
			var v = velocity;
			var move = Vector2.zero;
			for (int axis = 0; axis < 2; axis++)
			{
				float off = axis == 0 ? o.x : o.y, vel = axis == 0 ? v.x : v.y, m;
				if (movementType == MovementType.Elastic && off != 0f)
				{
					m = Mathf.Abs(off) < 0.5f ? off : off * Mathf.Min(1f, dt / Mathf.Max(elasticity, 1E-4f) * 0.6f);
					vel = 0f;
				}
				else if (inertia)
				{
					vel *= Mathf.Pow(decelerationRate, dt);
					if (Mathf.Abs(vel) < 1f) vel = 0f;
					m = vel * dt;
				}
				else { vel = 0f; m = 0f; }
				if (axis == 0) { move.x = m; v.x = vel; } else { move.y = m; v.y = vel; }
			}
			velocity = v;
			if (movementType == MovementType.Clamped) move += __Offset(move);
			__Move(move);
		}

		public void StopMovement() { velocity = Vector2.zero; }

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
		}
		public float horizontalNormalizedPosition { get { return __Normalized(0); } set { __SetNormalized(0, value); } }
		public float verticalNormalizedPosition { get { return __Normalized(1); } set { __SetNormalized(1, value); } }

		float __Normalized(int axis)
		{
			if (!content) return 0f;
			Rect v = __View.rect, c = __Content();
			float hidden = axis == 0 ? c.width - v.width : c.height - v.height, d = axis == 0 ? v.xMin - c.xMin : v.yMin - c.yMin;
			return hidden <= 0f ? (d > 0f ? 1f : 0f) : d / hidden;
		}
		void __SetNormalized(int axis, float value)
		{
			if (!content) return;
			Rect v = __View.rect, c = __Content();
			float hidden = axis == 0 ? c.width - v.width : c.height - v.height, min = (axis == 0 ? v.xMin : v.yMin) - value * hidden;
			float d = min - (axis == 0 ? c.xMin : c.yMin);
			bool h = horizontal, vv = vertical;
			horizontal = vertical = true;
			__Move(axis == 0 ? new Vector2(d, 0f) : new Vector2(0f, d));
			horizontal = h; vertical = vv;
		}
	}
}
