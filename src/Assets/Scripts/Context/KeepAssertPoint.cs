/*
 * Appends messages to one persistent text value stored under "key.localAssert", through the shared
 * instance in LocalDataCenter.assertPoint.
 */
using UnityEngine;
using PriveLio.Extension;
using Data;
using PriveLio;
using PriveLio.Diagnostics;

public class KeepAssertPoint
{
    public static void Keep(string message)
    {
        LocalDataCenter.assertPoint.KeepInternal(message);
    }

    private void KeepInternal(string message)
    {        
        string localAssert = "key.localAssert";

        if (PlayerPrefsHelper.HasKey(localAssert) == false)
        {
            PlayerPrefsHelper.strValue[localAssert] = string.Empty;
        }

        string localAssertValue = PlayerPrefsHelper.strValue[localAssert];                

        // Each message is added after a newline, so keeping a then b from an empty value stores a
        // newline, a, a newline, b.
        PlayerPrefsHelper.strValue[localAssert] = (localAssertValue + "\n" + message);
    }
}
