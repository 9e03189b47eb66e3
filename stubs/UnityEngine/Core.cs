// Stand-in for the Unity engine: objects, components, transforms, behaviours, coroutines and globals.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine;

public class Object
{
    internal string m_name;
    internal bool destroyed;
    public virtual string name { get => m_name; set => m_name = value; }
    public static bool operator ==(Object a, Object b) => a is null ? b is null || b.destroyed : b is null ? a.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => base.Equals(o);
    public override int GetHashCode() => base.GetHashCode();
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
        Prefabs.Clone(original, parent, worldPositionStays);
    public static void Destroy(Object obj) => World.Destroy(obj);
    /// <summary>
    /// An empty body here; in Unity it keeps the object through scene loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal bool self = true, prefab;
    public string tag = "Untagged";
    public GameObject(string name)
    {
        m_name = name;
        Add(new Transform());
        if (!(prefab = World.building)) World.objects.Add(this);
    }
    public Transform transform => (Transform)comps[0];
    public bool activeSelf => self;
    public bool activeInHierarchy => self && !destroyed && (transform.p is null || transform.p.gameObject.activeInHierarchy);
    public void SetActive(bool value)
    {
        if (self == value) return;
        self = value;
        World.Refresh(this);
    }
    /// <summary>
    /// Compares the strings only; Unity logs an error for a tag that is not defined and returns
    /// false.
    /// </summary>
    public bool CompareTag(string t) => tag == t;
    public T GetComponent<T>()
    {
        foreach (var c in comps) if (c is T t) return t;
        return default;
    }
    public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.type) is null) AddComponent(r.type);
        var c = type == typeof(RectTransform) ? ToRect() : Add((Component)Activator.CreateInstance(type, true));
        Prefabs.InitFields(c);
        World.Refresh(this);
        return c;
    }
    internal Component Add(Component c)
    {
        c.gameObject = this;
        comps.Add(c);
        return c;
    }
    // A RectTransform takes the place of the plain Transform, keeping placement, parent and children.
    internal RectTransform ToRect()
    {
        var old = transform;
        if (old is RectTransform rt) return rt;
        var n = new RectTransform { gameObject = this, p = old.p, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
        n.kids.AddRange(old.kids);
        n.kids.ForEach(k => k.p = n);
        if (old.p is not null) old.p.kids[old.p.kids.IndexOf(old)] = n;
        old.destroyed = true;
        comps[0] = n;
        return n;
    }
    public void SendMessage(string methodName, object value = null)
    {
        bool any = false;
        foreach (var c in comps.ToArray()) any |= World.Call(c, methodName, value);
        // Unity logs this as an error, not a warning, when a message has no receiver.
        if (!any) Debug.LogWarning($"SendMessage {methodName} has no receiver on {name}");
    }
    public static GameObject Find(string name)
    {
        var s = name.Trim('/').Split('/');
        foreach (var o in World.objects)
        {
            int i = s.Length - 1;
            for (var t = o.transform; i >= 0 && t is not null && t.name == s[i]; t = t.p) i--;
            if (i < 0 && o.activeInHierarchy) return o;
        }
        return null;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name => gameObject.name;
    public bool CompareTag(string t) => gameObject.CompareTag(t);
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public Component GetComponent(Type type) => gameObject.GetComponent(type);
}

public class Transform : Component, IEnumerable
{
    internal Transform p;
    internal readonly List<Transform> kids = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    public Transform parent => p;
    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        p?.kids.Remove(this);
        p = parent;
        p?.kids.Add(this);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            localScale = p is null ? ws : Div(ws, p.lossyScale);
        }
        World.Refresh(gameObject);
    }
    public Vector3 position
    {
        get => p is null ? localPosition : p.TransformPoint(localPosition);
        set => localPosition = p is null ? value : p.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => p is null ? localRotation : p.rotation * localRotation;
        set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
    }
    public Vector3 eulerAngles => rotation.eulerAngles;
    public Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 TransformPoint(Vector3 v)
    {
        for (var t = this; t is not null; t = t.p) v = t.localRotation * Vector3.Scale(t.localScale, v) + t.localPosition;
        return v;
    }
    public Vector3 InverseTransformPoint(Vector3 v) =>
        Div(Quaternion.Inverse(localRotation) * ((p is null ? v : p.InverseTransformPoint(v)) - localPosition), localScale);
    internal static Vector3 Div(Vector3 a, Vector3 b) =>
        new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
    public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);
    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        var q = Quaternion.AngleAxis(angle, axis);
        position = point + q * (position - point);
        rotation = q * rotation;
    }
    public Transform Find(string path)
    {
        var t = this;
        foreach (var s in path.Split('/')) if ((t = t.kids.Find(k => k.name == s)) is null) return null;
        return t;
    }
    public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
    public void SetAsFirstSibling() => MoveTo(0);
    public void SetAsLastSibling() => MoveTo(-1);
    void MoveTo(int i)
    {
        if (p is null) return;
        p.kids.Remove(this);
        p.kids.Insert(i < 0 ? p.kids.Count : i, this);
    }
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition
    {
        get => localPosition;
        // Here anchoredPosition is localPosition's x and y. In Unity it is measured from the
        // anchor reference point, so the two differ unless anchors and pivot coincide.
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }
}

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;
    /// <summary>
    /// Read-only here; Unity's enabled also has a setter that turns the behaviour on or off.
    /// </summary>
    public bool enabled => m_Enabled;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, on, started;
    public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null) routine.stopped = true;
    }
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal object wait;
    internal double until;
    internal int frame;
    internal bool stopped;
    // Every yield waits for a later frame; then its own condition.
    internal bool Ready => Time.frameCount > frame && wait switch
    {
        WaitForSeconds => Time.now + 1e-5 >= until,
        AsyncOperation a => a.isDone,
        WWW w => w.isDone,
        Coroutine c => c.stopped,
        _ => true
    };
}

public static class Time
{
    internal static double now;
    public static float deltaTime => EngineHost.FrameTime;
    /// <summary>
    /// A fixed value here; in Unity the fixed step can be set, with 0.02 as its default.
    /// </summary>
    public static float fixedDeltaTime => 0.02f;
    public static float time => (float)now;
    public static int frameCount { get; internal set; }
}

public enum TouchPhase { Began, Moved, Ended }

public struct Touch
{
    public Vector2 position;
    public TouchPhase phase;
    public int fingerId;
}

// Set by EngineHost; touch 0 mirrors the mouse.
public static class Input
{
    internal static bool down, up, held;
    internal static Vector3 pos;
    public static Vector3 mousePosition => pos;
    public static bool GetMouseButton(int button) => button == 0 && held;
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetMouseButtonUp(int button) => button == 0 && up;
    public static int touchCount => held || up ? 1 : 0;
    /// <summary>
    /// The index is ignored, and a held touch always reads Moved; Unity reports Stationary for a
    /// touch that has not moved since the last frame.
    /// </summary>
    public static Touch GetTouch(int index) =>
        new Touch { position = pos, phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : TouchPhase.Moved };
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
}

public static class Application
{
    public static bool isEditor => false;
    public static bool isPlaying => true;
    public static int targetFrameRate = -1;
    /// <summary>
    /// Any culture other than Chinese reads as English here, where Unity reports the system's own
    /// language.
    /// </summary>
    public static SystemLanguage systemLanguage =>
        CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
}

public enum SystemLanguage { Chinese, English }

public static class QualitySettings
{
    public static int vSyncCount = 1;
}

public static class Random
{
    static readonly System.Random rnd = new System.Random();
    public static int Range(int min, int max) => max > min ? rnd.Next(min, max) : min;
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public readonly Type type;
    public RequireComponent(Type type) => this.type = type;
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

public class GraphicsBuffer { }
