/*
 * Shows a one-time event notice from eventNotificationArray and grants its item reward.
 * OpenEventPopup picks the first entry for the current platform whose PlayerPrefs key is unset,
 * marks that key and opens the popup with the entry's fields as parameters. OnEnterView fills the
 * labels and grants the item at once, before any button is pressed. OnPreShowAnim runs the gift
 * animation coroutine, and Clear stops it and kills its sequence on leave or re-entry.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;
using System;
using Data;
using TMPro;
using Holoville.HOTween;
using PriveLio.Diagnostics;
using SeltaVex;

public class EventPopupHandler : UGUIPopup
{
    public TextMeshProUGUI lblTitle = null;
    public TextMeshProUGUI lblContent = null;

    public GameObject objRoot = null;
    public GameObject objGift = null;
    public GameObject objRibbon = null;
    public GameObject objHint = null;

    public TextMeshProUGUI lblMessage = null;

    /// <summary>
    /// Holds the gift bounce and shake, kept so Clear can kill it if the popup leaves
    /// mid-animation.
    /// </summary>
    Sequence __seq = null;

    public static bool OpenEventPopup(System.Action callback)
    {
        if (null == DataContainer<Root>.Data.eventNotificationArray)
        {
            return false;
        }

        for (int i = 0; i < DataContainer<Root>.Data.eventNotificationArray.Length; i++)
        {
            var noti = DataContainer<Root>.Data.eventNotificationArray[i];

            // The editor and Android devices take only Android entries, and iOS devices only
            // non-Android ones. On any other platform, none of these checks skips an entry.
            if (DefineHelper.IsEditor && !noti.isAndroid) continue;

            if (DefineHelper.IsAndroidDevice && !noti.isAndroid) continue;

            if (DefineHelper.IsIOSDevice && noti.isAndroid) continue;

            var key = string.Format("key.eventnoti.{0}", noti.uniqueKey);
            if (!PlayerPrefsHelper.HasKey(key))
            {
                // The key is written before showing, so this notice is never offered again even if
                // the popup is closed at once. The method returns true after the first match, so
                // at most one popup opens per call.
                PlayerPrefsHelper.intValue[key] = 0;

                UGUIPopup.ShowPopup("EventPopup", new UGUIRoot.Parameter()
                    .Set("itemKey", noti.itemKey)
                    .Set("itemCount", noti.itemCount)
                    .Set("title", noti.title)
                    .Set("content", noti.content)
                    .Set("message", noti.message),
                    param =>
                    {
                        callback();
                    });

                return true;
            }
        }

        return false;
    }

    private void Clear()
    {
        if (__seq != null)
        {
            HOTween.Kill(__seq);
            __seq = null;
        }

        if (ObjCached.activeInHierarchy)
        {
            StopCoroutine("CoHintAnimation");
        }
    }

    /// <summary>
    /// Timeline: ribbon tween at 0s, gift pop at 0.2s, bounce and shake at 0.8s, gift grows to 1.2
    /// at 1.2s, then at 1.6s the gift hides and the hint appears.
    /// </summary>
    IEnumerator CoHintAnimation()
    {
        objRoot.SetActiveOptimizely(true);
        objGift.SetActiveOptimizely(true);
        objHint.SetActiveOptimizely(false);
        // The gift starts at zero scale and the ribbon at half height; the ribbon springs to full
        // size before the gift pops in.
        objGift.transform.localScale = Vector3.zero;
        objRibbon.transform.localScale = new Vector3(0, 0.5f, 1);

        HOTween.To(objRibbon.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
        yield return new WaitForSeconds(0.2f);

        objGift.Popup(0.5f);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(0.5f);

        __seq = new Sequence();
        __seq.Insert(0, objGift.Bounce(0.2f, 2, 0.2f));
        __seq.Insert(0, objGift.ShakeRot(1f, 7f));
        objGift.transform.localRotation = Quaternion.identity;
        __seq.Play();

        yield return new WaitForSeconds(0.4f);

        HOTween.To(objGift.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.EaseInBack));
        yield return new WaitForSeconds(0.4f);

        objGift.SetActiveOptimizely(false);

        objHint.SetActiveOptimizely(true);
    }

    public void Set(UGUIRoot.Parameter parameter)
    {
        lblTitle.text = parameter["title"].ToString();
        lblContent.text = parameter["content"].ToString();
        lblMessage.text = parameter["message"].ToString();
    }

    public override void DoDataExchange()
    {

    }

    public override void OnEscape()
    {
        CloseEventPopup();
    }

    public override void OnLeaveView()
    {
        Clear();
    }    

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {
        BMSoundHelper.Play("8_popup", false, 1f);

        Clear();

        Set(enterParameter);
        ReceiveItem(enterParameter["itemKey"].ToString(), (int)enterParameter["itemCount"]);
    }

    private void ReceiveItem(string item, int count)
    {
        CBUtility.Gain(item, count);
    }

    public override void OnPreShowAnim()
    {
        if (this.ObjCached.activeInHierarchy)
        {
            StartCoroutine("CoHintAnimation");
        }
    }

    public override void OnShowAnim()
    {
    }

    public override void OnHideAnim()
    {
    }

    public void HandleOnClickOK()
    {
        CloseEventPopup();
    }

    public void HandleOnClickClose()
    {
        CloseEventPopup();
    }
    
    void CloseEventPopup()
    {
        Close();
    }
}
