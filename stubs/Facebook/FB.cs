// Stand-in for Facebook.Unity.FB (Facebook SDK for Unity): the device's one local Facebook account, whose email the graph gives only when the login asked for it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public static class FB
	{
		internal const string localUserId = "10000000000001";
		internal const string localUserName = "Local Player";
		internal const string localUserEmail = "player@localhost";
		static bool __emailGranted = true;

		internal static string TokenOf(string userId)
		{
			return "local-token-" + userId;
		}

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>
		/// Logs in at once, with no dialog, as the fixed local user, where the real SDK runs a
		/// login flow that can be cancelled.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			AccessToken.CurrentAccessToken = new AccessToken(TokenOf(localUserId), localUserId);
			__emailGranted = permissions == null || permissions.Contains("email");
			if (callback != null)
				callback(new Result(new Dictionary<string, object> { { "access_token", AccessToken.CurrentAccessToken.TokenString }, { "user_id", localUserId } }, null));
		}

		/// <summary>
		/// Answers "me" and "me/picture" from local data, ignoring method and formData; the real
		/// SDK queries the Graph API.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			string[] parts = query.Split('?');
			Dictionary<string, string> args = new Dictionary<string, string>();
			if (parts.Length > 1)
				foreach (string pair in parts[1].Split('&'))
				{
					string[] kv = pair.Split('=');
					args[kv[0]] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
				}

			Result result;
			if (parts[0] == "me")
			{
				Dictionary<string, object> me = new Dictionary<string, object>();
				string fields;
				foreach (string field in (args.TryGetValue("fields", out fields) ? fields : "id,name").Split(','))
					me[field] = field == "id" ? localUserId : field == "name" ? (object)localUserName : field == "email" ? localUserEmail : null;
				if (!__emailGranted)
					me.Remove("email");
				result = me.ContainsValue(null) ? new Result(null, "(#100) Tried accessing nonexisting field") : new Result(me, null);
			}
			else if (parts[0] == "me/picture")
				result = new Result(new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "height", 100 }, { "is_silhouette", false }, { "url", "http://localhost/" + localUserId + "/picture?type=normal" }, { "width", 100 } } } }, null);
			else
				result = new Result(null, "Unsupported get request");

			if (callback != null)
				callback(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}
	}
}
