/*
 * Runs the basic tutorial on top of the play scene. On entry it keeps the caller's parameters and
 * starts the base play scene with only the game mode, package and level. A back press asks to exit
 * unless a popup is open. Clearing the level records completion and shows the tutorial clear
 * popup. Both paths end in Leave, which returns to the play scene named in the entry parameters or
 * else to the main scene.
 */
using UnityEngine;

public class BasicTutorialSceneHandler : PlaySceneHandler
{
    public const string EXECUTED_KEY = "key.tutorial.basic.executed";
    public const string LAST_STEP_KEY = "key.tutorial.basic.laststep";

    public enum Step
    {
        Unavailable = -1,
        Ready = 0,
    }

    public static bool IsExecuted
    {
        get { return PlayerPrefsHelper.HasKey(EXECUTED_KEY); }
    }

    public static Step LastStep
    {
        // Reads the stored int as a Step when the key exists; with no key it reports Ready.
        get { return PlayerPrefsHelper.HasKey(LAST_STEP_KEY) ? (Step)PlayerPrefsHelper.intValue[LAST_STEP_KEY] : Step.Ready; }
    }

    public UGUIRoot.Parameter enterParameter;

    public override void OnEscape()
    {
        if (UGUIPopup.IsOpen())
        {
            return;
        }
        ExitPopupHandler.ShowExitPopup("BasicTutorialScene", (string)enterParameter["lastPackageName"] ?? string.Empty, Leave);
    }

    private void Leave()
    {
        // When zone is "playscene", the entry parameters must hold lastLevelIndex as an int,
        // because unboxing a missing (null) value throws.
        if ((string)enterParameter["zone"] == "playscene")
        {
            PlaySceneHandler.MoveToPlayScene(1, (string)enterParameter["lastPackageName"], (int)enterParameter["lastLevelIndex"]);
            return;
        }
        UGUIScene.ChangeTo("MainScene");
    }

    public override void OnEnterView(UGUIRoot.Parameter enterParameter)
    {
        this.enterParameter = enterParameter;
        base.OnEnterView(new UGUIRoot.Parameter()
            .Set("gameMode", (int)PlayScene.GameMode.PackageSelectMode)
            .Set("package", enterParameter["package"])
            .Set("level", enterParameter["level"]));
    }

    public override void HandleOnClearLevel()
    {
        puzzleCtrl.ClearCursor();
        EndStageEvent(true, 1);
        // Writes EXECUTED_KEY, the key that IsExecuted checks for.
        PlayerPrefsHelper.intValue[EXECUTED_KEY] = 1;
        LocalDataCenter.funnelAnalytics.LogEvent(FunnelAnalytics.CLEARTUTORIAL_FORMAT);
        UGUIPopup.ShowPopup("ClearPopup", new UGUIRoot.Parameter()
            .Set("next", (System.Action)Leave)
            .Set("levelIndex", currentLevelIndex + 1)
            .Set("packageName", _currentPackageName)
            .Set("style", ClearPopupHandler.Style.TUTORIAL));
    }
}
