/*
 * Tracks the player's daily puzzle: the chosen difficulty, today's level for it, and how many
 * times it has been cleared today. Select fills the public fields and ClearStage advances them.
 * Exit and IsProgress close and test the session through lastSelectedDifficulty being -1. Today's
 * level comes from a shuffle seeded by the difficulty and indexed by day of year. Clear counts are
 * kept in PlayerPrefsHelper under keys that include the local date, so they start over each day.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using PriveLio;
using Debugger = PriveLio.Diagnostics.Debugger;

public class DailyPuzzle
{
	public int lastSelectedDifficulty = -1;
	public Data.DailyPuzzleCondition lastSelectedCondition;
	public Data.Level currentLevel;
	/// <summary>
	/// 0 means not cleared today and 1 means cleared once, so the retry level is shown; ClearStage
	/// ends the session on any higher value.
	/// </summary>
	public int currentLevelClearStatus;
	public int currentLevelIndex;
	public List<Data.Level> allLevelList = new List<Data.Level>();

	public void Select(int difficulty)
	{
		lastSelectedDifficulty = difficulty;
		lastSelectedCondition = DataContainer<Data.Root>.Data.dailyPuzzle [difficulty];
		currentLevelClearStatus = GetClearStatus (difficulty);
		allLevelList = GetAllDailyPuzzleList () [difficulty];
		currentLevelIndex = GetTodaysLevelIndex (difficulty, currentLevelClearStatus == 1);
		// The slot value can reach 365, so the modulo maps it onto the difficulty's level count;
		// for example, 200 with 50 levels picks level 0.
		currentLevelIndex = currentLevelIndex % allLevelList.Count;
		currentLevel = allLevelList [currentLevelIndex];
	}

	public string GetStageName()
	{
		return string.Format ("Daily{0}", lastSelectedDifficulty);
	}

	public void ClearStage()
	{
		// A first clear (0 to 1) swaps in the same day's retry level, and a later clear closes the
		// session.
		currentLevelClearStatus += 1;
		SetClearStatus (lastSelectedDifficulty, currentLevelClearStatus);

		if (currentLevelClearStatus == 1)
		{
			allLevelList = GetAllDailyPuzzleList () [lastSelectedDifficulty];
			currentLevelIndex = GetTodaysLevelIndex (lastSelectedDifficulty, true);
			currentLevelIndex = currentLevelIndex % allLevelList.Count;
			currentLevel = allLevelList [currentLevelIndex];
		}
		else
		{
			Exit();
		}
	}

	public void Exit()
	{
		lastSelectedDifficulty = -1;
	}

	public bool IsProgress()
	{
		return lastSelectedDifficulty != -1;
	}

	/// <summary>
	/// Collects, per difficulty value, every level of each named package in order. Names with no
	/// matching package are skipped, so a difficulty whose packages are all missing gets no entry,
	/// and indexing it throws.
	/// </summary>
	Dictionary<int, List<Data.Level>> GetAllDailyPuzzleList()
	{
		var ret = new Dictionary<int, List<Data.Level>>();

		for (int i = 0 ; i < DataContainer<Data.Root>.Data.dailyPuzzle.Length ; ++i)
		{
			int key = DataContainer<Data.Root>.Data.dailyPuzzle [i].difficulty;
			for (int j = 0 ; j < DataContainer<Data.Root>.Data.dailyPuzzle [i].packageNameArray.Length ; ++j)
			{
				var packageName = DataContainer<Data.Root>.Data.dailyPuzzle [i].packageNameArray[j].str;
				var package = DataContainer<Data.Root>.Data.FindPackage (packageName);
				if (package == null)
					continue;
				
				if (ret.ContainsKey (key) == false)
				{
					ret.Add (key, new List<Data.Level>());
				}
				
				for (int k = 0 ; k < package.levelArray.Length ; ++k)
				{
					ret [key].Add (package.levelArray [k]);
				}
			}
		}

		return ret;
	}

	int GetTodaysLevelIndex(int difficulty, bool retry)
	{
		const int TOTAL_DAY = 366;
		const int HALF_DAY = 183;

		// Seeding with difficulty makes the shuffle identical on every call. Each difficulty
		// therefore gets a fixed order of 366 day slots and keeps the same level all day.
		System.Random rand = new System.Random (difficulty);
		List<int> arr = new List<int> ();
		for (int i = 0; i < TOTAL_DAY; ++i)
			arr.Add (i);

		arr = ShuffleList (rand, arr);
		// Example: January 10 gives index 9, and a retry adds half a year to give 192, a different
		// slot of the same permutation.
		int index = DateTime.Today.DayOfYear - 1;
		if (retry)
			index = (index + HALF_DAY) % TOTAL_DAY;

		return arr [index];
	}

	/// <summary>
	/// Draws random positions until the input is empty, so the list passed in ends up empty and a
	/// new permuted list is returned.
	/// </summary>
	List<T> ShuffleList<T>(System.Random random, List<T> shuffleTarget)
	{
		var result = new List<T>();

		while (shuffleTarget.Count > 0)
		{
			int index = random.Next(0, shuffleTarget.Count);
			result.Add (shuffleTarget [index]);
			shuffleTarget.RemoveAt (index);
		}

		return result;
	}

	public bool IsUnlocked(int difficulty)
	{
		var target = Array.Find (DataContainer<Data.Root>.Data.dailyPuzzle, (Data.DailyPuzzleCondition puzzle) => {
			return (puzzle.difficulty == difficulty);
		}
		);

		Debugger.Assert (target != null, "dailyPuzzleCondition is null");

		int requestStarCount = target.unlockStarCount;
		int userStarCount = DataContainer<Data.Root>.Data.GetTotalStarCount ();

		return userStarCount >= requestStarCount;
	}

	public int GetClearStatus(int difficulty)
	{
		// The date part gives each day a new key, so a missing key means no clear has been
		// recorded today.
		string date = System.DateTime.Now.ToString ("yyyy/MM/dd");
		string dataKey = string.Format("dailypuzzle.clearstatus.{0}.{1}", difficulty, date);
		if (PlayerPrefsHelper.HasKey (dataKey) == false)
		{
			int result = 0;
			// A locked difficulty with no record reads as already cleared once.
			if (IsUnlocked (difficulty) == false)		//unlock 쪽 코드에서 예외처리할수는 있지만, 혹시주를 대비해서...
				result = 1;
			return result;
		}

		return PlayerPrefsHelper.intValue [dataKey];
	}

	public void SetClearStatus(int difficulty, int value)
	{
		string date = System.DateTime.Now.ToString ("yyyy/MM/dd");
		string key = string.Format("dailypuzzle.clearstatus.{0}.{1}", difficulty, date);

		PlayerPrefsHelper.intValue [key] = value;
	}
}
