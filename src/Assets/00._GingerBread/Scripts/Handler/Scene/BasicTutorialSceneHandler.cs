using UnityEngine;

public class BasicTutorialSceneHandler
{
	public const string EXECUTED_KEY = "key.tutorial.basic.executed";
	public const string LAST_STEP_KEY = "key.tutorial.basic.laststep";

	public enum Step
	{
		Unavailable = -1,
		Ready = 0,
	}

	public static bool IsExecuted
	{
		get { return PlayerPrefsHelper.HasKey(EXECUTED_KEY); }
	}

	public static Step LastStep
	{
		get { return PlayerPrefsHelper.HasKey(LAST_STEP_KEY) ? (Step)PlayerPrefsHelper.intValue[LAST_STEP_KEY] : Step.Ready; }
	}
}
