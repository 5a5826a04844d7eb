/*
 * Runs a line-moving puzzle on a Unity UI board. A level is loaded into the Board and the
 * Solution, a dot UI object is built for each cell, and a UI object is built for each line.
 * Pointer down either picks the nearest line in screen space or, if the press lands near the last
 * released dot, starts a timed undo. Drag moves the cursor to the nearest dot, and pointer up asks
 * board.Step to move the picked line onto that dot. A successful step pushes a CommandData and a
 * BehaviourData for undo, replaces the line objects, refreshes dot visibility and checks the
 * answer. Hit tests read dot positions cached by CachingDotScreenPos, and animated refreshes go
 * into one HOTween Sequence that unlocks the PlaySceneHandler when it completes.
 */
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using PriveLio;
using PriveLio.GameStructure;
using PriveLio.Diagnostics;
using Data;

public class PuzzleCtrl : MonoBehaviour
{
    public enum GameMode
    {
        NORMAL, ETC
    };

    public enum ActionType
    {
        NORMAL, UNDO
    };

    public enum BoardType
    {
        // 5x5 보드
        SQAURE5x5,
        // 4x4 보드
        SQUARE4x4,
        // 튜토리얼 3x3 
        SQUARE_TUTORIAL_3x3
    };

    /// <summary>
    /// Given to every new LineObject through SetItemInfo in CreateLineObject.
    /// </summary>
    [NonSerialized]
    public int currentColorIndex = 0;

    public Cursor cursor;

    public GridLayoutGroup grid;
    public RectTransform rtfmGrid;
    public GridLayoutGroup fixedDotGrid;
    public RectTransform rtfmFixedDotGrid;

    public RectTransform rtfmLineParent;

    [NonSerialized]
    public Camera sceneCamera;

    [NonSerialized]
    public Color originalDotBackgroundColor = new Color(200/255f, 200/255f, 200/255f, 0.5f);
    [NonSerialized]
    public Color inactiveColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 0.5f);
    /// <summary>
    /// Holds dotArray and allLineList, which every layout, hit test and refresh in this class
    /// reads; Step and the undo methods change allLineList.
    /// </summary>
    public Board board = new Board();
    public Solution solution = new Solution();

    /// <summary>
    /// Pushed together with behaviourList in OnPointerUp and popped together with it in both undo
    /// methods, so the two stay the same length; Undo reads the popped behaviour's started line.
    /// </summary>
    public Stack<CommandData> commandStack = new Stack<CommandData>();
    public List<BehaviourData> behaviourList = new List<BehaviourData>();

    /// <summary>
    /// Only one refresh sequence exists at a time: PrepareRefreshTweenWithUnlock must create it
    /// before TweenDot or TweenLine insert into it, and PlayRefreshTween starts it afterwards.
    /// </summary>
    protected Sequence refreshTweenSequence;

    public RectTransform rtfmBoardBack;

    #region Events
    /// <summary>
    /// Invoked by ProcessCheckingAnswer once the board matches the solution.
    /// </summary>
    public EventCallbackManager.VoidDelegate handleOnClear;
    /// <summary>
    /// Receives NORMAL after a successful step and UNDO from Undo; UndoWithoutAnimation does not
    /// raise it.
    /// </summary>
    public EventCallbackManager.GenericDelegate<ActionType> handleOnStep;

    public delegate void PointerEventDataDel(PointerEventData eventData);
    #endregion

    /// <summary>
    /// Becomes true only when OnPointerDown picks a line that passes every configuration check;
    /// OnDrag and OnPointerUp act only while it is set.
    /// </summary>
    [NonSerialized]
    public bool isDraggingLine = false;
    /// <summary>
    /// Set while a press near the last released dot is building toward an undo, so that OnDrag
    /// ignores the pointer.
    /// </summary>
    [NonSerialized]
    public bool isPressingDot = false;

    [Header("EventTrigger")]
    public PuzzleEventTrigger eventTrigger;

    /// <summary>
    /// The dot the last successful step ended on. Pressing near it triggers undo, and
    /// UpdateActiveOfDot draws it as an empty fixed dot.
    /// </summary>
    public Dot lastReleasedDot = null;

    /// <summary>
    /// Must run before CachingDotScreenPos, which projects dots through sceneCamera. The hint
    /// handlers are added after the core pointer handlers, so they run after them.
    /// </summary>
    public void Initialize(Camera targetCam)
    {
        sceneCamera = targetCam;
        RegisterEvent(new PuzzleEventTrigger.EventTriggerDel[] { HideHint }, null, new PuzzleEventTrigger.EventTriggerDel[] { ShowHintAgain });
    }

    void HideHint(PointerEventData eventData)
    {
        var playSceneHandler = GetComponentInParent<PlaySceneHandler>();
        if(playSceneHandler != null)
        {
            playSceneHandler.HideHint();
        }
    }

    void ShowHintAgain(PointerEventData eventData)
    {
        var playSceneHandler = GetComponentInParent<PlaySceneHandler>();
        if(playSceneHandler != null)
        {
            // The hint is shown again only while the handler does not have click-hint mode
            // enabled.
            if(!playSceneHandler.isEnabledClickHint)
            {           
                playSceneHandler.ShowHintAgain();
            }
        }
    }

    public virtual void LoadLevel(Data.Level level, bool animation = false)
    {
        // Undo history and the cursor are reset before the board changes, so no stale command can
        // refer to lines from the previous level.
        lastReleasedDot = null;
        lastReleasedDotStack.Clear();
        ClearCursor();
        commandStack.Clear();
        behaviourList.Clear();

        // The board is loaded first because the solution is built from it.
        board.LoadLevel(level);
        solution.LoadLevelByBoard(board, level);

        // Only dot objects are built here; PostProcessOfLoadLevel builds the line objects later
        // from these dots' positions.
        CreateDotObject(board.dotArray);
        SetBoardUI(level);
    }

    /// <summary>
    /// Sizes the board background from the level size. For example, height 4 gives 410 and width 7
    /// gives 550 through the greater-than-5 branch. A width of 2 matches no case and stays 0.
    /// </summary>
    protected virtual void SetBoardUI(Data.Level level)
    {
        float height = 0;
        float width = 0;
        
        //height setting
        //width setting
        if (level.height > 5)
        {
            height = 563;
        }

        if (level.width > 5)
        {
            width = 550;
        }

        switch (level.height)
        {
            case 5:
                height = 563;
                break;
            case 4:
                height = 410;
                break;
            case 3:
                height = 350;
                break;
        }

        switch (level.width)
        {
            case 5:
                width = 550;
                break;
            case 4:
                width = 440;
                break;
            case 3:
                width = 330;
                break;
        }
        rtfmBoardBack.sizeDelta = new Vector2(width, height);
    }

    /// <summary>
    /// The sequence is prepared before the line objects and dots insert their tweens, and it is
    /// played after them. Without animation no sequence is created and UnlockImpl is not called
    /// from here.
    /// </summary>
    public virtual void PostProcessOfLoadLevel(bool animation = false)
    {
        if (animation)
        {
            PrepareRefreshTweenWithUnlock();
        }

        CreateLineObject(board.allLineList, animation);

        UpdateActiveOfDot(animation);

        if (animation)
        {
            PlayRefreshTween();
        }

        cursor.SetScreenScaleElement();
    }

    /// <summary>
    /// Any running refresh sequence is killed, so only the newest one can fire its completion,
    /// which unlocks the scene and then runs the optional callback.
    /// </summary>
    void PrepareRefreshTweenWithUnlock(Action callback = null)
    {
        if (this.refreshTweenSequence != null)
        {
            HOTween.Kill(this.refreshTweenSequence);
        }

        this.refreshTweenSequence = new Sequence(new SequenceParms()
            .OnComplete(() =>
            {
                GetComponentInParent<PlaySceneHandler>().UnlockImpl();
                if (callback != null) callback();
            }));
    }

    void PlayRefreshTween()
    {
        this.refreshTweenSequence.Play();
    }

    /// <summary>
    /// Refreshes each dot's cached screen position, which FindNearestDot and the line hit test
    /// depend on; nothing happens before a level has been loaded.
    /// </summary>
    public void CachingDotScreenPos()
    {
        if (board.dotArray == null)
        {
            return;
        }
        board.dotArray.ForEach2D(delegate (Dot dot)
        {
            dot.dotObject.CachingScreenSpacePosition(this.sceneCamera);
        });
    }

    /// <summary>
    /// Cell height comes from the first array dimension and cell width from the second, and the
    /// grid wraps after the second dimension's length. For example, a first dimension of 7 gives a
    /// height of 475/7, about 67.9, while any size up to 5 keeps 95. Each Dot gets two objects, one
    /// in the main grid and one in the fixed-dot grid.
    /// </summary>
    protected virtual void CreateDotObject(Dot[,] dotArray2d)
    {
        int columnCount = dotArray2d.GetLength(0);
        int rowCount = dotArray2d.GetLength(1);
        float height = 95.0f;

        if (columnCount > 5)
        { 
            height = 475f/columnCount;
        }

        float width = 95.0f;
        if (rowCount > 5)
        {
            width = 475f/rowCount;
        }

        grid.constraintCount = rowCount;
        grid.cellSize = new Vector2(width, height);
        grid.spacing = Vector2.zero;

        if (fixedDotGrid != null)
        {
            fixedDotGrid.constraintCount = rowCount;
            fixedDotGrid.cellSize = new Vector2(width, height);
            fixedDotGrid.spacing = Vector2.zero;
        }

        int dotSiblingIndex = 0;
        for (int i = 0; i < columnCount; i++)
        {
            for (int j = 0; j < rowCount; j++)
            {
                DotObject dotObj = DotObject.GetOrCreateItem(string.Format("DotObject[{0}] ( [{1},{2}] )", (i * rowCount) + j, j, i), rtfmGrid);
                // Sibling order follows the loop order, so the grid lays the objects out in the
                // same order as dotArray2d.
                dotObj.TfmCached.SetSiblingIndex(dotSiblingIndex);
                dotSiblingIndex++;
                dotArray2d[i, j].dotObject = dotObj;
                dotObj.dot = dotArray2d[i, j];

                dotObj = DotObject.GetOrCreateItem(string.Format("DotObject[{0}] ( [{1},{2}] )", (i * rowCount) + j, j, i), rtfmFixedDotGrid);
                dotArray2d[i, j].fixedDotObject = dotObj;
                dotObj.dot = dotArray2d[i, j];
            }
        }
    }

    /// <summary>
    /// Only releases the UI objects; the Line entries themselves are removed from the board by
    /// Step.
    /// </summary>
    void RemoveLineObject(List<Line> lineList)
    {
        for (int i = 0; i < lineList.Count; ++i)
        {
            Line line = lineList[i];
            line.lineObject.Abandon();
        }
    }

    protected void CreateLineObject(List<Line> lineList, bool animation = false)
    {
        // Read once, so every line object created by one call shares the same name postfix.
        DateTime now = DateTime.Now;

        for (int i = 0; i < lineList.Count; ++i)
        {
            Line line = lineList[i];

            Debugger.Assert((line.dot1.x != line.dot2.x) || (line.dot1.y != line.dot2.y), "적어도 한 점은 달라야 함!");

            string postfix = string.Format("{0:00}:{1:00}:{2:00}", now.Hour, now.Minute, now.Second);

            LineObject lineObj = LineObject.GetOrCreateItem(string.Format("LineObject[{0}]", postfix), rtfmLineParent);
            lineObj.SetItemInfo(currentColorIndex);
            SetLineObjectShape(lineObj);

            // The object sits at the midpoint of the two dots' world positions, while its angle
            // and length below come from their anchored positions.
            float sumX = (line.dot2.dotObject.rtfmDot.position.x + line.dot1.dotObject.rtfmDot.position.x);
            float sumY = (line.dot2.dotObject.rtfmDot.position.y + line.dot1.dotObject.rtfmDot.position.y);

            Vector3 destination = new Vector3(sumX * 0.5f, sumY * 0.5f, 0);
            lineObj.TfmCached.position = destination;

            line.lineObject = lineObj;
            lineObj.line = line;

            // calc info
            float lineAngle = CalculateLineAngle(line);
            float length = CalculateLineLength(line);

            lineObj.TfmCached.localRotation = Quaternion.Euler(0, 0, lineAngle);
            lineObj.SetSizeDeltaX(length);
            
            // Without animation the line appears at full size at once; with animation TweenLine
            // inserts into refreshTweenSequence, which must already be prepared.
            if (!animation)
                continue;

            TweenLine(lineObj, destination);
        }
    }

    protected virtual void SetLineObjectShape(LineObject lineObject)
    {
        lineObject.ShowTiledLine();
    }

    /// <summary>
    /// Builds the set of all line endpoints, then gives each dot one of three looks. The last
    /// released dot, matched by x and y, is checked first and shows an empty fixed dot even when it
    /// is an endpoint. Other endpoints show a fixed dot, which fades in when animating. Every
    /// remaining dot shows a plain dot.
    /// </summary>
    protected virtual void UpdateActiveOfDot(bool animation = false)
    {
        // Used only as a set; the stored bool is never read.
        Dictionary<Dot, bool> map = new Dictionary<Dot, bool>();
        for (int i = 0; i < this.board.allLineList.Count; ++i)
        {
            Line line = this.board.allLineList[i];

            if (!map.ContainsKey(line.dot1))
            {
                map.Add(line.dot1, true);
            }

            if (!map.ContainsKey(line.dot2))
            {
                map.Add(line.dot2, true);
            }
        }

        this.board.dotArray.ForEach2D(delegate (Dot dot)
        {
            bool hasKey = map.ContainsKey(dot);

            if (lastReleasedDot != null && dot.x == lastReleasedDot.x && dot.y == lastReleasedDot.y)
            {
                dot.dotObject.Hide();

                if (dot.fixedDotObject != null)
                {
                    dot.fixedDotObject.ShowEmptyDot();
                }
            }
            else if (hasKey)
            {
                dot.dotObject.Hide();

                // 선 시작/끝의 점
                if (dot.fixedDotObject != null)
                {
                    dot.fixedDotObject.ShowFixedDot();
                    if (animation)
                    {
                        // 잠시 투명도가 1이 아님 (얼핏 보면 잘 모를 수도 있다)
                        Image img = dot.fixedDotObject.objFixed.GetComponent<Image>();
                        TweenDot(img);
                    }
                }
            }
            else
            {
                // 선 시작/끝의 점
                if (dot.fixedDotObject != null)
                {
                    dot.fixedDotObject.Hide();
                }
                
                // 다른 점
                dot.dotObject.ShowDot();
            }
        });
    }

    public float CalculateLineAngle(Line line)
    {
        // Orders the endpoints so that the first one has the smaller y. A horizontal line returns
        // 0 without reading positions.
        Dot dotMin = line.dot1.y >= line.dot2.y ? line.dot2 : line.dot1;
        Dot dotMax = line.dot1.y <= line.dot2.y ? line.dot2 : line.dot1;

        // 기울어지는 정도 계산 (0 ~ 90)
        if (line.dot1.y == line.dot2.y)
            return 0;

        return CalculateLineAngle(dotMin, dotMax);
    }

    public float CalculateLineAngle(Dot min, Dot max)
    {
        return CalculateLineAngle(
            min.dotObject.RtfmCached.anchoredPosition.x,
            min.dotObject.RtfmCached.anchoredPosition.y,
            max.dotObject.RtfmCached.anchoredPosition.x,
            max.dotObject.RtfmCached.anchoredPosition.y);
    }

    /// <summary>
    /// Flips the direction vector so that it points upward, then measures the unsigned angle from
    /// the +x axis. For example, (0,0) to (1,1) gives 45, (0,0) to (-1,1) gives 135, and (2,2) to
    /// (0,0) is flipped to (2,2) and gives 45.
    /// </summary>
    public float CalculateLineAngle(float point1x, float point1y, float point2x, float point2y)
    {
        // 기울어지는 정도 계산 (0 ~ 90)
        Vector2 u = new Vector2(point2x - point1x, point2y - point1y);
        if (u.y < 0)
            u *= -1;

        // 기울어짐
        return Vector2.Angle(new Vector2(1, 0), u);
    }

    public float CalculateLineLength(Line line)
    {
        return CalculateLineLength(line.dot1, line.dot2);
    }

    public float CalculateLineLength(Dot dot1, Dot dot2)
    {
        return CalculateLineLength(
            dot1.dotObject.RtfmCached.anchoredPosition.x,
            dot1.dotObject.RtfmCached.anchoredPosition.y,
            dot2.dotObject.RtfmCached.anchoredPosition.x,
            dot2.dotObject.RtfmCached.anchoredPosition.y);
    }

    /// <summary>
    /// Plain Euclidean distance; for example, (0,0) and (3,4) give 5.
    /// </summary>
    public float CalculateLineLength(float pos1x, float pos1y, float pos2x, float pos2y)
    {
        float xDist = pos2x - pos1x;
        float yDist = pos2y - pos1y;

        float radical = (xDist * xDist) + (yDist * yDist);

        return Mathf.Sqrt(radical);
    }

    /// <summary>
    /// 레벨 이탈(clear or restart or goHome)할 때 이 함수를 먼저 호출
    /// internal call
    /// </summary>
    public virtual void ProcessLeaveOrClear()
    {
        StopFocusingReleasedDot();      // Undo 연출을 중단
        ClearCursor();          // 손 연출과 선 연출을 초기화
        commandStack.Clear();   // Undo를 하지 못하도록 초기화
        behaviourList.Clear();  // Hint 연출을 초기화

        board.Destroy();
        solution.Reset();
    }

    /// <summary>
    /// Pops commands one by one, each time removing the lines the command created and restoring the
    /// ones it removed, until solution.Simulation reports success. On success the history is
    /// cleared, every line object is rebuilt with animation, and fingerPointerCallback receives
    /// next once the tween completes. If no pass succeeds, only a log line is written.
    /// </summary>
    public void UndoWithoutAnimation(Action updateButtonCallback, Action<int> fingerPointerCallback)
    {
        if (commandStack.Count < 1)
        {
            Debugger.Log("Undo.commandStack.Count : 0");
            return;
        }
        
        int reverseCount = 0;

        List<Line> undoList = new List<Line>();
        while (commandStack.Count > 0)
        {
            reverseCount++;
            // [1] 삭제할 것들을 미리 만들어 놓는다.
            CommandData newCommandData = commandStack.Pop();
            behaviourList.RemoveAt(behaviourList.Count - 1);
                        
            for (int i = 0; i < newCommandData.createdListAtThisTime.Count; ++i)
            {
                Line disposed = newCommandData.createdListAtThisTime[i];
                Line found = board.allLineList.Find(delegate (Line line) { return line.Equals(disposed); });

                if (found == null)
                {
                    continue;
                }

                if (found.lineObject != null)
                {
                    found.lineObject.Abandon();
                }

                board.allLineList.Remove(found);
            }

            // [2] 되돌리기
            List<Line> stored = new List<Line>(newCommandData.removedListAtThisTime);
            board.allLineList.AddRange(stored);
            // Every current line object is released so that the full rebuild on success starts
            // from a board without line objects.
            board.allLineList.ForEach(delegate (Line line)
            {
                if (line.lineObject != null)
                {
                    line.lineObject.Abandon();
                }
            });

            undoList.AddRange(stored);

            int next = -1;

            var successFind = solution.Simulation(board, out next, false);
            if (successFind)
            {
                Debugger.Log("UndoWithoutAnimation.Success : " + reverseCount + "," + next);
                lastReleasedDot = null;
                lastReleasedDotStack.Clear();
                ClearCursor();
                commandStack.Clear();
                behaviourList.Clear();
                if (updateButtonCallback != null)
                {
                    updateButtonCallback();
                }

                PrepareRefreshTweenWithUnlock(() =>
                {
                    if (fingerPointerCallback != null)
                    {
                        fingerPointerCallback(next);
                    }
                });

                CreateLineObject(board.allLineList, true);

                UpdateActiveOfDot(true);

                PlayRefreshTween();
                
                return;
            }
        }

        Debugger.Log("UndoWithoutDirecting.Fail");
    }

    /// <summary>
    /// Reverts a single step. The lines the popped command created are removed, and the lines it
    /// removed come back with new objects and no animation. The cursor is then shown tweening from
    /// the last released dot. TweenCursorByUndo must run before UndoLastReleasedDot, because it
    /// reads the current last released dot before the previous one is restored.
    /// </summary>
    public void Undo()
    {
        if (commandStack.Count < 1)
        {
            Debugger.Log("Undo.commandStack.Count : 0");
            return;
        }

        BMSoundHelper.Play("12_undo", false);

        // [1] 삭제할 것들을 미리 만들어 놓는다.
        CommandData newCommandData = commandStack.Pop();
        BehaviourData behaviour = behaviourList[behaviourList.Count - 1];
        behaviourList.RemoveAt(behaviourList.Count - 1);
        for (int i = 0; i < newCommandData.createdListAtThisTime.Count; ++i)
        {
            Line disposed = newCommandData.createdListAtThisTime[i];
            Line found = board.allLineList.Find(delegate (Line line) { return line.Equals(disposed); });

            if (found == null)
            {
                continue;
            }

            board.allLineList.Remove(found);
            found.lineObject.Abandon();
        }

        // [2] 되돌리기
        List<Line> stored = new List<Line>(newCommandData.removedListAtThisTime);
        board.allLineList.AddRange(stored);

        CreateLineObject(stored);

        if (handleOnStep != null)
        {
            handleOnStep(ActionType.UNDO);
        }

        // Makes the started line of the undone behaviour the cursor's picked line and hides its
        // line object.
        MarkAsLineIsPicked(behaviour.started);
        TweenCursorByUndo();

        UndoLastReleasedDot();

        UpdateActiveOfDot();
    }

    /// <summary>
    /// Sets the image's alpha to 0 at once, then fades it to 1 over 0.3 s from the start of the
    /// refresh sequence.
    /// </summary>
    protected void TweenDot(Image sprDot)
    {
        Color blank = sprDot.color;
        Color full = sprDot.color;

        blank.a = 0.0f;
        full.a = 1.0f;

        sprDot.color = blank;

        this.refreshTweenSequence.Insert(0, HOTween.To(sprDot, 0.3f,
                                new TweenParms()
                                    .Prop("color", full)
                                ));
    }

    /// <summary>
    /// Each piece of the line grows from one end. Random.Range(0, 2) picks pivot x 0 or 1, the
    /// width starts at 0 and tweens back to its original size over 0.5 s, starting 0.3 s in, after
    /// the dot fades. When the tween completes, the pivot is set back to x 0.5.
    /// </summary>
    protected void TweenLine(LineObject lineObject, Vector3 destination)
    {
        lineObject.RtfmItemArray.SafeArrayForEach(delegate (RectTransform rtfm)
        {
            Vector2 prev = rtfm.pivot;
            prev.x = UnityEngine.Random.Range(0, 2) /* 0 or 1*/;
            rtfm.SetPivotWithoutChangingPosition(prev);

            prev.x = 0.5f;

            Vector2 destSize = rtfm.sizeDelta;
            rtfm.sizeDelta = destSize.SetX(0);

            this.refreshTweenSequence.Insert(0.3f, HOTween.To(rtfm, 0.5f,
                                new TweenParms()
                                   .Prop("sizeDelta", destSize)
                                   .OnComplete(() =>
                                   {
                                       // UnityEngine UI 버그로 인해 pivot값이 원래대로 돌아가지 않음
                                       rtfm.SetPivotWithoutChangingPosition(prev);
                                   })
                                ));
        });
    }


    #region 커서 로직 - Puzzle Plane 월드 좌표계를 이용하는 버전
    public static float CalcDistanceForCursor(Vector2 pos1, Vector2 pos2)
    {
        // Euclidean distance between two points; for example, (1,1) and (4,5) give 5.
        return Mathf.Sqrt(((pos2.x - pos1.x) * (pos2.x - pos1.x)) + ((pos2.y - pos1.y) * (pos2.y - pos1.y)));
    }

    /// <summary>
    /// Measures in board coordinates (dot x and y), not in screen space.
    /// </summary>
    public static float CalcDistanceForCursor(Dot dot1, Dot dot2)
    {
        var pos1 = new Vector2(dot1.x, dot1.y);
        var pos2 = new Vector2(dot2.x, dot2.y);
        return CalcDistanceForCursor(pos1, pos2);
    }

    public static float CalcDistanceForCursor(Dot dot, Vector2 point)
    {
        var pos1 = new Vector2(dot.x, dot.y);
        return CalcDistanceForCursor(pos1, point);
    }

    /// <summary>
    /// Distance from a screen point to a line segment between the two dots' cached screen
    /// positions. The projection of the point onto the segment is scaled by the segment length, and
    /// a point outside the segment returns float.MaxValue so the line cannot be picked. Otherwise
    /// the result is the absolute cross product divided by the length. For example, the segment
    /// (0,0)-(10,0) and the point (4,3) give a projection of 4 and a distance of 30/10 = 3.
    /// </summary>
    public static float CalcDistanceForCursor(Line line, Vector2 point)
    {
        Vector2 pos1 = line.dot1.dotObject.cachedScreenSpacePos;
        Vector2 pos2 = line.dot2.dotObject.cachedScreenSpacePos;
        Vector2 pos3 = point;
  
        float dist12 = CalcDistanceForCursor(pos2, pos1);
        var eps = 0.0001f;
        // A segment whose endpoints coincide falls back to the distance from the point to that
        // single position.
        if (Mathf.Abs(dist12) < eps) return CalcDistanceForCursor(pos1, pos3);

        float projection = (pos3.x - pos1.x) * (pos2.x - pos1.x) + (pos3.y - pos1.y) * (pos2.y - pos1.y);
        projection /= dist12;
        if (projection < 0)
        {
            return float.MaxValue;
        }
        else if (projection > dist12)
        {
            return float.MaxValue;
        }

        float cross = -1.0f * (pos3.x - pos1.x) * (pos2.y - pos1.y) + (pos3.y - pos1.y) * (pos2.x - pos1.x);
        return Mathf.Abs(cross / dist12);
    }

    /// <summary>
    /// Returns the dot whose cached screen position is closest and strictly within limitDist. Dots
    /// that disallow cursor targeting are skipped, and null is returned when none qualify.
    /// </summary>
    public static Dot FindNearestDot(Board board, Vector3 pos, float limitDist = 100f)
    {
        var min = float.MaxValue;
        Dot nearest = null;
        board.dotArray.ForEach2D(delegate (Dot dot)
        {
            if (!dot.dotObject.allowSearchCursorTarget)
            {
                return;
            }

            var current = Vector2.Distance(dot.dotObject.cachedScreenSpacePos, pos);
            if (current < min && current < limitDist)
            {
                min = current;
                nearest = dot;
            }
        });

        return nearest;
    }
    #endregion 커서 로직 - Puzzle Plane 월드 좌표계를 이용하는 버전

    #region 오버로딩 함수들 (Puzzle Plane 월드 좌표계를 이용하는 버전)
    /// <summary>
    /// Distance in board coordinates from the line's midpoint to the dot; for example, the line
    /// (0,0)-(2,0) and the dot (1,1) give a midpoint (1,0) and a distance of 1.
    /// </summary>
    public static float CalcMoveDistance(Line from, Dot to)
    {
        Dot fromDot1 = from.dot1;
        Dot fromDot2 = from.dot2;

        Vector2 middleFrom = new Vector2((fromDot1.x + fromDot2.x) * 0.5f, (fromDot1.y + fromDot2.y) * 0.5f);
        Vector2 toVec = new Vector2(to.x, to.y);

        return Vector2.Distance(middleFrom, toVec);
    }

    /// <summary>
    /// Triangle area from the shoelace formula in board coordinates; for example, (0,0), (2,0) and
    /// (1,1) give 0.5 × |2 − 0| = 1, and collinear points give 0.
    /// </summary>
    public static float CalcMoveArea(Line from, Dot to)
    {
        float x1 = from.dot1.x;
        float x2 = from.dot2.x;
        float x3 = to.x;
        float y1 = from.dot1.y;
        float y2 = from.dot2.y;
        float y3 = to.y;

        // 삼각형 넓이
        float area = x1 * y2 + x2 * y3 + x3 * y1;
        area -= x1 * y3 + x3 * y2 + x2 * y1;
        return 0.5f * Mathf.Abs(area);
    }
    #endregion 오버로딩 함수들 (Puzzle Plane 월드 좌표계를 이용하는 버전)

    /// <summary>
    /// Holds the earlier last released dots. UpdateLastRelasedDot pushes onto it and
    /// UndoLastReleasedDot pops from it. A step taken while lastReleasedDot is null pushes nothing.
    /// </summary>
    public Stack<Dot> lastReleasedDotStack = new Stack<Dot>();

    /// <summary>
    /// Looked up through UGUIResourceLinker with the fixed-dot grid on every access.
    /// </summary>
    public virtual GameObject UndoEffect
    {
        get
        {
            return UGUIResourceLinker.Instance.GetUndoEffect(this.rtfmFixedDotGrid);
        }
    }

    public Animator UndoAnimator
    {
        get
        {
            return UndoEffect.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// The core handlers are assigned, not added, which replaces any earlier delegates. Extra
    /// handlers are then appended, so they run after the core ones in their array order.
    /// </summary>
    protected virtual void RegisterEvent(PuzzleEventTrigger.EventTriggerDel[] onPointerDownArray = null, PuzzleEventTrigger.EventTriggerDel[] onDragArray = null, PuzzleEventTrigger.EventTriggerDel[] onPointerUpArray = null)
    {
        this.eventTrigger.onPointerDown = OnPointerDown;
        this.eventTrigger.onDrag = OnDrag;
        this.eventTrigger.onPointerUp = OnPointerUp;

        if (onPointerDownArray != null)
        {
            Array.ForEach(onPointerDownArray, delegate (PuzzleEventTrigger.EventTriggerDel handler) { this.eventTrigger.onPointerDown += handler; });
        }

        if (onDragArray != null)
        {
            Array.ForEach(onDragArray, delegate (PuzzleEventTrigger.EventTriggerDel handler) { this.eventTrigger.onDrag += handler; });
        }

        if (onPointerUpArray != null)
        {
            Array.ForEach(onPointerUpArray, delegate (PuzzleEventTrigger.EventTriggerDel handler) { this.eventTrigger.onPointerUp += handler; ; });
        }
    }

    /// <summary>
    /// The cursor is cleared first. A press near the last released dot is treated as an undo press
    /// before any line is considered. Otherwise the nearest line within PUZZLE_METER ×
    /// PICK_DIST_MAX is picked, where a distance of exactly 0 is not accepted. The pick must then
    /// pass both GameConfiguration checks before dragging starts.
    /// </summary>
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        ClearCursor();

        var min = float.MaxValue;
        var pos = eventData.position;
        Line lineNearest = null;

        if (IsThisActionUndo(eventData))
        {
            isDraggingLine = false;
            isPressingDot = true;
            StopFocusingReleasedDot();
            StartFocusingReleasedDot();
            return;
        }

        var limit = Constants.PlayScene.PUZZLE_METER * Constants.PlayScene.PICK_DIST_MAX;

        this.board.allLineList.ForEach((line) =>
        {
            var dist = CalcDistanceForCursor(line, pos);
            if (dist > 0 && dist < min && dist < limit)
            {
                min = dist;
                lineNearest = line;
            }
        });

        if (lineNearest == null)
        {
            isDraggingLine = false;
            return;
        }

        if (GameConfiguration.allowDragLine == false)
        {
            isDraggingLine = false;
            return;
        }

        if (GameConfiguration.IsMatchAllowedLine(lineNearest) == false)
        {
            isDraggingLine = false;
            return;
        }

        isDraggingLine = true;

        MarkAsLineIsPicked(lineNearest);
        UpdateCursor(eventData);
        BeginCursorEffect(lineNearest);
        BMSoundHelper.Play("4_line_lengthen", false);
    }

    /// <summary>
    /// Only moves the cursor while a line drag is active and no undo press is in progress.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (isDraggingLine == false) return;
        if (isPressingDot == true) return;

        UpdateCursor(eventData);
    }

    /// <summary>
    /// Releasing without a line drag cancels a pending undo press. A failed step only shows the
    /// tweening cursor and records nothing. On success the step is recorded first, then the line
    /// objects are swapped and the dots refreshed, and the answer is checked last.
    /// </summary>
    public virtual void OnPointerUp(PointerEventData eventData)
    {
        isPressingDot = false;
        if (isDraggingLine == false)
        {
            StopFocusingReleasedDot();
            return;
        }

        isDraggingLine = false;

        if (cursor.IsPossibleToNextStep() == false)
        {
            HandleOnFailedFindCursorTarget(eventData);
            return;
        }

        List<Line> removeList;
        List<Line> createList;

        CommandData data;
        BehaviourData behaviour;

        if (!board.Step(cursor.dragStartedLine, cursor.focusedDot, out removeList, out createList, out data, out behaviour))
        {
            HandleOnFailedFindCursorTarget(eventData);
            return;
        }

        BMSoundHelper.Play("6_spot_put", false);

        // Must run before the cursor is cleared, since it reads cursor.focusedDot.
        UpdateLastRelasedDot(cursor.focusedDot);

        commandStack.Push(data);
        behaviourList.Add(behaviour);

        if (handleOnStep != null)
        {
            handleOnStep.Invoke(ActionType.NORMAL);
        }

        ClearCursor();
        RemoveLineObject(removeList);
        CreateLineObject(createList);
        UpdateActiveOfDot();
        ProcessCheckingAnswer();
        SingletonMonoBehaviour<EventCallbackManager>.Instance.DoPuzzleOneStepEvent();
    }

    private void BeginCursorEffect(Line line)
    {
        cursor.BeginEffect(line);
    }

    /// <summary>
    /// True only when pressing dots is allowed, a last released dot exists, and the press lies
    /// closer to it than MINIMUM_DISTANCE_WITH_DOT × PUZZLE_METER in screen space.
    /// </summary>
    protected virtual bool IsThisActionUndo(PointerEventData eventData)
    {
        if (GameConfiguration.allowPressDot == false)
        {
            return false;
        }

        if (lastReleasedDot == null)
        {
            return false;
        }

        var dist = Vector3.Distance(eventData.position, lastReleasedDot.dotObject.cachedScreenSpacePos);
        return dist < Constants.PlayScene.MINIMUM_DISTANCE_WITH_DOT * Constants.PlayScene.PUZZLE_METER;
    }

    /// <summary>
    /// The coroutine is started by name so that StopCoroutine with the same string can cancel it.
    /// </summary>
    protected void StartFocusingReleasedDot()
    {
        StopFocusingReleasedDot();
        StartCoroutine("CoUnDoLastReleasedDot");
    }

    protected void StopFocusingReleasedDot()
    {
        StopCoroutine("CoUnDoLastReleasedDot");

        CBUtility.SetActiveOptimizely(UndoEffect, false);
    }

    /// <summary>
    /// Shows the undo effect on the last released dot and waits 0.7 s before calling Undo, so
    /// releasing earlier cancels it through OnPointerUp. The effect then stays visible 0.6 s
    /// longer.
    /// </summary>
    protected IEnumerator CoUnDoLastReleasedDot()
    {
        UndoEffect.transform.position = this.lastReleasedDot.dotObject.TfmCached.position;
        CBUtility.SetActiveOptimizely(UndoEffect, true);

        BMSoundHelper.Play("9_undo_gauge", false);

        yield return new WaitForSeconds(0.7f);

        Undo();

        SingletonMonoBehaviour<EventCallbackManager>.Instance.DoUndoEventByPressingDot();

        yield return new WaitForSeconds(0.6f);

        CBUtility.SetActiveOptimizely(UndoEffect, false);
    }

    public void UndoLastReleasedDot()
    {
        if (lastReleasedDotStack.Count < 1)
        {
            lastReleasedDot = null;
            return;
        }

        lastReleasedDot = lastReleasedDotStack.Pop();
    }

    /// <summary>
    /// The previous dot is kept only if it is non-null and still has a dot object.
    /// </summary>
    public void UpdateLastRelasedDot(Dot last)
    {
        if (lastReleasedDot != null && lastReleasedDot.dotObject != null)
            lastReleasedDotStack.Push(lastReleasedDot);

        this.lastReleasedDot = last;
    }

    /// <summary>
    /// The pointer position is shifted by CURSOR_Y_OFFSET before searching, and the nearest dot
    /// within PUZZLE_METER × CURSOR_TARGET_LIMIT becomes the focused dot, which may be null.
    /// </summary>
    protected virtual void UpdateCursor(PointerEventData eventData)
    {
        Vector2 pos = eventData.position.AddY(Constants.PlayScene.CURSOR_Y_OFFSET);
        var focusedDot = cursor.FindNearestDot(pos, Constants.PlayScene.PUZZLE_METER * Constants.PlayScene.CURSOR_TARGET_LIMIT);

        MarkAsDotIsFocused(focusedDot);

        cursor.ShowCurrentCursorWithShadow(pos, focusedDot);
    }

    public void ClearCursor()
    {
        isDraggingLine = false;
        cursor.ClearCursor();
    }

    /// <summary>
    /// The picked line's object is hidden while the cursor shows the drag in its place.
    /// </summary>
    void MarkAsLineIsPicked(Line line)
    {
        cursor.dragStartedLine = line;

        CBUtility.SetActiveOptimizely(cursor.dragStartedLine.lineObject.ObjCached, false);
    }

    void MarkAsDotIsFocused(Dot dot)
    {
        cursor.focusedDot = dot;
    }

    /// <summary>
    /// Shows the tweening cursor at the last released dot's cached screen position.
    /// </summary>
    public void TweenCursorByUndo()
    {
        HandleOnFailedFindCursorTarget(this.lastReleasedDot.dotObject.cachedScreenSpacePos);
    }

    void HandleOnFailedFindCursorTarget(PointerEventData eventData)
    {
        HandleOnFailedFindCursorTarget(eventData.position);
    }

    /// <summary>
    /// Stops the drag effect and shows the cursor tweening from the given position, shifted by
    /// CURSOR_Y_OFFSET.
    /// </summary>
    void HandleOnFailedFindCursorTarget(Vector3 pos)
    {
        cursor.StopEffect();
        Vector3 cursorPos = pos.AddY(Constants.PlayScene.CURSOR_Y_OFFSET);
        cursor.ShowTweeningCursor(cursorPos);
    }

    /// <summary>
    /// Does nothing until the board matches the solution. On a match, handleOnClear fires and
    /// lastReleasedDot is cleared, so the refresh no longer draws that dot as empty.
    /// </summary>
    void ProcessCheckingAnswer()
    {
        if (!solution.IsMatchAnswer(this.board))
        {
            return;
        }

        if (handleOnClear != null)
        {
            handleOnClear();
        }

        lastReleasedDot = null;

        UpdateActiveOfDot();
    }
}
