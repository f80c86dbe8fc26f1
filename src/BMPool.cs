/*
 * Keeps one stack of inactive GameObjects per pool name. GetItem pops a live one or loads a new
 * one from Resources, and tags its BMRecycler with the pool name; Abandon deactivates an object
 * and pushes it onto the stack for that name.
 */
using System.Collections.Generic;
using UnityEngine;

// Reuses pooled objects by prefab name: GetItem takes an abandoned one or makes a new one.
public static class BMPool
{
    static readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();

    public static T GetItem<T>(string name, Transform parent = null) where T : BMRecycler
    {
        GameObject go = null;
        Stack<GameObject> pool;
        if (pools.TryGetValue(name, out pool))
        {
            // Destroyed objects compare equal to null in Unity, so they are popped and discarded
            // until a live one is found or the stack is empty.
            while (go == null && pool.Count > 0)
            {
                go = pool.Pop();
            }
        }
        if (go == null)
        {
            go = (GameObject)Object.Instantiate(Resources.Load(name));
            // The object is named after its pool so that Abandon can fall back to the name.
            go.name = name;
        }
        go.transform.parent = parent;
        go.SetActive(true);
        T item = go.GetComponent<T>();
        // The prefab must carry a T component; the pool name stored on it tells Abandon which
        // stack to return it to.
        item.poolName = name;
        return item;
    }

    public static void Abandon(GameObject go)
    {
        BMRecycler item = go.GetComponent<BMRecycler>();
        go.SetActive(false);
        // An object never handed out by GetItem has no poolName and is pooled under its GameObject
        // name.
        string name = item.poolName ?? go.name;
        Stack<GameObject> pool;
        if (!pools.TryGetValue(name, out pool))
        {
            pool = new Stack<GameObject>();
            pools[name] = pool;
        }
        pool.Push(go);
    }
}
