/*
 * Starts the hosted game and checks the log lines written by the Firebase and AppsFlyer senders,
 * along with the assert-point list that is kept in prefs.
 */
using PriveLio;
using UnityEngine;
using Xunit;

public class AnalyticsTests : HostedTests
{
	[Fact]
	public void FirebaseLogSetsTheUserAndAssertPointsAndTheOak30ClearAreKept()
	{
		Start();
		FirebaseLog.ClearLevel("Oak", 1);
		Assert.Contains("[FirebaseAnalytics] userId=" + Profile.ADID, log.ToString());
		Assert.Contains("[FirebaseAnalytics] userProperty installVersion=" + Profile.InstallVersion, log.ToString());

		KeepAssertPoint.Keep("first");
		KeepAssertPoint.Keep("second");
		// Reloading prefs from disk shows that Keep persisted its entries, each prefixed with a
		// newline.
		PlayerPrefs.Reload();
		Assert.Equal("\nfirst\nsecond", PlayerPrefsHelper.strValue["key.localAssert"]);

		// The package name carries a trailing space, and the level-30 clear event is still logged.
		AFLogSender.SendClearEvent("Oak ", 30);
		Assert.Contains("[AppsFlyer] af_level30_clear af_level30_clear=1", log.ToString());
	}
}
