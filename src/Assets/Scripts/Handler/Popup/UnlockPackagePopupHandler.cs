/*
 * Offers to unlock a locked package. OpenUnlockPackagePopup shows the popup only when IsAvailable
 * holds, passing the package and its widget. OnEnterView reads them back and finds the shop item
 * for the package's IAP key, and the unlock button buys that item and updates the widget on
 * success.
 */
using Data;
using UnityEngine;
using PriveLio.Diagnostics;
using PriveLio.Store;

public class UnlockPackagePopupHandler : UGUIPopup
{
    public TMPro.TextMeshProUGUI lblStarCount;
    public TMPro.TextMeshProUGUI lblPrice;

    private Data.Package __package;
    private PriveLio.ShopItem __shopItem;
    private PackageWidgetHandler __widgetHandler;

    /// <summary>
    /// Null packages count as not available, as do packages whose record is already unlocked.
    /// </summary>
    public static bool IsAvailable(Data.Package package)
    {
        if (package == null)
        {
            return false;
        }

        return package.record.isLocked;
    }

    public static bool OpenUnlockPackagePopup(Data.Package package, PackageWidgetHandler widgetHandler)
    {
        if (IsAvailable(package) == false)
        {
            return false;
        }

        UGUIPopup.ShowPopup("UnlockPackagePopup", 
            new UGUIRoot.Parameter().Set("package", package).Set("widget", widgetHandler));

        return true;
    }

    public override void DoDataExchange()
    {
    }

    public override void OnEscape()
    {
        Close();
    }

    public override void OnLeaveView()
    {
    }

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {
        // Both entries are cast without checks, so the popup has to be opened with package and
        // widget set, as OpenUnlockPackagePopup does.
        __package = (Data.Package)enterParameter["package"];
        __shopItem = PriveLio.Context.UncleBill.GetShopItemByID(__package.GetIAPKey());

        __widgetHandler = (PackageWidgetHandler)enterParameter["widget"];

        Set();
    }

    public override void OnShowAnim()
    {
    }

    public override void OnHideAnim()
    {
    }

    public void Set()
    {
        lblStarCount.text = __package.unlockCondition.starCount.ToString();
        lblPrice.text = CBUtility.GetItemPrice(__package.GetIAPKey());
    }

    public void HandleOnClickUnlockButton()
    {
        LockImpl(string.Empty);
        SingletonMonoBehaviour<UGUIRoot>.Instance.ShowIndicatorWithMessage("Loading...", true);

        // The package page is passed as text, or as "empty" when there is no package. On success
        // the lock state is recomputed before the widget redraws; on either result the indicator
        // is hidden and the popup closed.
        CBUtility.ProcessBuyPackage(__shopItem, (__package != null) ? __package.page.ToString() : "empty", (success) =>
        {
            if (success == true)
            {
                LocalDataCenter.packageUnlocker.UpdatePackageLockingStatus();

                __widgetHandler.UpdateItem();
            }

            SingletonMonoBehaviour<UGUIRoot>.Instance.HideIndicatorWithMessage();            

            Close();
        });
    }

    public void HandleOnClickCloseButton()
    {
        Close();
    }
}
