using TMPro;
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

    GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        return go;
    }

    HintPopupHandler AddHintPopup()
    {
        var popup = AddView<HintPopupHandler>("HintPopup");
        popup.lblTitle = Child("Title", popup.transform).AddComponent<TextMeshProUGUI>();
        popup.lblContent = Child("Content", popup.transform).AddComponent<TextMeshProUGUI>();
        popup.objRoot = Child("Root", popup.transform);
        popup.objGift = Child("Gift", popup.objRoot.transform);
        popup.objRibbon = Child("Ribbon", popup.objRoot.transform);
        popup.objHint = Child("Hint", popup.objRoot.transform);
        return popup;
    }

    [Fact]
    public void ShowPopupHandsItsParameterToOnEnterViewAndCloseCallsOnClose()
    {
        var scene = AddView<DummySceneHandler>("DummyScene");
        var popup = AddHintPopup();
        UGUIScene.ChangeTo("DummyScene");
        Assert.Same(scene, UGUIViewController.currentHandler);
        Assert.True(scene.gameObject.activeSelf);

        int closed = 0;
        UGUIPopup.ShowPopup("HintPopup", new UGUIRoot.Parameter().Set("hintCount", 3), parameter => closed++);

        Assert.True(UGUIPopup.IsOpen());
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(3, popup.hintCount);
        Assert.Equal("You got the 3 Bonus Hint", popup.lblContent.text);

        Engine.Run(2f);
        Assert.True(popup.objHint.activeSelf);
        Assert.False(popup.objGift.activeSelf);

        root.Escape();
        Assert.Equal(1, closed);
        Assert.False(UGUIPopup.IsOpen());
        Assert.False(popup.gameObject.activeSelf);
        Assert.Same(scene, root.FrontView);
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
