/*
 * Boot coroutine for the loading scene. It sizes the background and waits for a GDPR answer when
 * one is needed. It then waits for Firebase's dependency check, stores the result in
 * Director.dependencyStatus, and loads the Play scene. Callbacks only clear a shared waitFlag,
 * which the coroutine polls once per frame. First-launch analytics events bracket the dependency
 * check, and the first-launch marker is written after it.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;
using Data;
using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using Firebase.Messaging;

public class LoadingSceneHandler : MonoBehaviour
{
    private const string KEY_FIRST_LAUNCH = "key.loadingscene.firstlaunch";
    
    /// <summary>
    /// The setter ignores its value and always stores 1, so assigning false marks the first launch
    /// as done; the getter is true only while the key is missing.
    /// </summary>
    private bool IsFirstLaunch
    {
        get { return !PlayerPrefs.HasKey(KEY_FIRST_LAUNCH); }
        set { PlayerPrefs.SetInt(KEY_FIRST_LAUNCH, value : 1); }
    }

    public Canvas canvasRoot;
    public RectTransform rtfmBackground;

    private IEnumerator Start()
    {
        FitBackground();

        // 시간재기는 이 주석 아래 부터
        DWATTLight.logEvent("LoadCompleteTime", Time.realtimeSinceStartup.ToString(), "IN");

        var waitFrame = new WaitForEndOfFrame();

        bool waitFlag = false;

        // Only EU users who have not agreed see the dialog; its result is not inspected, and any
        // answer continues.
        if (BMGDPR.IsEU() && !PriveLio.Platform.IsGDPRAgreed)
        {
            waitFlag = true;

            BMGDPR.ShowGDPR(null, (result) =>
            {
                waitFlag = false;
            });
        }

        while (waitFlag)
        {
            yield return waitFrame;
        }

        if (IsFirstLaunch)
        {
            DWATTLight.logEvent("stringartevent", "firebasedependencytry", "0", "null");

            if (DefineHelper.IsEditor)
            {
                UberDebug.LogChannelInDebug("stringartevent,firebasedependencytry,0,null");
            }
        }

        waitFlag = true;

        {
            var fixingTime = DateTime.Now;

            // The continuation records a faulted check as UnavailableOther after logging its
            // Firebase error codes; otherwise it stores the check's result.
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith((Task<DependencyStatus> task) =>
            {
                if(task.IsFaulted)
                {
                    SendFirebaseExceptionLog(task.Exception.Flatten().InnerExceptions);
                    
                    Director.dependencyStatus = DependencyStatus.UnavailableOther;
                    waitFlag = false;
                    
                    return;
                }
                else if (task.IsCompleted == false)
                {
                    Director.dependencyStatus = DependencyStatus.UnavailableOther;
                    waitFlag = false;
                    
                    return;
                }
                
                Director.dependencyStatus = task.Result;
                waitFlag = false;
            });            

            while (waitFlag)
            {
                yield return waitFrame;
            }

            // In the editor the status is forced to UnavailableOther, whatever the check returned.
            if (Application.isEditor)
            {
                Director.dependencyStatus = DependencyStatus.UnavailableOther;
            }

            yield return waitFrame;

            if (IsFirstLaunch)
            {
                // Measured from before the check until after the wait, so the time includes the
                // frame polling.
                var fixElapsedTimeInSeconds = (DateTime.Now - fixingTime).TotalSeconds;

                DWATTLight.logEvent("stringartevent", "firebasedependencyresult", fixElapsedTimeInSeconds.ToString(), Director.dependencyStatus.ToString());

                if (DefineHelper.IsEditor)
                {
                    UberDebug.LogChannelInDebug("stringartevent,firebasedependencyresult," + fixElapsedTimeInSeconds.ToString() + "," + Director.dependencyStatus.ToString());
                }

                IsFirstLaunch = false;
            }            
        }

        MoveToPlayScene();
    }

    /// <summary>
    /// Only FirebaseException entries are logged, one event per error code; other exception types
    /// are skipped.
    /// </summary>
    private void SendFirebaseExceptionLog(System.Collections.ObjectModel.ReadOnlyCollection<Exception> exceptionCollection)
    {        
        foreach (var e in exceptionCollection)
        {
            string errorCode = string.Empty;
            FirebaseException firebaseException = e as FirebaseException;

            if (firebaseException != null)
            {
                errorCode = firebaseException.ErrorCode.ToString();

                DWATTLight.logEvent("stringartevent", "firebaseexception", "errorcode", errorCode);
            }
        }
    }

    private void MoveToPlayScene()
    {
        // LoadLevelAsync returns at once, and the activity indicator shows while the Play scene
        // loads.
        Handheld.StartActivityIndicator();
        Application.LoadLevelAsync("Play");
    }

    /// <summary>
    /// ContextMenu lets the fit be rerun from the component's inspector menu.
    /// </summary>
    [ContextMenu("Fit")]
    private void FitBackground()
    {
        RectTransform canvasRect = canvasRoot.GetComponent<RectTransform>();

        // The background is treated as 768 by 1280, divided by 1000 to keep the ratio. Taking the
        // larger of the two canvas scales makes it cover the canvas. For example, a 1080 by 1920
        // canvas gives scales of 1406.25 and 1500, so the background becomes 1152 by 1920 and
        // overflows the width.
        float imageWidthRatio = (768f / 1000f);
        float imageHeightRatio = (1280f / 1000f);

        float imageScale;
        float canvasWidthScale = canvasRect.sizeDelta.x / imageWidthRatio;
        float canvasHeightScale = canvasRect.sizeDelta.y / imageHeightRatio;
        
        imageScale = Mathf.Max(canvasWidthScale, canvasHeightScale);

        Debug.Log(canvasWidthScale + "," + canvasHeightScale);

        rtfmBackground.sizeDelta = new Vector2(imageWidthRatio * imageScale, imageHeightRatio * imageScale);
    }
}
