/*
 * Main menu scene. On entry it refreshes the daily mark and the per-page package marks from
 * LocalDataCenter.notifyByMark. It then opens the popup named in the enter parameter or, if there
 * is none, starts the seven-day reward popup followed by the event popup. Button handlers record
 * the click on notifyByMark before changing scene or opening a popup.
 */
using UnityEngine;

public class MainSceneHandler : UGUIScene
{
	public GameObject objDailyMark;
	public GameObject[] objPackageMarkArray;

	public static void MoveToMainSceneWithDailyPuzzlePopup()
	{
		UGUIScene.ChangeTo("MainScene", new UGUIRoot.Parameter().Set("popup", "DailyPuzzlePopup"));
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
		ExitPopupHandler.ShowExitPopup("MainScene", string.Empty);
	}

	public override void OnLeaveView()
	{
	}

	public override void OnEnterView(UGUIRoot.Parameter enterParameter)
	{
		UpdateMarks();

		if (enterParameter.HasKey("popup") && !string.IsNullOrEmpty((string)enterParameter["popup"]))
		{
			UGUIPopup.ShowPopup((string)enterParameter["popup"]);
			return;
		}

		// ShowSevenDayRewardPopup receives ShowEventPopup as its follow-up; when it returns false,
		// the event popup opens directly.
		if (!SevenDayRewardPopupHandler.ShowSevenDayRewardPopup(ShowEventPopup))
		{
			ShowEventPopup();
		}
	}

	private void ShowEventPopup()
	{
		EventPopupHandler.OpenEventPopup(ShowEventPopup);
	}

	private void UpdateMarks()
	{
		LocalDataCenter.notifyByMark.UpdateDailyButtonMark(objDailyMark);

		// The index into objPackageMarkArray doubles as the package page number.
		for (int page = 0; page < objPackageMarkArray.Length; ++page)
		{
			objPackageMarkArray[page].SetActiveOptimizely(LocalDataCenter.notifyByMark.ExistsNewLevels(page));
		}
	}

	public void HandleOnClickPackageButton(int page)
	{
		LocalDataCenter.notifyByMark.MarkPackageButtonAsClicked(page);
		PackageSceneHandler.MoveToPackageScene(page);
	}

	public void HandleOnClickDailyPuzzleButton()
	{
		LocalDataCenter.notifyByMark.SetDailyMarkAsClicked();
		UpdateMarks();
		DailyPuzzlePopupHandler.OpenDailyPuzzlePopup();
	}

	public void HandleOnClickSettingButton()
	{
		UGUIPopup.ShowPopup("SettingPopup", new UGUIRoot.Parameter().Set("isPlayScene", false));
	}

	public void HandleOnClickStoreButton()
	{
		UGUIPopup.ShowPopup("StorePopup");
	}
}
