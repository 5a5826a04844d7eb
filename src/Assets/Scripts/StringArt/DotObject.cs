/*
 * Pooled view for one board Dot. GetOrCreateItem takes an instance from PrefabRoot under the
 * "DotObject" key and resets its scale and flags; the Show methods then choose which visual child
 * is active. Abandon returns it to the pool and clears the owning Dot's reference to it.
 */
using System;
using TMPro;
using UnityEngine;

public class DotObject : RecycledPrefab
{
    [Header("Link Directly")]
    public Sprite[] lineSpriteArray;

    [Header("")]
    public Dot dot;

    public TextMeshProUGUI lblCount;
    public GameObject objDot;
    public GameObject objFixed;
    public GameObject objMiniMap;
    public GameObject objDotEmpty;
    public RectTransform rtfmDot;
    
    /// <summary>
    /// Filled by CachingScreenSpacePosition and kept out of serialization.
    /// </summary>
    [NonSerialized]
    public Vector3 cachedScreenSpacePos;

    [NonSerialized]
    public bool allowSearchCursorTarget = true;

    public static DotObject GetOrCreateItem(string alias, Transform tfmParent)
    {
        // The count label is shown only in debug mode.
        bool showVisibly = GameConfiguration.IsDebugMode == true;

        DotObject item = PrefabRoot.GetItem("DotObject", alias, tfmParent) as DotObject;

        item.lblCount.gameObject.SetActiveOptimizely(showVisibly);
        item.allowSearchCursorTarget = true;
        item.TfmCached.localScale = Vector3.one;
        return item;
    }

    protected override void InitializeOnLoad()
    {
        base.InitializeOnLoad();
    }

    public void CachingScreenSpacePosition(Camera targetCamera)
    {
        cachedScreenSpacePos = CBUtility.RectTransformToScreenSpace(RtfmCached, targetCamera);
    }

    /// <summary>
    /// Each Show method activates exactly one of the four visual children; Hide turns all four off.
    /// </summary>
    public void ShowDot()
    {
        objDot.SetActiveOptimizely(true);
        objFixed.SetActiveOptimizely(false);
        objMiniMap.SetActiveOptimizely(false);
        objDotEmpty.SetActiveOptimizely(false);
    }

    public void ShowFixedDot()
    {
        objDot.SetActiveOptimizely(false);
        objFixed.SetActiveOptimizely(true);
        objMiniMap.SetActiveOptimizely(false);
        objDotEmpty.SetActiveOptimizely(false);
    }
    
    public void ShowMinimapDot()
    {
        objDot.SetActiveOptimizely(false);
        objFixed.SetActiveOptimizely(false);
        objMiniMap.SetActiveOptimizely(true);
        objDotEmpty.SetActiveOptimizely(false);
    }

    public void ShowEmptyDot()
    {
        objDot.SetActiveOptimizely(false);
        objFixed.SetActiveOptimizely(false);
        objMiniMap.SetActiveOptimizely(false);
        objDotEmpty.SetActiveOptimizely(true);
    }

    public void Hide()
    {
        objDot.SetActiveOptimizely(false);
        objFixed.SetActiveOptimizely(false);
        objMiniMap.SetActiveOptimizely(false);
        objDotEmpty.SetActiveOptimizely(false);
    }

    public override void Abandon(bool disappear = true)
    {
        base.Abandon(disappear);

        if (dot == null)
            return;

        // A Dot holds its views in dotObject or fixedDotObject; clear whichever slot points here,
        // then drop the back-reference once the Dot holds neither.
        if (dot.dotObject == this)
            dot.dotObject = null;
        else if (dot.fixedDotObject == this)
            dot.fixedDotObject = null;

        if (dot.dotObject == null && dot.fixedDotObject == null)
            dot = null;
    }

    /// <summary>
    /// Returns every pooled DotObject, optionally removing the items.
    /// </summary>
    public static void ClearAll(bool removeAllItems = false)
    {
        PrefabRoot.AbandonAll("DotObject", removeAllItems);
    }
}
