/*
 * Spins the object endlessly about its Z axis with HOTween, restarting from zero rotation on each
 * enable and killing the tween on disable.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class Shining : MonoBehaviour {
    public float duration = 20;

    public bool isClockwise = true;

    Tweener tweener;

    void OnEnable() {
        // Kills any leftover tween so that two tweens never drive the rotation together.
        if (tweener != null && !tweener.destroyed) {
            tweener.Kill();
        }

        transform.rotation = Quaternion.Euler(0, 0, 0);

        float endvalue = isClockwise ? -360 : 360;
        // Beyond360 keeps the full turn from collapsing to no rotation, and Loops(-1) restarts it
        // forever.
        var parms = new TweenParms().Prop("localRotation", new PlugQuaternion(new Vector3(0, 0, endvalue), EaseType.Linear, false).Beyond360())
            .Loops(-1, LoopType.Restart);

        tweener = HOTween.To(transform, duration, parms);
    }

    void OnDisable() {
        if (tweener != null && !tweener.destroyed) {
            tweener.Kill();
            tweener = null;
        }
    }
}
