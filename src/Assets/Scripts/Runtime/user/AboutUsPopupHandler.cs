/*
 * Runs a timed credits popup. On enter it reads isPlayScene, resets everything through Clear and
 * starts CoShowCredit. That coroutine shuffles the developer entries, fades and slides the panels
 * in with HOTween, then sizes the infinite scroll from the cleared level count and tweens its
 * content to the left end. Every tween and looping sequence it starts is queued, so that Clear,
 * run on both enter and leave, can kill them and put alpha, scale and positions back to their
 * start values. Leaving also clears the line and dot objects unless the popup was opened with
 * isPlayScene true.
 */
using Data;
using PriveLio.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using TMPro;

public class AboutUsPopupHandler : UGUIPopup 
{
    public Image sprBackground;
    public Image sprInnerBackground;
    public RectTransform rtfmTitle;
    public TextMeshProUGUI sprStudioL;            
    public CanvasGroup canvasGroup;
    public GameObject[] objDeveloperArray;

    [Header("Scroll")]
    public InfiniteScroll scroll;
    public SnapScrollRect scrollRoot;
    public RectTransform rtfmContent;

    /// <summary>
    /// Taken from the enter parameter. OnLeaveView uses it to decide whether LineObject and
    /// DotObject are cleared.
    /// </summary>
    private bool isPlayScene;

    /// <summary>
    /// Holds each tween the coroutine starts so Clear can kill it. Otherwise tweens from an earlier
    /// open would keep running after a reopen.
    /// </summary>
    private Queue<Tweener> executedQueue = new Queue<Tweener>();
    private Queue<Sequence> executedSequenceQueue = new Queue<Sequence>();

    public override UGUITransitionBase.TransitionType GetTransitionInType()
    {
        return UGUITransitionBase.TransitionType.NONE;
    }

    public override UGUITransitionBase.TransitionType GetTransitionOutType()
    {
        return UGUITransitionBase.TransitionType.NONE;
    }

    public override void DoDataExchange()
    {
    }
    public override void OnEscape()
    {
        HandleOnClickScreen();
    }
    public override void OnLeaveView() 
    {
        Clear();

        // 플레이를 시작하지 않았다면 장식물을 파괴ㅋㅋ
        if (!isPlayScene)
        {
            LineObject.ClearAll();
            DotObject.ClearAll();
        }
    }

    public override void OnPreEnterView(Parameter enterParameter)
    {
    }

    public override void OnEnterView(Parameter enterParameter)
    {        
        // The cast needs a boxed bool stored under "isPlayScene".
        isPlayScene = (bool)enterParameter["isPlayScene"];   
        
        // Clear runs first, so entering again restarts from the hidden start state instead of
        // running a second credit coroutine.
        Clear();

        // The coroutine is started by name because the string form of StopCoroutine in Clear only
        // stops coroutines started with the string overload.
        StartCoroutine("CoShowCredit");
    }

    private IEnumerator CoShowCredit()
    {
        // random order

        var indexList = new List<int>();
        for(var i = 0; i < objDeveloperArray.Length; i++)
        {
            indexList.Add(i);
        }

        var count = indexList.Count;
        // Fisher-Yates-style shuffle: each pass takes a random remaining index and moves that
        // entry's parent to sibling slot i. With three entries, if index 2 is drawn first, its
        // parent becomes sibling 0 and [0, 1] remain.
        for(var i = 0; i < count; i++)
        {
            var rand = Random.Range(0, indexList.Count);
            var index = indexList[rand];

            var tfmParent = objDeveloperArray[index].transform.parent;
            tfmParent.SetSiblingIndex(i);
            CBUtility.SetActiveOptimizely(tfmParent.gameObject, true);
            indexList.RemoveAt(rand);
        }

        // 먼저 BG의 알파값을 조정
        executedQueue.Enqueue(HOTween.To(sprBackground, 0.5f, "color", new Color(sprBackground.color.r, sprBackground.color.g, sprBackground.color.b, 1)));
        // Each wait is shorter than or equal to its 0.5s tween, so the steps overlap. The fixed
        // waits add up to 2.1s before the scroll appears and 2.3s before ScrollToEnd.
        yield return new WaitForSeconds(0.3f);

        // The title slides from y = 180, set in Clear, to y = -28.
        executedQueue.Enqueue(HOTween.To(rtfmTitle, 0.5f, "localPosition", new Vector3(0, -28, 0)));
        yield return new WaitForSeconds(0.5f);

        executedQueue.Enqueue(HOTween.To(sprInnerBackground, 0.5f, "color", new Color(sprInnerBackground.color.r, sprInnerBackground.color.g, sprInnerBackground.color.b, 1)));
        yield return new WaitForSeconds(0.3f);

        executedQueue.Enqueue(HOTween.To(canvasGroup, 0.5f, "alpha", 1f));
        yield return new WaitForSeconds(0.5f);

        // Loops(-1) repeats forever: 0.2s fade in, then 0.2s fade out, 0.4s per cycle. It only
        // stops when Clear kills it through executedSequenceQueue.
        var seq = new Sequence(new SequenceParms().Loops(-1));
        seq.Append(HOTween.To(sprStudioL, 0.2f, "color", new Color(sprStudioL.color.r, sprStudioL.color.g, sprStudioL.color.b, 1)));
        seq.Append(HOTween.To(sprStudioL, 0.2f, "color", new Color(sprStudioL.color.r, sprStudioL.color.g, sprStudioL.color.b, 0)));
        seq.Play();
        executedSequenceQueue.Enqueue(seq);
        yield return new WaitForSeconds(0.5f);

        // The scroll root grows from the 0.01 scale set in Clear to 1 over 0.5s, while
        // UpdateScroll fills it at the same time.
        CBUtility.SetActiveOptimizely(scrollRoot.gameObject, true);
        executedQueue.Enqueue(HOTween.To(scrollRoot.transform, 0.5f, "localScale", new Vector3(1, 1, 1)));
        UpdateScroll();
        yield return new WaitForSeconds(0.2f);

        ScrollToEnd();
    }

    public override void OnShowAnim()
	{
	}
	public override void OnHideAnim()
	{
	}

    private void Clear()
    {
        // The coroutine is stopped before the queues are drained, so it cannot queue a new tween
        // after they have been emptied.
        StopCoroutine("CoShowCredit");        
        while(executedQueue.Count > 0)
        {
            HOTween.Kill(executedQueue.Dequeue());
        }
        while(executedSequenceQueue.Count > 0)
        {
            HOTween.Kill(executedSequenceQueue.Dequeue());
        }

        // These values match the start points the coroutine's tweens animate from.
        sprBackground.color = new Color(sprBackground.color.r, sprBackground.color.g, sprBackground.color.b, 0);
        sprInnerBackground.color = new Color(sprInnerBackground.color.r, sprInnerBackground.color.g, sprInnerBackground.color.b, 0);
        CBUtility.SetActiveOptimizely(scrollRoot.gameObject, false);
        scrollRoot.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        rtfmContent.localPosition = Vector3.zero;
        canvasGroup.alpha = 0;
        sprStudioL.color = new Color(sprStudioL.color.r, sprStudioL.color.g, sprStudioL.color.b, 0);
        rtfmTitle.localPosition = new Vector3(0, 180, 0);
    }

    // 클리어 레벨을 가져와서 한 개의 셀에 하나씩 넣을 수 있도록 한다. 
    private void UpdateScroll()
    {
        var clearedLevelList = ClearPuzzleContainer.GetAllClearedLevel();
        var count = clearedLevelList.Count;

        // The scroll's max is set before Set or Refresh so they work with the current cleared
        // level count.
        scrollRoot.infiniteScroll.limited.max = count;

        // 무한 리스트를 준비. 만약 이전에 한번 준비했다면 Refresh.
        if (!scrollRoot.infiniteScroll.started)
        {
            scrollRoot.infiniteScroll.started = true;
            scrollRoot.infiniteScroll.Set();
        }
        else
        {
            scrollRoot.infiniteScroll.Refresh();
        }
    }

    private void ScrollToEnd()
    {
        var totalWidth = rtfmContent.sizeDelta.x;

        rtfmContent.localPosition = Vector3.zero;

        // The content moves at 100 units per second. A width of 1500 gives a 15s linear tween from
        // x = 0 to x = -1500.
        var time = totalWidth / 100;
        var parm = new TweenParms().Prop("localPosition", new Vector3(-totalWidth, 0)).Ease(EaseType.Linear).OnComplete(HandleOnSuccessEnding);
        // Queued so that Clear kills it if the popup closes mid-scroll.
        executedQueue.Enqueue(HOTween.To(rtfmContent, time, parm));
    }

    private void HandleOnSuccessEnding()
    {
        Debug.Log("HandleOnSuccessEnding");
    }

    public void HandleOnClickScreen()
    {
        Close(null, null);
    }
}
