/*
 * Shows a cleared level in a small view. Setup with the camera of the nearest parent view
 * controller happens once. Each Set clears the previous level, loads the new one, and restarts a
 * coroutine that finishes setup two end-of-frames later.
 */
using PriveLio.Diagnostics;
using PriveLio.Geometry;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;

public class ClearedPuzzleCtrl : MiniCtrl
{
    private bool __isAlloc = false;

    private void Alloc()
    {
        if (__isAlloc)
        {
            return;
        }

        __isAlloc = true;
        var controllers = GetComponentsInParent<UGUIViewController>(true);
        Initialize(controllers[0].sceneMainCamera);
    }

    public void Set(Level level)
    {
        Alloc();

        ProcessLeaveOrClear();

        LoadLevel(level, false);

        // Stopping first keeps only the latest Set's pending finish step.
        StopCoroutine("CoLoad");
        StartCoroutine("CoLoad");
    }

    private IEnumerator CoLoad()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        PostProcessOfLoadLevel(false);
        CachingDotScreenPos();
    }
}
