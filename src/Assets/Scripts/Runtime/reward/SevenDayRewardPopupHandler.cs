/*
 * Shows the seven-day attendance reward popup and grants the current day's reward when it appears.
 * The static entry point reads and clears the pending attendance day, collects which of the seven
 * days were already received, and passes both to the popup as parameters. On the instance side,
 * item views are cloned once from a template and previewed before entry. They get their final
 * state when the show animation runs, right after the day's item is granted. Escape and the get
 * button both close the popup, and leaving hides every item.
 */
using PriveLio.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SevenDayRewardPopupHandler : UGUIPopup 
{
    #region static 

    public const int REWARD_DAY_COUNT = 7;

    /// <summary>
    /// Returns false without opening anything when the pending day is outside 1 to 7; onClose is
    /// then not called.
    /// </summary>
    public static bool ShowSevenDayRewardPopup(System.Action onClose)
    {
        var rewardedList = new List<bool>();
        var today = LocalDataCenter.attendance.willBeReceived;
        // Cleared before validation, so even an invalid pending day is consumed by one call.
        LocalDataCenter.attendance.willBeReceived = -1;

        for (var i = 1; i <= SevenDayRewardPopupHandler.REWARD_DAY_COUNT; i++)
        {
            rewardedList.Add(LocalDataCenter.attendance.HasRecivedReward(i));            
        }
        if (today < 1 || today > SevenDayRewardPopupHandler.REWARD_DAY_COUNT)
        {
            Debugger.Log("SevenDayRewardPopupHandler.Attendance.InvalidToday : " + today);
            return false;
        }        
        Debugger.Log("SevenDayRewardPopupHandler.Attendance.Success:" + today);
        // Converted to a zero-based index: a pending day of 3 becomes 2, matching rewardArray and
        // the item positions.
        today--;

        var param = new UGUIRoot.Parameter().Set("rewarded", rewardedList).Set("today", today);        
        ShowPopup("SevenDayRewardPopup", param, (parameter) => {
            onClose();
        });

        return true;
    }

    #endregion

    private bool __isInitialized = false;
    public DayRewardItem objItemSource;
    public Transform[] tfmItemParentArray;
    [System.NonSerialized]
    public List<DayRewardItem> objItemList;

    /// <summary>
    /// Runs once and clones one item per parent transform, so at least seven parents are needed for
    /// the preview loop in OnPreEnterView. The template and all clones start hidden.
    /// </summary>
    private void Initialize()
    {
        if(__isInitialized)
        {
            return;
        }
        __isInitialized = true;
        
        objItemList = new List<DayRewardItem>();
        for(var i = 0; i < tfmItemParentArray.Length; i++)
        {
            var item = Instantiate(objItemSource, tfmItemParentArray[i]);
            item.TfmCached.localPosition = Vector3.zero;
            objItemList.Add(item);
            CBUtility.SetActiveOptimizely(item.ObjCached, false);
        }

        CBUtility.SetActiveOptimizely(objItemSource.ObjCached, false);
    }

    public override void OnPreEnterView(Parameter enterParameter)
    {
        base.OnPreEnterView(enterParameter);
        Initialize();

        for(var i = 0; i < REWARD_DAY_COUNT; i++)
        {
            objItemList[i].Preview(i + 1);
        }
    }
    public override void OnEnterView(Parameter enterParameter)
    {
    }

    /// <summary>
    /// Grants the reward at zero-based index today, then stores that index for the local push step
    /// that follows.
    /// </summary>
    private void ProcessReceive(int today)
    {
        Debugger.Assert(today > -1 && today < DataContainer<Data.Root>.Data.sevenDayReward.rewardArray.Length, "SevenDayRewardPopup.ProcessReceive.today : " + today);
        
        var item = DataContainer<Data.Root>.Data.sevenDayReward.rewardArray[today];

        var itemKey = item.itemKey;
        var itemCount = item.itemCount;

        CBUtility.Gain(itemKey, itemCount);

        // PUSH 용
        PlayerPrefsHelper.intValue["key.att.push"] = today;

        UGUIDirector<Director>.Instance.ProcessOfLocalPush();
    }

    [ContextMenu("Test")]
    public void Test()
    {
        Initialize();        
        var rewarded = new List<bool>() { false, true, true, true, false, true, false, false };
        Set(rewarded, 3);
    }

    /// <summary>
    /// Picks one state per day from today: earlier days show received or not from rewardedList,
    /// today is marked, and later days are hidden. With today 2, days 1 and 2 follow the flags, day
    /// 3 is today, and days 4 to 7 are hidden; flags at today or later are never read.
    /// </summary>
    public void Set(List<bool> rewardedList, int today)
    {
        for (var i = 0; i < REWARD_DAY_COUNT; i++)
        {
            var itemType = DayRewardItem.ItemType.NONE;

            if (i == today)
            {
                itemType |= DayRewardItem.ItemType.TODAY;
            }
            else if (i > today)
            {
                itemType |= DayRewardItem.ItemType.HIDE;
            }
            else if (rewardedList[i])
            {
                itemType |= DayRewardItem.ItemType.REWARDED;
            }
            else
            {
                itemType |= DayRewardItem.ItemType.NOT_REWARDED;
            }

            objItemList[i].Set(i + 1, itemType, 
                DataContainer<Data.Root>.Data.sevenDayReward.rewardArray[i].itemKey, 
                DataContainer<Data.Root>.Data.sevenDayReward.rewardArray[i].itemCount
                );
        }
    }

    public override void DoDataExchange()
    {
    }
    public override void OnEscape()
    {
        HandleOnClickGetButton();
    }
    public override void OnLeaveView() 
    {
        objItemList.ForEach((item) => {
            CBUtility.SetActiveOptimizely(item.ObjCached, false);
        });
    }

	public override void OnShowAnim()
	{
        // The reward is granted before the views are set, each time this animation hook runs.
        var rewarded = _storedOpenParameter["rewarded"] as List<bool>;
        var today = (int)_storedOpenParameter["today"];

        // 보상을 저장
        ProcessReceive(today);

        Set(rewarded, today);
	}
	public override void OnHideAnim()
	{
	}

    public void HandleOnClickGetButton()
    {
        Close(null, null);
    }
}
