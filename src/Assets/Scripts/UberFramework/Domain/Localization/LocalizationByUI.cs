/*
 * Constructing an instance loads the ui section of privelio.localization.txt into a static table.
 * GetUITable reads that table and returns the key itself when the key is null or missing.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LocalizationByUI
{
	static Dictionary<string, string> __table = new Dictionary<string, string>();

	public LocalizationByUI()
	{
		__table = LoadTable("ui");
	}

	public static string GetUITable(string key)
	{
		string text;
		return key != null && __table.TryGetValue(key, out text) ? text : key;
	}

	public static Dictionary<string, string> LoadTable(string section)
	{
		var tables = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(Application.dataPath + "/Data/text/privelio.localization.txt"));
		return tables[section];
	}
}
