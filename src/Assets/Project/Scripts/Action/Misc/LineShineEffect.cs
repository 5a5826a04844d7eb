/*
 * Fetches line shine items from PrefabRoot under this type's name and an alias, and abandons them
 * all at once.
 */
using UnityEngine;

public class LineShineEffect : RecycledPrefab {
    public static LineShineEffect GetOrCreateItem(string alias, Transform tfmParent) {
        LineShineEffect item = PrefabRoot.GetItem(typeof(LineShineEffect).Name, alias, tfmParent) as LineShineEffect;

        // Every returned item starts at unit scale, whatever scale it had before.
        item.TfmCached.localScale = Vector3.one;

        return item;
    }

    public static void ClearAll(bool removeAllItems = false) {
        PrefabRoot.AbandonAll(typeof(LineShineEffect).Name, removeAllItems);
    }    
}
