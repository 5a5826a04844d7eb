// Stand-in for SeltaVex.Share (share sheet, mail and web page opener): logs what it would open.
using UnityEngine;

namespace SeltaVex
{
	public static class Share
	{
		public static void SendFeedback()
		{
			Debug.Log("[Share] open a feedback mail to the developer");
		}

		public static void ShowPrivacyPolicyNotice()
		{
			Debug.Log("[Share] open the privacy policy notice");
		}
	}
}
