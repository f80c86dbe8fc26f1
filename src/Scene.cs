/*
 * Keeps one current scene object and a stack of open popups, each made from the Resources prefab
 * of its name and told of entry and exit through IGameScene or IPopupWnd. ShowPopup opens at once,
 * while QueuePopup waits until no popup is open. ClosePopup runs the callback and then drains the
 * queue. ChangeTo drops the queue and closes every popup without callbacks before swapping scenes.
 */
using System.Collections.Generic;
using UnityEngine;

// Opens game scenes and popups by name from Resources, queues popups and hands their results to callbacks.
public static class Scene
{
    /// <summary>
    /// root stays null until Open instantiates the prefab, and a request whose prefab is missing
    /// never enters open.
    /// </summary>
    class Popup
    {
        public string name;
        public object param;
        public System.Action<object> callback;
        public GameObject root;
    }

    static GameObject current;
    /// <summary>
    /// Open popups, oldest first; the last one is the top, which Escape and ClosePopup reach first.
    /// </summary>
    static readonly List<Popup> open = new List<Popup>();
    static readonly Queue<Popup> queue = new Queue<Popup>();
    /// <summary>
    /// Null before first use and, by Unity's equality, once the runner object is destroyed; either
    /// case makes Check reset the state.
    /// </summary>
    static SceneRunner runner;

    public static void ChangeTo(string name, object param = null)
    {
        Check();
        Object prefab = Resources.Load(name);
        if (prefab == null)
        {
            Debug.LogWarning("missing scene: " + name);
            return;
        }
        queue.Clear();
        while (open.Count > 0)
        {
            // Closes from the top down without callbacks; each Close removes its entry, so the
            // loop ends.
            Close(open[open.Count - 1], null, false);
        }
        if (current != null)
        {
            current.GetComponent<IGameScene>().OnLeaveScene();
            Object.Destroy(current);
        }
        current = (GameObject)Object.Instantiate(prefab);
        current.name = name;
        current.SetActive(true);
        Debug.Log("scene: " + name);
        current.GetComponent<IGameScene>().OnEnterScene(param);
        current.SendMessage("OnDidEnterScene", SendMessageOptions.DontRequireReceiver);
    }

    // Scene keeps no back history: nothing goes back by it.
    public static void ClearHistory()
    {
    }

    public static void ShowPopup(string name, object param = null, System.Action<object> callback = null)
    {
        Check();
        Open(new Popup { name = name, param = param, callback = callback });
    }

    public static void QueuePopup(string name, object param = null, System.Action<object> callback = null)
    {
        Check();
        queue.Enqueue(new Popup { name = name, param = param, callback = callback });
        // While a popup is open the request waits; ClosePopup's OpenNext starts it once open is
        // empty.
        if (open.Count == 0)
        {
            OpenNext();
        }
    }

    public static void ClosePopup(string name, object result)
    {
        Check();
        // Searches from the newest, so the top popup of that name closes; an unknown name does
        // nothing and opens nothing.
        for (int i = open.Count - 1; i >= 0; --i)
        {
            if (open[i].name == name)
            {
                Close(open[i], result, true);
                OpenNext();
                return;
            }
        }
    }

    public static bool IsPopupOpen(string name = null)
    {
        Check();
        return open.Exists(p => name == null || p.name == name);
    }

    public static GameObject FindSceneRoot(GameObject go)
    {
        Transform t = go.transform;
        // Stops at the current scene root, or at the topmost ancestor when the object is not under
        // the scene.
        while (t.parent != null && t.gameObject != current)
        {
            t = t.parent;
        }
        return t.gameObject;
    }

    public static Bounds GetBound(GameObject go)
    {
        // Starts as a zero-size box at the object's position, so that point is always included,
        // and it is the whole result when there are no renderers.
        Bounds bounds = new Bounds(go.transform.position, Vector3.zero);
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>())
        {
            bounds.Encapsulate(r.bounds);
        }
        return bounds;
    }

    // Escape goes to the top popup, else to the scene.
    internal static void Escape()
    {
        GameObject target = open.Count > 0 ? open[open.Count - 1].root : current;
        if (target != null)
        {
            target.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
        }
    }

    static void OpenNext()
    {
        // Loops because Open adds nothing when a prefab is missing; the next queued request is
        // then tried.
        while (open.Count == 0 && queue.Count > 0)
        {
            Open(queue.Dequeue());
        }
    }

    static void Open(Popup popup)
    {
        Object prefab = Resources.Load(popup.name);
        if (prefab == null)
        {
            Debug.LogWarning("missing popup: " + popup.name);
            return;
        }
        popup.root = (GameObject)Object.Instantiate(prefab);
        popup.root.name = popup.name;
        popup.root.SetActive(true);
        // Added before OnEnterPopup, so a popup that closes itself while entering is found by
        // ClosePopup.
        open.Add(popup);
        Debug.Log("popup: " + popup.name);
        popup.root.GetComponent<IPopupWnd>().OnEnterPopup(popup.param);
    }

    static void Close(Popup popup, object result, bool report)
    {
        popup.root.SendMessage("OnWillLeavePopup", SendMessageOptions.DontRequireReceiver);
        open.Remove(popup);
        popup.root.GetComponent<IPopupWnd>().OnLeavePopup();
        Object.Destroy(popup.root);
        if (report)
        {
            Debug.Log("popup closed: " + popup.name + " -> " + Format(result));
            if (popup.callback != null)
            {
                popup.callback(result);
            }
        }
    }

    static string Format(object value)
    {
        // An int[] {1, 2} prints as [1, 2]; nested arrays recurse and null prints as null.
        System.Array array = value as System.Array;
        if (array == null)
        {
            return value == null ? "null" : value.ToString();
        }
        List<string> parts = new List<string>();
        foreach (object item in array)
        {
            parts.Add(Format(item));
        }
        return "[" + string.Join(", ", parts) + "]";
    }

    // The runner lives as long as the world; a new world starts with no scene and no popups.
    static void Check()
    {
        if (runner == null)
        {
            current = null;
            open.Clear();
            queue.Clear();
            GameObject go = new GameObject("SceneRunner");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<SceneRunner>();
        }
    }
}
