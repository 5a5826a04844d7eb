/*
 * Root of the UI. It gives singleton access and looks up views by GameObject name among all
 * children, inactive ones included. It picks the front view, the top popup or else the current
 * scene, which receives the back key. It also keeps a loading indicator flag and returns the world
 * corners of the screen area.
 */
using UnityEngine;

public class UGUIRoot : UGUIBehaviour
{
	public static UGUIRoot Instance
	{
		get { return SingletonMonoBehaviour<UGUIRoot>.Instance; }
	}

	public UGUIAlwaysOnHandler alwaysOnHandler;
	public Camera uiCamera;
	public Canvas uiCanvas;
	public GameObject objIndicator;

	public bool IsShowingIndicator { get; private set; }

	public UGUIViewController FrontView
	{
		get
		{
			UGUIPopup popup = UGUIPopup.TopPopup;
			if (popup != null)
				return popup;
			return UGUIViewController.currentHandler;
		}
	}

	public T FindView<T>(string viewName) where T : UGUIViewController
	{
		foreach (T view in GetComponentsInChildren<T>(true))
		{
			if (view.ObjCached.name == viewName)
				return view;
		}
		return null;
	}

	public PlaySceneHandler GetPlayScene()
	{
		return FindView<PlaySceneHandler>("PlayScene");
	}

	public T GetPopupFromCanvasView<T>() where T : UGUIPopup
	{
		foreach (T popup in GetComponentsInChildren<T>(true))
		{
			if (popup.IsOpened)
				return popup;
		}
		return null;
	}

	public void Escape()
	{
		UGUIViewController front = FrontView;
		// Back presses are dropped while the front view is locked or the indicator is showing.
		if (front == null || front.IsLocked || IsShowingIndicator)
			return;
		front.OnEscape();
	}

	public void ShowIndicatorWithMessage(string message, bool dimmed)
	{
		IsShowingIndicator = true;
		objIndicator.SetActiveOptimizely(true);
	}

	public void HideIndicatorWithMessage()
	{
		IsShowingIndicator = false;
		objIndicator.SetActiveOptimizely(false);
	}

	public Vector3[] GetScreenWorldCornerCameraSpace()
	{
		RectTransform rtfm = RtfmCached;
		// Prefers the stretched camera-space image, then the canvas, then this object's own rect;
		// corners come back as bottom-left, top-left, top-right, bottom-right.
		if (alwaysOnHandler != null && alwaysOnHandler.sprStretchedCameraSpace != null)
			rtfm = alwaysOnHandler.sprStretchedCameraSpace.GetComponent<RectTransform>();
		else if (uiCanvas != null)
			rtfm = uiCanvas.GetComponent<RectTransform>();

		Vector3[] cornerArray = new Vector3[4];
		rtfm.GetWorldCorners(cornerArray);
		return cornerArray;
	}
}
