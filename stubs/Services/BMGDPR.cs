// Stand-in for BMGDPR (GDPR consent dialog): the player agrees, and the platform keeps the consent.
using System;
using System.Globalization;
using UnityEngine;

public static class BMGDPR
{
	static readonly string[] __euCountries = { "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV", "LT", "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE" };

	public static bool IsEU()
	{
		return Array.IndexOf(__euCountries, RegionInfo.CurrentRegion.TwoLetterISORegionName) >= 0;
	}

	public static void ShowGDPR(object option, Action<bool> onResult)
	{
		Debug.Log("[GDPR] consent dialog shown: agreed");
		PriveLio.Platform.AgreeGDPR();
		onResult(true);
	}
}
