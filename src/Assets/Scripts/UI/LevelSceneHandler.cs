/*
 * Shows the levels of one package as pages in an infinite scroll. OnEnterView looks up the package
 * named in the entry parameter and sets the page count. On the first entry only, it links each
 * LevelPageHandler back to this handler and starts the scroll. On each entry it creates any
 * missing widgets, routes their clicks to HandleOnClickLevelWidget, and refreshes. Pages then call
 * back GetLevelCount and GetLevelPage to fill their slots.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LevelSceneHandler : UGUIScene
{
	public InfiniteScroll scroll;
	public TextMeshProUGUI lblPackageName;

	private Data.Package __package;

	public static void MoveToLevelScene(string packageName)
	{
		UGUIScene.ChangeTo("LevelScene", new UGUIRoot.Parameter().Set("package", packageName));
	}

	public int GetLevelCount()
	{
		return __package.levelArray.Length;
	}

	public List<Data.Level> GetLevelPage(int page)
	{
		int start = page * LevelPageHandler.CONTENT_COUNT;
		// Example with 45 levels: page 2 starts at 40 and the count clamps to 5.
		int count = Mathf.Clamp(__package.levelArray.Length - start, 0, LevelPageHandler.CONTENT_COUNT);
		return new List<Data.Level>(__package.levelArray).GetRange(start, count);
	}

	public override void DoDataExchange()
	{
	}

	public override void OnEscape()
	{
		if (UGUIPopup.IsOpen())
		{
			return;
		}
		HandleOnClickBackButton();
	}

	public override void OnLeaveView()
	{
	}

	public override void OnEnterView(UGUIRoot.Parameter enterParameter)
	{
		__package = DataContainer<Data.Root>.Data.FindPackage((string)enterParameter["package"]);
		lblPackageName.text = __package.packageName;

		// Ceiling division: 45 levels gives (45+19)/20 = 3 pages.
		scroll.limited.max = (__package.levelArray.Length + LevelPageHandler.CONTENT_COUNT - 1) / LevelPageHandler.CONTENT_COUNT;
		if (!scroll.started)
		{
			foreach (LevelPageHandler pageHandler in scroll.GetComponentsInChildren<LevelPageHandler>(true))
			{
				pageHandler.sceneHandler = this;
			}
			scroll.started = true;
			scroll.Set();
		}

		foreach (ScrollItem item in scroll.ItemList)
		{
			LevelPageHandler pageHandler = (LevelPageHandler)item;
			// Widgets are built once per page item, but the click handler is rebound on every
			// entry.
			if (pageHandler.levelWidgetHandlerList.Count == 0)
			{
				pageHandler.Initialize();
			}
			pageHandler.levelWidgetHandlerList.ForEach(widget => widget.btnParameterized.onClickWithParameter = HandleOnClickLevelWidget);
		}
		scroll.Refresh();
	}

	public void HandleOnClickLevelWidget(List<string> parameterNameList)
	{
		// Slot 0 holds the level index that SetLevel wrote as a string, and it is used directly as
		// the array position.
		Data.Level level = __package.levelArray[int.Parse(parameterNameList[0])];
		if (level.record.isLocked)
		{
			return;
		}

		PlaySceneHandler.MoveToPlayScene((int)PlayScene.GameMode.PackageSelectMode, __package.packageName, level.levelIndex);
	}

	public void HandleOnClickBackButton()
	{
		PackageSceneHandler.MoveToPackageScene(__package.page);
	}
}
