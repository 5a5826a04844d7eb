// Stand-in for DWATTHelper (DWATT analytics service): events go to the log.
using System;
using UnityEngine;

public class DWATTHelper
{
	static string __stageName;
	static float __stageStartTime;

	public static void logEvent(string eventName, params object[] args)
	{
		Debug.Log("[DWATT] " + eventName + "," + string.Join(",", args));
	}

	public static void startStageEvent(string stageName)
	{
		__stageName = stageName;
		__stageStartTime = Time.realtimeSinceStartup;
		logEvent("stage_start", stageName);
	}

	public static void endStageEvent(bool state, int starCount)
	{
		logEvent("stage_end", __stageName, state ? "clear" : "fail", starCount, Math.Round(Time.realtimeSinceStartup - __stageStartTime, 2));
		__stageName = null;
	}
}
