/*
 * The static entry points forward to the LocalDataCenter.tutorialManager instance. That instance
 * uses BasicTutorialSceneHandler state to decide whether the basic tutorial may start, and it
 * opens BasicTutorialScene with a parameter set.
 */
using UnityEngine;

public class TutorialManager
{
    public static bool IsLaunchableBasicTutorial()
    {
        return LocalDataCenter.tutorialManager.IsLaunchableBasicTutorialInternal();
    }

    private bool IsLaunchableBasicTutorialInternal()
    {
        //  이미 튜토리얼을 진행했다면.
        if (BasicTutorialSceneHandler.IsExecuted == true)
            return false;

        //  중간 중간 꺼집시다.
        return BasicTutorialSceneHandler.LastStep != BasicTutorialSceneHandler.Step.Unavailable;
    }

    public static void BeginBasicTutorial(string zone, string lastPackageName, int lastLevelIndex)
    {
        LocalDataCenter.tutorialManager.BeginBasicTutorialInternal(zone, lastPackageName, lastLevelIndex);
    }

    private void BeginBasicTutorialInternal(string zone, string lastPackageName, int lastLevelIndex)
    {
        // The scene opens in FirstLaunching mode on the Lesson package at level 0 and step 0, with
        // no level data. Zone, last package and last level are passed through unchanged.
        UGUIRoot.Parameter param = new UGUIRoot.Parameter();
        param.Set("gameMode", (int)GameScene.GameMode.FirstLaunching);
        param.Set("levelData", null);
        param.Set("package", "Lesson");
        param.Set("level", 0);
        param.Set("startStep", 0);
        param.Set("zone", zone);
        param.Set("lastPackageName", lastPackageName);
        param.Set("lastLevelIndex", lastLevelIndex);

        UGUIScene.ChangeTo("BasicTutorialScene", param, null);
    }
}
