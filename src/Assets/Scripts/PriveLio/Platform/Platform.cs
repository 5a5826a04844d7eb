/*
 * Platform helpers. GDPR consent is recorded as a pref key, callbacks are invoked so their
 * exceptions are logged, and recover points are logged.
 */
using System;
using PriveLio.Diagnostics;

namespace PriveLio
{
	public static class Platform
	{
		const string GDPR_KEY = "PriveLio.GDPRAgreed";

		/// <summary>
		/// Consent depends only on whether the key exists, not on its stored value.
		/// </summary>
		public static bool IsGDPRAgreed { get { return PlayerPrefsHelper.HasKey(GDPR_KEY); } }

		public static bool IsEU()
		{
			return BMGDPR.IsEU();
		}

		public static void AgreeGDPR()
		{
			PlayerPrefsHelper.intValue[GDPR_KEY] = 1;
		}

		/// <summary>
		/// A null callback is ignored. An exception from the callback is logged as a warning and
		/// not rethrown.
		/// </summary>
		public static void SafeCallback<T>(Action<T> callback, T arg)
		{
			if (callback == null)
				return;

			try
			{
				callback(arg);
			}
			catch (Exception e)
			{
				Debugger.LogWarning("Platform.SafeCallback: " + e);
			}
		}

		public static void SetRecoverPoint(string point)
		{
			Debugger.Log("Platform.SetRecoverPoint: " + point);
		}
	}
}
