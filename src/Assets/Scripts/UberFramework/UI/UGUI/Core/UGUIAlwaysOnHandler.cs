/*
 * Forwards clicks on the stretched camera-space button to the global curtain click of
 * EventCallbackManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIAlwaysOnHandler : MonoBehaviour
{
	public UGUIButton btnStretchedCameraSpace;
	public Image sprStretchedCameraSpace;

	public void HandleOnClickStretchedCameraSpace()
	{
		SingletonMonoBehaviour<EventCallbackManager>.Instance.DoClickGlobalCurtain();
	}
}
