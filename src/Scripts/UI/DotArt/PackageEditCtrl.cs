/*
 * Loads a level preview when Set is called, then finishes its post-processing a few frames later
 * in Update.
 */
using UnityEngine;
using Data;
using TMPro;

public class PackageEditCtrl : MiniCtrl
{
	private bool __isAlloc;

	private int? __waitFrameCount;

	private void Alloc(PackageEditSceneHandler sceneHandler)
	{
		if (__isAlloc)
		{
			return;
		}
		__isAlloc = true;
		Initialize(sceneHandler.sceneMainCamera);
	}

	public void Set(Level level, PackageEditSceneHandler sceneHandler, TextMeshProUGUI lblLevelNumber)
	{
		Alloc(sceneHandler);

		ProcessLeaveOrClear();
		LoadLevel(level, false);

		// Update counts 2, 1, 0, -1, so post-processing runs on the fourth Update after Set.
		__waitFrameCount = 2;

		lblLevelNumber.text = level.levelIndex.ToString();
	}

	private void Update()
	{
		if (__waitFrameCount == null)
		{
			return;
		}
		if (__waitFrameCount > -1)
		{
			--__waitFrameCount;
		}
		else
		{
			PostProcessOfLoadLevel(false);
			CachingDotScreenPos();
			__waitFrameCount = null;
		}
	}
}
