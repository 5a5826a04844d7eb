/*
 * A grid point at integer x, y. Equals compares coordinates only, so separate Dot instances at the
 * same position count as equal in IsMatch, List.Contains and Find.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dot
{
    public DotObject dotObject;
    public DotObject fixedDotObject;
    public int value = 0;

    public int x;
    public int y;

    public List<Line> connectedLineList = new List<Line>();

    public Dot(int xPos, int yPos)
    {
        x = xPos;
        y = yPos;
    }

    public override string ToString()
    {
        return x + "," + y;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is Dot))
            return false;

        Dot otherDot = obj as Dot;
        
        return x == otherDot.x && y == otherDot.y;
    }
}
