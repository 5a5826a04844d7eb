// Stand-in for UnityEngine.AnimationCurve (Unity engine): a cubic Hermite curve through its keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationCurve
	{
		List<Keyframe> __keys = new List<Keyframe>();

		public Keyframe[] keys
		{
			get { return __keys.ToArray(); }
			set { __keys = new List<Keyframe>(value); __keys.Sort((a, b) => a.time.CompareTo(b.time)); }
		}

		public float Evaluate(float time)
		{
			int n = __keys.Count;
			if (n == 0) return 0f;
			if (time <= __keys[0].time) return __keys[0].value;
			if (time >= __keys[n - 1].time) return __keys[n - 1].value;
			int i = 0;
			while (__keys[i + 1].time < time) i++;
			Keyframe k0 = __keys[i], k1 = __keys[i + 1];
			float dt = k1.time - k0.time, s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
		}

		public void SmoothTangents(int index, float weight)
		{
			int n = __keys.Count;
			if (index < 0 || index >= n || n < 2) return;
			var k = __keys[index];
			float slopeIn = index > 0 ? __Slope(index - 1, index) : __Slope(index, index + 1);
			float slopeOut = index < n - 1 ? __Slope(index, index + 1) : slopeIn;
			float t = (slopeIn + slopeOut) * 0.5f * (1f - Mathf.Clamp01(Mathf.Abs(weight)));
			k.inTangent = k.outTangent = t;
			__keys[index] = k;
		}
		float __Slope(int a, int b) { var dt = __keys[b].time - __keys[a].time; return dt == 0f ? 0f : (__keys[b].value - __keys[a].value) / dt; }
	}
}
