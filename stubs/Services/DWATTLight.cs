// Stand-in for DWATTLight (DWATT light analytics service): events go to the log.
using UnityEngine;

public static class DWATTLight
{
	public static void logEvent(string eventName, params string[] args)
	{
		Debug.Log("[DWATTLight] " + eventName + "," + string.Join(",", args));
	}
}
