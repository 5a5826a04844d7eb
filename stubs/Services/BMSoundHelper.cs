// Stand-in for BMSoundHelper (sound device): records and logs what plays.
using System.Collections.Generic;
using UnityEngine;

public static class BMSoundHelper
{
	static bool __enableBGM = true;

	public static List<string> played = new List<string>();
	public static string playingBGM;

	public static bool EnableSFX { get; set; } = true;

	public static bool EnableBGM
	{
		get { return __enableBGM; }
		set
		{
			__enableBGM = value;
			if (value == false)
				StopBGMAll(true);
		}
	}

	public static void Play(string soundName, bool loop = false, float volume = 1)
	{
		if (EnableSFX)
			Record(soundName, "sfx " + soundName + (loop ? " loop" : "") + " volume " + volume);
	}

	public static void PlayBGM(string bgmName, float beginOffset = 0, bool isForceToPlay = false, bool isRepeatMode = true)
	{
		if (EnableBGM == false || (bgmName == playingBGM && isForceToPlay == false))
			return;
		playingBGM = bgmName;
		Record(bgmName, "bgm " + bgmName + " from " + beginOffset + (isRepeatMode ? " repeat" : ""));
	}

	public static void StopBGMAll(bool flag)
	{
		if (playingBGM != null)
			Debug.Log("[Sound] stop bgm " + playingBGM);
		playingBGM = null;
	}

	static void Record(string soundName, string description)
	{
		played.Add(soundName);
		Debug.Log("[Sound] " + description);
	}
}
