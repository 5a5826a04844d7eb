/*
 * Checks every level by replaying its hint steps on a fresh Board loaded with a Solution. Hints
 * are applied in order until one cannot be played. A level is bad if a step fails, or if all steps
 * play but the board does not match the answer. Each bad level is logged, and after all packages
 * one exception names them all.
 */
using UnityEngine;

public class EditCtrl
{
	public static void ProcessValidation()
	{
		string bad = "";
		foreach (Data.Package package in DataContainer<Data.Root>.Data.packageArray)
		{
			foreach (Data.Level level in package.levelArray)
			{
				Board board = new Board();
				board.LoadLevel(level);
				Solution solution = new Solution();
				solution.LoadLevelByBoard(board, level);

				int step = 0;
				while (step < solution.hintDataList.Count && Solution.StepByHint(board, solution.hintDataList[step]))
					++step;

				// For example, if hints 0 to 2 play and hint 3 fails, the fault reads "hint step 3
				// cannot be played".
				string fault = step < solution.hintDataList.Count ? "hint step " + step + " cannot be played"
					: !solution.IsMatchAnswer(board) ? "hint steps do not reach the answer" : null;
				if (fault == null)
					continue;
				string name = package.packageName + " level " + level.levelIndex + " (" + level.key + ")";
				Debug.LogError("EditCtrl.ProcessValidation : " + name + " " + fault);
				bad += " " + name;
			}
		}
		if (bad != "")
			throw new System.Exception("EditCtrl.ProcessValidation : bad levels" + bad);
	}
}
