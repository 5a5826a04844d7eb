/*
 * Drives one day cell: Preview shows a plain "Day N" label with no count and no animation, while
 * Set turns the ItemType flag combination into the enabled child objects and the animator state
 * that plays. Set tests each flag bit separately, so the flags can be combined.
 */
using PriveLio.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DayRewardItem : CachedMonoBehaviour 
{
    /// <summary>
    /// Each value is its own bit, so flags combine; for example TODAY | NOT_REWARDED is 2 | 8 = 10,
    /// and Set tests each bit on its own.
    /// </summary>
    [System.Flags]
    public enum ItemType
    {
        NONE = 0,
        HIDE = 1 << 0,
        TODAY = 1 << 1,
        REWARDED = 1 << 2,
        NOT_REWARDED = 1 << 3,
    }

    public TextMeshProUGUI lblDay;
    public GameObject objHintParent;
    public TextMeshProUGUI lblHintCount;

    public GameObject objGift;
    public GameObject objRewarded;
    public GameObject objNotRewarded;
    public GameObject objBlank;
    public GameObject objToday;

    public Animator rewardAnimator;

    public void Preview(int index)
    {
        // The animator is switched off so neither the "check" nor the "appear" state plays on a
        // preview cell.
        rewardAnimator.enabled = false;

        lblHintCount.text = string.Empty;
        lblDay.text = string.Format("Day {0}", index);
        
        CBUtility.SetActiveOptimizely(ObjCached, true);
    }

    public void Set(int index, ItemType itemType, string itemKey, int hintCount)
    {
        CBUtility.SetActiveOptimizely(ObjCached, true);

        lblHintCount.text = hintCount.ToString();

        // Only the key "hint" passes the assert, but the count label above has already been
        // written either way.
        Debugger.Assert(itemKey.Equals("hint"), "item is not hint");

        // objGift and objHintParent get opposite values from the HIDE bit. The gift's scale goes
        // back to one each time HIDE is set.
        CBUtility.SetActiveOptimizely(objGift, (itemType & ItemType.HIDE) != 0);
        if ((itemType & ItemType.HIDE) != 0)
        {
            objGift.transform.localScale = Vector3.one;
        }
        CBUtility.SetActiveOptimizely(objHintParent, (itemType & ItemType.HIDE) == 0);

        CBUtility.SetActiveOptimizely(objToday, (itemType & ItemType.TODAY) != 0);
        CBUtility.SetActiveOptimizely(objRewarded, (itemType & ItemType.REWARDED) != 0);
        CBUtility.SetActiveOptimizely(objNotRewarded, (itemType & ItemType.NOT_REWARDED) != 0);
        // objBlank is on when either REWARDED or NOT_REWARDED is set.
        CBUtility.SetActiveOptimizely(objBlank, ((itemType & ItemType.REWARDED) != 0) || ((itemType & ItemType.NOT_REWARDED) != 0));

        // REWARDED wins over TODAY: flags TODAY | REWARDED (2 | 4 = 6) play "check", not "appear".
        // Playing at normalized time 0 restarts the state from its first frame.
        if ((itemType & ItemType.REWARDED) != 0)
        {
            rewardAnimator.enabled = true;
            rewardAnimator.Play("check", 0, 0);
        }
        else if ((itemType & ItemType.TODAY) != 0)
        {
            rewardAnimator.enabled = true;
            rewardAnimator.Play("appear", 0, 0);
        }
        else
        {
            rewardAnimator.enabled = false;
            rewardAnimator.StopPlayback();
        }
    }
}
