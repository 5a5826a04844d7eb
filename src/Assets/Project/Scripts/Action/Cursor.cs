/*
 * Draws and animates the on-screen cursor for dragging a line by its two end dots toward another
 * dot. Initialize stores the camera and puzzle controller, then resets everything through
 * ClearCursor. While dragging, ShowCurrentCursorWithShadow draws two lines from the dragged line's
 * ends to the pointer, and when there is a candidate target dot it adds shadow lines and X marks
 * computed by a board simulation. On release, ShowTweeningCursor hides those lines and plays a
 * HOTween sequence that springs a curved line back to the original line's midpoint, then calls
 * ClearCursor when it completes. Both drawing paths read dragStartedLine, which must be set first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Cursor : CachedMonoBehaviour {
    private PuzzleCtrl __puzzleCtrl;
    private Camera __playSceneCamera;

    /// <summary>
    /// Index into UGUIResourceLinker.matLineResourceList read by SetColor, so it must be within
    /// that list's range.
    /// </summary>
    [NonSerialized]
    public int colorIndex;
    private DotObject __cursorDot;
    /// <summary>
    /// Created on first read through SetCursorDot, so even the null checks in ClearCursor create
    /// the dot under rtfmCursorDotParent.
    /// </summary>
    public DotObject cursorDot {
        get {
            if (__cursorDot == null) {
                SetCursorDot();
            }
            return __cursorDot;
        }
    }
    private DotObject __cursorShadowDot;
    /// <summary>
    /// Created lazily like cursorDot; SetCursorShadowDot also makes its empty-dot image 30% opaque.
    /// </summary>
    public DotObject cursorShadowDot {
        get {
            if (__cursorShadowDot == null) {
                SetCursorShadowDot();
            }
            return __cursorShadowDot;
        }
    }
    public RectTransform rtfmCursorDotParent;
    /// <summary>
    /// The line being dragged. ShowCurrentCursorWithShadow, ShowTweeningCursor and
    /// SetXMarkByVirtualCalculation dereference it and its dots without null checks; ClearCursor
    /// reactivates its line object and sets it to null.
    /// </summary>
    public Line dragStartedLine;

    /// <summary>
    /// Only read here by IsPossibleToNextStep.
    /// </summary>
    public Dot focusedDot;

    public GameObject objXMark1;
    public Transform tfmXMark1;
    public GameObject objXMark2;
    public Transform tfmXMark2;

    public Transform tfmEffectParent;
    private Transform __objEffect1;
    /// <summary>
    /// Drag pointer created under tfmEffectParent on first read, so the StopEffect call in
    /// ClearCursor creates both pointers during the first reset.
    /// </summary>
    public Transform ObjEffect1 {
        get {
            if (__objEffect1 == null) {
                __objEffect1 = SingletonMonoBehaviour<UGUIResourceLinker>.Instance.CreateDragPointer(tfmEffectParent).transform;
            }
            return __objEffect1;
        }
    }
    private Transform __objEffect2;
    public Transform ObjEffect2 {
        get {
            if (__objEffect2 == null) {
                __objEffect2 = SingletonMonoBehaviour<UGUIResourceLinker>.Instance.CreateDragPointer(tfmEffectParent).transform;
            }
            return __objEffect2;
        }
    }

    /// <summary>
    /// Ensures DoFirstShowingXMarkEvent fires at most once between two ClearCursor calls.
    /// </summary>
    private bool __triggeredShowingXMark;
    [NonSerialized]
    public bool isPausedTutorial = false;

    public GameObject objCurrentParent;
    public LineRenderer currentLineRenderer1;
    public LineRenderer currentLineRenderer2;

    public GameObject objShadowParent;
    public LineRenderer shadowLineRenderer1;
    public LineRenderer shadowLineRenderer2;

    public GameObject objTweenParent;
    public TangleTangle tweeningLineDrawer;
    public RectTransform rtfmSpringDestination;
    private float? __worldPosZ;
    /// <summary>
    /// Z of the tweening line drawer, read once and cached. Tween targets use this z so the spring
    /// point stays in the drawer's plane, while the straight cursor lines are drawn at z = 0.
    /// </summary>
    public float WorldPosZ {
        get {
            if (!__worldPosZ.HasValue) {
                __worldPosZ = tweeningLineDrawer.TfmCached.position.z;
            }
            return __worldPosZ.Value;
        }
    }

    private bool __setScale;
    /// <summary>
    /// Sequences started by ShowTweeningCursor, kept so ClearCursor can kill any still running.
    /// </summary>
    public Queue<Sequence> seqQueue = new Queue<Sequence>();
    public Vector2 textureScale = new Vector3(6f, 1f);

    public void Initialize(Camera cam, Canvas canvas, PuzzleCtrl puzzleCtrl) {
        __playSceneCamera = cam;
        __puzzleCtrl = puzzleCtrl;
        ClearCursor();
    }

    private void SetCursorDot() {
        if (__cursorDot == null) {
            __cursorDot = DotObject.GetOrCreateItem("cursorDot", rtfmCursorDotParent);
            __cursorDot.ActiveObject = false;
            __cursorDot.ShowEmptyDot();
        }
    }

    private void SetCursorShadowDot() {
        __cursorShadowDot = DotObject.GetOrCreateItem("cursorShadowDot", rtfmCursorDotParent);
        __cursorShadowDot.ActiveObject = false;
        __cursorShadowDot.ShowEmptyDot();

        UnityEngine.UI.Image img = __cursorShadowDot.objDotEmpty.GetComponent<UnityEngine.UI.Image>();
        var color = img.color;
        color.a = 0.3f;
        img.color = color;
    }

    /// <summary>
    /// Guarded by __setScale so the measurement happens once. It takes a line object's on-screen
    /// thickness from the first board line, or from the loaded prefab when the board has no lines.
    /// That thickness is sizeDelta.y times lossyScale.y, e.g. 20 × 0.01 = 0.2 world units. The
    /// value is stored in the shared constant and applied as the width of all five renderers.
    /// </summary>
    public void SetScreenScaleElement() {
        if (__setScale) {
            return;
        }
        __setScale = true;

        PlaySceneHandler sceneHandler = GetComponentInParent<PlaySceneHandler>();
        rtfmCursorDotParent.localScale = sceneHandler.centerScalerArray[0].rtfmCenterArray[0].localScale;

        LineObject lineObject = null;
        if (__puzzleCtrl.board.allLineList.Count > 0) {
            lineObject = __puzzleCtrl.board.allLineList[0].lineObject;
        } else {
            lineObject = SingletonMonoBehaviour<PrefabRoot>.Instance.loadedPrefabMap["LineObject"][0] as LineObject;
        }

        if (lineObject != null) {
            // RtfmItemArray[0] is assumed to exist on the chosen line object.
            float height = lineObject.RtfmItemArray[0].sizeDelta.y * lineObject.RtfmItemArray[0].lossyScale.y;
            Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH = height;
        }

        currentLineRenderer1.startWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;
        currentLineRenderer1.endWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;

        currentLineRenderer2.startWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;
        currentLineRenderer2.endWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;

        shadowLineRenderer1.startWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;
        shadowLineRenderer1.endWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;

        shadowLineRenderer2.startWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;
        shadowLineRenderer2.endWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;

        tweeningLineDrawer.lineWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;
        tweeningLineDrawer.lineRenderer.startWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;
        tweeningLineDrawer.lineRenderer.endWidth = Constants.PlayScene.LINE_LOSSY_SCALE_WIDTH;
    }
    
    /// <summary>
    /// Also exposed in the inspector context menu. SetColor calls it after swapping materials so
    /// that the new materials get the scale.
    /// </summary>
    [ContextMenu("SetTextureScale")]
    void SetTextureScale() {
        currentLineRenderer1.material.SetTextureScale("_MainTex", textureScale);
        currentLineRenderer2.material.SetTextureScale("_MainTex", textureScale);
        shadowLineRenderer1.material.SetTextureScale("_MainTex", textureScale);
        shadowLineRenderer2.material.SetTextureScale("_MainTex", textureScale);
        tweeningLineDrawer.lineRenderer.material.SetTextureScale("_MainTex", textureScale);
    }

    public Dot FindNearestDot(Vector3 mousePos, float limitDist) {
        return PuzzleCtrl.FindNearestDot(__puzzleCtrl.board, mousePos, limitDist);
    }

    /// <summary>
    /// Only the current and tweening renderers take the color material; the two shadow renderers
    /// keep theirs.
    /// </summary>
    public void SetColor() {               
        Material mat = SingletonMonoBehaviour<UGUIResourceLinker>.Instance.matLineResourceList[colorIndex];
		currentLineRenderer1.material = mat;
		currentLineRenderer2.material = mat;
		tweeningLineDrawer.lineRenderer.material = mat;
        SetTextureScale();
    }

    [Mark(Mark.MarkType.CURSOR_STEP_0)]
    public void ClearCursor() {
		if (dragStartedLine != null) {
			if (dragStartedLine.lineObject != null) {
                dragStartedLine.lineObject.ObjCached.SetActiveOptimizely(true);
            }
			dragStartedLine = null;
		}

		objXMark1.SetActiveOptimizely(false);
		objXMark2.SetActiveOptimizely(false);

		objCurrentParent.SetActiveOptimizely(false);
		objShadowParent.SetActiveOptimizely(false);
		objTweenParent.SetActiveOptimizely(false);

		if (cursorDot != null) {
			cursorDot.ActiveObject = false;
		}
		if (cursorShadowDot != null) {
			cursorShadowDot.ActiveObject = false;
		}

        StopEffect();
        __triggeredShowingXMark = false;

        isPausedTutorial = false;

		currentLineRenderer1.positionCount = 0;
		currentLineRenderer2.positionCount = 0;

		shadowLineRenderer1.positionCount = 0;
		shadowLineRenderer2.positionCount = 0;

		// Because each spring sequence ends by calling this method, finishing one animation also
		// empties the queue.
		while (seqQueue.Count > 0) {
            HOTween.Kill(seqQueue.Dequeue());
        }
    }
    
    [Mark(Mark.MarkType.CURSOR_STEP_1)]
    public void ShowCurrentCursorWithShadow(Vector3 current, Dot target) {
		objCurrentParent.SetActiveOptimizely(true);
		objTweenParent.SetActiveOptimizely(false);

		objXMark1.SetActiveOptimizely(false);
		objXMark2.SetActiveOptimizely(false);

        cursorDot.ActiveObject = true;
        cursorShadowDot.ActiveObject = true;

        // The screen position becomes a world point with z forced to 0 so it lies in the same
        // plane as the line renderers.
        Vector3 cursorPos = CBUtility.SetZ(__playSceneCamera.ScreenToWorldPoint(current), 0f);
        DrawCursorDot(cursorPos);

        Vector3 bottom;
        Vector3 top;

        // Each end dot is ordered against the cursor so that each renderer always runs from the
        // higher point to the lower one, whichever way the pointer moves.
        CalcBottomAndTop(dragStartedLine.dot1.dotObject.TfmCached.position, cursorPos, out bottom, out top);
        currentLineRenderer1.positionCount = 2;
		currentLineRenderer1.SetPosition(0, CBUtility.SetZ(top, 0f));
		currentLineRenderer1.SetPosition(1, CBUtility.SetZ(bottom, 0f));

        CalcBottomAndTop(dragStartedLine.dot2.dotObject.TfmCached.position, cursorPos, out bottom, out top);
        currentLineRenderer2.positionCount = 2;
		currentLineRenderer2.SetPosition(0, CBUtility.SetZ(top, 0f));
		currentLineRenderer2.SetPosition(1, CBUtility.SetZ(bottom, 0f));

        // With no target, only the two live lines and the cursor dot stay visible, and the X marks
        // stay hidden from above.
        if (target == null) {
            objShadowParent.SetActiveOptimizely(false);
            cursorShadowDot.ActiveObject = false;
            return;
        }

        objShadowParent.SetActiveOptimizely(true);

		shadowLineRenderer1.positionCount = 2;
		shadowLineRenderer1.SetPosition(0, CBUtility.SetZ(dragStartedLine.dot1.dotObject.TfmCached.position, 0f));
		shadowLineRenderer1.SetPosition(1, CBUtility.SetZ(target.dotObject.TfmCached.position, 0f));

		shadowLineRenderer2.positionCount = 2;
		shadowLineRenderer2.SetPosition(0, CBUtility.SetZ(dragStartedLine.dot2.dotObject.TfmCached.position, 0f));
		shadowLineRenderer2.SetPosition(1, CBUtility.SetZ(target.dotObject.TfmCached.position, 0f));

        DrawCursorShadowDot(CBUtility.SetZ(target.dotObject.TfmCached.position, 0f));
        
        // X marks are evaluated only when a target exists, because the simulation needs the
        // selected dot.
        SetXMarkByVirtualCalculation(target, cursorPos);
    }

    [Mark(Mark.MarkType.CURSOR_STEP_2)]
    public void ShowTweeningCursor(Vector3 current) {
        Vector3 cursorPos = CBUtility.SetZ(__playSceneCamera.ScreenToWorldPoint(current), 0f);

        // The cursor dot is shown and moved to the release point, then both dots are hidden again
        // below once the tween parent is active.
        cursorDot.ActiveObject = true;
        cursorShadowDot.ActiveObject = true;

        DrawCursorDot(cursorPos);

		objXMark1.SetActiveOptimizely(false);
		objXMark2.SetActiveOptimizely(false);

		objCurrentParent.SetActiveOptimizely(false);
		objShadowParent.SetActiveOptimizely(false);
		objTweenParent.SetActiveOptimizely(true);

        cursorDot.ActiveObject = false;
        cursorShadowDot.ActiveObject = false;
        
		// The spring point starts at the release point, using the drawer's z rather than 0.
		rtfmSpringDestination.position = new Vector3(cursorPos.x, cursorPos.y, WorldPosZ);
		Sequence seq = SetupTweeningCursor(cursorPos);
        seqQueue.Enqueue(seq);

        BMSoundHelper.Play("5_line_bouncing");
    }

    /// <summary>
    /// Orders two points by y, falling back to x when their heights differ by under 0.0001. Returns
    /// true when pos1 is the bottom. Example: (0,1) and (2,1) share a height, so x decides: pos1 is
    /// bottom and the result is true. (0,3) and (0,1) give pos2 as bottom and false.
    /// </summary>
    private bool CalcBottomAndTop(Vector3 pos1, Vector3 pos2, out Vector3 bottom, out Vector3 top) {
        // yMove is zero, compare x
        if (Mathf.Abs(pos1.y - pos2.y) < 0.0001f) {
            if (pos1.x < pos2.x) {
                bottom = pos1;
                top = pos2;
                return true;
            }
            else {
                bottom = pos2;
                top = pos1;
                return false;
            }
        }

        if (pos1.y < pos2.y) {
            bottom = pos1;
            top = pos2;
            return true;
        }
        else {
            bottom = pos2;
            top = pos1;
            return false;
        }
    }
    
    /// <summary>
    /// Feeds the curve drawer three control transforms in order: top dot, spring point, bottom dot.
    /// When isFirst is true, dot1 is the bottom, giving dot2, spring, dot1. The first tween moves
    /// the spring point from the release point to the line's midpoint over START_DURATION, and
    /// BuildSequence appends the oscillation after it.
    /// </summary>
    private Sequence SetupTweeningCursor(Vector2 cursorPos) {
        tweeningLineDrawer.tfmCurvedLineList.Clear();
        
        DotObject firstDotObject = dragStartedLine.dot1.dotObject;
        DotObject secondDotObject = dragStartedLine.dot2.dotObject;

        Vector3 bottom;
        Vector3 top;

        bool isFirst = CalcBottomAndTop(firstDotObject.TfmCached.position, secondDotObject.TfmCached.position, out bottom, out top);

        tweeningLineDrawer.tfmCurvedLineList.Add(isFirst
            ? secondDotObject.TfmCached
            : firstDotObject.TfmCached
        );

        tweeningLineDrawer.tfmCurvedLineList.Add(rtfmSpringDestination);

        tweeningLineDrawer.tfmCurvedLineList.Add(isFirst
            ? firstDotObject.TfmCached
            : secondDotObject.TfmCached
        );

        tweeningLineDrawer.PrepareCurveLineRenderer();
        tweeningLineDrawer.UpdateCurvedLineRenderer();

        // Midpoint of the two end dots, moved to the drawer's z.
        Vector3 vec = dragStartedLine.dot1.dotObject.TfmCached.position + dragStartedLine.dot2.dotObject.TfmCached.position;
        vec = CBUtility.SetZ(vec * 0.5f, WorldPosZ);
        TweenParms parms = new TweenParms()
                    .Prop("position", vec, false)
                    .Ease(EaseType.Linear)
                    .OnUpdate(UpdateCurvedLine);

        Sequence seq = new Sequence(new SequenceParms().OnComplete(ClearCursor));

        seq.Insert(0f, HOTween.To(
            rtfmSpringDestination, 
            Constants.PlayScene.CursorTangleTangle.START_DURATION, 
            parms
        ));
        
        BuildSequence(seq, dragStartedLine.dot1, dragStartedLine.dot2, cursorPos);
        
        seq.Play();

        return seq;
    }

    //started_point, ended_point, outside_point
    private float CalculateCrossLength(Dot dot1, Dot dot2, Vector2 target) {
        float d1x = dot1.dotObject.TfmCached.position.x;
        float d2x = dot2.dotObject.TfmCached.position.x;

        float d1y = dot1.dotObject.TfmCached.position.y;
        float d2y = dot2.dotObject.TfmCached.position.y;

        float a = d1y - d2y;
        float b = d2x - d1x;

        float c = d1x * d2y - d2x * d1y;

        // When both dots share a position, a and b are both zero; nudging a avoids dividing by
        // zero.
        if (Mathf.Abs(a) + Mathf.Abs(b) < 0.0001f) {
            a += 0.1f;
        }

        float length = Mathf.Abs(a * target.x + b * target.y + c) / Mathf.Sqrt(a * a + b * b);

        return length;
    }

    [Mark(Mark.MarkType.CURSOR_STEP_2)]
    private void BuildSequence(Sequence sequence, Dot dot1, Dot dot2, Vector2 target) {
        int whileCount = 0;

        Vector2 pos1 = dot1.dotObject.TfmCached.position;
        Vector2 pos2 = dot2.dotObject.TfmCached.position;

        Vector2 targetPos = new Vector2((pos1.x + pos2.x), (pos1.y + pos2.y));
        targetPos *= 0.5f;

        float crossLength = CalculateCrossLength(dot1, dot2, target) * Constants.PlayScene.CursorTangleTangle.MULTIPLIER_LENGTH;
        if (crossLength > Constants.PlayScene.CursorTangleTangle.MAX_LENGTH) {
            crossLength = Constants.PlayScene.CursorTangleTangle.MAX_LENGTH;
        } else {
            crossLength = Mathf.Clamp(crossLength, 0.1f, Constants.PlayScene.CursorTangleTangle.MAX_LENGTH);
        }

        // Rotating the dot-to-dot vector by 90° gives a normal to the line. It is flipped when
        // needed so that the first swing points away from the side where the pointer was released,
        // like a spring snapping through.
        Vector2 normVec = (pos1 - pos2);
        normVec = normVec.Rotate(90f);

        if (Vector2.Dot(normVec, target - targetPos) < 0f) {
        } else {
            normVec *= -1f;
        }
        
        normVec = normVec.normalized * crossLength;

        // The first swing lasts START_DURATION × MULTIPLIER_DURATION, and each later swing
        // multiplies the duration again.
        float duration = Constants.PlayScene.CursorTangleTangle.START_DURATION * Constants.PlayScene.CursorTangleTangle.MULTIPLIER_DURATION;

        float insertDelay = Constants.PlayScene.CursorTangleTangle.START_DURATION;
        Vector3 newPos = default(Vector3);

        // First phase: each swing alternates sides and shrinks by SUBTRACTOR_LENGTH. With a
        // subtractor of 0.3, the sizes run 1.0, 0.7, 0.4, 0.1. It stops once the size is no longer
        // above BOUNDARY_OF_TRANSITION, after 50 swings, or once the size reaches zero or below.
        while (normVec.magnitude > Constants.PlayScene.CursorTangleTangle.BOUNDARY_OF_TRANSITION && whileCount < 50) {
            newPos.x = targetPos.x + normVec.x;
            newPos.y = targetPos.y + normVec.y;
            newPos.z = WorldPosZ;

            TweenParms parms = new TweenParms()
                .Prop("position", newPos, false)
                .Ease(EaseType.Linear)
                .OnUpdate(UpdateCurvedLine);

            sequence.Insert(insertDelay, HOTween.To(
                rtfmSpringDestination, 
                duration, 
                parms
            ));

            float newLength = crossLength - Constants.PlayScene.CursorTangleTangle.SUBTRACTOR_LENGTH;

            crossLength = newLength;

            normVec = normVec.normalized * -crossLength;

            duration *= Constants.PlayScene.CursorTangleTangle.MULTIPLIER_DURATION;

            insertDelay += duration;
            whileCount++;

            // After the length drops to zero or below, the second phase scales from
            // BOUNDDARY_OF_END instead of a negative length.
            if (newLength <= 0f) {
                crossLength = Constants.PlayScene.CursorTangleTangle.BOUNDDARY_OF_END;
                break;
            }
        }

        whileCount = 0;
        // Second phase: each swing's size is multiplied by MULTIPLIER_LENGTH while flipping sides.
        // The loop runs while the size is above BOUNDDARY_OF_END and is capped at 50 swings.
        while (normVec.magnitude > Constants.PlayScene.CursorTangleTangle.BOUNDDARY_OF_END && whileCount < 50) {
            newPos.x = targetPos.x + normVec.x;
            newPos.y = targetPos.y + normVec.y;
            newPos.z = WorldPosZ;

            TweenParms parms = new TweenParms()
                    .Prop("position", newPos, false)
                    .Ease(EaseType.Linear)
                    .OnUpdate(UpdateCurvedLine);

            sequence.Insert(insertDelay, HOTween.To(
                rtfmSpringDestination, 
                duration, 
                parms
            ));

            crossLength *= Constants.PlayScene.CursorTangleTangle.MULTIPLIER_LENGTH;

            normVec = normVec.normalized * -crossLength;

            duration *= Constants.PlayScene.CursorTangleTangle.MULTIPLIER_DURATION;

            insertDelay += duration;
            whileCount++;
        }

        // The last tween lands exactly on the midpoint, so the curve ends as the straight original
        // line before OnComplete clears the cursor.
        newPos.x = targetPos.x;
        newPos.y = targetPos.y;
        newPos.z = WorldPosZ;

        TweenParms lastParms = new TweenParms()
                .Prop("position", newPos, false)
                .Ease(EaseType.Linear).OnUpdate(UpdateCurvedLine);

        sequence.Insert(insertDelay, HOTween.To(
            rtfmSpringDestination, 
            duration, 
            lastParms
        ));
    }

    [Mark(Mark.MarkType.CURSOR_STEP_2)]
    void UpdateCurvedLine() {
        tweeningLineDrawer.UpdateCurvedLineRenderer();
    }

    /// <summary>
    /// Asks the board to simulate moving dragStartedLine onto selectedDot. An empty result hides
    /// both marks. Entries 1 and 2 mark the line from dot1 and the line from dot2 respectively.
    /// </summary>
    private void SetXMarkByVirtualCalculation(Dot selectedDot, Vector3 cursorPos) {
        List<int> virtualStepResult = __puzzleCtrl.board.VirtualStep(dragStartedLine, selectedDot);

        if (virtualStepResult.Count == 0) {
            objXMark1.SetActiveOptimizely(false);
            objXMark2.SetActiveOptimizely(false);
            return;
        }

        bool firstDotXMark = virtualStepResult.Contains(1);
        bool secondDotXMark = virtualStepResult.Contains(2);

        objXMark1.SetActiveOptimizely(firstDotXMark);
        objXMark2.SetActiveOptimizely(secondDotXMark);

        if (__triggeredShowingXMark == false) {
            if (firstDotXMark || secondDotXMark) {
                __triggeredShowingXMark = true;

                SingletonMonoBehaviour<EventCallbackManager>.Instance.DoFirstShowingXMarkEvent();
            }
        }

        // Each X mark sits halfway between its end dot and the cursor, at the middle of its drawn
        // line. Example: dot1 at (0,0) and cursor at (2,4) give (1,2).
        Vector3 pos = CBUtility.SetZ(dragStartedLine.dot1.dotObject.TfmCached.position, 0f) + cursorPos;
        pos *= 0.5f;
        tfmXMark1.position = pos;

        pos = CBUtility.SetZ(dragStartedLine.dot2.dotObject.TfmCached.position, 0f) + cursorPos;
        pos *= 0.5f;
        tfmXMark2.position = pos;
    }
    
    /// <summary>
    /// The next step needs both a dragged line and a focused dot. A missing line is logged as an
    /// error, while a missing dot just returns false.
    /// </summary>
    public bool IsPossibleToNextStep() {
        if (dragStartedLine == null) {
            Debug.LogError("IsPossibleToNextStep : dragStartedLine == null");
            return false;
        }

        if (focusedDot == null) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Places the two lazily created drag pointers on the given line's end dots.
    /// </summary>
    public void BeginEffect(Line line) {
        ObjEffect1.gameObject.SetActiveOptimizely(true);
        ObjEffect2.gameObject.SetActiveOptimizely(true);
        ObjEffect1.position = line.dot1.dotObject.TfmCached.position;
        ObjEffect2.position = line.dot2.dotObject.TfmCached.position;
    }

    public void StopEffect() {
        ObjEffect1.gameObject.SetActiveOptimizely(false);
        ObjEffect2.gameObject.SetActiveOptimizely(false);
    }

    private void DrawCursorDot(Vector3 targetPos) {
        cursorDot.TfmCached.position = targetPos;
    }

    private void DrawCursorShadowDot(Vector3 targetPos) {
        cursorShadowDot.TfmCached.position = targetPos;
    }
    
    /// <summary>
    /// Only these two methods and ClearCursor change the flag.
    /// </summary>
    public void PauseTutorial() {
        isPausedTutorial = true;
    }

    public void ResumeTutorial() {
        isPausedTutorial = false;
    }
}
