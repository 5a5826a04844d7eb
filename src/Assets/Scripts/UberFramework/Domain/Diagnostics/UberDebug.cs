/*
 * Logs to the Unity console; the InDebug variants log unconditionally, and the channel form adds a
 * [channel] prefix.
 */
using UnityEngine;

public static class UberDebug
{
	public static void LogChannel(string channel, string message)
	{
		Debug.Log("[" + channel + "] " + message);
	}

	public static void LogChannelInDebug(string channel, string message)
	{
		LogChannel(channel, message);
	}

	public static void LogChannelInDebug(string message)
	{
		Debug.Log(message);
	}
}
