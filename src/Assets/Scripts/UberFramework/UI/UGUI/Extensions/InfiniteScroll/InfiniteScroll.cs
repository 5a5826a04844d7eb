/*
 * Reuses a fixed pool of cloned item views along one axis, each shown at an index that may go
 * below zero. Set clones the template into this object's RectTransform at indices 0 onward and
 * notifies the IInfiniteScrollSetup components on the same object. Each Update then turns the
 * content position into the first visible index. It assigns every index in the next pool-sized
 * window to the pooled item at that index modulo the pool size, moving the item and raising
 * onUpdateItem only when its index changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InfiniteScroll : UIBehaviour
{
	public enum Direction
	{
		Vertical,
		Horizontal,
	}

	[Serializable]
	public class OnItemPositionChange : UnityEvent<int, ScrollItem>
	{
	}

	public RectTransform itemBase;
	public int instantiateItemCount = 9;
	public Direction direction;
	/// <summary>
	/// Raised by Update when an item takes a new index and by Refresh for every item; the first Set
	/// notifies the setup components instead.
	/// </summary>
	public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

	[NonSerialized]
	public bool started;

	private readonly List<ScrollItem> __itemList = new List<ScrollItem>();
	private readonly Dictionary<ScrollItem, int> __itemIndexMap = new Dictionary<ScrollItem, int>();
	private RectTransform __rtfmContent;

	public RectTransform RtfmContent
	{
		get
		{
			if (__rtfmContent == null)
				__rtfmContent = GetComponent<RectTransform>();
			return __rtfmContent;
		}
	}

	public ItemControllerLimited limited
	{
		get { return GetComponent<ItemControllerLimited>(); }
	}

	public List<ScrollItem> ItemList
	{
		get { return __itemList; }
	}

	public void Set()
	{
		if (__itemList.Count > 0)
		{
			Refresh();
			return;
		}

		if (itemBase == null)
			itemBase = GetComponentInChildren<ScrollItem>(true).RtfmCached;
		// The template stays hidden so only the clones show; each clone is activated below.
		itemBase.gameObject.SetActive(false);

		List<IInfiniteScrollSetup> setupList = GetSetupList();
		for (int i = 0; i < instantiateItemCount; ++i)
		{
			RectTransform rtfm = Instantiate(itemBase, RtfmContent);
			rtfm.gameObject.name = itemBase.gameObject.name + i;
			rtfm.gameObject.SetActive(true);
			ScrollItem item = rtfm.GetComponent<ScrollItem>();
			__itemList.Add(item);
			Place(item, i);
			setupList.ForEach(setup => setup.OnUpdateItem(i, item));
		}

		setupList.ForEach(setup => setup.OnPostSetupItems(this));
	}

	public void Refresh()
	{
		ItemControllerLimited controller = limited;
		if (controller != null)
			controller.OnPostSetupItems(this);

		foreach (ScrollItem item in __itemList)
			onUpdateItem.Invoke(__itemIndexMap[item], item);
	}

	/// <summary>
	/// Uses GetVirtualLength when there is no ItemControllerLimited or the index lies in 0..max-1,
	/// and falls back to the template's height or width whenever that gives zero or less.
	/// </summary>
	private float GetItemLength(int index)
	{
		ScrollItem item = itemBase != null ? itemBase.GetComponent<ScrollItem>() : null;
		ItemControllerLimited controller = limited;
		bool inRange = controller == null || index >= 0 && index < controller.max;
		float length = (item != null && inRange) ? item.GetVirtualLength(index) : 0f;
		if (length > 0f)
			return length;

		Vector2 size = itemBase != null ? itemBase.sizeDelta : Vector2.zero;
		return direction == Direction.Vertical ? size.y : size.x;
	}

	public float GetTotalLengthWhenSetSize(int itemCount)
	{
		float total = 0f;
		for (int i = 0; i < itemCount; ++i)
			total += GetItemLength(i);
		return total;
	}

	/// <summary>
	/// Negative indices sit before zero: with every length 100, index -2 gives -200 and index 3
	/// gives 300.
	/// </summary>
	private float GetItemOffset(int index)
	{
		if (index >= 0)
			return GetTotalLengthWhenSetSize(index);

		float offset = 0f;
		for (int i = -1; i >= index; --i)
			offset -= GetItemLength(i);
		return offset;
	}

	private float ScrollPosition
	{
		get
		{
			Vector3 position = RtfmContent.localPosition;
			// Vertical content scrolls by rising and horizontal content by moving left, so both
			// give a value that grows as later items come into view.
			return direction == Direction.Vertical ? position.y : -position.x;
		}
	}

	private void Update()
	{
		if (__itemList.Count == 0)
			return;

		int first = FindIndexAt(ScrollPosition);
		int count = __itemList.Count;
		for (int index = first; index < first + count; ++index)
		{
			// Positive modulo: with a pool of 9, index -1 maps to item 8 and index 10 to item 1.
			ScrollItem item = __itemList[((index % count) + count) % count];
			if (__itemIndexMap[item] == index)
				continue;

			Place(item, index);
			onUpdateItem.Invoke(index, item);
		}
	}

	/// <summary>
	/// Returns the index whose span holds the position; with every length 100, position 250 gives 2
	/// and position -150 gives -2. The length checks stop both loops when a length is zero or less.
	/// </summary>
	private int FindIndexAt(float position)
	{
		int index = 0;
		float start = 0f;
		float length;
		while (position >= 0f && (length = GetItemLength(index)) > 0f && start + length <= position)
		{
			start += length;
			++index;
		}
		while (start > position && (length = GetItemLength(index - 1)) > 0f)
		{
			start -= length;
			--index;
		}
		return index;
	}

	private void Place(ScrollItem item, int index)
	{
		__itemIndexMap[item] = index;
		float offset = GetItemOffset(index);
		item.RtfmCached.anchoredPosition = direction == Direction.Vertical ? new Vector2(0f, -offset) : new Vector2(offset, 0f);
	}

	private List<IInfiniteScrollSetup> GetSetupList()
	{
		List<IInfiniteScrollSetup> setupList = new List<IInfiniteScrollSetup>();
		foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
		{
			IInfiniteScrollSetup setup = behaviour as IInfiniteScrollSetup;
			if (setup != null)
				setupList.Add(setup);
		}
		return setupList;
	}
}
