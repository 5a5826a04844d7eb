/*
 * Checks that UGUIRoot.Escape gives no answer while the front popup is locked, and that once it is
 * unlocked Escape closes it with a false result. The constructor clears the static currentHandler,
 * so no view from an earlier test stays current.
 */
using UnityEngine;
using Xunit;

public class UIFrameworkTests
{
    UGUIRoot root;

    public UIFrameworkTests()
    {
        Engine.Reset();
        UGUIViewController.currentHandler = null;
        root = new GameObject("UGUIRoot", typeof(RectTransform)).AddComponent<UGUIRoot>();
    }

    [Fact]
    public void EscapeWaitsWhileTheFrontViewIsLocked()
    {
        var go = new GameObject("DataSyncDisconnectPopup", typeof(RectTransform));
        go.transform.SetParent(root.transform);
        go.SetActive(false);
        var popup = go.AddComponent<DataSyncDisconnectPopupHandler>();
        bool? disconnect = null;

        DataSyncDisconnectPopupHandler.Open(result => disconnect = result);
        popup.LockImpl();
        root.Escape();
        Assert.Null(disconnect);
        popup.UnlockImpl();
        root.Escape();
        Assert.False(disconnect);
        Assert.False(UGUIPopup.IsOpen());
    }
}
