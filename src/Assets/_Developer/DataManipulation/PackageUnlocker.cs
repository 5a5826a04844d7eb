/*
 * Updates the cleared and locked flags of packages listed on the package scene, and saves each
 * package whose flag changes. UpdatePackageLockingStatus reads the isCleared values that
 * UpdatePackageClearStatus sets. Running the clear pass first therefore lets a package whose
 * prerequisite was just cleared unlock in the same update.
 */
using System;
using UnityEngine;
using PriveLio;

public class PackageUnlocker
{
	public void UpdatePackageClearStatus()
	{
		Array.ForEach (DataContainer<Data.Root>.Data.packageArray, (Data.Package pack) => {

			if (false == pack.listedOnPackageScene)
				return;
			
			if (pack.record.isCleared)
				return;

			// A package counts as cleared once its last level is cleared.
			Data.Level targetLevel = pack.levelArray[pack.levelArray.Length - 1];
			
			if (targetLevel.record.isCleared == false)
				return;

			pack.record.isCleared = true;
			pack.SaveContext();
		});
	}

	public void UpdatePackageLockingStatus()
	{
		int totalStarCount = DataContainer<Data.Root>.Data.GetTotalStarCount();

		Array.ForEach (DataContainer<Data.Root>.Data.packageArray, (Data.Package pack) => {

			if (false == pack.listedOnPackageScene)
				return;

			// No star requirement and no prerequisite means the package starts open, and a package
			// found in Wallet unlocks regardless of stars.
			if (pack.unlockCondition.starCount < 1 && string.IsNullOrEmpty(pack.unlockCondition.unlockPackageName))
			{
				Unlock(pack);
				return;
			}

			if (Wallet.Get(pack.GetIAPKey()) != null) {
				Unlock(pack);
				return;
			}

			// Otherwise both must hold: enough total stars, and a prerequisite that exists and is
			// cleared. For example, needing 30 stars with 35 owned still waits on the
			// prerequisite.
			bool star = totalStarCount >= pack.unlockCondition.starCount;
			bool prev = true;
			
			if (string.IsNullOrEmpty(pack.unlockCondition.unlockPackageName) == false)
			{
				var unlockPackage = DataContainer<Data.Root>.Data.FindPackage(pack.unlockCondition.unlockPackageName);
				prev = unlockPackage != null && unlockPackage.record.isCleared;
			}
			
			if (!star || !prev)
				return;
			
			Unlock (pack);
		});
	}

	/// <summary>
	/// Saves only when the package was locked, and no path here sets isLocked back to true.
	/// </summary>
	void Unlock(Data.Package pack)
	{
		if (!pack.record.isLocked)
			return;

		PriveLio.Diagnostics.Debugger.Log ("package is unlocked : " + pack.packageName);
		pack.record.isLocked = false;
		pack.SaveContext ();
	}
}
