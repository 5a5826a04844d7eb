/*
 * Sends a few AppsFlyer rich events: a day event for the first three days, and a level-clear event
 * for one specific package and level. Each static entry point forwards to the instance held in
 * LocalDataCenter.afLogSender, so that instance must be set before either is called. The event
 * name is built first and, in the editor, logged even when the filters below drop the event. A
 * sent event carries one parameter named after the event, with the value "1".
 */
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Extension;
using Data;

public class AFLogSender
{
    public static void SendDayEvent(int day)
    {
        LocalDataCenter.afLogSender.SendDayEventInternal(day);
    }

    private void SendDayEventInternal(int day)
    {
        // The caller's day is one-based, so shifting it makes day 1 produce "af_d0" and day 3
        // produce "af_d2".
        day -= 1;

        string dayEventStr = string.Format("af_d{0}", day);

        if (DefineHelper.IsEditor)
        {
            UberDebug.LogChannel("apssflyer log", string.Format("[dayevent.eventName:{0}]", dayEventStr));
        }

        // Only shifted days 0 to 2 are sent; day 4 becomes 3 and returns here after the editor
        // log.
        switch (day)
        {
            case 0:
            case 1:
            case 2:
                break;
            default:
                return;
        }

        Dictionary<string, string> values = new Dictionary<string, string>();

        values.Add(dayEventStr, "1");

        AppsFlyer.trackRichEvent(dayEventStr, values);
    }

    public static void SendClearEvent(string packageName, int levelIndex)
    {
        LocalDataCenter.afLogSender.SendClearEventInternal(packageName, levelIndex);
    }

    public void SendClearEventInternal(string packageName, int levelIndex)
    {
        string clearEventStr = string.Format("af_level{0}_clear", levelIndex);

        if (DefineHelper.IsEditor)
        {
            UberDebug.LogChannel("apssflyer log", string.Format("[clearevent.eventName:{0}], [packageName:{1}], [levelIndex:{2}]", clearEventStr, packageName, levelIndex));
        }

        // Only package "Oak" at level index 30 sends "af_level30_clear". The name is trimmed
        // first, so " Oak " also matches, and a null packageName throws here.
        switch (packageName.Trim())
        {
            case "Oak":
                switch (levelIndex)
                {
                    case 30:
                        if (DefineHelper.IsEditor)
                        {
                            UberDebug.LogChannel("apssflyer log", "clear level oak.30 : " + clearEventStr);
                        }

                        Dictionary<string, string> values = new Dictionary<string, string>();

                        values.Add(clearEventStr, "1");

                        AppsFlyer.trackRichEvent(clearEventStr, values);
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }
}
