/*
 * Pooled line view taken from PrefabRoot under the LineObject type name. Each instance holds one
 * or more child RectTransforms, which get a shared line material and are stretched along X.
 * Abandon returns the view to the pool and unlinks it from its Line.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LineObject : RecycledPrefab
{
    private const float DEFAULT_THICKNESS = 8f;

    public RectTransform[] rtfmItemArray;

    [NonSerialized]
    public Line line;

    public RectTransform[] RtfmItemArray
    {
        get
        {
            // With nothing assigned in the inspector, one child is built on first access, so every
            // setter below has at least one item.
            if (rtfmItemArray == null || rtfmItemArray.Length == 0)
                rtfmItemArray = new RectTransform[] { CreateItem() };
            return rtfmItemArray;
        }
    }

    public static LineObject GetOrCreateItem(string alias, Transform parent)
    {
        LineObject item = PrefabRoot.GetItem(typeof(LineObject).Name, alias, parent) as LineObject;
        // Recycled items can carry an old scale or rotation, so both are reset each time. A
        // LineObject prefab must be registered under PrefabRoot, or the result here is null.
        item.TfmCached.localScale = Vector3.one;
        item.TfmCached.localRotation = Quaternion.identity;
        return item;
    }

    public static void ClearAll(bool removeAllItems = false)
    {
        PrefabRoot.AbandonAll(typeof(LineObject).Name, removeAllItems);
    }

    public void SetItemInfo(int colorIndex)
    {
        // colorIndex must lie between 0 and the list count minus one; UGUIResourceLinker pads the
        // list to at least five.
        Material mat = SingletonMonoBehaviour<UGUIResourceLinker>.Instance.matLineResourceList[colorIndex];
        RtfmItemArray.SafeArrayForEach(rtfm => rtfm.GetComponent<Image>().material = mat);
    }

    public void SetSizeDeltaX(float x)
    {
        RtfmItemArray.SafeArrayForEach(rtfm => rtfm.sizeDelta = rtfm.sizeDelta.SetX(x));
    }

    public void ShowTiledLine()
    {
        RtfmItemArray.SafeArrayForEach(rtfm => rtfm.gameObject.SetActiveOptimizely(true));
    }

    public override void Abandon(bool disappear = true)
    {
        base.Abandon(disappear);

        // The back-link is cleared only if the line still points here, so a line already bound to
        // another object keeps its link.
        if (line != null && line.lineObject == this)
            line.lineObject = null;
        line = null;
    }

    private RectTransform CreateItem()
    {
        GameObject obj = new GameObject("item");
        RectTransform rtfm = obj.AddComponent<RectTransform>();
        obj.AddComponent<Image>();
        rtfm.SetParent(TfmCached);
        rtfm.localPosition = Vector3.zero;
        rtfm.localScale = Vector3.one;
        rtfm.sizeDelta = new Vector2(0f, DEFAULT_THICKNESS);
        return rtfm;
    }
}
