/*
 * ScrollRect that finds and caches the first InfiniteScroll among its children, inactive ones
 * included.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnapScrollRect : ScrollRect
{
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
}
