/*
 * Shows a level as a small preview board that takes no input. Loading builds the level preview,
 * the dot objects and the board UI. The post-load step adds line objects and shows only the dots
 * where strings end, drawn as minimap dots, while fixed-dot objects are hidden. Leaving or
 * clearing destroys the board and resets the solution.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniCtrl : PuzzleCtrl
{
    public override void LoadLevel(Data.Level level, bool animation = false)
    {
        lastReleasedDot = null;
        board.LoadPreviewOfLevel(level);

        CreateDotObject(board.dotArray);
        SetBoardUI(level);
    }

    public override void PostProcessOfLoadLevel(bool animation = false)
    {
        CreateLineObject(board.allLineList);
        UpdateActiveOfDot();
    }

    protected override void UpdateActiveOfDot(bool animation = false)
    {
        // A set collapses dots shared by several strings, so each end dot is shown once.
        HashSet<Dot> endDotSet = new HashSet<Dot>();
        board.allLineList.ForEach(delegate (Line line)
        {
            endDotSet.Add(line.dot1);
            endDotSet.Add(line.dot2);
        });

        board.dotArray.ForEach2D(delegate (Dot dot)
        {
            if (dot.fixedDotObject != null)
            {
                dot.fixedDotObject.Hide();
            }

            if (endDotSet.Contains(dot))
            {
                dot.dotObject.ShowMinimapDot();
            }
            else
            {
                dot.dotObject.Hide();
            }
        });
    }

    public override void ProcessLeaveOrClear()
    {
        board.Destroy();
        solution.Reset();
    }

    /// <summary>
    /// Registers no pointer handlers, so drags and taps on a preview board do nothing.
    /// </summary>
    protected override void RegisterEvent(PuzzleEventTrigger.EventTriggerDel[] onPointerDownArray = null, PuzzleEventTrigger.EventTriggerDel[] onDragArray = null, PuzzleEventTrigger.EventTriggerDel[] onPointerUpArray = null)
    {
    }
}
