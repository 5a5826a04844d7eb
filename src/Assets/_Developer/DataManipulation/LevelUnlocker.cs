/*
 * Unlocks the level at index 0 of every package listed on the package scene.
 */
using UnityEngine;
using PriveLio;

public class LevelUnlocker
{
	public void UpdateLevelLockingStatus()
	{
		CBUtility.SafeArrayForEach (DataContainer<Data.Root>.Data.packageArray, (Data.Package package) => {
			if (false == package.listedOnPackageScene)
				return;

			for (int i = 0; i < package.levelArray.Length; ++i)
			{
				// Only levels still locked are changed and saved, so repeated calls do not save
				// again.
				if (package.levelArray [i].levelIndex == 0 && package.levelArray [i].record.isLocked)
				{
					package.levelArray [i].record.isLocked = false;
					package.levelArray [i].SaveContext ();
				}
			}
		});
	}
}
