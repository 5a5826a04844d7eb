/*
 * Supplies rows to a scroll list of cleared levels, each with a fixed length of 220. The level
 * list is rebuilt on every item update by walking pages, their packages and each package's levels
 * in order, so index refers to that traversal order.
 */
using Data;
using PriveLio.Diagnostics;
using System.Collections.Generic;
using UnityEngine;

public class ClearPuzzleContainer : ScrollItem
{
    public ClearedPuzzleCtrl clearedPuzzleCtrl;

    public override void UpdateItemImpl(int index)
    {
        var clearedLevelList = ClearPuzzleContainer.GetAllClearedLevel();
        var level = clearedLevelList[index];

        clearedPuzzleCtrl.Set(level);
    }

    public override float GetVirtualLength(int index)
    {
        return 220f;
    }

    /// <summary>
    /// Returns an empty list when no page has a cleared level.
    /// </summary>
    public static List<Data.Level> GetAllClearedLevel()
    {
        var clearedLevelList = new List<Data.Level>();
        var totalPageCount = DataContainer<Data.Root>.Data.GetPackagePageCount();

        for (var i = 0; i < totalPageCount; i++)
        {
            var packageArray = DataContainer<Data.Root>.Data.GetPackageByPage(i);
            foreach (var package in packageArray)
            {
                for (var j = 0; j < package.levelArray.Length; j++)
                {
                    if (package.levelArray[j].record.isCleared)
                    {
                        clearedLevelList.Add(package.levelArray[j]);
                    }
                }
            }
        }

        return clearedLevelList;
    }
}
