using System.Collections.Generic;
using Xunit;

public class PuzzleRulesTests
{
	static bool StepByHint(Board board, Data.HintData hint)
	{
		int w = board.width;
		Line line = board.FindLine(hint.srcDotIndex1 % w, hint.srcDotIndex1 / w, hint.srcDotIndex2 % w, hint.srcDotIndex2 / w);
		return board.Step(line, board[hint.dstDotIndex % w, hint.dstDotIndex / w], out _, out _, out _, out _);
	}

	[Fact]
	public void HintStepsOfEveryLevelReachTheAnswerAndNeverEarlier()
	{
		foreach (Data.Package package in Root.Data.packageArray)
			foreach (Data.Level level in package.levelArray)
			{
				Board board = new Board();
				Solution solution = new Solution();
				board.LoadLevel(level);
				solution.LoadLevelByBoard(board, level);
				Assert.NotEmpty(solution.hintDataList);
				foreach (Data.HintData hint in solution.hintDataList)
				{
					Assert.False(solution.IsMatchAnswer(board), level.key);
					Assert.True(StepByHint(board, hint), level.key);
				}
				Assert.True(solution.IsMatchAnswer(board), level.key);
			}
	}

	[Fact]
	public void SimulationGivesTheNextHintOnThePathAndFailsOffIt()
	{
		Data.Level level = Root.Data.FindLevel("Oak", 0);
		Board board = new Board();
		Solution solution = new Solution();
		board.LoadLevel(level);
		solution.LoadLevelByBoard(board, level);
		int next;
		for (int i = 0; i < solution.hintDataList.Count; i++)
		{
			Assert.True(solution.Simulation(board, out next, false));
			Assert.Equal(i, next);
			StepByHint(board, solution.hintDataList[i]);
		}

		board.LoadLevel(level);
		Assert.True(board.Step(board.FindLine(0, 3, 3, 3), board[2, 0], out _, out _, out _, out _));
		Assert.False(solution.Simulation(board, out next, false));
	}

	[Fact]
	public void PullAcrossAStringIsRefusedAndVirtualStepMarksTheFailingSide()
	{
		Board board = new Board();
		board.LoadLevel(Root.Data.FindLevel("Oak", 1));
		Line bottom = board.FindLine(0, 4, 4, 4);
		List<Line> toRemove, toCreate;
		CommandData command;
		BehaviourData behaviour;

		Assert.False(board.Step(bottom, board[0, 0], out toRemove, out toCreate, out command, out behaviour));
		Assert.Equal(3, board.allLineList.Count);
		Assert.Equal(new List<int> { 2 }, board.VirtualStep(bottom, board[0, 0]));
	}
}
