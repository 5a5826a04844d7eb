/*
 * Shows a bonus-hint reward popup. OnEnterView reads how many hints were granted, and OnShowAnim
 * fills a random title and the count, then plays a short gift animation. The OK button or escape
 * plays a sound and closes. The animation coroutine switches objRoot, objGift and objHint on and
 * off itself, while both the leave and hide hooks deactivate objRoot.
 */
using System.Collections;
using Data;
using UnityEngine;
using SeltaVex;

public class HintPopupHandler : UGUIPopup
{
    public TMPro.TextMeshProUGUI lblTitle;
    public TMPro.TextMeshProUGUI lblContent;

    public GameObject objRoot;
    public GameObject objGift;
    public GameObject objRibbon;
    public GameObject objHint;

    [System.NonSerialized]
    public int hintCount = 1;

    private readonly string[] TITLEARRAY = new string[]
    {
        "Congrats!",
        "Bravo!",
        "Hooray!"
    };

    public override void DoDataExchange()
    {
    }

    public override void OnEscape()
    {
        HandleOnClickOkButton();
    }

    public override void OnLeaveView()
    {
        objRoot.SetActiveOptimizely(false);
    }

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {
        BMSoundHelper.Play("8_popup", false);

        // Without a parameter or a hintCount entry, the count falls back to 1; a present entry
        // must be a boxed int for the cast to succeed.
        if (enterParameter == null || enterParameter.paramMap.ContainsKey("hintCount") == false)
        {
            hintCount = 1;
        }
        else
        {
            hintCount = (int)enterParameter["hintCount"];
        }
    }

    public override void OnShowAnim()
    {
        Set();
    }    

    public override void OnHideAnim()
    {
        objRoot.SetActiveOptimizely(false);
    }

    public void Set()
    {
        // Random.Range with int bounds excludes the upper bound, so the index is 0 to 2.
        lblTitle.text = TITLEARRAY[Random.Range(0, TITLEARRAY.Length)];
        lblContent.text = string.Format("You got the {0} Bonus Hint", hintCount);

        // Stopping by name before starting by name restarts the animation from the beginning if
        // Set runs again while it is playing. The name form is needed because
        // StopCoroutine(string) only stops coroutines started with a string.
        StopCoroutine("CoHintAnimation");
        StartCoroutine("CoHintAnimation");
    }

    private IEnumerator CoHintAnimation()
    {
        objRoot.SetActiveOptimizely(true);
        objGift.SetActiveOptimizely(true);
        objHint.SetActiveOptimizely(false);

        objGift.transform.localPosition = Vector3.zero;
        objGift.transform.localScale = Vector3.zero;
        objRibbon.transform.localScale = new Vector3(0f, 0.5f, 1f);

        Holoville.HOTween.HOTween.To(objRibbon.transform, 0.3f,
            new Holoville.HOTween.TweenParms()
                .Prop("localScale", new Vector3(1f, 1f, 1f))
                .Ease(Holoville.HOTween.EaseType.EaseOutBack));

        // The waits add up to 1.6 seconds (0.2 + 0.1 + 0.5 + 0.4 + 0.4) before the gift is swapped
        // for the hint.
        yield return new WaitForSeconds(0.2f);

        objGift.Popup(0.5f);

        yield return new WaitForSeconds(0.1f);        

        yield return new WaitForSeconds(0.5f);

        CBUtility.BounceInLocal(objGift, 20f, 2, 0.2f);

        objGift.ShakeRot(1f, 7f);

        yield return new WaitForSeconds(0.4f);

        // Rotation is reset after the shake, so the gift scales up from an upright pose.
        objGift.transform.localRotation = Quaternion.identity;

        Holoville.HOTween.HOTween.To(objGift.transform, 0.2f,
            new Holoville.HOTween.TweenParms()
                .Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f))
                .Ease(Holoville.HOTween.EaseType.EaseInBack));

        yield return new WaitForSeconds(0.4f);

        objGift.SetActiveOptimizely(false);
        objHint.SetActiveOptimizely(true);
    }

    public void HandleOnClickOkButton()
    {
        BMSoundHelper.Play("14_reward_get", false);

        Close();
    }
}
