/*
 * Shows one daily puzzle card. Set takes a clear status and an unlock flag, fills the title and
 * description from the daily puzzle table row at index difficulty, and picks the red or orange
 * backing. It then turns on at most one of the cleared, locked or playable overlays, after HideAll
 * has turned them all off. The owning popup assigns difficulty before calling Set, and later reads
 * isLocked and clearStatus back when the card is clicked.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Assertions;
using PriveLio.Diagnostics;
using StringBuilder = System.Text.StringBuilder;
using Data;

public class DailyPuzzleItem : CachedMonoBehaviour
{
    public UGUIButton btn;
    public Image sprBack;
    public TextMeshProUGUI lblTitle;
    public TextMeshProUGUI lblDescription;

    public GameObject objPlayable;
    public GameObject objLocked;
    public GameObject objCleared;
    
    public TextMeshProUGUI lblReceivedCount;
    public GameObject objBackRed;
    public GameObject objBackOrange;

    /// <summary>
    /// Row index into the daily puzzle table. The creating popup must set it before Set runs,
    /// because Set reads it for both labels.
    /// </summary>
    [NonSerialized] public int difficulty = 0;
    [NonSerialized] public bool isLocked;
    [NonSerialized] public int clearStatus;

    public void Set(int clearStatus, bool isUnlocked, bool isSixBySixLevel = false)
    {
        this.clearStatus = clearStatus;

        this.isLocked = !isUnlocked;

        objBackRed.SetActiveOptimizely(!isSixBySixLevel);
        objBackOrange.SetActiveOptimizely(isSixBySixLevel);
        lblTitle.text = DataContainer<Root>.Data.dailyPuzzle[difficulty].dailyPuzzleName;        
        lblDescription.text = DataContainer<Root>.Data.dailyPuzzle[difficulty].dailyPuzzleDescription;
        HideAll();
        
        // The available status is checked before the lock flag, so the lock flag has no effect
        // here: the cleared overlay shows and the button is switched off.
        if (this.clearStatus == (int)ClearStatus.available)
        {
            objCleared.SetActiveOptimizely(true);
            btn.enabled = false;
            btn.interactable = false;
        }
        else
        {
            if (isLocked)
            {
                objLocked.SetActiveOptimizely(true);
            }
            else
            {
                switch ((ClearStatus)this.clearStatus)
                {
                    case ClearStatus.claim:
                        // The count reads 0 / 1 for claim and 1 / 1 for replay. Any other status
                        // trips the assert and leaves every overlay hidden.
                        lblReceivedCount.text = "0 / 1";
                        objPlayable.SetActiveOptimizely(true);
                        break;
                    case ClearStatus.replay:
                        lblReceivedCount.text = "1 / 1";
                        objPlayable.SetActiveOptimizely(true);
                        break;
                    default:
                        Debugger.Assert(false, "invalid clear status : " + this.clearStatus);
                        break;
                }
            }
        }
    }

    void HideAll()
    {
        objPlayable.SetActiveOptimizely(false);
        objLocked.SetActiveOptimizely(false);
        objCleared.SetActiveOptimizely(false);
    }

    void SetButtonAsEnterable()
    {
        
    }

    void SetButtonAsVideoViewable()
    {
        
    }
}
