/*
 * Collects the lines created and removed during one command. CancelCreating drops the first equal
 * entry from the created list, while removed lines are only appended.
 */
using System.Collections.Generic;

public class CommandData
{
    public List<Line> createdListAtThisTime = new List<Line>();
    public List<Line> removedListAtThisTime = new List<Line>();

    public void Create(Line line)
    {
        createdListAtThisTime.Add(line);
    }

    public void CreateList(List<Line> lineList)
    {
        createdListAtThisTime.AddRange(lineList);
    }

    public void CancelCreating(Line line)
    {
        createdListAtThisTime.Remove(line);
    }

    public void Remove(Line line)
    {
        removedListAtThisTime.Add(line);
    }
}
