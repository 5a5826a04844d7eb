/*
 * Sets the Firebase Analytics user id and install-version property from a static constructor,
 * which skips both when Firebase is unavailable. The constructor runs only once, on first use of
 * the class, so an early first access leaves both unset for the whole process.
 */
using UnityEngine;
using PriveLio.Extension;
using Data;
using Firebase.Analytics;

public static class FirebaseLog
{
    private const string GENERIC_EVENT_NAME = "record_sequence";

    static FirebaseLog()
    {
        if (Director.IsAvailableFirebase == false)
        {
            return;
        }

        FirebaseAnalytics.SetUserId(PriveLio.Profile.ADID);
        FirebaseAnalytics.SetUserProperty("installVersion", PriveLio.Profile.InstallVersion);
    }
    
    public static void ClearLevel(string packageName, int levelIndex)
    {
        if (Director.IsAvailableFirebase == false)
        {
            return;
        }
    }
}
