// Stand-in for the Unity engine: the frame step the host drives, input, messages and the object list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class EngineHost
{
    public const float FrameTime = 1f / 60;
    static List<Action> later = new List<Action>();
    static bool pDown, pUp, pHeld;
    static GameObject mouseTarget;

    public static IEnumerable<GameObject> Roots => World.objects.Where(o => o.transform.p is null).ToArray();
    public static void Later(Action action) => later.Add(action);
    public static void MouseDown(float x, float y)
    {
        MouseMove(x, y);
        pDown = pHeld = true;
    }
    public static void MouseMove(float x, float y) => Input.pos = new Vector3(x, y, 0);
    public static void MouseUp() => (pUp, pHeld) = (true, false);

    // One frame: mouse, physics, Start, Update, coroutines, then what Later queued before this frame.
    public static void Step()
    {
        Time.frameCount++;
        // Time moves by a fixed 1/60 s each step, whatever real time has passed. Unity's frame
        // time instead follows the real frame duration.
        Time.now += FrameTime;
        var due = later;
        later = new List<Action>();
        var behaviours = World.All<MonoBehaviour>();
        (Input.down, Input.up, Input.held, pDown, pUp) = (pDown, pUp, pHeld, false, false);
        if (Input.down)
        {
            mouseTarget = Pick();
            Mouse("OnMouseDown");
        }
        else if (Input.held) Mouse("OnMouseDrag");
        if (Input.up)
        {
            Mouse("OnMouseUp");
            mouseTarget = null;
        }
        // Physics runs exactly once per step, using the frame time. Unity runs its fixed-timestep
        // physics zero or more times per frame.
        Physics2D.Step(FrameTime);
        foreach (var b in behaviours)
        {
            if (b.on && !b.started)
            {
                b.started = true;
                World.Call(b, "Start");
            }
        }
        // Behaviours get only Start and Update here. This step sends no FixedUpdate or LateUpdate,
        // which Unity calls every fixed step or frame.
        foreach (var b in behaviours) if (b.on && b.started) World.Call(b, "Update");
        World.TickCoroutines();
        foreach (var a in due)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static void Reset()
    {
        for (int i = 0; i < 5 && World.objects.Count > 0; i++) foreach (var o in Roots) World.Destroy(o);
        World.objects.Clear();
        World.running.Clear();
        later.Clear();
        Prefabs.cache.Clear();
        Physics2D.touching.Clear();
        (Time.now, Time.frameCount, Input.pos, mouseTarget) = (0, 0, default, null);
        pDown = pUp = pHeld = Input.down = Input.up = Input.held = false;
        AndroidActivity.Ads.Clear();
        AndroidActivity.Events.Clear();
    }

    static void Mouse(string message)
    {
        if (mouseTarget != null && mouseTarget.activeInHierarchy) World.Broadcast(mouseTarget, message);
    }

    // The collider under the pointer nearest the camera; on a tie the later one wins.
    static GameObject Pick()
    {
        var cam = Camera.main;
        GameObject best = null;
        float bestDepth = float.MaxValue;
        foreach (var c in cam == null ? new List<Collider2D>() : World.All<Collider2D>())
        {
            float d = c.transform.position.z - cam.transform.position.z;
            if (d > 0 && d <= bestDepth && c.OverlapPoint(cam.ScreenToWorldPoint(new Vector3(Input.pos.x, Input.pos.y, d))))
                (bestDepth, best) = (d, c.gameObject);
        }
        return best;
    }
}

internal static class World
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Coroutine> running = new List<Coroutine>();
    internal static bool building;
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    // Components of active scene objects (behaviours only when enabled), in creation order.
    internal static List<T> All<T>() where T : Component =>
        objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps).OfType<T>().Where(c => c is not Behaviour b || b.enabled).ToList();

    static bool Live(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

    // Brings the behaviours of an object and its children in line with their state: Awake once,
    // OnEnable / OnDisable on changes; going inactive stops their coroutines.
    internal static void Refresh(GameObject g)
    {
        if (g.prefab || g.destroyed) return;
        foreach (var m in g.comps.OfType<MonoBehaviour>().ToArray())
        {
            if (Live(m) && !m.on)
            {
                // Awake waits here until the behaviour is also enabled. Unity calls Awake on a
                // disabled script as soon as its object becomes active.
                if (!m.awoken)
                {
                    m.awoken = true;
                    Call(m, "Awake");
                }
                if (Live(m) && !m.on)
                {
                    m.on = true;
                    Call(m, "OnEnable");
                }
            }
            else if (!Live(m) && m.on) Disable(m, !g.activeInHierarchy);
        }
        foreach (var k in g.transform.kids.ToArray()) Refresh(k.gameObject);
    }

    internal static void Destroy(Object obj)
    {
        if (obj is null || obj.destroyed) return;
        if (obj is Transform t) obj = t.gameObject;
        if (obj is Component c)
        {
            Kill(c);
            c.gameObject.comps.Remove(c);
        }
        if (obj is not GameObject g)
        {
            obj.destroyed = true;
            return;
        }
        g.transform.p?.kids.Remove(g.transform);
        g.transform.p = null;
        var all = new List<GameObject>();
        Collect(g, all);
        foreach (var m in all.SelectMany(o => o.comps).OfType<MonoBehaviour>().ToArray()) if (m.on) Disable(m, true);
        foreach (var o in all)
        {
            o.comps.ForEach(Kill);
            o.destroyed = true;
            objects.Remove(o);
        }
    }

    static void Collect(GameObject g, List<GameObject> all)
    {
        all.Add(g);
        foreach (var k in g.transform.kids) Collect(k.gameObject, all);
    }

    static void Kill(Component c)
    {
        if (c is MonoBehaviour m)
        {
            if (m.on) Disable(m, false);
            StopCoroutines(m);
            if (m.awoken) Call(m, "OnDestroy");
        }
        c.destroyed = true;
    }

    static void Disable(MonoBehaviour m, bool stopCoroutines)
    {
        m.on = false;
        if (stopCoroutines) StopCoroutines(m);
        Call(m, "OnDisable");
    }

    // A message is looked up by name on the class, then on its bases: the most derived one wins.
    internal static bool Call(Component c, string name, object arg = null)
    {
        var key = (c.GetType(), name);
        if (!methods.TryGetValue(key, out var mi))
        {
            for (var t = key.Item1; t != null && mi == null; t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[key] = mi;
        }
        if (mi == null) return false;
        try
        {
            if (mi.Invoke(c, mi.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator e && c is MonoBehaviour m)
                m.StartCoroutine(e);
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
        }
        return true;
    }

    // To the enabled behaviours of an object.
    internal static void Broadcast(GameObject g, string name, object arg = null)
    {
        foreach (var m in g.comps.OfType<MonoBehaviour>().ToArray()) if (m.on) Call(m, name, arg);
    }

    internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
    {
        if (m.gameObject.prefab || !m.gameObject.activeInHierarchy)
        {
            Debug.LogWarning($"Coroutine couldn't be started because {m.name} is inactive");
            return null;
        }
        var c = new Coroutine { owner = m };
        c.stack.Push(routine);
        running.Add(c);
        Advance(c);
        return c;
    }

    static void StopCoroutines(MonoBehaviour m) => running.ForEach(c => c.stopped |= c.owner == m);

    // Runs to the next yield; a yielded IEnumerator runs nested at once.
    static void Advance(Coroutine c)
    {
        try
        {
            while (!c.stopped)
            {
                var e = c.stack.Peek();
                if (!e.MoveNext())
                {
                    c.stack.Pop();
                    c.stopped = c.stack.Count == 0;
                }
                else if (e.Current is IEnumerator inner) c.stack.Push(inner);
                else
                {
                    (c.wait, c.frame) = (e.Current, Time.frameCount);
                    if (c.wait is WaitForSeconds w) c.until = Time.now + w.seconds;
                    return;
                }
            }
        }
        catch (Exception e)
        {
            c.stopped = true;
            Debug.LogException(e);
        }
    }

    internal static void TickCoroutines()
    {
        foreach (var c in running.ToArray()) if (!c.stopped && c.Ready) Advance(c);
        running.RemoveAll(c => c.stopped);
    }
}
