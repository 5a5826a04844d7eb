/*
 * Prepares an InfiniteScroll for looping by making the parent ScrollRect unrestricted and marking
 * setup as done; it registers no update listener itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLoop : UIBehaviour, IInfiniteScrollSetup
{
    /// <summary>
    /// Set once OnPostSetupItems runs; OnUpdateItem forwards to the item only while this is false.
    /// </summary>
    bool isSetuped = false;

    #region IInfiniteScrollSetup

    public void OnPostSetupItems(InfiniteScroll infiniteScroll)
    {
        ScrollRect scrollRect = GetComponentInParent<ScrollRect>();
        scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        isSetuped = true;
    }

    #endregion

    public void OnUpdateItem(int itemCount, ScrollItem obj)
    {
        if (isSetuped)
            return;

        obj.UpdateItem(itemCount);
    }
}
