/*
 * Settings popup that mirrors and edits the saved music, sound and notification options, shows
 * sign-in or sign-out depending on the account link, and can restart the basic tutorial.
 * OnEnterView redraws the toggles and caches scene context from the parameter. The music handler
 * and the tutorial handler later use isPlayScene, playSceneGameMode and the last played package
 * and level. Each toggle handler applies the change, writes it to the gameOption record, saves,
 * and calls Set to redraw.
 */
using Data;
using UnityEngine;

public class SettingPopupHandler : UGUIPopup
{
    /// <summary>
    /// Cached from the enter parameter. It is 0 when absent and is compared against
    /// PlayScene.GameMode.PackageSelectMode when the tutorial scene is chosen.
    /// </summary>
    private int playSceneGameMode;
    private bool isPlayScene;
    private string __lastPlayPackageName;    
    private int __lastPlayLevelIndex;

    public GameObject[] objMusicArray;
    public GameObject[] objSoundArray;
    public GameObject[] objNotificationArray;
    public UGUIButton btnSignIn;
    public UGUIButton btnSignOut;    

    public override void DoDataExchange()
    {
    }

    public override void OnEscape()
    {
        HandleOnClickCloseButton();        
    }

    public override void OnLeaveView()
    {
    }

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {
        Set();

        playSceneGameMode = enterParameter.HasKey("playSceneGameMode") ? (int)enterParameter["playSceneGameMode"] : 0;        
        
        // Unlike the other entries, isPlayScene has no HasKey fallback and is unboxed straight to
        // bool, so it has to be present as a bool.
        isPlayScene = (bool)enterParameter["isPlayScene"];
        __lastPlayPackageName = enterParameter.HasKey("lastPlayPackageName") ? enterParameter["lastPlayPackageName"].ToString() : string.Empty;
        __lastPlayLevelIndex = enterParameter.HasKey("lastPlayLevelIndex") ? (int)enterParameter["lastPlayLevelIndex"] : 0;

        UpdateButtonStatus();
    }

    /// <summary>
    /// Exactly one of the sign-in and sign-out buttons is active at a time.
    /// </summary>
    private void UpdateButtonStatus()
    {
        bool isConnect = LocalDataCenter.facebookAuthWithFirebase.Connected;

        btnSignIn.gameObject.SetActiveOptimizely(!isConnect);
        btnSignOut.gameObject.SetActiveOptimizely(isConnect);
    }

    public override void OnShowAnim()
    {
    }

    public override void OnHideAnim()
    {
    }

    /// <summary>
    /// Index 0 of each array is the object shown when the option is on, and index 1 is the one
    /// shown when it is off.
    /// </summary>
    public void Set()
    {
        objMusicArray[0].SetActiveOptimizely(DataContainer<Root>.Data.gameOption.record.bgm);
        objMusicArray[1].SetActiveOptimizely(!DataContainer<Root>.Data.gameOption.record.bgm);

        objSoundArray[0].SetActiveOptimizely(DataContainer<Root>.Data.gameOption.record.sfx);
        objSoundArray[1].SetActiveOptimizely(!DataContainer<Root>.Data.gameOption.record.sfx);

        objNotificationArray[0].SetActiveOptimizely(DataContainer<Root>.Data.gameOption.record.noti);        
        objNotificationArray[1].SetActiveOptimizely(!DataContainer<Root>.Data.gameOption.record.noti);        
    }

    public void HandleOnClickCloseButton()
    {
        Close();
    }

    public void HandleOnClickMusic(bool isOn)
    {
        BMSoundHelper.EnableBGM = isOn;

        // The record is written before SetAdsMuted reads it below, so ads are muted exactly when
        // music is off.
        DataContainer<Root>.Data.gameOption.record.bgm = isOn;
        DataContainer<Root>.Data.gameOption.SaveContext();

        Set();

        PriveLio.Context.AdManager.SetAdsMuted(!DataContainer<Root>.Data.gameOption.record.bgm);

        if (isOn)
        {
            // Turning music on restarts the current scene's track from offset 0 in repeat mode;
            // turning it off only flips the flags.
            string bgmName = isPlayScene ? "2_play scene" : "1_mainscene";
            
            BMSoundHelper.PlayBGM(bgmName, beginOffset:0, isForceToPlay:true, isRepeatMode:true);
        }
    }

    public void HandleOnClickSound(bool isOn)
    {
        BMSoundHelper.EnableSFX = isOn;

        DataContainer<Root>.Data.gameOption.record.sfx = isOn;
        DataContainer<Root>.Data.gameOption.SaveContext();

        Set();
    }

    public void HandleOnClickNotification(bool isOn)
    {
        // Local push scheduling is updated before the option is stored and saved.
        UGUIDirector<Director>.Instance.ProcessOfLocalPush(isOn, true);

        DataContainer<Root>.Data.gameOption.record.noti = isOn;

        DataContainer<Root>.Data.gameOption.SaveContext();

        Set();
    }

    public void HandleOnClickSupport()
    {
    }

    public void HandleOnClickTutorial()
    {
        // The scene choice runs in the close callback, after the popup has finished closing.
        Close(onFinished: (dummyParam) => 
        {
            string sceneName = isPlayScene ? "playscene" : "mainscene";

            // Package select mode overrides the scene: with isPlayScene true and that mode, the
            // tutorial still starts in mainscene.
            if (playSceneGameMode == (int)PlayScene.GameMode.PackageSelectMode)
            {
                sceneName = "mainscene";
            }

            TutorialManager.BeginBasicTutorial(sceneName, __lastPlayPackageName, __lastPlayLevelIndex);
        });
    }

    public void HandleOnClickAboutUs()
    {
    }

    public void HandleOnClickPrivacyPolicyNotice()
    {
    }

    public void HandleOnClickFacebookLoginButton()
    {
    }

    public void HandleOnClickFacebookLogoutButton()
    {
    }

        void OnFacebookLinked()
        {
            UpdateButtonStatus();
        }

        /// <summary>
        /// When disconnect is true, Firebase must be available; the method then logs out, redraws
        /// the buttons and logs success. When it is false, the method only logs the cancel.
        /// </summary>
        void OnFacebookUnlinked(bool disconnect)
        {
            if (disconnect)
            {
                if (Director.IsAvailableFirebase == false)
                {
                    PriveLio.Diagnostics.Debugger.Assert(false, "HandleOnClickFacebookLogoutButton is called from signout. but didn't login");
                    return;
                }

                LocalDataCenter.facebookAuthWithFirebase.LogOut();

                UpdateButtonStatus();

                CBUtility.SendLog("button.datasync", "logoutfacebook", "success");
            }
            else
            {
                CBUtility.SendLog("button.datasync", "logoutfacebook", "canceled");
            }
        }

        public void HandleOnClickSupport2()
        {
            SeltaVex.Share.SendFeedback();
        }

        public void HandleOnClickAboutUs2()
        {
            ShowPopup("AboutUsPopup", new UGUIRoot.Parameter().Set("isPlayScene", isPlayScene));
        }
        
        public void HandleOnClickPrivacyPolicyNotice2()
        {
            SeltaVex.Share.ShowPrivacyPolicyNotice();
        }

        public void HandleOnClickFacebookLoginButton2()
        {
            CBUtility.SendLog("button.datasync", "loginfacebook", "try");

            // The callback takes no result, so the buttons are redrawn however the sync popup
            // ends.
            DataSyncPopupHandler.Open(()=> 
            {
                UpdateButtonStatus();
            });
        }

        public void HandleOnClickFacebookLogoutButton2()
        {
            CBUtility.SendLog("button.datasync", "logoutfacebook", "try");

            // The disconnect popup's answer is handled with the same steps as OnFacebookUnlinked.
            DataSyncDisconnectPopupHandler.Open((disconnect) =>
            {
                if (disconnect)
                {
                    if (Director.IsAvailableFirebase == false)
                    {
                        PriveLio.Diagnostics.Debugger.Assert(false, "HandleOnClickFacebookLogoutButton is called from signout. but didn't login");
                        return;
                    }

                    LocalDataCenter.facebookAuthWithFirebase.LogOut();

                    UpdateButtonStatus();

                    CBUtility.SendLog("button.datasync", "logoutfacebook", "success");
                }
                else
                {
                    CBUtility.SendLog("button.datasync", "logoutfacebook", "canceled");
                }
            });
        }
}
