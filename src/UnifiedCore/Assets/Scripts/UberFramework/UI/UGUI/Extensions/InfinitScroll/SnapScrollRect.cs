using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

public class SnapScrollRect : ScrollRect
{
	public float snapDuration = 0.2f;

	private InfiniteScroll __infiniteScroll;

	public InfiniteScroll infiniteScroll
	{
		get
		{
			if (__infiniteScroll == null)
				__infiniteScroll = GetComponentInChildren<InfiniteScroll>(true);
			return __infiniteScroll;
		}
	}

	public void Snap()
	{
		InfiniteScroll scroll = infiniteScroll;
		float position = scroll.ScrollPosition;
		int index = 0;
		while (scroll.GetItemOffset(index + 1) <= position && scroll.GetItemLength(index) > 0f)
			++index;
		while (scroll.GetItemOffset(index) > position && scroll.GetItemLength(index - 1) > 0f)
			--index;
		if (position - scroll.GetItemOffset(index) > scroll.GetItemLength(index) * 0.5f)
			++index;

		float offset = scroll.GetItemOffset(index);
		Vector3 target = scroll.RtfmContent.localPosition;
		if (scroll.direction == InfiniteScroll.Direction.Vertical)
			target.y = offset;
		else
			target.x = -offset;
		HOTween.To(scroll.RtfmContent, snapDuration, new TweenParms().Prop("localPosition", target).Ease(EaseType.Linear));
	}
}
