// Stand-in for AppsFlyer (AppsFlyer Unity plugin): events go to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AppsFlyer
{
	/// <summary>
	/// Only logs here, while the real plugin sends the event to AppsFlyer.
	/// </summary>
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Debug.Log("[AppsFlyer] " + eventName + " " + string.Join(", ", eventValues.Select(kv => kv.Key + "=" + kv.Value)));
	}
}
