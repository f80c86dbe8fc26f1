// Stand-in for Unity's engine (UnityEngine.Resources, TextAsset): files of the resources folder as TextAssets; a MonoBehaviour type's name as a blank placeholder prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        const int ArrayLength = 9, MaxDepth = 4;

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            return asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) ? (T)(Object)go.GetComponent(typeof(T)) : asset as T;
        }

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object found) && found != null) return found;
            Object asset = null;
            // The first try is the path exactly as given, so a path that includes its extension
            // also finds the file here. Unity's Resources paths leave the extension off.
            foreach (string ext in new[] { "", ".bytes", ".txt", ".json" })
            {
                string file = Path.Combine(Engine.resourcesPath, path + ext);
                if (File.Exists(file))
                {
                    asset = new TextAsset { name = Path.GetFileNameWithoutExtension(file), bytes = File.ReadAllBytes(file) };
                    break;
                }
            }
            // Where Unity would load a saved prefab, this stub builds a blank placeholder from a
            // MonoBehaviour type named as the path's last segment, or that name plus Handler. In
            // Unity a path with no asset behind it gives null.
            if (asset == null)
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                Type type = FindType(name) ?? FindType(name + "Handler");
                if (type != null) asset = Placeholder(name, type);
            }
            if (asset != null) cache[path] = asset;
            return asset;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type found)) types[name] = found = Search(name);
            return found;
        }

        static Type Search(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t;
                try
                {
                    t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
                }
                catch (ReflectionTypeLoadException)
                {
                    continue;
                }
                if (t != null) return t;
            }
            return null;
        }

        // A template (not in the world) holding that component, its fields filled per the placeholder rule.
        internal static GameObject Placeholder(string name, Type type)
        {
            GameObject go = new GameObject(name, true);
            Fill(go.AddComponent(type), new List<Component>(), 0);
            Blank(go);
            return go;
        }

        // Each null public or [SerializeField] field of GameObject, Component or Material type (or an array of them)
        // gets a new blank child; a field of an ancestor's type gets that ancestor.
        static void Fill(Component c, List<Component> ancestors, int depth)
        {
            ancestors = new List<Component>(ancestors) { c };
            for (Type t = c.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Object.Serialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && ft.GetArrayRank() == 1 && Fillable(ft.GetElementType()))
                    {
                        Array array = Array.CreateInstance(ft.GetElementType(), ArrayLength);
                        for (int i = 0; i < ArrayLength; i++) array.SetValue(Make(f.Name, ft.GetElementType(), c, ancestors, depth), i);
                        f.SetValue(c, array);
                    }
                    else if (Fillable(ft)) f.SetValue(c, Make(f.Name, ft, c, ancestors, depth));
                }
            }
        }

        static bool Fillable(Type t) { return t == typeof(GameObject) || t == typeof(Material) || typeof(Component).IsAssignableFrom(t); }

        static Object Make(string name, Type type, Component holder, List<Component> ancestors, int depth)
        {
            if (type == typeof(Material)) return new Material { name = name };
            if (type != typeof(GameObject))
            {
                for (int i = ancestors.Count - 1; i >= 0; i--) if (type.IsInstanceOfType(ancestors[i])) return ancestors[i];
            }
            GameObject child = new GameObject(name);
            child.transform.SetParent(holder.transform, false);
            if (name == "curtain") child.activeSelf = false; // a prefab's curtain is hidden until raised
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            Type concrete = type.IsAbstract ? type.Assembly.GetTypes().FirstOrDefault(x => type.IsAssignableFrom(x) && !x.IsAbstract) : type;
            if (concrete == null) return null;
            Component made = child.AddComponent(concrete);
            if (depth < MaxDepth) Fill(made, ancestors, depth + 1);
            return made;
        }

        // Art is blank: each placeholder object and child draws nothing, through a renderer with empty bounds.
        static void Blank(GameObject go)
        {
            if (go.GetComponent<Renderer>() == null) go.AddComponent<MeshRenderer>();
            foreach (Transform child in go.transform) Blank(child.gameObject);
        }
    }
}
