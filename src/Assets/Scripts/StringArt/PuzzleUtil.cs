/*
 * Small puzzle helpers. FindLine matches a line in either direction, so the line (1,2)-(3,4) is
 * also found by asking for (3,4,1,2). CalculateGcd is Euclid's algorithm: 12 and 8 become 8 and 4,
 * then 4 and 0, giving 4.
 */
using System.Collections.Generic;

public static class PuzzleUtil
{
    public static Line FindLine(List<Line> lineList, int x1, int y1, int x2, int y2)
    {
        return lineList.Find(line =>
            (line.dot1.x == x1 && line.dot1.y == y1 && line.dot2.x == x2 && line.dot2.y == y2) ||
            (line.dot1.x == x2 && line.dot1.y == y2 && line.dot2.x == x1 && line.dot2.y == y1));
    }

    public static int CalculateGcd(int a, int b)
    {
        return b == 0 ? a : CalculateGcd(b, a % b);
    }

    public static int ToAbs(int value)
    {
        return value < 0 ? -value : value;
    }
}
