/*
 * Asks for a rating or feedback. IsAvailable stays true until the feedback or rate button stores
 * "key.review.completed", so leaving through the close button or escape keeps the popup eligible
 * to show again.
 */
using Data;
using UnityEngine;

public class ReviewPopupHandler : UGUIPopup
{
    public static bool IsAvailable
    {
        get { return !PlayerPrefsHelper.HasKey("key.review.completed"); }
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
    }

    public override void OnShowAnim()
    {
    }

    public override void OnHideAnim()
    {
    }

    public void HandleOnClickFeedbackButton()
    {
        SeltaVex.Share.SendFeedback();

        // IsAvailable checks only that the key exists, so the stored value itself does not matter.
        PlayerPrefsHelper.intValue["key.review.completed"] = 1;
        
        Close();
    }

    public void HandleOnClickRateButton()
    {
        PriveLio.Store.UncleBill.OpenStore();

        PlayerPrefsHelper.intValue["key.review.completed"] = 1;

        Close();
    }

    public void HandleOnClickCloseButton()
    {        
        Close();
    }
}
