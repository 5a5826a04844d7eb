/*
 * A straight segment between two grid dots, with the integer geometry the board relies on.
 * SplitToDot lists the lattice dots the segment passes through by stepping along its direction
 * divided by the gcd, SplitToLine cuts it into pieces at chosen dots, and IsAcrossOrContains
 * decides whether two segments cross inside both or overlap while collinear. Touching at an
 * endpoint counts as neither, so lines joined at a dot pass the checks.
 */
using PriveLio.Diagnostics;
using System.Collections.Generic;
using UnityEngine;

public class Line
{
    public LineObject lineObject;
    public Dot dot1;
    public Dot dot2;

    public Line(Dot firstDot, Dot secondDot, Board board)
    {
        dot1 = firstDot;
        dot2 = secondDot;
    }

    /// <summary>
    /// True when dx equals dy, e.g. (0,0)-(2,2); false for (0,2)-(2,0), where dy is -dx.
    /// </summary>
    public bool SlopeIsOne
    {
        get
        {
            return dot2.x - dot1.x == dot2.y - dot1.y;
        }
    }

    /// <summary>
    /// Euclidean length in grid units.
    /// </summary>
    public float Magnitude
    {
        get
        {
            return Mathf.Sqrt((dot1.x - dot2.x) * (dot1.x - dot2.x) + (dot1.y - dot2.y) * (dot1.y - dot2.y));
        }
    }

    public bool IsMatch(Line other)
    {
        return IsMatch(other.dot1, other.dot2);
    }

    /// <summary>
    /// Coordinate match in either order: (0,0)-(1,2) matches (1,2)-(0,0).
    /// </summary>
    public bool IsMatch(Dot otherDot1, Dot otherDot2)
    {
        if (dot1.Equals(otherDot1) && dot2.Equals(otherDot2))
            return true;

        if (dot1.Equals(otherDot2) && dot2.Equals(otherDot1))
            return true;

        return false;
    }

    /// <summary>
    /// Lattice dots on the segment in increasing x order (y for vertical lines), with the endpoints
    /// only when includeBound is set. Horizontal and vertical segments go to
    /// SplitParallelLineToDot.
    /// </summary>
    public List<Dot> SplitToDot(Board board, bool includeBound = false)
    {
        List<Dot> resultList = new List<Dot>();

        if (dot1.x == dot2.x || dot1.y == dot2.y)
            return SplitParallelLineToDot(board, includeBound);

        // guard : 교차하는 라인이 없는 경우, 혹은 교차하는 게 바운드인 경우.
        int widthCount = PuzzleUtil.ToAbs(dot1.x - dot2.x);
        int heightCount = PuzzleUtil.ToAbs(dot1.y - dot2.y);

        // With |dx| or |dy| below 2, a diagonal passes no lattice point between its ends.
        if (widthCount < 2 || heightCount < 2)
        {
            if (includeBound)
            {
                resultList.Add(dot1);
                resultList.Add(dot2);
            }
            
            return resultList;
        }

        Dot rightDot = dot1.x <= dot2.x ? dot2 : dot1;
        Dot leftDot = dot1.x >= dot2.x ? dot2 : dot1;

        // Step is (dx, dy) / gcd(|dx|, |dy|), and dy may be negative. For (0,0)-(4,2), gcd 2 gives
        // step (2,1), so the only interior dot is (2,1); the next step reaches x = 4, past
        // leftDot.x + widthCount - 1 = 3, and ends the loop.
        int gcd = PuzzleUtil.CalculateGcd(rightDot.x - leftDot.x, PuzzleUtil.ToAbs(rightDot.y - leftDot.y));

        int trimX = leftDot.x;
        int trimY = leftDot.y;

        int incrementX = (rightDot.x - leftDot.x) / gcd;
        int incrementY = (rightDot.y - leftDot.y) / gcd;

        if (includeBound)
            resultList.Add(leftDot);

        while (true)
        {
            trimX += incrementX;
            trimY += incrementY;

            if (trimX > leftDot.x + widthCount - 1)
                break;

            resultList.Add(board[trimX, trimY]);
        }

        if (includeBound)
            resultList.Add(rightDot);

        return resultList;
    }

    /// <summary>
    /// Cross product of the directions; zero means parallel or collinear, e.g. directions (2,1) and
    /// (4,2), wherever the lines lie.
    /// </summary>
    public static bool IsEqualInclination(Line line1, Line line2)
    {
        int line1X1 = line1.dot1.x;
        int line1Y1 = line1.dot1.y;
        int line1X2 = line1.dot2.x;
        int line1Y2 = line1.dot2.y;

        int line2X1 = line2.dot1.x;
        int line2Y1 = line2.dot1.y;
        int line2X2 = line2.dot2.x;
        int line2Y2 = line2.dot2.y;

        int inclination = (line1X2 - line1X1) * (line2Y2 - line2Y1) - (line1Y2 - line1Y1) * (line2X2 - line2X1);
        return inclination == 0;
    }

    /// <summary>
    /// True when the segments cross at a point strictly inside both, or are collinear and overlap
    /// along a stretch of positive length.
    /// </summary>
    public static bool IsAcrossOrContains(Line line1, Line line2)
    {
        int line1X1 = line1.dot1.x;
        int line1Y1 = line1.dot1.y;
        int line1X2 = line1.dot2.x;
        int line1Y2 = line1.dot2.y;

        int line2X1 = line2.dot1.x;
        int line2Y1 = line2.dot1.y;
        int line2X2 = line2.dot2.x;
        int line2Y2 = line2.dot2.y;
     
        int inclination = (line1X2 - line1X1) * (line2Y2 - line2Y1) - (line1Y2 - line1Y1) * (line2X2 - line2X1);

        // Parallel case: line2's start must lie on line1's carrier line; ranges are then compared
        // along y for vertical lines and along x otherwise. Sharing only an end, as ranges [0,2]
        // and [2,4], is not an overlap.
        if (inclination == 0)
        {
            if ((line1Y2 - line1Y1) * (line2X1 - line1X1) == (line2Y1 - line1Y1) * (line1X2 - line1X1))
            {
                // x축에 수직일 때
                if (line1X2 == line1X1 && line1X2 == line2X1)
                {
                    int line1StartY = Mathf.Min(line1Y1, line1Y2);
                    int line1EndY = Mathf.Max(line1Y1, line1Y2);
                    int line2StartY = Mathf.Min(line2Y1, line2Y2);
                    int line2EndY = Mathf.Max(line2Y1, line2Y2);
                    
                    if (line1StartY == line2StartY && line1EndY == line2EndY)
                        return true;

                    if (line1StartY > line2StartY && line1StartY < line2EndY)
                        return true;
                    if (line1EndY > line2StartY && line1EndY < line2EndY)
                        return true;
                    if (line2StartY > line1StartY && line2StartY < line1EndY)
                        return true;
                    if (line2EndY > line1StartY && line2EndY < line1EndY)
                        return true;
                }
                else
                {
                    int line1StartX = Mathf.Min(line1X1, line1X2);
                    int line1EndX = Mathf.Max(line1X1, line1X2);
                    int line2StartX = Mathf.Min(line2X1, line2X2);
                    int line2EndX = Mathf.Max(line2X1, line2X2);

                    if (line1StartX == line2StartX && line1EndX == line2EndX)
                        return true;

                    if (line1StartX > line2StartX && line1StartX < line2EndX)
                        return true;
                    if (line1EndX > line2StartX && line1EndX < line2EndX)
                        return true;
                    if (line2StartX > line1StartX && line2StartX < line1EndX)
                        return true;
                    if (line2EndX > line1StartX && line2EndX < line1EndX)
                        return true;
                }
            }
            return false;
        }

        // With starts p1, p2 and directions d1, d2, the crossing is p1 + t·d1 = p2 + u·d2, where t
        // = nominator_av / inclination and u = nominator_bv / inclination. The checks below
        // require 0 < t < 1 and 0 < u < 1 without dividing. For (0,0)-(2,2) and (0,2)-(2,0):
        // inclination -8, both numerators -4, t = u = 0.5, so true.
        int nominator_av = (line2X1 - line1X1) * (line2Y2 - line2Y1) - (line2Y1 - line1Y1) * (line2X2 - line2X1);
        int nominator_bv = (line2X1 - line1X1) * (line1Y2 - line1Y1) - (line2Y1 - line1Y1) * (line1X2 - line1X1);

        // t or u equal to 0 or 1 means the segments only touch at an end.
        if (nominator_av == 0 || nominator_av == inclination)
            return false;

        if (nominator_bv == 0 || nominator_bv == inclination)
            return false;

        // A numerator of the same sign as inclination gives a positive ratio; not exceeding it in
        // magnitude keeps the ratio at most 1.
        bool isMinus = inclination < 0;

        if (nominator_av * inclination < 0)
            return false;

        if (isMinus && nominator_av < inclination)
            return false;

        if (!isMinus && nominator_av > inclination)
            return false;

        if (nominator_bv * inclination < 0)
            return false;

        if (isMinus && nominator_bv < inclination)
            return false;

        if (!isMinus && nominator_bv > inclination)
            return false;

        return true;
    }
    
    /// <summary>
    /// Cuts the segment at its interior dots found in pivotDotList (by coordinates); returns false
    /// with no pieces when there are none. (0,0)-(4,0) with pivot (2,0) gives (0,0)-(2,0) and
    /// (4,0)-(2,0); the last piece runs from the far end back to the last pivot.
    /// </summary>
    public bool SplitToLine(Board board, List<Dot> pivotDotList, out List<Line> resultList)
    {
        resultList = new List<Line>();

        List<Dot> splitDotList = SplitToDot(board, true);

        // Fewer than three dots leaves no interior dot to cut at.
        if (splitDotList.Count < 3)
            return false;

        List<Dot> dotSplitList = new List<Dot>();

        for (int index = 1; index < splitDotList.Count - 1; index++)
        {
            if (pivotDotList.Contains(splitDotList[index]))
                dotSplitList.Add(splitDotList[index]);
        }

        if (dotSplitList.Count < 1)
            return false;

        // Pieces between consecutive pivots; the two end pieces are added after.
        for (int indexDotSplitList = 0; indexDotSplitList < dotSplitList.Count - 1; indexDotSplitList++)
        {
            resultList.Add(new Line(dotSplitList[indexDotSplitList], dotSplitList[indexDotSplitList + 1], board));
        }

        resultList.Insert(0, new Line(splitDotList[0], dotSplitList[0], board));
        resultList.Add(new Line(splitDotList[splitDotList.Count - 1], dotSplitList[dotSplitList.Count - 1], board));

        return true;
    }

    /// <summary>
    /// Joins consecutive dots from SplitToDot. With includeBound the pieces cover the whole
    /// segment; without it only the stretch between the first and last interior dots, and fewer
    /// than two interior dots give no lines.
    /// </summary>
    public List<Line> SplitToLine(Board board, bool includeBound)
    {
        List<Line> resultList = new List<Line>();

        List<Dot> splitDotList = SplitToDot(board, includeBound);

        for (int index = 0; index < splitDotList.Count - 1; index++)
        {
            resultList.Add(new Line(splitDotList[index], splitDotList[index + 1], board));
        }

        return resultList;
    }

    /// <summary>
    /// Horizontal or vertical case: grid dots strictly between the ends in increasing order, e.g.
    /// (3,1)-(0,1) gives (1,1), (2,1). A diagonal input asserts and returns an empty list.
    /// </summary>
    private List<Dot> SplitParallelLineToDot(Board board, bool includeBound)
    {
        List<Dot> resultList = new List<Dot>();

        if (dot1.x != dot2.x && dot1.y != dot2.y)
        {
            Debugger.Assert(false, "invalid access : SplitParallelLineToDot");
            return resultList;
        }

        int sharedCoord, maxCoord, minCoord, index;
        Dot rightDot, leftDot;

        if (dot1.x == dot2.x)
        {
            sharedCoord = dot1.x;
            if (dot1.y > dot2.y)
            {
                rightDot = dot1;
                maxCoord = dot1.y;

                leftDot = dot2;
                minCoord = dot2.y;
            }
            else
            {
                rightDot = dot2;
                maxCoord = dot2.y;

                leftDot = dot1;
                minCoord = dot1.y;
            }

            if (includeBound)
                resultList.Add(leftDot);

            for (index = minCoord + 1; index < maxCoord; index++)
            {
                resultList.Add(board[sharedCoord, index]);
            }

            if (includeBound)
                resultList.Add(rightDot);

            return resultList;
        }

        sharedCoord = dot1.y;

        Dot startDot;
        Dot endDot;
        if (dot1.x < dot2.x)
        {
            startDot = dot1;
            minCoord = dot1.x;

            endDot = dot2;
            maxCoord = dot2.x;
        }
        else
        {
            startDot = dot2;
            minCoord = dot2.x;

            endDot = dot1;
            maxCoord = dot1.x;
        }

        if (includeBound)
            resultList.Add(startDot);

        for (index = minCoord + 1; index < maxCoord; index++)
        {
            resultList.Add(board[index, sharedCoord]);
        }

        if (includeBound)
            resultList.Add(endDot);

        return resultList;
    }

    /// <summary>
    /// Instance form of the static check, with this as line1.
    /// </summary>
    public bool IsAcrossOrContains(Board board, Line other)
    {
        return IsAcrossOrContains(this, other);
    }

    public override string ToString()
    {
        return "[" + dot1.x + "," + dot1.y + "]" + ",[" + dot2.x + "," + dot2.y + "]";
    }
}
