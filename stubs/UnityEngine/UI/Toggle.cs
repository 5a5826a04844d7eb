// Stand-in for UnityEngine.UI.Toggle (Unity engine).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		bool __isOn;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn
		{
			get { return __isOn; }
			set { if (__isOn == value) return; __isOn = value; onValueChanged.Invoke(value); }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}
}
