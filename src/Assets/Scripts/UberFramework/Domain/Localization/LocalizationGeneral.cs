/*
 * Follows the same pattern for the general section; null or unknown keys come back unchanged.
 */
using System.Collections.Generic;

public class LocalizationGeneral
{
	static Dictionary<string, string> __table = new Dictionary<string, string>();

	public LocalizationGeneral()
	{
		__table = LocalizationByUI.LoadTable("general");
	}

	public static string GetGeneralTable(string key)
	{
		string text;
		return key != null && __table.TryGetValue(key, out text) ? text : key;
	}
}
