/*
 * Fills one scroll row from the package at its index on PackageSceneHandler.LastSelectedPage. A
 * click either opens the unlock popup or marks the package as seen and moves to its level scene.
 */
using System;
using UnityEngine;
using TMPro;

public class PackageWidgetHandler : ScrollItem
{
	public TextMeshProUGUI lblPackageName;
	public TextMeshProUGUI lblProgress;
	public GameObject objLocked;
	public GameObject objCleared;
	public GameObject objNewMark;

	private Data.Package __package;

	public override void UpdateItemImpl(int index)
	{
		__package = DataContainer<Data.Root>.Data.GetPackageByPage(PackageSceneHandler.LastSelectedPage)[index];

		// Progress counts cleared levels, so 3 cleared out of 10 shows 3/10.
		int clearedCount = Array.FindAll(__package.levelArray, (Data.Level level) => level.record.isCleared).Length;
		lblPackageName.text = __package.packageName;
		lblProgress.text = string.Format("{0}/{1}", clearedCount, __package.levelArray.Length);

		objLocked.SetActiveOptimizely(__package.record.isLocked);
		objCleared.SetActiveOptimizely(__package.record.isCleared);
		objNewMark.SetActiveOptimizely(!__package.record.isLocked && LocalDataCenter.notifyByMark.IsPossibleToShowNewMark(__package.packageName, LocalDataCenter.notifyByMark.MakePackageKey(__package.packageName)));
	}

	public void HandleOnClickPackage()
	{
		if (UnlockPackagePopupHandler.OpenUnlockPackagePopup(__package, this))
		{
			return;
		}

		// Writes 1 under the same key that IsPossibleToShowNewMark receives, before leaving the
		// scene.
		PlayerPrefsHelper.intValue[LocalDataCenter.notifyByMark.MakePackageKey(__package.packageName)] = 1;
		LevelSceneHandler.MoveToLevelScene(__package.packageName);
	}
}
