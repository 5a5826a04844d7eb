/*
 * Manages popups as a static stack in which the last one opened is on top. ShowPopup finds a popup
 * view by name, moves it to the top, and stores its close callback and parameter. It then enters
 * the view and runs the optional scale-in. Close removes the popup, runs the hide and leave hooks,
 * hides the object, and then calls the close and finish callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class UGUIPopup : UGUIViewController
{
	private static readonly List<UGUIPopup> __openedList = new List<UGUIPopup>();

	protected UGUIRoot.Parameter _storedOpenParameter;

	private UGUIRoot.UGUIParamDelegate __onClose;

	public static UGUIPopup TopPopup
	{
		get { return __openedList.Count > 0 ? __openedList[__openedList.Count - 1] : null; }
	}

	public bool IsOpened
	{
		get { return __openedList.Contains(this); }
	}

	public static bool IsOpen()
	{
		// Prunes destroyed popups before counting.
		__openedList.RemoveAll(popup => popup == null);
		return __openedList.Count > 0;
	}

	public static void ShowPopup(string popupName, UGUIRoot.Parameter openParameter = null, UGUIRoot.UGUIParamDelegate onClose = null)
	{
		UGUIPopup popup = UGUIRoot.Instance.FindView<UGUIPopup>(popupName);
		if (popup == null)
		{
			Debug.LogError("UGUIPopup.ShowPopup: no popup named " + popupName);
			return;
		}

		// Removing before adding keeps a reopened popup listed once and puts it on top.
		__openedList.Remove(popup);
		__openedList.Add(popup);
		popup.__onClose = onClose;
		popup._storedOpenParameter = openParameter;

		popup.EnterView(openParameter);
		popup.OnPreShowAnim();

		UGUIPopupAnimation animation = popup.GetComponent<UGUIPopupAnimation>();
		if (animation != null && popup.GetTransitionInType() != UGUITransitionBase.TransitionType.NONE)
			animation.PlayIn();

		popup.OnShowAnim();
	}

	public virtual UGUITransitionBase.TransitionType GetTransitionInType()
	{
		return UGUITransitionBase.TransitionType.SCALE;
	}

	public virtual UGUITransitionBase.TransitionType GetTransitionOutType()
	{
		return UGUITransitionBase.TransitionType.SCALE;
	}

	public virtual void OnPreShowAnim()
	{
	}

	public abstract void OnShowAnim();

	public abstract void OnHideAnim();

	public void Close(UGUIRoot.Parameter closeParameter = null, UGUIRoot.UGUIParamDelegate onFinished = null)
	{
		// Closing a popup that is not open does nothing, so a second Close is ignored.
		if (!__openedList.Remove(this))
			return;

		OnHideAnim();
		OnLeaveView();
		ObjCached.SetActiveOptimizely(false);

		UGUIRoot.UGUIParamDelegate onClose = __onClose;
		// Cleared before the callback runs, so a callback that reopens this popup keeps the new
		// handler.
		__onClose = null;

		if (onClose != null)
			onClose(closeParameter);
		if (onFinished != null)
			onFinished(closeParameter);
	}
}
