/*
 * Shows one level preview per scroll row and keeps selection state in the shared scene handler. A
 * type 1 row binds to the source package and adds to a multi-level insert list. A type 2 row binds
 * to the destination package and picks a single insert target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Data;

public class PackageEditContainer : ScrollItem
{
	/// <summary>
	/// A value of 1 means a source row and 2 a destination row; 0 or any other value leaves the row
	/// unbound.
	/// </summary>
	public int containerType;
	public PackageEditSceneHandler sceneHandler;
	public PackageEditCtrl packageEditCtrl;
	public Level level;
	public Image sprBackground;
	public TextMeshProUGUI lblLevelNumber;

	public override void UpdateItemImpl(int index)
	{
		if (containerType == 1)
		{
			this.level = sceneHandler.srcPackage.levelArray[index];
			packageEditCtrl.Set(level, sceneHandler, lblLevelNumber);
			// Selection lives in the handler, so the highlight is derived again each time the row
			// is bound to an index.
			bool isSelected = sceneHandler.toBeInsertedList.Contains(level);
			SetColor(isSelected);
		}
		else if (containerType == 2)
		{
			this.level = sceneHandler.dstPackage.levelArray[index];
			packageEditCtrl.Set(level, sceneHandler, lblLevelNumber);
			bool isSelected = (sceneHandler.insertTarget == level);
			SetColor(isSelected);
		}
	}

	public override float GetVirtualLength(int index)
	{
		// Every row has the same fixed length, whatever the index.
		return 220;
	}

	public void HandleOnClickLevel()
	{
		if (level == null)
			return;

		if (containerType == 0)
			return;
		else if (containerType == 1)
		{
			// 단일 선택, 범위선택, 다중선택
			HandleOnClickType1();
		}
		else
			HandleOnClickType2();
	}

	private void HandleOnClickType1()
	{
		if (Input.GetKey(KeyCode.LeftShift))
		{
			// A range needs exactly one anchor. With anchor levelIndex 3 and clicked 7, indices 3
			// through 7 of the source levelArray are added.
			if (sceneHandler.toBeInsertedList.Count != 1)
				return;

			int minLevelIndex = Mathf.Min(sceneHandler.toBeInsertedList[0].levelIndex, level.levelIndex);
			int maxLevelIndex = Mathf.Max(sceneHandler.toBeInsertedList[0].levelIndex, level.levelIndex);
			// Old highlights are cleared before the list is rebuilt, then the top rows are
			// refreshed from it.
			sceneHandler.SetAllTopContainerAsInactive();
			sceneHandler.toBeInsertedList.Clear();
			for (int i = minLevelIndex; i < maxLevelIndex + 1; ++i)
				sceneHandler.toBeInsertedList.Add(sceneHandler.srcPackage.levelArray[i]);
			sceneHandler.UpdateAllTopContainer();
		}
		else if (Input.GetKey(KeyCode.LeftControl))
		{
			if (sceneHandler.toBeInsertedList.Contains(level))
			{
				sceneHandler.toBeInsertedList.Remove(level);
				SetColor(false);
			}
			else
			{
				sceneHandler.toBeInsertedList.Add(level);
				SetColor(true);
			}
		}
		else
		{
			sceneHandler.SetAllTopContainerAsInactive();
			sceneHandler.toBeInsertedList.Clear();
			sceneHandler.toBeInsertedList.Add(level);
			sceneHandler.UpdateAllTopContainer();
		}
	}

	private void HandleOnClickType2()
	{
		// Only one target is allowed, so every bottom row is dimmed before this one lights up.
		sceneHandler.SetAllBottomContainerAsInactive();
		sceneHandler.insertTarget = level;
		SetColor(true);
	}

	public void SetColor(bool active)
	{
		// Alpha 0 hides the background and alpha 1 shows it.
		if (active == false)	sprBackground.color = new Color(0.5f, 0.5f, 1, 0f);
		else						sprBackground.color = new Color(0.5f, 0.5f, 1, 1f);
	}
}
