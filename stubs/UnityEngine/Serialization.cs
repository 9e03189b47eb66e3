// Stand-in for the Unity engine: prefab JSON, Instantiate copies, Resources, TextAsset and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public class TextAsset : Object
{
    public string text { get; internal set; }
}

public class ResourceRequest : AsyncOperation
{
    public Object asset { get; internal set; }
}

// Files under AppContext.BaseDirectory/Resources: prefabs as path.json, other assets by base name.
public static class Resources
{
    internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    public static ResourceRequest LoadAsync<T>(string path) where T : Object
    {
        // The asset is loaded at once and only isDone waits for a later step, unlike Unity, which
        // may do the loading itself in the background.
        var r = new ResourceRequest { asset = Load<T>(path) };
        EngineHost.Later(() => r.isDone = true);
        return r;
    }
    static Object Load(string path, Type t)
    {
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
        {
            var g = Prefabs.Get(path);
            return g is null || t == typeof(GameObject) ? g : g.GetComponent(t);
        }
        string dir = Path.Combine(Root, Path.GetDirectoryName(path)), n = Path.GetFileName(path);
        var f = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(x => Path.GetFileNameWithoutExtension(x) == n) : null;
        if (f == null) return null;
        // Any file whose base name matches gives an empty object of the requested type that
        // carries only the name, unlike Unity, which loads the asset's data and gives null when
        // the asset is not of that type; any extension is read as text here.
        return t == typeof(TextAsset) ? new TextAsset { name = n, text = File.ReadAllText(f) } : Prefabs.Blank(t, n);
    }
}

// Kept in PLAYERPREFS_FILE (default PlayerPrefs.json beside the program), read and written on each call.
public static class PlayerPrefs
{
    static string path;
    static Dictionary<string, int> data;
    static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is { Length: > 0 } f
        ? f : Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
    // The file is read once for each path it is pointed at, and written on every change.
    static Dictionary<string, int> Read()
    {
        if (path != FilePath)
        {
            path = FilePath;
            data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path)) : new Dictionary<string, int>();
        }
        return data;
    }
    /// <summary>
    /// The whole file is rewritten on each SetInt and DeleteAll, unlike Unity, which keeps changes
    /// in memory until PlayerPrefs.Save or quitting and keeps them in its own per-platform storage
    /// rather than a JSON file.
    /// </summary>
    static void Write() => File.WriteAllText(path, JsonSerializer.Serialize(data));
    public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) ? v : defaultValue;
    public static void SetInt(string key, int value)
    {
        Read()[key] = value;
        Write();
    }
    public static void DeleteAll()
    {
        Read().Clear();
        Write();
    }
}

internal static class Prefabs
{
    internal static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
    static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
    static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
    const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    internal static Object Blank(Type t, string name)
    {
        var a = (Object)Activator.CreateInstance(t, true);
        a.name = name;
        return a;
    }

    // Loading: JSON -> template objects, not in the scene and given no messages. Field values are set
    // once the whole tree exists, so references (paths from the prefab root) can be resolved.
    internal static GameObject Get(string path)
    {
        if (cache.TryGetValue(path, out var g)) return g;
        var f = Path.Combine(Resources.Root, path + ".json");
        if (!File.Exists(f)) return null;
        var opt = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        var sets = new List<(object, JsonElement)>();
        World.building = true;
        try
        {
            g = Make(JsonDocument.Parse(File.ReadAllText(f), opt).RootElement, null, sets);
        }
        finally
        {
            World.building = false;
        }
        foreach (var (o, v) in sets) SetMembers(o, v, g);
        return cache[path] = g;
    }

    static GameObject Make(JsonElement e, Transform parent, List<(object, JsonElement)> sets)
    {
        var g = new GameObject(e.GetProperty("name").GetString());
        g.transform.SetParent(parent, false);
        foreach (var p in e.EnumerateObject())
        {
            var v = p.Value;
            switch (p.Name)
            {
                case "tag": g.tag = v.GetString(); break;
                case "active": g.self = v.GetBoolean(); break;
                case "position": g.transform.localPosition = Vec3(v); break;
                case "scale": g.transform.localScale = Vec3(v); break;
                case "rotation":
                    g.transform.localRotation = v.ValueKind == JsonValueKind.Number ? Quaternion.Euler(0, 0, v.GetSingle()) : Quaternion.Euler(Vec3(v));
                    break;
                case "components":
                    foreach (var c in v.EnumerateObject())
                    {
                        var t = FindType(c.Name);
                        var k = t is null ? null : g.GetComponent(t);
                        if (t is null) Debug.LogError($"Prefab {g.name}: no component type {c.Name}");
                        else sets.Add((k != null && k.GetType() == t ? k : g.AddComponent(t), c.Value));
                    }
                    break;
            }
        }
        if (e.TryGetProperty("children", out var kids)) foreach (var k in kids.EnumerateArray()) Make(k, g.transform, sets);
        return g;
    }

    // Searches the loaded assemblies, then those they reference (the game's may not be loaded yet).
    static Type FindType(string n)
    {
        if (types.TryGetValue(n, out var t)) return t;
        var seen = new HashSet<string>();
        var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
        while (queue.Count > 0)
        {
            var a = queue.Dequeue();
            var an = a.GetName().Name;
            if (!seen.Add(an) || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard") continue;
            try
            {
                t = a.GetTypes().FirstOrDefault(y => (y.Name == n || y.FullName == n) && typeof(Component).IsAssignableFrom(y) && !y.IsAbstract);
                if (t != null) return types[n] = t;
                foreach (var r in a.GetReferencedAssemblies()) queue.Enqueue(Assembly.Load(r));
            }
            catch (Exception)
            {
            }
        }
        return null;
    }

    static float[] Floats(JsonElement v) => v.EnumerateArray().Select(x => x.GetSingle()).ToArray();

    static Vector3 Vec3(JsonElement v)
    {
        var a = Floats(v);
        return new Vector3(a[0], a[1], a.Length > 2 ? a[2] : 0);
    }

    static GameObject At(GameObject root, string path)
    {
        var t = path == "" ? root.transform : root.transform.Find(path);
        if (t is null) Debug.LogWarning($"Prefab {root.name}: no object at '{path}'");
        return t?.gameObject;
    }

    static void SetMembers(object o, JsonElement e, GameObject root)
    {
        if (e.ValueKind != JsonValueKind.Object) return;
        foreach (var p in e.EnumerateObject())
        {
            FieldInfo f = null;
            for (var t = o.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(p.Name, Inst | BindingFlags.DeclaredOnly);
            var pr = f == null ? o.GetType().GetProperty(p.Name, Inst) : null;
            if (f != null) f.SetValue(o, Value(f.FieldType, p.Value, root));
            else if (pr != null && pr.CanWrite) pr.SetValue(o, Value(pr.PropertyType, p.Value, root));
            else Debug.LogWarning($"Prefab {root.name}: no member {p.Name} on {o.GetType().Name}");
        }
    }

    static object Value(Type t, JsonElement v, GameObject root)
    {
        bool isStr = v.ValueKind == JsonValueKind.String;
        if (v.ValueKind == JsonValueKind.Null) return null;
        if (t == typeof(string)) return isStr ? v.GetString() : v.GetRawText();
        if (t.IsEnum) return isStr ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
        if (t == typeof(bool)) return v.GetBoolean();
        if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
        if (t == typeof(Vector3)) return Vec3(v);
        if (t == typeof(Vector2)) return (Vector2)Vec3(v);
        if (t == typeof(Color))
        {
            var a = Floats(v);
            return new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1);
        }
        if (t == typeof(AnimationCurve))
            return new AnimationCurve(v.EnumerateArray().Select(k => new Keyframe(k[0].GetSingle(), k[1].GetSingle())).ToArray());
        if (t == typeof(UnityEvent))
        {
            var u = new UnityEvent();
            foreach (var c in v.EnumerateArray()) u.calls.Add((At(root, c.GetProperty("target").GetString()), c.GetProperty("method").GetString()));
            return u;
        }
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
        {
            var g = At(root, v.GetString());
            return g is null || t == typeof(GameObject) ? g : g.GetComponent(t);
        }
        if (isStr && typeof(Object).IsAssignableFrom(t)) return Blank(t, v.GetString());
        if (t.IsArray || IsList(t))
        {
            var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            var items = v.EnumerateArray().Select(x => Value(et, x, root)).ToArray();
            var l = t.IsArray ? Array.CreateInstance(et, items.Length) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Length; i++)
            {
                if (t.IsArray) l[i] = items[i];
                else l.Add(items[i]);
            }
            return l;
        }
        var o = Activator.CreateInstance(t, true);
        InitFields(o);
        SetMembers(o, v, root);
        return o;
    }

    // Serialized fields: public or [SerializeField], of a type the engine would save.
    static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

    static bool IsSer(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
        || (t.IsArray ? IsSer(t.GetElementType()) : IsList(t) ? IsSer(t.GetGenericArguments()[0])
        : !t.IsGenericType && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false));

    static FieldInfo[] Fields(Type type)
    {
        if (fields.TryGetValue(type, out var r)) return r;
        var l = new List<FieldInfo>();
        for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            l.AddRange(t.GetFields(Inst | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSer(f.FieldType)));
        return fields[type] = l.ToArray();
    }

    // Serialized lists and [Serializable] class fields are never null, as in the engine.
    internal static void InitFields(object o, int depth = 0)
    {
        foreach (var f in Fields(o.GetType()))
        {
            var t = f.FieldType;
            if (depth > 6 || f.GetValue(o) != null || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) continue;
            var v = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
            if (!t.IsArray && !IsList(t)) InitFields(v, depth + 1);
            f.SetValue(o, v);
        }
    }

    // Instantiate: a copy of the whole object; references into the original point into the copy.
    internal static T Clone<T>(T original, Transform parent, bool stays) where T : Object
    {
        // Only GameObjects and Components can be copied here and any other Object throws, unlike
        // Unity, where Instantiate also copies assets such as materials or ScriptableObjects.
        var src = original as GameObject ?? (original as Component)?.gameObject
            ?? throw new ArgumentException("Instantiate: the object is null or not a GameObject or Component");
        var map = new Dictionary<Object, Object>();
        var g = Copy(src, map);
        g.name = src.name + "(Clone)";
        foreach (var (a, b) in map)
        {
            if (a is Component) foreach (var f in Fields(a.GetType())) f.SetValue(b, CopyValue(f.GetValue(a), map));
        }
        Transform s = src.transform, t = g.transform;
        t.p = parent;
        parent?.kids.Add(t);
        if (stays || parent is null)
        {
            t.position = s.position;
            t.rotation = s.rotation;
            t.localScale = parent is null ? s.lossyScale : Transform.Div(s.lossyScale, parent.lossyScale);
        }
        World.Refresh(g);
        return (T)map[original];
    }

    static GameObject Copy(GameObject s, Dictionary<Object, Object> map)
    {
        var g = new GameObject(s.name) { tag = s.tag, self = s.self };
        map[s] = g;
        map[s.transform] = s.transform is RectTransform ? g.ToRect() : g.transform;
        foreach (var c in s.comps.Skip(1)) map[c] = g.Add((Component)Activator.CreateInstance(c.GetType(), true));
        foreach (var k in s.transform.kids)
        {
            var kt = Copy(k.gameObject, map).transform;
            kt.p = g.transform;
            g.transform.kids.Add(kt);
        }
        return g;
    }

    static object CopyValue(object v, Dictionary<Object, Object> map)
    {
        switch (v)
        {
            case null or string or ValueType:
                return v;
            case Object o:
                return map.TryGetValue(o, out var m) ? m : o;
            case UnityEvent u:
                var n = new UnityEvent();
                n.calls.AddRange(u.calls.Select(c => ((GameObject)CopyValue(c.target, map), c.method)));
                return n;
            case Array a:
                var r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            case IList l:
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) nl.Add(CopyValue(x, map));
                return nl;
        }
        var copy = Activator.CreateInstance(v.GetType(), true);
        foreach (var f in Fields(v.GetType())) f.SetValue(copy, CopyValue(f.GetValue(v), map));
        return copy;
    }
}
