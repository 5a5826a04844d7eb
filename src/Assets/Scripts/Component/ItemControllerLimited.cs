/*
 * Caps an InfiniteScroll at max items: after setup it resizes its own RectTransform along the
 * scroll axis to hold max items plus freeSpace, then shows only items whose index is in range and
 * hides the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLimited : UIBehaviour, IInfiniteScrollSetup
{
    [Range(1, 999)]
	[SerializeField]
	public int max = 30;

	public float freeSpace = 0;

	#region IInfiniteScrollSetup

	public void OnPostSetupItems(InfiniteScroll infiniteScroll)
	{
        // Clearing first keeps a repeated setup from registering OnUpdateItem twice.
        infiniteScroll.onUpdateItem.RemoveAllListeners();
        infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

		// rect sizeDelta y, x
		RectTransform rectTransform = GetComponent<RectTransform>();

		Vector2 sizeDelta = rectTransform.sizeDelta;

		if (infiniteScroll.direction == InfiniteScroll.Direction.Vertical)
		{
			sizeDelta.y = infiniteScroll.GetTotalLengthWhenSetSize(max) + freeSpace;
		}
		else if (infiniteScroll.direction == InfiniteScroll.Direction.Horizontal)
		{
			sizeDelta.x = infiniteScroll.GetTotalLengthWhenSetSize(max) + freeSpace;
		}

		rectTransform.sizeDelta = sizeDelta;
	}

	#endregion

	public void OnUpdateItem(int itemCount, ScrollItem obj)
	{
        // Valid indices run from 0 to max-1; with max 30, index 30 or -1 is hidden.
        if (itemCount < 0 || itemCount >= this.max)
        {
            obj.ObjCached.SetActiveOptimizely(false);
            return;
        }

        obj.ObjCached.SetActiveOptimizely(true);
		ScrollItem scrollItem = obj.GetComponentInChildren<ScrollItem> ();
		scrollItem.UpdateItem (itemCount);
	}
}
