/*
 * Lists the daily puzzle difficulties as cards and routes a tapped card to its next screen. Awake
 * clones the template item DIFFICULTY_LENGTH times under the grid, stamps each clone with its
 * index and hides the template. OnEnterView then refreshes every clone from
 * LocalDataCenter.dailyPuzzle, so Awake must have filled the list first. A click selects the
 * card's difficulty, then opens the unlock popup or the play-more confirm, or goes straight to the
 * play scene.
 */
using Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PriveLio.Diagnostics;

public class DailyPuzzlePopupHandler : UGUIPopup
{
    public const int DIFFICULTY_LENGTH = 4;

    public DailyPuzzleItem originalItem;
    public GridLayoutGroup grid;

    [System.NonSerialized] public List<DailyPuzzleItem> objItemList = new List<DailyPuzzleItem>();
    
    public static void OpenDailyPuzzlePopup()
    {
        ShowPopup("DailyPuzzlePopup", null, null);
    }

    public override void DoDataExchange()
    {
        
    }

    public override void OnEscape()
    {
        Close();
    }

    public override void OnLeaveView()
    {
    }

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {
        Debugger.Assert(objItemList != null && objItemList.Count == DIFFICULTY_LENGTH);

        for (var i = 0; i < DIFFICULTY_LENGTH; i++)
        {
            var clearStatus = LocalDataCenter.dailyPuzzle.GetClearStatus(i);
            var isUnlocked = LocalDataCenter.dailyPuzzle.IsUnlocked(i);
            // Only the last index gets the orange six-by-six backing; with 4 difficulties that is
            // index 3.
            objItemList[i].Set(clearStatus, isUnlocked, i == DIFFICULTY_LENGTH - 1);
        }
    }

    public override void OnShowAnim()
    {
    }

    public override void OnHideAnim()
    {
    }

    void Awake()
    {
        var parentRtm = grid.transform;

        for (var i = 0; i < DIFFICULTY_LENGTH; i++)
        {
            var obj = Instantiate(originalItem, parentRtm);
            obj.difficulty = i;
            obj.TfmCached.localScale = Vector3.one;
            objItemList.Add(obj);
        }

        originalItem.ObjCached.SetActiveOptimizely(false);
    }

    public void HandleOnClickPlayButton(DailyPuzzleItem item)
    {
        bool isAvailableBuild = true;

        if(DefineHelper.IsEditor)
        {

        }
        else if (PriveLio.Profile.IsEnableCheat)
        {

        }

        // Select runs before the status check, so the data center's selection changes even when
        // the click is then ignored.
        LocalDataCenter.dailyPuzzle.Select(item.difficulty);

        // Statuses ordered above replay stop here with no navigation.
        if (item.clearStatus > (int)ClearStatus.replay)
        {
            return;
        }

        if (isAvailableBuild && item.isLocked)
        {
            DailyPuzzleUnlockPopupHandler.OpenDailyPuzzleUnlockPopup(() =>
            {
                Close();
            });
        }
        else if (item.clearStatus == (int)ClearStatus.replay)
        {
            // Both play paths close this popup first and act in the close callback. For replay,
            // the play-more popup's bool result decides whether the scene changes.
            Close(null, x =>
            {
                DailyPuzzlePlayMorePopupHandler.OpenDailyPuzzlePlayMorePopup(param =>
                {
                    var confirm = (bool)param["bool"];
                    if (confirm)
                    {
                        PlaySceneHandler.MoveToPlayScene(1,
                            LocalDataCenter.dailyPuzzle.GetStageName(),
                            LocalDataCenter.dailyPuzzle.currentLevelIndex);
                    }
                });
            });
        }
        else
        {
            Close(null, x =>
            {
                PlaySceneHandler.MoveToPlayScene(1, 
                    LocalDataCenter.dailyPuzzle.GetStageName(),
                    LocalDataCenter.dailyPuzzle.currentLevelIndex);
            });
        }
    }

    public void HandleOnClickCloseButton()
    {
        Close();
    }
}
