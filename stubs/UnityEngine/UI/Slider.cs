// Stand-in for UnityEngine.UI.Slider (Unity engine).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float __value;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }
		public float value
		{
			get { return __value; }
			set
			{
				var v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == __value) return;
				__value = v;
				onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue
		{
			get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value); }
			set { this.value = Mathf.Lerp(minValue, maxValue, value); }
		}
	}
}
