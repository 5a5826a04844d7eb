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

				if (step < solution.hintDataList.Count)
					Debug.LogError("EditCtrl.ProcessValidation : " + package.packageName + " level " + level.levelIndex + " (" + level.key + ") hint step " + step + " cannot be played");
				else if (!solution.IsMatchAnswer(board))
					Debug.LogError("EditCtrl.ProcessValidation : " + package.packageName + " level " + level.levelIndex + " (" + level.key + ") hint steps do not reach the answer");
				else
					continue;
				bad += " " + package.packageName + " level " + level.levelIndex + " (" + level.key + ")";
			}
		}
		if (bad != "")
			throw new System.Exception("EditCtrl.ProcessValidation : bad levels" + bad);
	}
}
