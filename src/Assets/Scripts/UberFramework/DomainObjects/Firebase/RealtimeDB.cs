/*
 * Mirrors level progress to the Firebase Realtime Database, one JSON node per user under
 * users/<id>. UserData snapshots the listed packages with their cleared, unlocked and
 * gift-received level indices from local records. UpdateUser reads the user node: if none exists
 * it uploads the local snapshot, otherwise it adopts the remote one and merges it into local
 * records, which only move forward. SendDataToRemote rewrites the whole node, and
 * SendLevelDataAsCleared rewrites one package entry. InitializeDatabase must run first.
 * UnSyncedTaskCount counts requests still without a successful result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Unity.Editor;

using JsonFx.Json;

public class RealtimeDB
{
    public FirebaseAuth auth;
    /// <summary>
    /// Field names are the JSON keys that JsonWriter writes and JsonReader reads for the user node,
    /// so renaming a field changes the stored layout.
    /// </summary>
    [System.Serializable]
    public class UserData
    {
        public UserData()
        {
        }

        /// <summary>
        /// Builds pack from the current local records: only packages with listedOnPackageScene, in
        /// packageArray order. Example: packageArray A (listed), B (not listed), C (listed) gives
        /// pack [A, C], so C sits at index 1, the index SendLevelDataAsCleared later writes to.
        /// </summary>
        public UserData(string displayName, string email, string photoUrl, string loginDate)
        {
            userName = displayName;
            userEmail = email;
            userPhotoUrl = photoUrl;
            userLoginDate = loginDate;

            pack.Clear();

            for (int i = 0; i < DataContainer<Data.Root>.Data.packageArray.Length; i++)
            {
                Data.Package package = DataContainer<Data.Root>.Data.packageArray[i];
                if (package.listedOnPackageScene == false)
                    continue;

                PackageData pd = new PackageData
                {
                    name = package.packageName,
                    clear = package.record.isCleared,
                    locked = package.record.isLocked
                };

                pd.cleared.Clear();
                pd.unlocked.Clear();
                pd.received.Clear();

                // The lists hold level.levelIndex values, but SyncWithRootData looks them up by
                // array position, so the two must agree for each level.
                for (int ii = 0; ii < package.levelArray.Length; ii++)
                {
                    Data.Level level = package.levelArray[ii];
                    if (level.record.isCleared == true)
                        pd.cleared.Add(level.levelIndex);

                    if (level.record.isLocked == false)
                        pd.unlocked.Add(level.levelIndex);

                    if (level.record.isReceivedGift == true)
                        pd.received.Add(level.levelIndex);
                }

                pack.Add(pd);
            }
        }

        public string userName;
        public string userEmail;
        public string userPhotoUrl;
        public string userLoginDate;
        /// <summary>
        /// When syncing from remote, pack entries are matched to packages by name. When one package
        /// is written back, they are matched by list position.
        /// </summary>
        public List<PackageData> pack = new List<PackageData>();
        public List<InventoryData> inven = new List<InventoryData>();

        [System.Serializable]
        public class PackageData
        {
            public PackageData()
            {
            }

            public string name;
            public bool clear = false;
            public bool locked = false;
            public List<int> cleared = new List<int>();
            public List<int> unlocked = new List<int>();
            public List<int> received = new List<int>();

            /// <summary>
            /// SyncWithPackageData checks these before each Add, so it adds no duplicates.
            /// </summary>
            public bool IsCleared(int levelIndex) { return cleared.Contains(levelIndex); }
            public bool IsUnlocked(int levelIndex) { return unlocked.Contains(levelIndex); }
            public bool IsReceivedGift(int levelIndex) { return received.Contains(levelIndex); }
        }

        [System.Serializable]
        public class QuestData
        {
            public QuestData()
            {
            }

        }

        [System.Serializable]
        public class AchievementData
        {
            public AchievementData()
            {
            }

        }

        [System.Serializable]
        public class LeaderboardData
        {
            public LeaderboardData()
            {
            }
        }

        [Serializable]
        public class InventoryData
        {
            public InventoryData() { }

            public string key;
            public int cnt;
        }
    }

    /// <summary>
    /// The last snapshot sent to or read from the server. SyncWithPackageData and
    /// SendLevelDataAsCleared need it set, which happens only in SendDataToRemote or
    /// SyncDataFromRemoteData.
    /// </summary>
    public UserData localUserData;

    /// <summary>
    /// Root of the database, set by InitializeDatabase; every read and write goes under
    /// users/&lt;id&gt; from here.
    /// </summary>
    private DatabaseReference reference;

    [NonSerialized]
    public bool isInitializedEditorDB = false;

    /// <summary>
    /// Must run before any UpdateUser or send, because reference and auth stay null until it does.
    /// When Firebase is unavailable it leaves them unset.
    /// </summary>
    public void InitializeDatabase()
    {
        if (Director.IsAvailableFirebase == false)
            return;

        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://your-project-id.firebaseio.com/");
        reference = FirebaseDatabase.DefaultInstance.RootReference;
        auth = FirebaseAuth.DefaultInstance;
    }

    /// <summary>
    /// Only marks the editor database as initialized; later calls return at once.
    /// </summary>
    public void InitializeEditor(System.Action callback)
    {
        if (isInitializedEditorDB == true)
            return;

        isInitializedEditorDB = true;
    }

    /// <summary>
    /// Saves the profile to PlayerPrefsHelper, snapshots local progress, then reads
    /// users/&lt;userId&gt;. If there is no node, the local snapshot is uploaded. If a node exists,
    /// it is loaded and merged into local records, so progress from either side survives. The
    /// callback gets the result of that upload or merge, or false if the read fails.
    /// </summary>
    public void UpdateUser(string userId, string displayName, string email, string photoUrl, System.Action<bool> callback)
    {
        Log("FIREBASE]UpdateUser");
        string completedDisplayName = displayName;
        // The escaped URL is what gets stored and uploaded; SendDataToRemote later reads it back
        // from prefs already escaped.
        string encodedPhotoUrl = WWW.EscapeURL(photoUrl);

        if (DefineHelper.IsEditor == true)
            completedDisplayName = userId;

        PlayerPrefsHelper.strValue["key.firebase.username"] = completedDisplayName;
        PlayerPrefsHelper.strValue["key.firebase.email"] = email;
        PlayerPrefsHelper.strValue["key.firebase.photourl"] = encodedPhotoUrl;

        // Local date and time as a 14-digit yyyyMMddHHmmss string, taken when UpdateUser is
        // called.
        UserData data = new UserData(completedDisplayName, email, encodedPhotoUrl, DateTime.Now.ToString("yyyyMMddHHmmss"));

        // Counts this read as pending. It drops only when the read succeeds, so a failed read
        // leaves the count one higher.
        UnSyncedTaskCount++;

        Log("userid : " + userId);

        reference.Child("users").Child(userId).GetValueAsync().ContinueWith(taskToFindUser => MainThreadKeeper.AddQueue(() =>
        {
            Log("taskToFindUser");
            if (taskToFindUser.IsCompleted == false || taskToFindUser.IsFaulted || taskToFindUser.IsCanceled)
            {
                Log("is not completed");

                if (callback != null)
                    callback(false);

                return;
            }
            UnSyncedTaskCount--;

            if (taskToFindUser.Result == null)
            {
                Log("existUserData:false");

                SendDataToRemote(userId, data, callback);
                return;
            }

            // A snapshot object can exist while the node itself is absent, so both null and Exists
            // false lead to a first upload.
            if (taskToFindUser.Result.Exists == false)
            {
                Log("taskToFindUser.Result(snapshot) is not null, but existUserData:false");

                SendDataToRemote(userId, data, callback);
                return;
            }

            Log("existUserData:true");
            Log("taskToSyncWithRemote");

            Log("taskToSyncWithRemote is completed");

            string userDataBody = taskToFindUser.Result.GetRawJsonValue();
            Log("userDataBody is empty :" + string.IsNullOrEmpty(userDataBody));
            // The remote JSON replaces localUserData in SyncDataFromRemoteData; packages missing
            // from it are skipped during the merge.
            UserData remoteUserData = JsonReader.Deserialize<UserData>(userDataBody);

            SyncDataFromRemoteData(userId, remoteUserData, callback);
        })
        );
    }

    /// <summary>
    /// Uses the Firebase user's id as the node key and its display name as userName.
    /// </summary>
    public void UpdateUser(Firebase.Auth.FirebaseUser user, string email, string photoUrl, System.Action<bool> callback)
    {
        string currentUserId = user.UserId;
        string completedDisplayName = user.DisplayName;

        UpdateUser(currentUserId, completedDisplayName, email, photoUrl, callback);
    }

    /// <summary>
    /// Updates the in-memory entry at packIndex and returns it for upload. Each list only grows and
    /// gains no duplicates. A cleared level is also unlocked and marked as gift received. Example:
    /// levelIndex 4 with cleared and unlockStatusOfNextLevel true adds 4 to cleared and received,
    /// and adds 4 and 5 to unlocked.
    /// </summary>
    public UserData.PackageData SyncWithPackageData(int packIndex, int levelIndex, bool cleared, bool unlocked, bool received, bool unlockStatusOfNextLevel)
    {
        UserData.PackageData packageData = localUserData.pack[packIndex];

        if (unlocked == true && packageData.IsUnlocked(levelIndex) == false)
            packageData.unlocked.Add(levelIndex);

        if (received == true && packageData.IsReceivedGift(levelIndex) == false)
        {
            packageData.received.Add(levelIndex);
        }

        if (cleared == true && packageData.IsCleared(levelIndex) == false)
        {
            packageData.cleared.Add(levelIndex);

            if (packageData.IsUnlocked(levelIndex) == false)
                packageData.unlocked.Add(levelIndex);

            if (packageData.IsReceivedGift(levelIndex) == false)
            {
                packageData.received.Add(levelIndex);
            }
        }

        if (unlockStatusOfNextLevel && packageData.IsUnlocked(levelIndex + 1) == false)
            packageData.unlocked.Add(levelIndex + 1);

        return packageData;
    }

    /// <summary>
    /// Merges remote progress into local package and level records in the forward direction only.
    /// Locked becomes unlocked, uncleared becomes cleared, and a gift not received becomes
    /// received; nothing is relocked or uncleared. Packages are matched by name, and remote levels
    /// by array position ii.
    /// </summary>
    public void SyncWithRootData(UserData remoteData)
    {
        for (int i = 0; i < DataContainer<Data.Root>.Data.packageArray.Length; i++)
        {
            Data.Package package = DataContainer<Data.Root>.Data.packageArray[i];
            if (package.listedOnPackageScene == false)
                continue;

            UserData.PackageData packageData = remoteData.pack.Find((UserData.PackageData item) => { return item.name.Equals(package.packageName); });

            if (packageData == null)
            {
                Log("package is not exist. name : " + package.packageName);
                continue;
            }

            // SaveContext runs only when something changed, checked separately for the package and
            // for each level.
            bool packageDirty = false;
            //UnLock
            if (package.record.isLocked == true && packageData.locked == false)
            {
                package.record.isLocked = false;
                packageDirty = true;
            }

            //Clear
            if (package.record.isCleared == false && packageData.clear == true)
            {
                package.record.isCleared = true;
                packageDirty = true;

                // A package that this merge marks as cleared is also unlocked.
                if (package.record.isLocked == true)
                    package.record.isLocked = false;
            }

            //Save
            if (packageDirty == true)
                package.SaveContext();

            bool levelDirty = false;
            for (int ii = 0; ii < package.levelArray.Length; ii++)
            {
                Data.Level level = package.levelArray[ii];
                levelDirty = false;

                //UnLock
                if (level.record.isLocked == true && packageData.IsUnlocked(ii) == true)
                {
                    level.record.isLocked = false;
                    levelDirty = true;
                }

                //ReceivedGift
                if (level.record.isReceivedGift == false && packageData.IsReceivedGift(ii) == true)
                {
                    level.record.isReceivedGift = true;
                    levelDirty = true;
                }

                //Clear
                if (level.record.isCleared == false && packageData.IsCleared(ii) == true)
                {
                    level.record.isCleared = true;
                    levelDirty = true;

                    // As in SyncWithPackageData, clearing a level implies it is unlocked and its
                    // gift received.
                    if (level.record.isLocked == true)
                        level.record.isLocked = false;

                    if (level.record.isReceivedGift == false)
                        level.record.isReceivedGift = true;
                }

                //Save
                if (levelDirty == true)
                    level.SaveContext();
            }
        }
    }

    /// <summary>
    /// The remote data becomes the local snapshot before the merge. Storing the id afterwards makes
    /// Connected true.
    /// </summary>
    private void SyncDataFromRemoteData(string id, UserData remoteData, System.Action<bool> callback)
    {
        Log("fbdb.SyncDataFromRemoteData");
        localUserData = remoteData;

        SyncWithRootData(remoteData);
        LocalDataCenter.facebookAuthWithFirebase.LastConnectedFirebaseUserId = id;

        if (callback != null)
            callback(true);

    }

    /// <summary>
    /// Uploads a full snapshot, built from the stored profile prefs and the current records, under
    /// the last connected id. While not logged in it only sets willBeSendData and does not call the
    /// callback. FirebaseAuth's reconnect path later calls this again without a callback.
    /// </summary>
    public void SendDataToRemote(System.Action<bool> callback = null)
    {
        if (LocalDataCenter.facebookAuthWithFirebase.isLoggedIn == false)
        {
            LocalDataCenter.facebookAuthWithFirebase.willBeSendData = true;
            return;
        }

        string username = PlayerPrefsHelper.strValue["key.firebase.username"];
        string email = PlayerPrefsHelper.strValue["key.firebase.email"];
        string photourl = PlayerPrefsHelper.strValue["key.firebase.photourl"];
        UserData data = new UserData(username, email, photourl, DateTime.Now.ToString("yyyyMMddHHmmss"));

        SendDataToRemote(LocalDataCenter.facebookAuthWithFirebase.LastConnectedFirebaseUserId, data, callback);
    }

    /// <summary>
    /// Writes only users/&lt;id&gt;/pack/&lt;packIndex&gt;, so the remote pack list must be in the
    /// same order as localUserData.pack. The counter drops only on success.
    /// </summary>
    public void SendLevelDataAsCleared(string packageName, int levelIndex, bool cleared, bool unlocked, bool received, bool unlockStatusOfNextLevel)
    {
        string id = LocalDataCenter.facebookAuthWithFirebase.LastConnectedFirebaseUserId;

        Log("Process - SendDataToRemote");
        int packIndex = localUserData.pack.FindIndex((UserData.PackageData item) => { return item.name.Equals(packageName); });

        UserData.PackageData syncedPackageData = SyncWithPackageData(packIndex, levelIndex, cleared, unlocked, received, unlockStatusOfNextLevel);
        string packageDataJson = JsonWriter.Serialize(syncedPackageData);

        UnSyncedTaskCount++;

        reference.Child("users").Child(id).Child("pack").Child(packIndex.ToString()).SetRawJsonValueAsync(packageDataJson).ContinueWith(task => MainThreadKeeper.AddQueue(() =>
        {
            if (task.IsCompleted == true && task.IsFaulted == false && task.IsCanceled == false)
            {
                UnSyncedTaskCount--;

                Log("fbdb.SendDataToRemote.SendLevelDataAsCleared success");
            }
            else
            {
                Log("Process - task is failed");
            }
        }));
    }


    /// <summary>
    /// Replaces the whole users/&lt;id&gt; node with localData. localData becomes localUserData
    /// before the write, even if the write then fails. On success the id is stored, which makes
    /// Connected true.
    /// </summary>
    private void SendDataToRemote(string id, UserData localData, System.Action<bool> callback)
    {
        Log("fbdb.SendDataToRemote");
        localUserData = localData;

        string userDataJson = JsonWriter.Serialize(localUserData);
        Log("SendDataToRemote json : " + userDataJson);

        UnSyncedTaskCount++;

        Log("Process - SendDataToRemote");

        reference.Child("users").Child(id).SetRawJsonValueAsync(userDataJson).ContinueWith(task => MainThreadKeeper.AddQueue(() =>
        {
            if (task.IsCompleted == true && task.IsFaulted == false && task.IsCanceled == false)
            {
                UnSyncedTaskCount--;
                Log("Process - task is completed");

                LocalDataCenter.facebookAuthWithFirebase.LastConnectedFirebaseUserId = id;

                if (callback != null)
                    callback(true);

                Log("fbdb.SendDataToRemote.SetRawJsonValueAsync success");
            }
            else
            {
                Log("Process - task is failed");

                if (callback != null)
                    callback(false);
            }
        }));
    }

    /// <summary>
    /// Kept in PlayerPrefsHelper rather than a field; a missing key reads 0. Each request raises it
    /// by one, and only a success lowers it.
    /// </summary>
    public int UnSyncedTaskCount
    {
        get
        {
            string key = "key.count.data.unsynced";
            if (PlayerPrefsHelper.HasKey(key) == false)
                return 0;

            return PlayerPrefsHelper.intValue[key];
        }
        set
        {
            PlayerPrefsHelper.intValue["key.count.data.unsynced"] = value;
        }
    }

    /// <summary>
    /// In the editor, output goes to the "firebase" UberDebug channel; elsewhere it goes to
    /// Debugger with a "[FIREBASE]" prefix.
    /// </summary>
    public void Log(string log)
    {
        if (DefineHelper.IsEditor == true)
            UberDebug.LogChannel("firebase", log);
        else
            PriveLio.Diagnostics.Debugger.Log("[FIREBASE]" + log);
    }
}
