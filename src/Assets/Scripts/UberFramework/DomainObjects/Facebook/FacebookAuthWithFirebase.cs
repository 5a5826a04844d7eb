/*
 * Connects a Facebook login to Firebase Auth and keeps the Facebook token, picture URL, email and
 * last synced Firebase user id in PlayerPrefsHelper. LoginFaceBook either runs the Facebook login
 * dialog, continuing in AuthCallback to fetch the picture and email, or reuses a stored token.
 * Both paths end in FirebaseLoginWithFB and FirebaseAuth. A full sign-in passes the user to
 * RealtimeDB.UpdateUser, which syncs progress and stores the user id. The justConnect path only
 * sets isLoggedIn and flushes an upload that was deferred while logged out. In the editor, sign-in
 * is skipped and a fixed user is written.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Facebook.Unity;

public class FacebookAuthWithFirebase
{
    /// <summary>
    /// Reflects a stored Firebase user id, not a live session. It becomes true after RealtimeDB
    /// stores the id on a successful sync or upload, and false after LogOut removes it.
    /// </summary>
    public bool Connected { get { return string.IsNullOrEmpty(LastConnectedFirebaseUserId) == false; } }
    /// <summary>
    /// A missing key reads as an empty string, which Connected treats as not connected.
    /// </summary>
    public string LastConnectedFirebaseUserId
    {
        get
        {
            if (PlayerPrefsHelper.HasKey("key.firebase.authid") == false)
                return string.Empty;
            return PlayerPrefsHelper.strValue["key.firebase.authid"];
        }
        set
        {
            PlayerPrefsHelper.strValue["key.firebase.authid"] = value;
        }
    }

    public bool HasToken()
    {
        return PlayerPrefsHelper.HasKey("key.token.facebook");
    }
    /// <summary>
    /// Unlike Picture and Email, this getter has no HasKey guard; both login methods call HasToken
    /// before reading it.
    /// </summary>
    public string Token
    {
        get { return PlayerPrefsHelper.strValue["key.token.facebook"]; }
        set { PlayerPrefsHelper.strValue["key.token.facebook"] = value; }
    }
    public string Picture
    {
        get
        {
            if (PlayerPrefsHelper.HasKey("key.picture.facebook") == false)
                return string.Empty;

            return PlayerPrefsHelper.strValue["key.picture.facebook"];
        }
        set
        {
            PlayerPrefsHelper.strValue["key.picture.facebook"] = value;
        }
    }
    public string Email
    {
        get
        {
            if (PlayerPrefsHelper.HasKey("key.email.facebook") == false)
                return string.Empty;

            return PlayerPrefsHelper.strValue["key.email.facebook"];
        }
        set
        {
            PlayerPrefsHelper.strValue["key.email.facebook"] = value;
        }
    }

    /// <summary>
    /// Four paths. The editor goes straight to the editor user update. If Firebase is unavailable,
    /// the result is false. With no stored token, the Facebook login dialog opens and the flow
    /// continues in AuthCallback. With a stored token, Facebook login is skipped and the token
    /// signs into Firebase, first fetching the email from the Graph API if none is stored.
    /// </summary>
    public void LoginFaceBook(System.Action<bool> callback = null)
    {
        if (DefineHelper.IsEditor)
        {
            FirebaseEditorAuth("editoremail", false, callback);
            return;
        }

        if (Director.IsAvailableFirebase == false)
        {
            if (callback != null)
                callback.Invoke(false);

            return;
        }

        if (HasToken() == false)
        {
            Debug.Log("[FIREBASE] hastoken : false");

            List<string> permissions = new List<string>();
            permissions.Add("public_profile");
            permissions.Add("email");
            FB.LogInWithReadPermissions(permissions, result => AuthCallback(result, callback));
        }
        else
        {
            Debug.Log("[FIREBASE] IsLoggedIn or hastoken");

            string token = Token;
            string picture = Picture;

            string email = Email;
            if (email == string.Empty)
            {
                FB.API(
                    "me?fields=email",
                    HttpMethod.GET,
                    delegate (IGraphResult meResponse)
                    {
                        // A response that is not a dictionary is replaced by an empty Hashtable,
                        // so a missing email reads as null and null is stored in Email.
                        IDictionary dic = meResponse.ResultDictionary as IDictionary ?? new Hashtable();
                        Debug.Log("getemail : " + dic["email"]);
                        Email = dic["email"] as string;

                        // The local email is still empty here. FirebaseAuth re-reads Email because
                        // a token is stored, so the value just fetched is what reaches UpdateUser.
                        FirebaseLoginWithFB(token, email, picture, callback);
                    }
                );
            }
            else
            {
                FirebaseLoginWithFB(token, email, picture, callback);
            }
        }
    }

    /// <summary>
    /// Silent reconnect for a stored Facebook token. It never opens the login dialog and passes
    /// justConnect, so Firebase sign-in only marks isLoggedIn and flushes a deferred upload,
    /// without calling UpdateUser.
    /// </summary>
    public void LoginFacebookAndFirebase()
    {
        if (DefineHelper.IsEditor)
        {
            FirebaseEditorAuth("editoremail", false, null);
            return;
        }

        if (Director.IsAvailableFirebase == false)
            return;

        if (HasToken() == false)
            return;

        string token = Token;
        string picture = Picture;

        string email = Email;
        if (email == string.Empty)
        {
            FB.API(
                "me?fields=email",
                HttpMethod.GET,
                delegate (IGraphResult meResponse)
                {
                    IDictionary dic = meResponse.ResultDictionary as IDictionary ?? new Hashtable();
                    Debug.Log("getemail : " + dic["email"]);
                    Email = dic["email"] as string;

                    FirebaseLoginWithFB(token, email, picture, null, true);
                }
            );
        }
        else
        {
            FirebaseLoginWithFB(token, email, picture, null, true);
        }
    }

    /// <summary>
    /// Runs after the Facebook login dialog. On success it asks the Graph API for the profile
    /// picture with redirect=false, which returns the image URL under data.url instead of the image
    /// itself.
    /// </summary>
    private void AuthCallback(ILoginResult result, System.Action<bool> callback)
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("[FIREBASE] AuthCallback : isLoggedIn(true)");
            string aToken = AccessToken.CurrentAccessToken.TokenString;
            FB.API(
                "me/picture?type=normal&redirect=false",
                Facebook.Unity.HttpMethod.GET,
                delegate (IGraphResult meResponse)
                {
                    if (string.IsNullOrEmpty(meResponse.Error))
                    {
                        IDictionary picDic = meResponse.ResultDictionary["data"] as IDictionary;
                        string url = picDic["url"] as string;

                        // Picture and Token are stored only when the picture request succeeds. If
                        // it fails nothing is saved, so the next LoginFaceBook opens the dialog
                        // again.
                        Picture = url;
                        Token = aToken;

                        string email = Email;
                        if (email == string.Empty)
                        {
                            FB.API(
                                "me?fields=email",
                                HttpMethod.GET,
                                delegate (IGraphResult meResponse2)
                                {
                                    IDictionary dic = meResponse2.ResultDictionary as IDictionary ?? new Hashtable();
                                    Debug.Log("getemail : " + dic["email"]);
                                    Email = dic["email"] as string;

                                    FirebaseLoginWithFB(aToken, email, url, callback);
                                }
                            );
                        }
                        else
                        {
                            FirebaseLoginWithFB(aToken, email, url, callback);
                        }
                    }
                    else
                    {
                        if (callback != null)
                            callback(false);
                    }
                }
            );
        }
        else
        {
            Debug.Log("[FIREBASE] AuthCallback : isLoggedIn(false)");
            if (callback != null)
                callback(false);
            Debug.Log("User cancelled login");
        }
    }

    /// <summary>
    /// isLoggedIn is set after a successful Firebase sign-in and cleared by LogOut. While it is
    /// false, RealtimeDB.SendDataToRemote sets willBeSendData instead of uploading, and the
    /// justConnect path performs that deferred upload once.
    /// </summary>
    public bool isLoggedIn = false;
    public bool willBeSendData = false;

    /// <summary>
    /// Builds a Firebase credential from the Facebook access token. FirebaseAuth takes the photo
    /// from the stored Picture rather than from photoUrl.
    /// </summary>
    public void FirebaseLoginWithFB(string accessToken, string email, string photoUrl, System.Action<bool> callback = null, bool justConnect = false)
    {
        Debug.Log("[FIREBASE] FirebaseLoginWithFB");

        var credential = Firebase.Auth.FacebookAuthProvider.GetCredential(accessToken);
        FirebaseAuth(credential, email, false, callback, justConnect);
    }

    /// <summary>
    /// Skips real sign-in and writes a fixed "unityeditor" user with the given email through
    /// RealtimeDB.
    /// </summary>
    private void FirebaseEditorAuth(string email, bool isRefresh, System.Action<bool> callback, bool justConnect = false)
    {
        LocalDataCenter.realtimeDB.UpdateUser("unityeditor", "unityeditor", email, "photourl", callback);
    }

    private void FirebaseAuth(Firebase.Auth.Credential credential, string email, bool isRefresh, System.Action<bool> callback, bool justConnect = false)
    {
        if (Director.IsAvailableFirebase == false)
        {
            if (callback != null)
                callback(false);

            return;
        }

        Debug.Log("[FIREBASE] SignInWithCredentialAsync");
        // The continuation runs on a task thread and is queued through MainThreadKeeper.AddQueue,
        // so the callback and the data calls inside run from that queue rather than directly from
        // the task.
        LocalDataCenter.realtimeDB.auth.SignInWithCredentialAsync(credential).ContinueWith(task => MainThreadKeeper.AddQueue(() =>
        {
            if (task.IsCanceled)
            {
                Debug.LogError("SignInWithCredentialAsync was canceled.");

                if (callback != null)
                    callback(false);

                return;
            }
            if (task.IsFaulted)
            {
                Log("SignInWithCredentialAsync encountered an error: " + task.Exception);
                LocalDataCenter.realtimeDB.auth.SignOut();

                if (callback != null)
                    callback(false);

                return;
            }

            if (task.Exception != null)
            {
                Log("firebase auth exception : " + task.Exception);

                if (callback != null)
                    callback(false);

                return;
            }

            if (task.IsCompleted == true)
            {
                isLoggedIn = true;

                // On the reconnect path, the pending full upload is sent at most once, here.
                // UpdateUser is skipped, so remote data is not read back into local records.
                if(justConnect == true)
                {
                    if(willBeSendData == true)
                    {
                        LocalDataCenter.realtimeDB.SendDataToRemote();
                        willBeSendData = false;
                    }

                    if (callback != null)
                        callback(true);

                    return;
                }

                Firebase.Auth.FirebaseUser user = task.Result;
                Debug.LogFormat("User signed in successfully: {0} ({1})", user.DisplayName, user.UserId);

                // With a stored Facebook token, the Facebook email wins over the Firebase user's
                // own email. In both branches the email argument passed in is replaced.
                if (HasToken() == true) //로그인 - FB로그인, 토큰 O
                {
                    email = Email; //FB이메일
                }
                else //토큰 X
                {
                    email = user.Email; //FIREBASE로그인, FB로그인 X(fbidtoken)
                }

                Log("fb login : [email:" + email + "]");

                string photoUrl = Picture;

                // UpdateUser receives the callback, so the caller's result arrives only after the
                // remote read and the following sync or upload finish.
                LocalDataCenter.realtimeDB.UpdateUser(user, email, photoUrl, callback);
            }
            else
            {
                if (callback != null)
                    callback(false);
            }
        }));
    }

    /// <summary>
    /// Local keys are removed every time, including the Firebase profile keys that
    /// RealtimeDB.UpdateUser writes and the auth id behind Connected. The SDK sign-outs happen only
    /// when Firebase is available.
    /// </summary>
    public void LogOut()
    {
        if (PlayerPrefsHelper.HasKey("key.token.facebook") == true)
            PlayerPrefsHelper.RemoveKey("key.token.facebook");
        if (PlayerPrefsHelper.HasKey("key.email.facebook") == true)
            PlayerPrefsHelper.RemoveKey("key.email.facebook");
        if (PlayerPrefsHelper.HasKey("key.picture.facebook") == true)
            PlayerPrefsHelper.RemoveKey("key.picture.facebook");

        string usernameKey = "key.firebase.username";
        string emailKey = "key.firebase.email";
        string photoUrlKey = "key.firebase.photourl";
        if (PlayerPrefsHelper.HasKey(usernameKey) == true)
            PlayerPrefsHelper.RemoveKey(usernameKey);
        if (PlayerPrefsHelper.HasKey(emailKey) == true)
            PlayerPrefsHelper.RemoveKey(emailKey);
        if (PlayerPrefsHelper.HasKey(photoUrlKey) == true)
            PlayerPrefsHelper.RemoveKey(photoUrlKey);

        if (PlayerPrefsHelper.HasKey("key.firebase.authid") == true)
            PlayerPrefsHelper.RemoveKey("key.firebase.authid");
        isLoggedIn = false;

        if (Director.IsAvailableFirebase == false)
            return;

        if (FB.IsLoggedIn == true)
            FB.LogOut();
        LocalDataCenter.realtimeDB.auth.SignOut();
    }

    /// <summary>
    /// Written as a warning with a "FIREBASE]" prefix.
    /// </summary>
    public void Log(string log)
    {
        Debug.LogWarning("FIREBASE]" + log);
    }
}
