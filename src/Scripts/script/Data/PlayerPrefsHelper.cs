/*
 * Typed indexers over Unity PlayerPrefs. Every write, and RemoveKey, calls PlayerPrefs.Save at
 * once, so each change is flushed immediately at the cost of one save per write.
 */
using System;
using UnityEngine;

public static class PlayerPrefsHelper
{
	public class Accessor<TValue>
	{
		Func<string, TValue> __get;
		Action<string, TValue> __set;

		public Accessor(Func<string, TValue> get, Action<string, TValue> set)
		{
			__get = get;
			__set = set;
		}

		public TValue this[string key]
		{
			// A missing key reads as the PlayerPrefs default, an empty string or zero, so callers
			// check HasKey first where that matters.
			get { return __get(key); }
			set
			{
				__set(key, value);
				PlayerPrefs.Save();
			}
		}
	}

	public static readonly Accessor<string> strValue = new Accessor<string>(key => PlayerPrefs.GetString(key), (key, value) => PlayerPrefs.SetString(key, value));
	public static readonly Accessor<int> intValue = new Accessor<int>(key => PlayerPrefs.GetInt(key), (key, value) => PlayerPrefs.SetInt(key, value));
	public static readonly Accessor<float> floatValue = new Accessor<float>(key => PlayerPrefs.GetFloat(key), (key, value) => PlayerPrefs.SetFloat(key, value));

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void RemoveKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.Save();
	}
}
