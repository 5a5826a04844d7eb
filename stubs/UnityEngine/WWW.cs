// Stand-in for UnityEngine.WWW (Unity engine); only the URL escaping is used.
using System.Net;

namespace UnityEngine
{
	public class WWW
	{
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
