// Stand-in for Holoville.HOTween.Sequence (HOTween tween engine).
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public class Sequence : ABSTweenComponent
	{
		readonly List<KeyValuePair<float, ABSTweenComponent>> __items = new List<KeyValuePair<float, ABSTweenComponent>>();
		float __duration;
		float __last;

		public Sequence() : this(new SequenceParms())
		{
		}

		public Sequence(SequenceParms p_parms)
		{
			p_parms.InitComponent(this);
			__paused = true;
		}

		public override float duration { get { return __duration; } }

		public float Insert(float p_time, IHOTweenComponent p_twMember)
		{
			var member = (ABSTweenComponent)p_twMember;
			HOTween.Remove(member);
			member.__owner = this;
			int i = __items.Count;
			while (i > 0 && __items[i - 1].Key > p_time)
				i--;
			__items.Insert(i, new KeyValuePair<float, ABSTweenComponent>(p_time, member));
			if (p_time + member.TotalTime > __duration)
				__duration = p_time + member.TotalTime;
			return __duration;
		}

		public float Append(IHOTweenComponent p_twMember)
		{
			return Insert(__duration, p_twMember);
		}

		public override void Kill()
		{
			base.Kill();
			foreach (var item in __items)
				item.Value.Kill();
		}

		protected override void Startup()
		{
		}

		protected override void ApplyAt(float time)
		{
			bool back = time < __last;
			__last = time;
			for (int n = 0; n < __items.Count; n++)
			{
				var item = __items[back ? __items.Count - 1 - n : n];
				float local = time - item.Key;
				if (local >= 0f || item.Value.__started)
					item.Value.GoTo(local < 0f ? 0f : local);
			}
		}
	}
}
