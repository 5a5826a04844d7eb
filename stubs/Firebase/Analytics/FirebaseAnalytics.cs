// Stand-in for Firebase.Analytics.FirebaseAnalytics (Firebase Analytics for Unity).
using System;
using UnityEngine;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			// Only logs locally; Firebase Analytics records and uploads events.
			Debug.Log("[FirebaseAnalytics] " + name + " " + string.Join(", ", Array.ConvertAll(parameters, p => p.name + "=" + p.value)));
		}

		public static void SetUserId(string userId)
		{
			Debug.Log("[FirebaseAnalytics] userId=" + userId);
		}

		public static void SetUserProperty(string name, string property)
		{
			Debug.Log("[FirebaseAnalytics] userProperty " + name + "=" + property);
		}
	}
}
