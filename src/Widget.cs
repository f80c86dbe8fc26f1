using UnityEngine;

// Makes a new widget instance from its prefab, named after its component type.
public static class Widget
{
    public static T Create<T>() where T : Component
    {
        GameObject prefab = (GameObject)Resources.Load(typeof(T).Name);
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.SetActive(true);
        return go.GetComponent<T>();
    }
}
