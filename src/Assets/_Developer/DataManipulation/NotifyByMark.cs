/*
 * Decides when "new" marks appear in the UI: a daily button mark that shows until it is clicked
 * each day, and per-page package marks that clear once the page's button is clicked. Marks are
 * stored as PlayerPrefsHelper keys. The page key records how many listed packages the page had, so
 * a change in that count lets marks show again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class NotifyByMark
{
	const string DAILY_KEY = "daily.clicked";
	public const string NEW_MARK_MAINSCENE_PACK_FORMAT = "key.mainscene.newpackage.{0}.{1}";	// 1(page), count

	public static readonly List<string> exceptMarkList = new List<string>()
	{
		"Oak", "Spruce", "Pine", "Maple", "Bamboo",
	};

	public void UpdateDailyButtonMark(GameObject objTarget)
	{
		//널을 제외하고 24시간마다
		var key = string.Format ("key.newcontent.{0}", DAILY_KEY)+DateTime.Now.ToString ("yyyy/MM/dd");
		// The mark shows until today's clicked key exists. As it is about to appear, its scale is
		// reset and an endlessly looping one-second grow to 1.1 starts.
		bool hasMark = PlayerPrefsHelper.HasKey (key);
		if (hasMark == false && objTarget.activeSelf == false)
		{
			objTarget.transform.localScale = Vector3.one;
			var parms = new TweenParms()
				.Prop("localScale", new Vector3 (1.1f, 1.1f, 1.0f))
				.Loops(-1)
				;

			HOTween.To(objTarget.transform, 1.0f, parms);
		}

		objTarget.SetActiveOptimizely (hasMark == false);
	}

	public void SetDailyMarkAsClicked()
	{
		var key = string.Format ("key.newcontent.{0}", DAILY_KEY) + DateTime.Now.ToString ("yyyy/MM/dd");
		PlayerPrefsHelper.intValue [key] = 1;
	}

	/// <summary>
	/// Packages in exceptMarkList never show a mark; any other package shows one until its localKey
	/// is stored.
	/// </summary>
	public bool IsPossibleToShowNewMark(string packageName, string localKey)
	{
		bool isExcept = exceptMarkList.Contains (packageName);

		if (isExcept)
		{
			return false;
		}

		return PlayerPrefsHelper.HasKey(localKey) == false;
	}

	public string MakePackageKey(string packName)
	{
		return string.Format ("key.newcontent.{0}", packName);
	}


	public bool ExistsNewLevels(int page)
	{
		bool result = false;
		int packageCountOnPage = 0;
		for (int i = 0; i < DataContainer<Data.Root>.Data.packageArray.Length; ++i)
		{
			var pack = DataContainer<Data.Root>.Data.packageArray[i];

			if (false == pack.listedOnPackageScene)
				continue;

			if (pack.page != page)
				continue;

			packageCountOnPage++;

			bool possible = IsPossibleToShowNewMark (pack.packageName, MakePackageKey (pack.packageName));

			if (possible)
			{
				result = true;
			}
		}

		//[2017-07-28] 페이지 별 팩 개수와 마지막으로 저장된 개수가 다르면 본 기록을 지운다.
		string key = string.Format (NEW_MARK_MAINSCENE_PACK_FORMAT, page, packageCountOnPage);
		// Example: clicking page 1 while it lists 5 packages stores key.mainscene.newpackage.1.5,
		// which hides marks there. A sixth package changes the key to ...1.6, so unseen packages
		// show again.
		if (PlayerPrefsHelper.HasKey (key))
			return false;
		
		return result;
	}

	public void MarkPackageButtonAsClicked(int page)
	{
		// Counts packages the same way as ExistsNewLevels, so the stored key matches the one it
		// checks.
		int packageCountOnPage = 0;

		for (int i = 0; i < DataContainer<Data.Root>.Data.packageArray.Length; ++i)
		{
			var pack = DataContainer<Data.Root>.Data.packageArray[i];

			if (false == pack.listedOnPackageScene)
				continue;
			
			if (pack.page != page)
				continue;

			packageCountOnPage++;
		}

		var key = string.Format (NEW_MARK_MAINSCENE_PACK_FORMAT, page, packageCountOnPage);
		PlayerPrefsHelper.intValue [key] = 1;
	}
}
