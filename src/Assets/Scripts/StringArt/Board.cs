/*
 * Holds the grid of Dot objects and the current list of Line segments for one puzzle, and applies
 * the moves that reshape them. LoadLevel builds the grid and start lines from level data, then
 * splits lines at pivot dots (line endpoints and lattice points lying inside two or more lines);
 * Step repeats that split after each move. Levels store points as flat indices y * width + x,
 * converted by AddLineInternal and LineToDrawPoint. Step and ReverseStepInEditor run their
 * crossing checks before editing allLineList, and completion is tested by matching lines by
 * coordinates.
 */
using System;
using System.Collections.Generic;

public class Board
{
    /// <summary>
    /// Current segments on the board. Line does not override Equals, so List.Remove on it matches
    /// by reference while IsMatch matches by coordinates.
    /// </summary>
    public List<Line> allLineList = new List<Line>();

    /// <summary>
    /// Indexed [y, x]; the this[x, y] indexer swaps the order for callers.
    /// </summary>
    public Dot[,] dotArray;

    /// <summary>
    /// Set only by LoadLevel; LoadPreviewOfLevel leaves it null, and IsMatchAnswer reads it on both
    /// boards.
    /// </summary>
    public Data.Level loadedLevel;

    /// <summary>
    /// Copied from the last loaded level and left unchanged by Clear; width is the stride for flat
    /// point indices.
    /// </summary>
    public int height;
    public int width;

    public Board() {}

    public Dot this[int x, int y] { get { return dotArray[y, x]; } }

    /// <summary>
    /// Drops level, grid and lines without releasing view objects; Destroy abandons those first.
    /// </summary>
    private void Clear()
    {
        loadedLevel = null;
        dotArray = null;
        allLineList.Clear();
    }

    public Line FindLine(int x1, int y1, int x2, int y2)
    {
        return PuzzleUtil.FindLine(allLineList, x1, y1, x2, y2);
    }

    /// <summary>
    /// Creates one fresh Dot per cell, expands the start polylines into lines, then splits them at
    /// pivot dots, so two lines crossing on a lattice point become four lines meeting there.
    /// </summary>
    public void LoadLevel(Data.Level level)
    {
        Clear();

        loadedLevel = level;

        dotArray = new Dot[level.height, level.width];

        height = level.height;
        width = level.width;

        for (int y = 0; y < level.height; ++y)
        {
            for (int x = 0; x < level.width; ++x)
            {
                dotArray[y, x] = new Dot(x, y);
            }
        }

        allLineList = DrawInitialLine(level);

        StepOnlySplit();
    }

    /// <summary>
    /// Same grid setup as LoadLevel, but draws the answer lines unsplit and leaves loadedLevel
    /// null.
    /// </summary>
    public void LoadPreviewOfLevel(Data.Level level)
    {
        Clear();

        dotArray = new Dot[level.height, level.width];

        height = level.height;
        width = level.width;

        for (int y = 0; y < level.height; ++y)
        {
            for (int x = 0; x < level.width; ++x)
            {
                dotArray[y, x] = new Dot(x, y);
            }
        }

        allLineList = DrawAnswerLine(level);
    }

    /// <summary>
    /// Cuts every line at each lattice dot along it, not only at pivots: (0,0)-(3,0) becomes
    /// (0,0)-(1,0), (1,0)-(2,0), (2,0)-(3,0). A line with no interior dot yields one piece, and the
    /// original instance is kept instead.
    /// </summary>
    public List<Line> LoadAllSplitLineList(List<Line> list)
    {
        List<Line> resultList = new List<Line>();

        for (int index = 0; index < list.Count; index++)
        {
            Line currentLine = list[index];
            List<Line> splitLineList = currentLine.SplitToLine(this, true);

            if (splitLineList.Count < 2)
                resultList.Add(currentLine);
            else
                resultList.AddRange(splitLineList);
        }

        return resultList;
    }
    
    public List<Line> LoadAllSplitLineList()
    {
        return LoadAllSplitLineList(allLineList);
    }

    /// <summary>
    /// Each start DrawPoint is a polyline of flat indices: N indices give N - 1 lines, and fewer
    /// than two give none.
    /// </summary>
    private List<Line> DrawInitialLine(Data.Level level)
    {
        List<Line> resultList = new List<Line>();

        for (int i = 0; i < level.startPointArray.Length; ++i)
        {
            Data.DrawPoint drawPoint = level.startPointArray[i];
            int colorIndex = drawPoint.value;
            int[] drawPointArray = drawPoint.drawPointArray;
            for (int k = 0; k < drawPointArray.Length - 1; ++k)
            {
                resultList.Add(AddLineInternal(drawPointArray[k], drawPointArray[k + 1], colorIndex));
            }
        }

        return resultList;
    }

    /// <summary>
    /// Same polyline expansion for an arbitrary array, optionally cut into unit pieces by
    /// LoadAllSplitLineList.
    /// </summary>
    public List<Line> DrawPointToLine(Data.DrawPoint[] drawPointArray, bool split)
    {
        List<Line> resultList = new List<Line>();
        
        for (int i = 0; i < drawPointArray.Length; i++)
        {
            Data.DrawPoint drawPoint = drawPointArray[i];
            int colorIndex = drawPoint.value;
            int[] elementArray = drawPoint.drawPointArray;
            for (int j = 0; j < elementArray.Length - 1; j++)
            {
                resultList.Add(AddLineInternal(elementArray[j], elementArray[j + 1], colorIndex));
            }
        }

        return split ? LoadAllSplitLineList(resultList) : resultList;
    }

    /// <summary>
    /// Inverse of AddLineInternal: each line becomes its own two-index DrawPoint, e.g. with width 5
    /// the dot (2,3) becomes 17.
    /// </summary>
    public Data.DrawPoint[] LineToDrawPoint(List<Line> lineList)
    {
        List<Data.DrawPoint> result = new List<Data.DrawPoint>();

        for (int i = 0; i < lineList.Count; ++i)
        {
            Line line = lineList[i];

            Data.DrawPoint points = new Data.DrawPoint
            {
                drawPointArray = new[]
                {
                    line.dot1.y * width + line.dot1.x,
                    line.dot2.y * width + line.dot2.x
                }
            };
            result.Add(points);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Same polyline expansion as DrawInitialLine, read from answerPointArray.
    /// </summary>
    public List<Line> DrawAnswerLine(Data.Level level)
    {
        List<Line> resultList = new List<Line>();

        for (int i = 0; i < level.answerPointArray.Length; ++i)
        {
            Data.DrawPoint drawPoint = level.answerPointArray[i];
            int colorIndex = drawPoint.value;
            int[] drawPointArray = drawPoint.drawPointArray;
            for (int k = 0; k < drawPointArray.Length - 1; ++k)
            {
                resultList.Add(AddLineInternal(drawPointArray[k], drawPointArray[k + 1], colorIndex));
            }
        }

        return resultList;
    }

    /// <summary>
    /// Flat index to grid dot with width as stride: with width 5, index 12 gives x = 2, y = 2. The
    /// new line uses the board's own Dot instances.
    /// </summary>
    private Line AddLineInternal(int oneIndex1, int oneIndex2, int value)
    {
        int x = oneIndex1 % width;
        int y = oneIndex1 / width;
        Dot dot1 = this[x, y];

        x = oneIndex2 % width;
        y = oneIndex2 / width;

        Dot dot2 = this[x, y];

        Line line = new Line(dot1, dot2, this);

        return line;
    }

    /// <summary>
    /// Merges two lines that share an endpoint (the center) into one line joining their other ends.
    /// With (2,2)-(0,0) and (4,0)-(2,2) the second branch matches: center (2,2), fixed (0,0),
    /// released (4,0). Returns false when no endpoints coincide.
    /// </summary>
    public bool ReverseStepInEditor(
        Line lineToSplit1,
        Line lineToSplit2,
        out Data.HintData hintData)
    {
        Data.HintData data = new Data.HintData();
        hintData = null;

        Dot centerDot = null;
        Dot fixedDot = null;
        Dot releasedDot = null;

        if (lineToSplit1.dot1.Equals(lineToSplit2.dot1))
        {
            centerDot = lineToSplit1.dot1;
            fixedDot = lineToSplit1.dot2;
            releasedDot = lineToSplit2.dot2;
        }
        else if (lineToSplit1.dot1.Equals(lineToSplit2.dot2))
        {
            centerDot = lineToSplit1.dot1;
            fixedDot = lineToSplit1.dot2;
            releasedDot = lineToSplit2.dot1;
        }
        else if (lineToSplit1.dot2.Equals(lineToSplit2.dot1))
        {
            centerDot = lineToSplit1.dot2;
            fixedDot = lineToSplit1.dot1;
            releasedDot = lineToSplit2.dot2;
        }
        else if (lineToSplit1.dot2.Equals(lineToSplit2.dot2))
        {
            centerDot = lineToSplit1.dot2;
            fixedDot = lineToSplit1.dot1;
            releasedDot = lineToSplit2.dot1;
        }
        else
        {
            return false;
        }

        // save by serialized data
        data.dstDotIndex = width * centerDot.y + centerDot.x;
        data.srcDotIndex1 = width * fixedDot.y + fixedDot.x;
        data.srcDotIndex2 = width * releasedDot.y + releasedDot.x;
        hintData = data;

        Line createdLine = new Line(fixedDot, releasedDot, this);
        // Lattice dots strictly inside the merged line; no other line may end on them.
        List<Dot> dotToIgnoreList = createdLine.SplitToDot(this);

        for (int i = 0; i < allLineList.Count; ++i)
        {
            Line current = allLineList[i];

            // Matching is by coordinates, so any copies of the two input lines are skipped as
            // well.
            if (current.IsMatch(lineToSplit1) || current.IsMatch(lineToSplit2))
                continue;

            // Fails if the merged line already exists, or if another line crosses it or overlaps
            // it collinearly.
            if (current.IsMatch(createdLine))
            {
                return false;
            }

            if (current.IsAcrossOrContains(this, createdLine))
            {
                return false;
            }

            // Fails if another line ends on a dot strictly inside the merged line.
            Dot connectedDot = dotToIgnoreList.Find(item => item.Equals(current.dot1) || item.Equals(current.dot2));
            if (connectedDot != null)
            {
                return false;
            }
        }

        // Refuses inputs whose directions have zero cross product, such as (0,0)-(1,0) and
        // (1,0)-(2,0).
        if (Line.IsEqualInclination(lineToSplit1, lineToSplit2))
            return false;

        // RemoveAll with IsMatch drops every coordinate match, not just the passed instances.
        allLineList.RemoveAll(line => line.IsMatch(lineToSplit1));
        allLineList.RemoveAll(line => line.IsMatch(lineToSplit2));

        allLineList.Add(createdLine);

        return true;
    }

    /// <summary>
    /// Replaces selectedLine by two lines from its endpoints to releasedDot, e.g. (0,0)-(2,0) with
    /// releasedDot (1,2) gives (0,0)-(1,2) and (2,0)-(1,2). Returns false with the board unchanged
    /// if releasedDot is an endpoint or a new line conflicts. On success toRemove, toCreate and
    /// commandData describe the net change, including the re-split pass.
    /// </summary>
    public bool Step(Line selectedLine, Dot releasedDot, out List<Line> toRemove, out List<Line> toCreate, out CommandData commandData, out BehaviourData behaviourData)
    {
        toRemove = new List<Line>();
        toCreate = new List<Line>();
        commandData = new CommandData();
        behaviourData = new BehaviourData();
        
        // Endpoints are looked up on the grid so the new lines use the board's Dot instances.
        Dot fixedDot1 = this[selectedLine.dot1.x, selectedLine.dot1.y];
        Dot fixedDot2 = this[selectedLine.dot2.x, selectedLine.dot2.y];

        Line createdLine1 = new Line(fixedDot1, releasedDot, this);
        Line createdLine2 = new Line(fixedDot2, releasedDot, this);

        // An endpoint as releasedDot would give a zero-length line.
        if (selectedLine.dot1.Equals(releasedDot) || selectedLine.dot2.Equals(releasedDot))
            return false;

        // Never step at this case.
        List<Line> failLineList;
        if (IsImpossibleToStep(selectedLine, createdLine1, createdLine2, out failLineList))
            return false;

        behaviourData.SetData(selectedLine, releasedDot);

        // Remove transferred line and apply.
        allLineList.Remove(selectedLine);
        toRemove.Add(selectedLine);
        commandData.Remove(selectedLine);

        // Add changed line.
        allLineList.Add(createdLine1);
        allLineList.Add(createdLine2);

        toCreate.Add(createdLine1);
        toCreate.Add(createdLine2);

        commandData.Create(createdLine1);
        commandData.Create(createdLine2);

        // Pivots are recomputed over the whole board, because the new lines can end on or cross
        // lattice dots inside existing lines.
        List<Dot> pivotDotList = CalculateReleasedDotList(allLineList);

        List<Line> splitLineList;

        // Snapshot, since allLineList changes inside the loop; pieces added here are not split
        // again in this pass.
        List<Line> copyList = new List<Line>(allLineList);
        for (int i = 0; i < copyList.Count; i++)
        {
            Line current = copyList[i];

            // guard : split failure
            if (!current.SplitToLine(this, pivotDotList, out splitLineList))
                continue;

            allLineList.Remove(current);

            // A line created earlier in this step that gets split is withdrawn and its creation
            // cancelled, so toRemove lists only lines that existed before the step.
            if (toCreate.Remove(current))
            {
                commandData.CancelCreating(current);
            }
            else
            {
                toRemove.Add(current);
                commandData.Remove(current);
            }

            allLineList.AddRange(splitLineList);
            toCreate.AddRange(splitLineList);
            commandData.CreateList(splitLineList);
        }
        
        return true;
    }

    /// <summary>
    /// Dry run of Step that leaves the board unchanged: returns 1 and/or 2 for the new line from
    /// selectedLine.dot1 or dot2 that would be invalid. An empty list means these checks pass;
    /// unlike Step, every conflict is collected, not just the first.
    /// </summary>
    public List<int> VirtualStep(Line selectedLine, Dot releasedDot)
    {
        List<int> mismatchDotIndexes = new List<int>();

        Dot fixedDot1 = this[selectedLine.dot1.x, selectedLine.dot1.y];
        Dot fixedDot2 = this[selectedLine.dot2.x, selectedLine.dot2.y];

        Line createdLine1 = new Line(fixedDot1, releasedDot, this);
        Line createdLine2 = new Line(fixedDot2, releasedDot, this);

        if (selectedLine.dot1.Equals(releasedDot))
            mismatchDotIndexes.AddIfNotContains(1);
            
        if (selectedLine.dot2.Equals(releasedDot))
            mismatchDotIndexes.AddIfNotContains(2);

        List<Line> failLineList;
        if (FindImpossibleCaseAll(selectedLine, createdLine1, createdLine2, out failLineList))
        {
            if (failLineList.Contains(createdLine1))
                mismatchDotIndexes.AddIfNotContains(1);

            if (failLineList.Contains(createdLine2))
                mismatchDotIndexes.AddIfNotContains(2);
        }

        return mismatchDotIndexes;
    }

    /// <summary>
    /// Splits each line at the pivots strictly inside it: (0,0)-(2,2) and (0,2)-(2,0) share
    /// interior dot (1,1), so each becomes two lines meeting there.
    /// </summary>
    public void StepOnlySplit()
    {
        List<Line> copyList = new List<Line>(allLineList);
        List<Line> splitLineList;

        // 기준이 되는 점들을 추린다.(하나라도 교차하는 점)
        List<Dot> pivotDotList = CalculateReleasedDotList(allLineList);

        for (int index = 0; index < copyList.Count; index++)
        {
            Line current = copyList[index];

            // guard : split failure
            if (!current.SplitToLine(this, pivotDotList, out splitLineList))
                continue;

            allLineList.Remove(current);
            allLineList.AddRange(splitLineList);
        }
    }

    /// <summary>
    /// Same pass applied in place to the given list, with pivots taken from that list alone.
    /// </summary>
    public void StepOnlySplit(List<Line> list)
    {
        List<Line> copyList = new List<Line>(list);

        List<Line> splitLineList;

        // 기준이 되는 점들을 추린다.(하나라도 교차하는 점)
        List<Dot> pivotDotList = CalculateReleasedDotList(list);

        for (int index = 0; index < copyList.Count; index++)
        {
            Line current = copyList[index];

            // guard : split failure
            if (!current.SplitToLine(this, pivotDotList, out splitLineList))
                continue;

            list.Remove(current);
            list.AddRange(splitLineList);
        }
    }

    /// <summary>
    /// Pivots are every line endpoint plus each lattice dot lying strictly inside two or more
    /// lines. A dot inside just one line is not added, so a line passing alone through an empty
    /// lattice point stays whole.
    /// </summary>
    private List<Dot> CalculateReleasedDotList(List<Line> lineList)
    {
        List<Dot> resultList = new List<Dot>();
        Dictionary<Dot, int> innerOverlapCheckMap = new Dictionary<Dot, int>();
        for (int i = 0; i < lineList.Count; ++i)
        {
            Dot dot1 = lineList[i].dot1;
            Dot dot2 = lineList[i].dot2;

            if (!resultList.Contains(dot1))
                resultList.Add(dot1);

            if (!resultList.Contains(dot2))
                resultList.Add(dot2);
        }

        for (int i = 0; i < lineList.Count; ++i)
        {
            // Interior dots only, taken from the grid through the board indexer.
            List<Dot> splitDotList = lineList[i].SplitToDot(this);

            splitDotList.ForEach(splitDot =>
            {
                if (!innerOverlapCheckMap.ContainsKey(splitDot))
                    innerOverlapCheckMap.Add(splitDot, 1);
                else
                    innerOverlapCheckMap[splitDot]++;
            });
        }

        foreach (var keyPair in innerOverlapCheckMap)
        {
            int overlappingCount = keyPair.Value;
            if (overlappingCount < 2)
                continue;

            resultList.Add(keyPair.Key);
        }

        return resultList;
    }

    /// <summary>
    /// True if a line other than toIgnore (compared by reference) crosses or overlaps either new
    /// line, or the two new lines overlap each other. The loop stops at its first conflict. E.g.
    /// (0,0)-(2,0) with releasedDot (4,0) gives (0,0)-(4,0) and (2,0)-(4,0), whose x ranges
    /// overlap, so both are reported at the end.
    /// </summary>
    public bool IsImpossibleToStep(Line toIgnore, Line createdLine1, Line createdLine2, out List<Line> failLineList)
    {
        bool result = false;

        failLineList = new List<Line>();

        for (int index = 0; index < allLineList.Count; index++)
        {
            Line item = allLineList[index];

            // 검사 제외
            if (item == toIgnore)
                continue;

            if (item.IsAcrossOrContains(this, createdLine1))
            {
                result = true;

                if (!failLineList.Contains(createdLine1))
                    failLineList.Add(createdLine1);

                break;
            }

            if (item.IsAcrossOrContains(this, createdLine2))
            {
                result = true;

                if (!failLineList.Contains(createdLine2))
                    failLineList.Add(createdLine2);

                break;
            }
        }

        if (createdLine1.IsAcrossOrContains(this, createdLine2))
        {
            result = true;

            if (!failLineList.Contains(createdLine1))
                failLineList.Add(createdLine1);

            if (!failLineList.Contains(createdLine2))
                failLineList.Add(createdLine2);
        }

        return result;
    }

    /// <summary>
    /// Same checks without the early exit, so both new lines can be reported; each new line is also
    /// skipped when checking the other, in case they are already in allLineList.
    /// </summary>
    public bool FindImpossibleCaseAll(Line toIgnore, Line createdLine1, Line createdLine2, out List<Line> failLineList)
    {
        bool result = false;

        failLineList = new List<Line>();

        for (int index = 0; index < allLineList.Count; index++)
        {
            Line item = allLineList[index];

            // 검사 제외
            if (item == toIgnore)
                continue;

            if (item != createdLine2 && item.IsAcrossOrContains(this, createdLine1))
            {
                result = true;

                if (!failLineList.Contains(createdLine1))
                    failLineList.Add(createdLine1);
            }

            if (item != createdLine1 && item.IsAcrossOrContains(this, createdLine2))
            {
                result = true;

                if (!failLineList.Contains(createdLine2))
                    failLineList.Add(createdLine2);
            }
        }

        if (createdLine1.IsAcrossOrContains(this, createdLine2))
        {
            result = true;

            if (!failLineList.Contains(createdLine1))
                failLineList.Add(createdLine1);

            if (!failLineList.Contains(createdLine2))
                failLineList.Add(createdLine2);
        }

        return result;
    }

    /// <summary>
    /// Releases the views of every dot and line, empties each dot's connectedLineList, then clears
    /// the data. The loop sizes come from the array, not the fields.
    /// </summary>
    public void Destroy()
    {
        if (dotArray != null)
        {
            int height = dotArray.GetLength(0);
            int width = dotArray.GetLength(1);
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    if (dotArray[y, x] == null)
                        continue;

                    if (dotArray[y, x].dotObject != null)
                    {
                        dotArray[y, x].dotObject.Abandon();
                    }

                    if (dotArray[y, x].fixedDotObject != null)
                    {
                        dotArray[y, x].fixedDotObject.Abandon();
                    }

                    dotArray[y, x].connectedLineList.Clear();
                }
            }
        }

        allLineList.ForEach(line =>
        {
            if (line != null && line.lineObject != null)
            {
                line.lineObject.Abandon();
            }
        });

        Clear();
    }

    /// <summary>
    /// True when every board line has a coordinate match in list, in either direction, and the
    /// counts are equal; board (0,0)-(1,0) matches list (1,0)-(0,0).
    /// </summary>
    public bool IsMatchCompletely(List<Line> list)
    {
        for (int index = 0; index < allLineList.Count; index++)
        {
            Dot dot1 = allLineList[index].dot1;
            Dot dot2 = allLineList[index].dot2;

            Line lineInList = PuzzleUtil.FindLine(list, dot1.x, dot1.y, dot2.x, dot2.y);

            // answerLine에 존재하지 않는 경우.
            if (lineInList == null)
                return false;
        }

        return list.Count == allLineList.Count;
    }

    /// <summary>
    /// Compares the answer of this board's loaded level with board's. Both are cut into unit
    /// pieces, so different polylines over one path compare equal: (0,0)-(2,0) and the pair
    /// (0,0)-(1,0), (1,0)-(2,0) both give two pieces.
    /// </summary>
    public bool IsMatchAnswer(Board board)
    {
        List<Line> answerLineList = board.DrawAnswerLine(board.loadedLevel);
        
        // 정답 Answer를 전부 Split를 해놓는다.
        // pice format을 구해놓는다.
        List<Line> answerSplitLineList = board.LoadAllSplitLineList(answerLineList);
        List<Line> pieceFormatList = DrawAnswerLine(loadedLevel);
        pieceFormatList = LoadAllSplitLineList(pieceFormatList);
        // pice format로 맞췄다는 사실은, split된 정답보드로도 맞췄다는 얘기다.
        for (int pieceFormatIndex = 0; pieceFormatIndex < pieceFormatList.Count; pieceFormatIndex++)
        {
            Line answer = pieceFormatList[pieceFormatIndex];
            int indexInAnswer = answerSplitLineList.FindIndex(current => current.IsMatch(answer));
            if (indexInAnswer < 0)
                return false;
        }

        // The loop only checks that each local piece has a match, so the counts must agree too.
        return answerSplitLineList.Count == pieceFormatList.Count;
    }
}
