/*
 * One recycled row of the store scroll list, bound to storePopupItemArray by index. Set looks up
 * the matching shop item, fills the price and name labels, and shows the layout for the item type.
 * It enables the purchase buttons only when the item can be bought. The buy button either plays a
 * rewarded video, for the "VIDEO" key that has no shop item, or starts a purchase. Either way it
 * locks the enclosing StorePopupHandler and refreshes and unlocks it when the result arrives.
 */
using System;
using Data;
using UnityEngine;
using PriveLio.Store;
using PriveLio.Diagnostics;

public class StoreItemHandler : ScrollItem
{
    /// <summary>
    /// Static, so every row shares one flag; it is set when a purchase starts and cleared in the
    /// result handler.
    /// </summary>
    public static bool isPurchasing;

    public Data.StorePopupItem popupItem;
    [NonSerialized]
    public PriveLio.ShopItem shopItem;

    public TMPro.TextMeshProUGUI[] lblPriceArray;
    public TMPro.TextMeshProUGUI[] lblCountArray;

    [Header("Special Offer-Art Package")]
    public GameObject objArtPackages;

    [Header("Special Offer-StarterPackage")]
    public GameObject objSpecialOffer;

    [Header("Normal")]
    public GameObject objNormalItem;
    public GameObject objHint;
    public GameObject objAdfree;
    public GameObject objHotRibbon;
    public GameObject objBestRibbon;

    [Header("Video")]
    public GameObject objVideo;

    public UGUIButton[] btnPurchaseArray;

    public bool Interactable
    {
        set
        {
            Array.ForEach(btnPurchaseArray, (btn) =>
            {
                btn.ChangeInteractableTo(value);
            });
        }
    }

    public override void UpdateItemImpl(int index)
    {
        Set(index);
    }

    /// <summary>
    /// Row height by index: special-offer and art-package rows are 154 units tall, and every other
    /// type is 103.5.
    /// </summary>
    public override float GetVirtualLength(int index)
    {
        if (DataContainer<Root>.Data.storePopupItemArray[index].itemType == (int)Data.StorePopupItem.ItemType.SpecialOffer ||
            DataContainer<Root>.Data.storePopupItemArray[index].itemType == (int)Data.StorePopupItem.ItemType.ArtPackages)
        {
            return 154f;
        }

        return 103.5f;
    }

    public void Set(int index)
    {
        popupItem = DataContainer<Root>.Data.storePopupItemArray[index];
        shopItem = PriveLio.Context.UncleBill.GetShopItemByID(popupItem.itemKey);

        // With no shop item, the price labels are left untouched and keep whatever text they had.
        if (shopItem != null)
        {
            Array.ForEach(lblPriceArray, (label) =>
            {
                label.text = string.Format("{0}", shopItem.GetServerPrice());
            });
        }

        Array.ForEach(lblCountArray, (label) =>
        {
            label.text = popupItem.displayName;
        });

        objSpecialOffer.SetActiveOptimizely(popupItem.itemType == (int)Data.StorePopupItem.ItemType.SpecialOffer);
        objArtPackages.SetActiveOptimizely(popupItem.itemType == (int)Data.StorePopupItem.ItemType.ArtPackages);
        // Normal, Sale and Best share the normal layout; Best adds the best ribbon and Sale adds
        // the hot ribbon. FreeVideoAds turns all of these off except objVideo.
        objNormalItem.SetActiveOptimizely(popupItem.itemType == (int)Data.StorePopupItem.ItemType.Normal
                                       || popupItem.itemType == (int)Data.StorePopupItem.ItemType.Sale
                                       || popupItem.itemType == (int)Data.StorePopupItem.ItemType.Best);

        objVideo.SetActiveOptimizely(popupItem.itemType == (int)Data.StorePopupItem.ItemType.FreeVideoAds);
        objBestRibbon.SetActiveOptimizely(popupItem.itemType == (int)Data.StorePopupItem.ItemType.Best);
        objHotRibbon.SetActiveOptimizely(popupItem.itemType == (int)Data.StorePopupItem.ItemType.Sale);

        // The comparison is trimmed, so "adfree " still counts; every other key shows the hint
        // icon.
        bool isAdfree = (popupItem.itemKey.Trim().Equals("adfree"));

        objHint.SetActiveOptimizely(!isAdfree);
        objAdfree.SetActiveOptimizely(isAdfree);

        bool isAvailable = IsAvailableForPurchase(shopItem);

        Interactable = isAvailable;
    }

    private void SetVideoItem()
    {

    }

    /// <summary>
    /// The rules apply in order. With no shop item, only "VIDEO" is available, and only while a
    /// video can be shown. A non-consumable already in the wallet is unavailable. starterPackage
    /// and adfree are unavailable once the user owns any starterPackage or has adfree, so owning
    /// adfree also disables the starter package. Everything else is available.
    /// </summary>
    private bool IsAvailableForPurchase(PriveLio.ShopItem shopItem)
    {
        if (shopItem == null)
        {
            return popupItem.itemKey.Equals("VIDEO") && CBUtility.IsPossibleToShowVideo();
        }

        bool productTypeIsNotConsumable = (shopItem.consumable == false);

        if (productTypeIsNotConsumable && (PriveLio.Wallet.Get(popupItem.itemKey) != null))
        {
            return false;
        }

        bool availableForIfOwnedUsers = shopItem.id.Equals("starterPackage") || shopItem.id.Equals("adfree");
        bool isOwnedUser = PriveLio.Wallet.GetItemCount("starterPackage") > 0 || PriveLio.Wallet.Get("adfree") != null;

        if (availableForIfOwnedUsers == true)
        {
            if (isOwnedUser == true)
            {
                return false;
            }
        }

        return true;
    }
    
    private void HandleOnEarnHint()
    {
        DWATTHelper.logEvent("UseVideoAds", "Complete", string.Empty);

        CBUtility.Gain("hint", 1);
    }

    public void HandleOnClickBuyButton()
    {
        StorePopupHandler storePopup = SingletonMonoBehaviour<UGUIRoot>.Instance.GetPopupFromCanvasView<StorePopupHandler>();

        PriveLio.Diagnostics.Debugger.Assert(storePopup != null, "store popup : null");

        // Items without a shop item cannot be bought. The "VIDEO" key instead locks the store and
        // plays a video; on success it grants one hint and shows HintPopup, and in every case it
        // then refreshes and unlocks the store.
        if (shopItem == null)
        {
            if (popupItem.itemKey.Equals("VIDEO"))
            {            
                storePopup.LockImpl(string.Empty);
                
                CBUtility.ShowVideo("storepopup", (success) => 
                {               
                    if (success)
                    {
                        HandleOnEarnHint();
                        
                        UGUIPopup.ShowPopup("HintPopup");
                    }

                    storePopup.DoDataExchange();
                    storePopup.UnlockImpl();
                });
            }

            PriveLio.Diagnostics.Debugger.Log("buy failed. shopItem is null");

            return;
        }

        storePopup.LockImpl(string.Empty);
        SingletonMonoBehaviour<UGUIRoot>.Instance.ShowIndicatorWithMessage("Loading...", true);

        PriveLio.Diagnostics.Debugger.Assert(isPurchasing == false, "ProcessBuyItem is already processing...");

        isPurchasing = true;

        // The result handling is queued through MainThreadKeeper rather than run inside the
        // purchase callback. It runs whether or not the purchase succeeded.
        CBUtility.ProcessBuyItem(shopItem, (success) =>
        {
            MainThreadKeeper.AddQueue(() =>
            {
                string itemID = (shopItem != null) ? shopItem.id : "empty";

                Debugger.Log("purhcase(" + itemID + ") result: " + success);

                storePopup.DoDataExchange();
                storePopup.UnlockImpl();

                SingletonMonoBehaviour<UGUIRoot>.Instance.HideIndicatorWithMessage();
                
                isPurchasing = false;
            });
        });
    }
}
