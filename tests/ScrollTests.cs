/*
 * Tests InfiniteScroll with three controllers (limited, infinite and loop), using RecordingItem to
 * log which indices are filled in. Build resets the engine and creates a SnapScrollRect whose
 * content holds the chosen controller and a single 200 × 50 item template. Scrolling is simulated
 * by moving content.localPosition and running one Engine.Frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScrollTests
{
    public class RecordingItem : ScrollItem
    {
        /// <summary>
        /// Static, so every copy the scroll makes writes to one list; Build clears it and resets
        /// length before each test.
        /// </summary>
        public static List<int> updated = new List<int>();
        /// <summary>
        /// The limited and loop tests leave this at 0. Their expected sizes and positions follow
        /// the template's 50-unit height.
        /// </summary>
        public static float length;

        public override float GetVirtualLength(int index)
        {
            return length;
        }

        public override void UpdateItemImpl(int index)
        {
            updated.Add(index);
        }
    }

    InfiniteScroll scroll;
    SnapScrollRect scrollRect;
    RectTransform content;

    T Build<T>() where T : Component
    {
        Engine.Reset();
        RecordingItem.updated.Clear();
        RecordingItem.length = 0f;
        scrollRect = new GameObject("Scroll", typeof(RectTransform)).AddComponent<SnapScrollRect>();
        var contentObject = new GameObject("Content", typeof(RectTransform));
        contentObject.transform.SetParent(scrollRect.transform);
        var controller = contentObject.AddComponent<T>();
        scroll = contentObject.GetComponent<InfiniteScroll>();
        content = contentObject.GetComponent<RectTransform>();
        // With six items instantiated, the infinite and loop tests start with indices 0 to 5
        // filled in.
        scroll.instantiateItemCount = 6;
        var item = new GameObject("Item", typeof(RectTransform));
        item.transform.SetParent(content);
        item.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 50f);
        item.AddComponent<RecordingItem>();
        return controller;
    }

    [Fact]
    public void LimitedScrollUpdatesExactlyMaxItemsAndSizesItsContent()
    {
        var limited = Build<ItemControllerLimited>();
        limited.max = 3;

        scroll.Set();

        Assert.Equal(new[] { 0, 1, 2 }, RecordingItem.updated);
        // 3 items × 50 units of template height give a content height of 150.
        Assert.Equal(150f, content.sizeDelta.y);
        Assert.Equal(3, content.GetComponentsInChildren<RecordingItem>().Length);

        // Moving 120 units fills in no index past max. GetComponentsInChildren counts only active
        // items, so exactly one is expected to stay active.
        content.localPosition = new Vector3(0f, 120f, 0f);
        Engine.Frame(0.02f);
        Assert.Equal(new[] { 0, 1, 2 }, RecordingItem.updated);
        Assert.Single(content.GetComponentsInChildren<RecordingItem>());

        content.localPosition = Vector3.zero;
        limited.max = 5;
        RecordingItem.updated.Clear();
        // With max raised to 5 the content becomes 5 × 50 = 250. The update order is not fixed, so
        // the indices are sorted before comparing.
        scroll.Refresh();
        Engine.Frame(0.02f);
        Assert.Equal(250f, content.sizeDelta.y);
        var sorted = RecordingItem.updated.ToArray();
        System.Array.Sort(sorted);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, sorted);
        Assert.Equal(5, content.GetComponentsInChildren<RecordingItem>().Length);
    }

    [Fact]
    public void InfiniteScrollUpdatesItemsOnPastTheEndAndBeforeTheStart()
    {
        Build<ItemControllerInfinite>();
        RecordingItem.length = 40f;
        scroll.Set();
        Assert.Equal(ScrollRect.MovementType.Unrestricted, scrollRect.movementType);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, RecordingItem.updated);

        // Moving up 120 units, three lengths of 40, fills in indices 6, 7 and 8 past the first
        // six.
        content.localPosition = new Vector3(0f, 120f, 0f);
        Engine.Frame(0.02f);
        Assert.Equal(new[] { 6, 7, 8 }, RecordingItem.updated.GetRange(6, RecordingItem.updated.Count - 6));

        // Moving to -100 goes before the start, so indices -3 to 2 are filled in. Their sorted
        // positions match y = -40 × index: -3 sits at 120 and 2 at -80.
        content.localPosition = new Vector3(0f, -100f, 0f);
        Engine.Frame(0.02f);
        Assert.Equal(new[] { -3, -2, -1, 0, 1, 2 }, RecordingItem.updated.GetRange(9, RecordingItem.updated.Count - 9));
        Assert.Equal(new[] { -80f, -40f, 0f, 40f, 80f, 120f }, scroll.ItemList.Select(i => i.RtfmCached.anchoredPosition.y).OrderBy(y => y));
    }

    [Fact]
    public void LoopScrollMovesItsItemsAroundWithoutUpdatingThemAgain()
    {
        Build<ItemControllerLoop>();
        scroll.Set();
        Assert.Equal(ScrollRect.MovementType.Unrestricted, scrollRect.movementType);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, RecordingItem.updated);

        // Scrolling 120 units passes two 50-high items. They are moved rather than refilled, so
        // the update count stays at 6.
        content.localPosition = new Vector3(0f, 120f, 0f);
        Engine.Frame(0.02f);
        Assert.Equal(6, RecordingItem.updated.Count);
        // Consistent with items 0 and 1 moving down from 0 and -50 by the six-item span of 300,
        // while item 2 stays at -100.
        Assert.Equal(new Vector2(0f, -300f), scroll.ItemList[0].RtfmCached.anchoredPosition);
        Assert.Equal(new Vector2(0f, -350f), scroll.ItemList[1].RtfmCached.anchoredPosition);
        Assert.Equal(new Vector2(0f, -100f), scroll.ItemList[2].RtfmCached.anchoredPosition);
    }
}
