/*
 * Profile values. Some are computed from the wallet and build flags. Others go through Keep, which
 * stores a first value the first time it is read and returns the stored value from then on.
 */
using System;

namespace PriveLio
{
	public static class Profile
	{
		public static bool IsBigMouth { get { return Wallet.Get("adfree") != null; } }
		public static bool IsEnableCheat { get { return DefineHelper.IsDeploy == false; } }
		/// <summary>
		/// A new GUID is generated on every read but stored only the first time, so the id stays
		/// the same once saved.
		/// </summary>
		public static string ADID { get { return Keep("PriveLio.ADID", Guid.NewGuid().ToString()); } }
		/// <summary>
		/// Records the assembly version at the first read and keeps it after later updates.
		/// </summary>
		public static string InstallVersion { get { return Keep("PriveLio.InstallVersion", typeof(Profile).Assembly.GetName().Version.ToString()); } }
		public static string LastStageName { get; set; }

		static string Keep(string key, string firstValue)
		{
			if (PlayerPrefsHelper.HasKey(key) == false)
				PlayerPrefsHelper.strValue[key] = firstValue;
			return PlayerPrefsHelper.strValue[key];
		}
	}
}
