/*
 * Pools recycled prefab instances by name. Templates are this root's children still in the
 * PREPARED state, including inactive ones, gathered once and keyed by GameObject name. GetItem
 * hands out an ABANDONED instance of that name or clones the first template; either way it marks
 * the instance OCCUPIED, renames it to the alias and activates it. AbandonAll returns every
 * instance of a name to the pool and can also destroy them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabRoot : SingletonMonoBehaviour<PrefabRoot>
{
    private Dictionary<string, List<RecycledPrefab>> __loadedPrefabMap;
    private readonly Dictionary<string, List<RecycledPrefab>> __itemMap = new Dictionary<string, List<RecycledPrefab>>();

    public Dictionary<string, List<RecycledPrefab>> loadedPrefabMap
    {
        get
        {
            // The template map is built only on first access, so templates added as children
            // afterwards are not picked up.
            if (__loadedPrefabMap == null)
            {
                __loadedPrefabMap = new Dictionary<string, List<RecycledPrefab>>();
                foreach (RecycledPrefab prefab in GetComponentsInChildren<RecycledPrefab>(true))
                {
                    if (prefab.recycleState != RECYCLE_STATE.PREPARED)
                        continue;
                    string prefabName = prefab.ObjCached.name;
                    if (!__loadedPrefabMap.ContainsKey(prefabName))
                        __loadedPrefabMap.Add(prefabName, new List<RecycledPrefab>());
                    __loadedPrefabMap[prefabName].AddIfNotContains(prefab);
                }
            }
            return __loadedPrefabMap;
        }
    }

    private List<RecycledPrefab> GetItemList(string prefabName)
    {
        List<RecycledPrefab> itemList;
        if (!__itemMap.TryGetValue(prefabName, out itemList))
        {
            itemList = new List<RecycledPrefab>();
            __itemMap.Add(prefabName, itemList);
        }
        // Drops entries whose objects were destroyed, so they are never handed out or iterated.
        itemList.RemoveAll(item => item == null);
        return itemList;
    }

    public static RecycledPrefab GetItem(string prefabName, string alias, Transform parent)
    {
        PrefabRoot root = Instance;
        List<RecycledPrefab> itemList = root.GetItemList(prefabName);
        RecycledPrefab item = itemList.Find(x => x.recycleState == RECYCLE_STATE.ABANDONED);

        if (item == null)
        {
            List<RecycledPrefab> prefabs;
            if (!root.loadedPrefabMap.TryGetValue(prefabName, out prefabs) || prefabs.Count == 0)
            {
                Debug.LogError("PrefabRoot: no prefab named " + prefabName);
                return null;
            }

            // Only the first template of the name is cloned, and Load runs only for new clones,
            // never when an abandoned instance is reused.
            item = Instantiate(prefabs[0], parent);
            itemList.Add(item);
            item.Load();
        }
        else if (item.TfmCached.parent != parent)
        {
            item.TfmCached.SetParent(parent);
        }

        item.recycleState = RECYCLE_STATE.OCCUPIED;
        item.ObjCached.name = alias;
        item.ActiveObject = true;
        return item;
    }

    public static void AbandonAll(string prefabName, bool removeAllItems)
    {
        PrefabRoot root = Instance;
        List<RecycledPrefab> itemList = root.GetItemList(prefabName);

        // Iterates over a copy of the list. With removeAllItems, each object is abandoned and then
        // destroyed, and the list is emptied, so the next GetItem clones afresh.
        foreach (RecycledPrefab item in itemList.ToArray())
        {
            if (item.recycleState != RECYCLE_STATE.ABANDONED)
                item.Abandon();
            if (removeAllItems)
                Destroy(item.ObjCached);
        }

        if (removeAllItems)
            itemList.Clear();
    }
}
