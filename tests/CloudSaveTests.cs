/*
 * Drives cloud saving against the in-process Firebase database and Facebook login. Each test gets
 * a fresh prefs file, a reloaded save tree and an emptied database root. Asynchronous work
 * finishes only while engine frames are pumped, so Until steps Engine.Frame in a loop with a
 * ten-second wall-clock limit. NewDevice switches the prefs file and clears the login flags and
 * the cached remote data, so a second device can log in to the same account and merge its
 * progress. Remote reads the account's node under users and deserializes it with JsonFx.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Facebook.Unity;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using JsonFx.Json;
using UnityEngine;
using Xunit;

public class CloudSaveTests : IDisposable
{
	/// <summary>
	/// Each instance gets a unique file; Dispose deletes it and the "2" variant that the second
	/// device uses.
	/// </summary>
	string prefsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	static RealtimeDB DB { get { return LocalDataCenter.realtimeDB; } }
	static FacebookAuthWithFirebase Account { get { return LocalDataCenter.facebookAuthWithFirebase; } }

	public CloudSaveTests()
	{
		Engine.Reset();
		MainThreadKeeper.Attach();
		Director.dependencyStatus = DependencyStatus.Available;
		NewDevice(prefsPath);
		DB.InitializeDatabase();
		// Blocking on the write ensures each test starts from an empty database root.
		Until(FirebaseDatabase.DefaultInstance.RootReference.SetRawJsonValueAsync("{}"));
	}

	public void Dispose()
	{
		// denied is static, so it is reset here, otherwise a later test would start with a denied
		// database.
		FirebaseDatabase.denied = false;
		File.Delete(prefsPath);
		File.Delete(prefsPath + "2");
	}

	static void NewDevice(string prefs)
	{
		// PlayerPrefs reads its file path from this variable, so setting it and reloading moves
		// the game onto a different file; the save tree is then reloaded from that file.
		Environment.SetEnvironmentVariable("STRINGART_PREFS", prefs);
		PlayerPrefs.Reload();
		DataContainer<Data.Root>.Load();
		FB.LogOut();
		Account.isLoggedIn = false;
		Account.willBeSendData = false;
		DB.localUserData = null;
	}

	static void Until(Func<bool> done)
	{
		// done is checked before every frame, with a 1 ms sleep between frames; the loop fails
		// with "timed out" once ten seconds pass.
		for (DateTime end = DateTime.Now.AddSeconds(10); !done(); Thread.Sleep(1))
		{
			Assert.True(DateTime.Now < end, "timed out");
			Engine.Frame();
		}
	}

	static void Until(Task task)
	{
		Until(() => task.IsCompleted);
	}

	static void Login(bool succeeds = true)
	{
		bool? result = null;
		int thread = 0;
		Account.LoginFaceBook(success => { result = success; thread = Environment.CurrentManagedThreadId; });
		Until(() => result != null);
		Assert.Equal(succeeds, result);
		// The callback must run on the calling thread, which is checked by comparing managed
		// thread IDs.
		Assert.Equal(Environment.CurrentManagedThreadId, thread);
	}

	static RealtimeDB.UserData Remote()
	{
		Task<DataSnapshot> task = FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(Account.LastConnectedFirebaseUserId).GetValueAsync();
		Until(task);
		return JsonReader.Deserialize<RealtimeDB.UserData>(task.Result.GetRawJsonValue());
	}

	static RealtimeDB.UserData.PackageData RemotePack(string name)
	{
		return Remote().pack.Find(pack => pack.name == name);
	}

	static Data.Level Level(string package, int index)
	{
		return DataContainer<Data.Root>.Data.FindLevel(package, index);
	}

	static void Clear(string package, int index)
	{
		Level(package, index).record.isCleared = true;
		// The change is saved through SaveContext, so a later DataContainer Load and the upload
		// see it.
		Level(package, index).SaveContext();
	}

	[Fact]
	public void FirstLoginUploadsTheLocalProgressAndMarksTheAccountConnected()
	{
		Clear("Oak", 0);
		Assert.False(Account.Connected);

		Login();

		Assert.True(Account.Connected);
		Assert.Equal(FirebaseAuth.DefaultInstance.CurrentUser.UserId, Account.LastConnectedFirebaseUserId);
		RealtimeDB.UserData remote = Remote();
		// The first upload lists all three packages in order; only Oak has a clear, at index 0,
		// and the email comes from the Facebook profile.
		Assert.Equal(new[] { "Oak", "Spruce", "Cedar" }, remote.pack.ConvertAll(pack => pack.name));
		Assert.Equal(new[] { 0 }, remote.pack[0].cleared);
		Assert.Equal("player@localhost", remote.userEmail);
	}

	[Fact]
	public void LoginOnAnotherDeviceDownloadsAndMergesTheRemoteProgress()
	{
		Clear("Oak", 1);
		Data.Package cedar = DataContainer<Data.Root>.Data.FindPackage("Cedar");
		cedar.record.isLocked = false;
		cedar.SaveContext();
		Login();

		// The second device starts from its own empty prefs, so the Oak 1 clear and the Cedar
		// unlock are absent until the login merges them.
		NewDevice(prefsPath + "2");
		Assert.False(Level("Oak", 1).record.isCleared);
		Assert.True(DataContainer<Data.Root>.Data.FindPackage("Cedar").record.isLocked);

		Login();

		// Load re-reads prefs, which proves the merge was saved rather than only held in memory;
		// isReceivedGift arrives together with the clear.
		Data.Root saved = DataContainer<Data.Root>.Load();
		Assert.True(saved.FindLevel("Oak", 1).record.isCleared);
		Assert.True(saved.FindLevel("Oak", 1).record.isReceivedGift);
		Assert.False(saved.FindPackage("Cedar").record.isLocked);
	}

	[Fact]
	public void SendLevelDataAsClearedUpdatesThatPackagesEntry()
	{
		// Marking Oak as not listed on the package scene drops it from the uploaded pack list,
		// leaving Spruce and Cedar.
		DataContainer<Data.Root>.Data.FindPackage("Oak").listedOnPackageScene = false;
		Login();
		Assert.DoesNotContain(0, RemotePack("Cedar").cleared);
		// The send has finished once UnSyncedTaskCount falls back to this value; waiting for that
		// prevents the remote from being read too early.
		int unsynced = DB.UnSyncedTaskCount;

		DB.SendLevelDataAsCleared("Cedar", 0, true, true, true, false);

		Until(() => DB.UnSyncedTaskCount == unsynced);
		Assert.Equal(new[] { 0 }, RemotePack("Cedar").cleared);
		Assert.Equal(new[] { "Spruce", "Cedar" }, Remote().pack.ConvertAll(pack => pack.name));
		Assert.Empty(RemotePack("Spruce").cleared);
	}

	[Fact]
	public void AnExpiredTokenOrADeniedDatabaseFailsTheLoginAndTheUpload()
	{
		// An "expired" token fails the login. After LogOut, a denied database fails the login
		// again, and SendDataToRemote then reports false through its callback.
		Account.Token = "expired";
		Login(false);

		FirebaseDatabase.denied = true;
		Account.LogOut();
		Login(false);

		bool? result = null;
		DB.SendDataToRemote(success => result = success);
		Until(() => result != null);
		Assert.False(result);
	}

	[Fact]
	public void ReconnectAndLoginWithoutTheEmailPermissionStillConnect()
	{
		// The login asks only for public_profile, with no email permission, and the stored
		// Facebook email key is removed before the second login, which must still succeed.
		FB.LogInWithReadPermissions(new[] { "public_profile" });
		Account.Token = AccessToken.CurrentAccessToken.TokenString;

		Account.LoginFacebookAndFirebase();
		Until(() => Account.isLoggedIn);
		PlayerPrefsHelper.RemoveKey("key.email.facebook");
		Login();
	}

	[Fact]
	public void SendDataToRemoteWhileLoggedOutOnlyMarksTheDataForTheNextConnect()
	{
		Login();
		// With isLoggedIn off, SendDataToRemote only sets willBeSendData; the next
		// LoginFacebookAndFirebase clears the flag and uploads the Spruce clear.
		Account.isLoggedIn = false;
		Clear("Spruce", 0);
		int unsynced = DB.UnSyncedTaskCount;

		DB.SendDataToRemote();

		Assert.True(Account.willBeSendData);
		Assert.Empty(RemotePack("Spruce").cleared);
		Account.LoginFacebookAndFirebase();
		Until(() => !Account.willBeSendData && DB.UnSyncedTaskCount == unsynced);
		Assert.Equal(new[] { 0 }, RemotePack("Spruce").cleared);
	}

	[Fact]
	public void LogOutForgetsTheAccountsKeys()
	{
		Login();
		Assert.True(Account.HasToken());

		// LogOut clears the token, the stored Firebase keys, the email, the picture, and both the
		// Facebook and the Firebase sessions.
		Account.LogOut();

		Assert.False(Account.Connected);
		Assert.False(Account.HasToken());
		Assert.False(PlayerPrefsHelper.HasKey("key.firebase.username"));
		Assert.False(PlayerPrefsHelper.HasKey("key.firebase.email"));
		Assert.Equal(string.Empty, Account.Email);
		Assert.Equal(string.Empty, Account.Picture);
		Assert.False(FB.IsLoggedIn);
		Assert.Null(FirebaseAuth.DefaultInstance.CurrentUser);
	}
}
