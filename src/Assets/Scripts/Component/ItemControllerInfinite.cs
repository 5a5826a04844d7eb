/*
 * Hooks into InfiniteScroll setup so each recycled item is redrawn for the index it now shows, and
 * lets the parent ScrollRect move without bounds so content does not snap back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;


[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerInfinite : UIBehaviour, IInfiniteScrollSetup
{
    #region IInfiniteScrollSetup

    public void OnPostSetupItems(InfiniteScroll infiniteScroll)
    {
        infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

        ScrollRect scrollRect = GetComponentInParent<ScrollRect>();
        scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
    }

    #endregion

    public void OnUpdateItem(int itemCount, ScrollItem obj)
    {
        obj.UpdateItem(itemCount);
    }
}
