using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool. Copies are kept per prefab and group id; request hands back an inactive
/// (released) copy or instantiates a new one, and always activates it so its OnEnable runs.
/// release deactivates a copy so it can be handed out again.
/// </summary>
public class Pool : Singleton<Pool>
{
    Dictionary<GameObject, Dictionary<int, List<GameObject>>> copies = new Dictionary<GameObject, Dictionary<int, List<GameObject>>>();

    public GameObject request(GameObject prefab, int id)
    {
        Dictionary<int, List<GameObject>> groups;
        if (!copies.TryGetValue(prefab, out groups))
        {
            groups = new Dictionary<int, List<GameObject>>();
            copies[prefab] = groups;
        }
        List<GameObject> list;
        if (!groups.TryGetValue(id, out list))
        {
            list = new List<GameObject>();
            groups[id] = list;
        }

        list.RemoveAll(go => go == null);
        GameObject copy = list.Find(go => !go.activeSelf);
        if (copy == null)
        {
            copy = (GameObject)Instantiate(prefab);
            list.Add(copy);
        }
        copy.SetActive(true);
        return copy;
    }

    public void release(GameObject go)
    {
        go.SetActive(false);
    }

    /// <summary>
    /// Destroys the released copies of this prefab (all groups); copies still in use stay.
    /// </summary>
    public void releaseAllType(GameObject prefab)
    {
        Dictionary<int, List<GameObject>> groups;
        if (prefab == null || !copies.TryGetValue(prefab, out groups))
        {
            return;
        }
        foreach (List<GameObject> list in groups.Values)
        {
            foreach (GameObject go in list.FindAll(g => g != null && !g.activeSelf))
            {
                Destroy(go);
            }
            list.RemoveAll(g => g == null || !g.activeSelf);
        }
    }

    /// <summary>
    /// Destroys every released copy (used before loading another scene).
    /// </summary>
    public void clearReleased()
    {
        foreach (GameObject prefab in new List<GameObject>(copies.Keys))
        {
            releaseAllType(prefab);
        }
    }
}
