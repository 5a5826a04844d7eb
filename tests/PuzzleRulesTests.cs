/*
 * Tests the puzzle rules on Board and Solution with the Oak levels. While the board follows the
 * recorded hints, Simulation must name each hint index in turn, and it must fail once a move
 * leaves that path. A pull across a string must be refused and leave the board's lines unchanged.
 */
using System.Collections.Generic;
using Xunit;

public class PuzzleRulesTests
{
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
			Solution.StepByHint(board, solution.hintDataList[i]);
		}

		board.LoadLevel(level);
		// Pulling the line from FindLine(0, 3, 3, 3) to point [2,0] is an accepted step, but it is
		// off the hint path.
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
