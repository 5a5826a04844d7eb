/*
 * Store popup that shows the wallet's hint count and drives an infinite scroll of StoreItemHandler
 * rows. DoDataExchange is the refresh entry that the rows and the restore button call after a
 * transaction.
 */
using Data;
using SimpleInfinityScroll;
using UnityEngine;
using PriveLio.Store;

public class StorePopupHandler : UGUIPopup
{
    public TMPro.TextMeshProUGUI lblHintCount;

    public SnapScrollRect scrollRoot;

    public override void DoDataExchange()
    {
        lblHintCount.text = PriveLio.Wallet.GetItemCount("hint").ToString();

        // The first call builds the scroll with Set and marks it started; later calls only Refresh
        // the existing rows.
        if (scrollRoot.infiniteScroll.started == false)
        {
            scrollRoot.infiniteScroll.started = true;
            scrollRoot.infiniteScroll.Set();
        }
        else
        {
            scrollRoot.infiniteScroll.Refresh();
        }
    }

    public override void OnEscape()
    {
        HandleOnClickClose();
    }

    public override void OnLeaveView()
    {
    }

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {        
    }

    public override void OnPreShowAnim()
    {
        base.OnPreShowAnim();

        DoDataExchange();

        // The row count is applied after the first DoDataExchange. On the first open, Set runs
        // inside that call, so the check below only refreshes with the new maximum.
        scrollRoot.infiniteScroll.limited.max = DataContainer<Root>.Data.storePopupItemArray.Length;

        if (scrollRoot.infiniteScroll.started == false)
        {
            scrollRoot.infiniteScroll.started = true;
            scrollRoot.infiniteScroll.Set();
        }
        else
        {
            scrollRoot.infiniteScroll.Refresh();
        }
    }

    public override void OnShowAnim()
    {
    }

    public override void OnHideAnim()
    {
    }

    public void HandleOnClickRestoreButton()
    {
        LockImpl(string.Empty);
        SingletonMonoBehaviour<UGUIRoot>.Instance.ShowIndicatorWithMessage("Loading...", true);

        // The popup stays locked, with the indicator showing, until the restore callback refreshes
        // and unlocks it, whatever the result.
        StoreService.ProcessRestoreAllPurchases((success) =>
        {
            PriveLio.Diagnostics.Debugger.Log("resotre result : " + success);

            DoDataExchange();
            UnlockImpl();

            SingletonMonoBehaviour<UGUIRoot>.Instance.HideIndicatorWithMessage();
        });
    }

    public void HandleOnClickClose()
    {
        Close();
    }
}
