// Stand-in for PriveLio.NativeInterface (native device calls).
using GoogleMobileAds.Api;
using UnityEngine;

namespace PriveLio
{
	public static class NativeInterface
	{
		public static float GetScreenDPI()
		{
			return Screen.dpi;
		}

		public static int GetBannerHeightInPixel(AdSize adSize)
		{
			float scale = GetScreenDPI() / 160f;
			float screenHeightInDp = Screen.height / scale;
			return Mathf.RoundToInt((screenHeightInDp <= 400 ? 32 : screenHeightInDp <= 720 ? 50 : 90) * scale);
		}

		public static void ApplicationQuit()
		{
			Application.Quit();
		}
	}
}
