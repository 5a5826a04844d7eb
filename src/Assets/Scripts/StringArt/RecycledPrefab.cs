/*
 * Base for pooled objects. PrefabRoot moves recycleState between PREPARED, OCCUPIED and ABANDONED
 * and calls Load, which runs the InitializeOnLoad hook, once for each new clone. Abandon marks the
 * object reusable and hides it unless disappear is false.
 */
using System;

public class RecycledPrefab : CachedMonoBehaviour
{
    [NonSerialized]
    public RECYCLE_STATE recycleState = RECYCLE_STATE.PREPARED;

    public bool ActiveObject
    {
        get { return ObjCached.activeSelf; }
        set { ObjCached.SetActiveOptimizely(value); }
    }

    public void Load()
    {
        InitializeOnLoad();
    }

    protected virtual void InitializeOnLoad()
    {
    }

    public virtual void Abandon(bool disappear = true)
    {
        recycleState = RECYCLE_STATE.ABANDONED;

        if (disappear)
            ActiveObject = false;
    }
}
