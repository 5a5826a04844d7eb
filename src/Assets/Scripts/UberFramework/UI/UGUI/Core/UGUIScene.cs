/*
 * Switches the current scene. It finds the scene by name, leaves and hides the previous one, and
 * sets currentHandler before entering the new one, then calls onChanged. Handlers always get a
 * non-null parameter.
 */
using UnityEngine;

public abstract class UGUIScene : UGUIViewController
{
	public static void ChangeTo(string sceneName, UGUIRoot.Parameter parameter = null, UGUIRoot.UGUIParamDelegate onChanged = null)
	{
		UGUIScene scene = UGUIRoot.Instance.FindView<UGUIScene>(sceneName);
		if (scene == null)
		{
			Debug.LogError("UGUIScene.ChangeTo: no scene named " + sceneName);
			return;
		}

		if (parameter == null)
			parameter = new UGUIRoot.Parameter();

		UGUIViewController previous = currentHandler;
		if (previous != null)
		{
			previous.OnLeaveView();
			previous.ObjCached.SetActiveOptimizely(false);
		}

		currentHandler = scene;
		scene.EnterView(parameter);

		if (onChanged != null)
			onChanged(parameter);
	}
}
