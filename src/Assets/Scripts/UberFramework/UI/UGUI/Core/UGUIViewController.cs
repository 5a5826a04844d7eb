/*
 * Base for scenes and popups. It tracks the current scene handler, a lock flag that blocks the
 * back key, and the shared entry sequence that each view runs.
 */
using UnityEngine;

public abstract class UGUIViewController : UGUIBehaviour
{
	public static UGUIViewController currentHandler;

	public Camera sceneMainCamera;
	public Canvas sceneMainCanvas;
	public UGUICenterScaler[] centerScalerArray;

	public bool IsLocked { get; private set; }

	public void LockImpl(string message = null)
	{
		IsLocked = true;
	}

	public void UnlockImpl()
	{
		IsLocked = false;
	}

	public virtual void OnPreEnterView(UGUIRoot.Parameter enterParameter)
	{
	}

	public abstract void OnEnterView(UGUIRoot.Parameter enterParameter);

	public abstract void DoDataExchange();

	public abstract void OnEscape();

	public abstract void OnLeaveView();

	protected void EnterView(UGUIRoot.Parameter parameter)
	{
		UGUIRoot root = UGUIRoot.Instance;
		if (sceneMainCamera == null && root != null)
			sceneMainCamera = root.uiCamera;
		if (sceneMainCanvas == null && root != null)
			sceneMainCanvas = root.uiCanvas;
		if (centerScalerArray == null || centerScalerArray.Length == 0)
			centerScalerArray = GetComponentsInChildren<UGUICenterScaler>(true);

		// Entry unlocks and activates the view first and then runs OnPreEnterView, DoDataExchange
		// and OnEnterView in that order, so OnEnterView sees an active, unlocked object.
		UnlockImpl();
		ObjCached.SetActiveOptimizely(true);
		OnPreEnterView(parameter);
		DoDataExchange();
		OnEnterView(parameter);
	}
}
