/*
 * LevelPageHandler is one scroll page holding CONTENT_COUNT level widgets cloned from a template.
 * When the scroll gives it a page index, it asks the scene handler for that page's levels, fills
 * widgets in order and hides the unused ones. LevelWidgetHandler.SetLevel picks a single status
 * icon by priority: cleared, then last level, then gift, then locked, then plain. It also writes
 * the button parameters that the scene reads when a widget is clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using TMPro;
using Data;

public class LevelPageHandler : ScrollItem
{
	// 레벨 선택창에서 Level별 content count 정의
	public const int CONTENT_COUNT = 20;
	
	[System.NonSerialized]
	public int levelPage;

	public LevelSceneHandler sceneHandler;
	public LevelWidgetHandler levelWidgetSource;
	public Transform tfmLevelWidgetParent;

	[HideInInspector]
	public List<LevelWidgetHandler> levelWidgetHandlerList = new List<LevelWidgetHandler>();

	public override float GetVirtualLength(int index)
	{
		// Every page reports the same fixed length, whatever its index.
		return 640;
	}

	public void Initialize()
	{
		// Clearing first means the list holds exactly CONTENT_COUNT widgets afterwards.
		levelWidgetHandlerList.Clear();
		for ( int i = 0 ; i < CONTENT_COUNT ; ++i )
		{
			LevelWidgetHandler widget = Instantiate(levelWidgetSource, tfmLevelWidgetParent);
			levelWidgetHandlerList.Add(widget);
		}
		// The template is hidden after cloning, so only its copies are visible.
		CBUtility.SetActiveOptimizely(levelWidgetSource.ObjCached, false);
	}

	public override void UpdateItemImpl(int index)
	{
		levelPage = index;
		UpdatePage(index);
	}

	private void UpdatePage(int page)
	{

		int levelCount = sceneHandler.GetLevelCount();
		List<Level> levelList = sceneHandler.GetLevelPage(page);

		// i counts filled slots; on a last page with 5 levels, widgets 0–4 show and 5–19 are
		// hidden.
		int i = 0;
		levelWidgetHandlerList.ForEach(widget =>
		{
			if (i > levelList.Count - 1)
			{
				CBUtility.SetActiveOptimizely(widget.ObjCached, false);
				return;
			}

			CBUtility.SetActiveOptimizely(widget.ObjCached, true);
			Level level = levelList[i];
			// The last-level flag compares against the whole package's count, not the page's, so
			// at most one widget in the package gets it.
			widget.SetLevel(level, (level.levelIndex == levelCount - 1));
			++i;
		});
	}
}

public class LevelWidgetHandler : CachedMonoBehaviour 
{
	// 레벨 번호 생성 -> lblLevel에 텍스트 직접 입력
	public LevelPageHandler pageHandler;
	public TextMeshProUGUI lblLevel;
	public GameObject objVideo;
	public ParameterizedButton btnParameterized;

	public GameObject objCleared;
	public GameObject objGift;
	public GameObject objClearedPack;
	public GameObject objLocked;
	public GameObject objArtLevelMark;

	public GameObject objArtLevelOutline;

	public void SetLevel(Level level, bool isLastLevel)
	{
		// "{0:00}" pads to two digits: index 0 shows "01", and index 99 shows "100".
		lblLevel.text = string.Format("{0:00}", level.levelIndex + 1);
		// HandleOnClickLevelWidget reads slot 0 as the level index; slot 1 tags the lock state.
		btnParameterized.parameterNameList[0] = level.levelIndex.ToString();
		btnParameterized.parameterNameList[1] = (level.record.isLocked) ? "levelWidgetIsLocked" : "levelWdigetIsUnlocked";
		// The label stays hidden unless the cleared branch or the plain branch turns it back on.
		CBUtility.SetActiveOptimizely(lblLevel.gameObject, false);

		// 레벨 선택창에서 ART LEVEL 뱃지 달리는 조건
		CBUtility.SetActiveOptimizely(objArtLevelMark, (level.artLevelProperty > 0 && !level.record.isCleared));
		// border 처리
		CBUtility.SetActiveOptimizely(objArtLevelOutline, (level.artLevelProperty > 0));

		
		// The branch order sets the priority, so a cleared level never shows the gift or locked
		// icon even if those flags are set.
		if (level.record.isCleared == true)
		{
			CBUtility.SetActiveOptimizely(lblLevel.gameObject, true);
			CBUtility.SetActiveOptimizely(objCleared, true);
			CBUtility.SetActiveOptimizely(objLocked, false);
			CBUtility.SetActiveOptimizely(objGift, false);
			CBUtility.SetActiveOptimizely(objClearedPack, false);
		}
		else if (isLastLevel == true)
		{
			CBUtility.SetActiveOptimizely(objClearedPack, true);
			CBUtility.SetActiveOptimizely(objCleared, false);
			CBUtility.SetActiveOptimizely(objLocked, false);
			CBUtility.SetActiveOptimizely(objGift, false);
		}
		else if (level.canBeReceivedGift == true)
		{
			CBUtility.SetActiveOptimizely(objGift, true);
			CBUtility.SetActiveOptimizely(objCleared, false);
			CBUtility.SetActiveOptimizely(objLocked, false);
			CBUtility.SetActiveOptimizely(objClearedPack, false);
		}
		else if (level.record.isLocked == true)
		{
			CBUtility.SetActiveOptimizely(objLocked, true);
			CBUtility.SetActiveOptimizely(objCleared, false);
			CBUtility.SetActiveOptimizely(objClearedPack, false);
			CBUtility.SetActiveOptimizely(objGift, false);
		}
		else
		{
			CBUtility.SetActiveOptimizely(lblLevel.gameObject, true);
			// Cleared levels were handled by the first branch, so this always passes false here.
			CBUtility.SetActiveOptimizely(objCleared, level.record.isCleared);
			CBUtility.SetActiveOptimizely(objLocked, false);
			CBUtility.SetActiveOptimizely(objGift, false);
			CBUtility.SetActiveOptimizely(objClearedPack, false);
		}
	}
}
