/*
 * Tracks first-time retention and funnel events, each sent at most once per device. InstallDate
 * records the first time it is read in PlayerPrefsHelper and returns that stored value afterwards.
 * LogDayEvent turns the whole days since install into a per-day event name. LogEvent checks the
 * stored key first, so repeat calls with the same name send nothing.
 */
using System;
using PriveLio;
using static PriveLio.Context;
using UnityEngine;
using Debugger = PriveLio.Diagnostics.Debugger;

public class FunnelAnalytics
{
	public const string INSTALLDATE_KEY = "key.retentionEstimate.install";
	public const string DAY_N_MEET_FORMAT = "key.retentionEstimate.meet{0}";
	public const string SHOWVIDEO_AT_FIRST = "key.retentionEstimate.showvideoatfirst";
	public const string CLOSEVIDEO_AT_FIRST = "key.retentionEstimate.closevideoatfirst";
	public const string CLEARTUTORIAL_FORMAT = "key.retentionEstimate.cleartutorial";
	public const string CLEARLEVEL_FORMAT = "key.retentionEstimate.clearlevel_{0}_{1}";

	public DateTime InstallDate
	{
		get
		{
			// If the key exists but does not parse, MaxValue makes LogDayEvent's difference
			// negative, so no day event is sent.
			if (PlayerPrefsHelper.HasKey(INSTALLDATE_KEY))
			{
				DateTime ret;
				if (DateTime.TryParse (PlayerPrefsHelper.strValue [INSTALLDATE_KEY], out ret))
					return ret;

				return DateTime.MaxValue;
			}
			DateTime now = DateTime.Now;
			var strDate = now.ToString ("yyyy/MM/dd HH:mm:ss");

			PlayerPrefsHelper.strValue [INSTALLDATE_KEY] = strDate;
			return now;
		}
	}

	public void LogDayEvent()
	{
		var curDate = DateTime.Now;
		// Days truncates, so 36 hours after install gives 1 and the name
		// "key.retentionEstimate.meet1".
		TimeSpan timeDiff = curDate - InstallDate;

		if (timeDiff.Days < 0)
			return;

		var meetEvent = string.Format (DAY_N_MEET_FORMAT, timeDiff.Days);
		LogEvent (meetEvent);
	}

	public void LogEvent(string eventName)
	{
		// The event name is itself the saved key, so presence of the key alone marks it as already
		// sent.
		if (PlayerPrefsHelper.HasKey (eventName))
			return;

		PlayerPrefsHelper.intValue [eventName] = 1;
		CBUtility.SendLog ("retentionEstimate", eventName);

		if (DefineHelper.IsEditor)
			UberDebug.LogChannelInDebug (eventName);
	}
}
