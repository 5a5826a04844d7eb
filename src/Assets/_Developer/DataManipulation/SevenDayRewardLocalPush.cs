/*
 * Chooses the seven-day reward push text from the next attendance day and registers it through the
 * base class, which uses the title and message given to Set.
 */
using System;
using PriveLio;
using UnityEngine;

public class SevenDayRewardLocalPush : LocalPush
{
	public SevenDayRewardLocalPush(string key, string title, string message, float seconds) : base(key, title, message, seconds)
	{
	}

	public override void Register()
	{
		int nextDay = LocalDataCenter.attendance.GetNextDay ();
		// A negative day uses the second array entry. A day past the array length registers
		// nothing.
		if (nextDay < 0)
		{
			//1일차 출석체크 전에 앱이 삭제 되었을 때 2일차 보상에 대한 푸시 메시지에 설정
			var reward = DataContainer<Data.Root>.Data.sevenDayReward.rewardArray[1];
			Set (reward.pushTitle, reward.pushMessage);

			base.Register ();

			PriveLio.Diagnostics.Debugger.Log ("SevenDayRewardLocalPush.ForcedRegister:Success. nextDay : " + nextDay
				+ "\ncontents\nkey:" + key + "\ntitle:" + title + "\nmessage:" + message
				+ "\ntime:" + DateTime.Now.AddSeconds (seconds).ToString ("yy-MM-dd"));
		}
		else if (nextDay > DataContainer<Data.Root>.Data.sevenDayReward.rewardArray.Length)
		{
			//모든 보상을 보고 리셋 된 경우
			PriveLio.Diagnostics.Debugger.Log ("SevenDayRewardLocalPush.Register:false. nextDay : " + nextDay);
		}
		else
		{
			//중간에 앱을 삭제하고 다시 설치한 경우
			nextDay--; // from 1 to 0

			var pushReward = DataContainer<Data.Root>.Data.sevenDayReward.rewardArray[nextDay];
			Set (pushReward.pushTitle, pushReward.pushMessage);

			PriveLio.Diagnostics.Debugger.Log ("SevenDayRewardLocalPush.Register:Success. nextDay : " + nextDay
				+ "\ncontents\nkey:" + key + "\ntitle:" + title + "\nmessage:" + message
				+ "\ntime:" + DateTime.Now.AddSeconds (seconds).ToString ("yy-MM-dd"));
			base.Register ();
		}
	}
}
