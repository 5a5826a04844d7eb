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

    T AddView<T>(string name) where T : UGUIViewController
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(root.transform);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void ClosingHandsTheCloseParameterToOnClose()
    {
        var popup = AddView<DataSyncDisconnectPopupHandler>("DataSyncDisconnectPopup");
        bool? disconnect = null;

        DataSyncDisconnectPopupHandler.Open(result => disconnect = result);
        Assert.Same(popup, root.FrontView);
        popup.HandleOnClickDisconnectButton();
        Assert.True(disconnect);

        DataSyncDisconnectPopupHandler.Open(result => disconnect = result);
        popup.LockImpl();
        root.Escape();
        Assert.True(disconnect);
        popup.UnlockImpl();
        root.Escape();
        Assert.False(disconnect);
        Assert.False(UGUIPopup.IsOpen());
    }
}
