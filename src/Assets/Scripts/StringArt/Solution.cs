/*
 * Holds a level's answer and hints and checks a board against them. LoadLevelByBoard must run
 * first: it keeps the level, copies its hints and splits the drawn answer into pieces.
 * IsMatchAnswer compares the board's split pieces with those pieces. Simulation replays the hints
 * on a fresh board to find how far along the player is.
 */
using System.Collections.Generic;
using PriveLio.Diagnostics;

public class Solution
{
    public List<Data.HintData> hintDataList = new List<Data.HintData>();

    private Data.Level __level;
    private List<Line> __answerLineList = new List<Line>();

    public void LoadLevelByBoard(Board board, Data.Level level)
    {
        __level = level;
        hintDataList = new List<Data.HintData>(level.hintDataArray ?? new Data.HintData[0]);
        __answerLineList = board.LoadAllSplitLineList(board.DrawAnswerLine(level));
    }

    public void Reset()
    {
        __level = null;
        hintDataList.Clear();
        __answerLineList.Clear();
    }

    public bool IsMatchAnswer(Board board)
    {
        List<Line> pieceList = board.LoadAllSplitLineList();
        if (pieceList.Count != __answerLineList.Count)
            return false;

        return pieceList.TrueForAll(piece => __answerLineList.Exists(answer => answer.IsMatch(piece)));
    }

    public bool Simulation(Board board, out int nextHintDataIndex, bool log)
    {
        Board simulated = new Board();
        simulated.LoadLevel(__level);

        // The simulated board is compared with the player's lines before each hint is applied. If
        // they match after two hints, nextHintDataIndex is 2, the next hint to give.
        for (nextHintDataIndex = 0; ; nextHintDataIndex++)
        {
            if (simulated.IsMatchCompletely(board.allLineList))
            {
                if (log)
                    Debugger.Log("Solution.Simulation : on the path, next hint " + nextHintDataIndex);
                return true;
            }

            if (nextHintDataIndex >= hintDataList.Count || !StepByHint(simulated, hintDataList[nextHintDataIndex]))
                break;
        }

        if (log)
            Debugger.Log("Solution.Simulation : off the path");
        // -1 means the player's board matches no prefix of the hint sequence, which includes the
        // case where a hint cannot be applied.
        nextHintDataIndex = -1;
        return false;
    }

    public static bool StepByHint(Board board, Data.HintData hintData)
    {
        int width = board.width;
        // Dot indices are row-major: with width 5, index 7 is x 2, y 1.
        Line line = board.FindLine(hintData.srcDotIndex1 % width, hintData.srcDotIndex1 / width, hintData.srcDotIndex2 % width, hintData.srcDotIndex2 / width);
        if (line == null)
            return false;

        List<Line> toRemove, toCreate;
        CommandData commandData;
        BehaviourData behaviourData;
        return board.Step(line, board[hintData.dstDotIndex % width, hintData.dstDotIndex / width], out toRemove, out toCreate, out commandData, out behaviourData);
    }
}
