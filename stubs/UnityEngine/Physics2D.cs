// Stand-in for the Unity engine: plain 2D physics (bodies, box and circle colliders, contacts, messages).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine;

public class PhysicsMaterial2D : Object
{
    public float bounciness, friction = 0.4f;
    public PhysicsMaterial2D(string name) => m_name = name;
}

// The body is its transform: each step reads and writes transform.position.
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float mass = 1, gravityScale = 1;
    public bool isKinematic;
    public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);
}

internal struct Shape
{
    public bool circle;
    public Vector2 c, u, v;
    public float r, hx, hy;
}

public abstract class Collider2D : Behaviour
{
    public bool isTrigger;
    public PhysicsMaterial2D sharedMaterial;
    public Rigidbody2D attachedRigidbody
    {
        get
        {
            for (var t = transform; t is not null; t = t.p) if (t.GetComponent<Rigidbody2D>() is { } r) return r;
            return null;
        }
    }
    public bool OverlapPoint(Vector2 point)
    {
        var s = Shape();
        var d = point - s.c;
        return s.circle ? d.magnitude <= s.r : MathF.Abs(Vector2.Dot(d, s.u)) <= s.hx && MathF.Abs(Vector2.Dot(d, s.v)) <= s.hy;
    }
    internal abstract Shape Shape();
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
    internal override Shape Shape()
    {
        var t = transform;
        Vector2 c = t.position, u = t.rotation * Vector3.right;
        u = u.magnitude > 1e-6f ? u / u.magnitude : new Vector2(1, 0);
        float hx = ((Vector2)t.TransformPoint(new Vector2(size.x / 2, 0)) - c).magnitude;
        float hy = ((Vector2)t.TransformPoint(new Vector2(0, size.y / 2)) - c).magnitude;
        return new Shape { c = c, u = u, v = new Vector2(-u.y, u.x), hx = hx, hy = hy };
    }
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
    internal override Shape Shape()
    {
        var s = transform.lossyScale;
        return new Shape { circle = true, c = transform.position, r = radius * MathF.Max(MathF.Abs(s.x), MathF.Abs(s.y)) };
    }
}

public struct ContactPoint2D
{
    public Vector2 point, normal, relativeVelocity;
}

// Seen from the receiver: collider, gameObject, rigidbody and transform are the other side's. The
// contact is the same for both sides: normal from the static collider to the body, relativeVelocity
// the body's velocity minus the other's, taken before the contact was resolved.
public class Collision2D
{
    internal ContactPoint2D contact;
    public Collider2D collider { get; internal set; }
    public GameObject gameObject => collider.gameObject;
    public Transform transform => collider.transform;
    public Rigidbody2D rigidbody => collider.attachedRigidbody;
    /// <summary>
    /// Any index returns the one stored contact. Unity keeps a list of contact points and returns
    /// the one at the given index.
    /// </summary>
    public ContactPoint2D GetContact(int index) => contact;
}

// Contacts only between a dynamic body's colliders and colliders not on a dynamic body.
internal static class Physics2D
{
    const float Margin = 0.01f;
    /// <summary>
    /// Gravity is fixed at (0, -9.8) here. Unity's default Physics2D.gravity is (0, -9.81), and it
    /// can be changed.
    /// </summary>
    static readonly Vector2 gravity = new Vector2(0, -9.8f);
    internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    static bool Alive(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

    internal static void Step(float dt)
    {
        foreach (var a in World.All<NavMeshAgent>()) a.Move(dt);
        // Kinematic bodies are left out, so they never move by their velocity. Unity moves
        // kinematic 2D bodies by the velocity they are given.
        var bodies = World.All<Rigidbody2D>().Where(b => !b.isKinematic).ToList();
        foreach (var b in bodies)
        {
            b.velocity += gravity * (b.gravityScale * dt);
            b.transform.position += (Vector3)(b.velocity * dt);
        }
        var cols = World.All<Collider2D>();
        touching.RemoveWhere(p => !Alive(p.Item1) || !Alive(p.Item2));
        foreach (var b in bodies)
        {
            foreach (var a in cols.Where(c => c.attachedRigidbody == b).ToArray())
            {
                foreach (var o in cols)
                {
                    var ob = o.attachedRigidbody;
                    if ((ob is null || ob.isKinematic) && Alive(a) && Alive(o)) Pair(b, a, o, ob);
                }
            }
        }
    }

    static void Pair(Rigidbody2D b, Collider2D a, Collider2D o, Rigidbody2D ob)
    {
        var key = (a, o);
        bool was = touching.Contains(key);
        float depth = Overlap(a.Shape(), o.Shape(), out var n, out var point);
        if (a.isTrigger || o.isTrigger)
        {
            // Leaving a trigger only drops the pair. No OnTriggerExit2D is sent, and there are no
            // Stay messages here, unlike in Unity.
            if (depth <= 0) touching.Remove(key);
            else if (touching.Add(key))
            {
                Send(a, "OnTriggerEnter2D", o);
                Send(o, "OnTriggerEnter2D", a);
            }
            return;
        }
        var rv = b.velocity - (ob is null ? Vector2.zero : ob.velocity);
        if (depth > 1e-4f || was && depth > -Margin)
        {
            float vn = Vector2.Dot(b.velocity, n);
            if (depth > 0) b.transform.position += (Vector3)(n * depth);
            if (depth > 0 && vn < 0) b.velocity -= n * ((1 + (o.sharedMaterial is null ? 0 : o.sharedMaterial.bounciness)) * vn);
            if (touching.Add(key)) Collide(a, o, "OnCollisionEnter2D", point, n, rv);
        }
        else if (touching.Remove(key)) Collide(a, o, "OnCollisionExit2D", point, n, rv);
    }

    static void Collide(Collider2D a, Collider2D o, string message, Vector2 point, Vector2 n, Vector2 rv)
    {
        var contact = new ContactPoint2D { point = point, normal = n, relativeVelocity = rv };
        Send(a, message, new Collision2D { collider = o, contact = contact });
        Send(o, message, new Collision2D { collider = a, contact = contact });
    }

    // To the collider's object, and to its body's object when that is another one.
    static void Send(Collider2D c, string message, object arg)
    {
        if (!Alive(c)) return;
        World.Broadcast(c.gameObject, message, arg);
        var r = c.attachedRigidbody;
        if (r != null && r.gameObject != c.gameObject && r.gameObject.activeInHierarchy) World.Broadcast(r.gameObject, message, arg);
    }

    // Depth of overlap (negative: the gap), with n pointing from b to a.
    static float Overlap(Shape a, Shape b, out Vector2 n, out Vector2 p)
    {
        if (a.circle && b.circle)
        {
            var d = a.c - b.c;
            float m = d.magnitude;
            n = m > 1e-6f ? d / m : new Vector2(0, 1);
            p = b.c + n * b.r;
            return a.r + b.r - m;
        }
        if (a.circle) return CircleBox(a, b, out n, out p);
        if (b.circle)
        {
            float r = CircleBox(b, a, out n, out p);
            n = -n;
            return r;
        }
        (p, n) = ((a.c + b.c) / 2, default);
        float best = float.MaxValue;
        foreach (var ax in new[] { a.u, a.v, b.u, b.v })
        {
            float s = Vector2.Dot(a.c - b.c, ax), o = Extent(a, ax) + Extent(b, ax) - MathF.Abs(s);
            if (o < best) (best, n) = (o, s < 0 ? -ax : ax);
        }
        return best;
    }

    static float Extent(Shape s, Vector2 ax) => s.hx * MathF.Abs(Vector2.Dot(s.u, ax)) + s.hy * MathF.Abs(Vector2.Dot(s.v, ax));

    static float CircleBox(Shape s, Shape b, out Vector2 n, out Vector2 p)
    {
        var d = s.c - b.c;
        float lx = Vector2.Dot(d, b.u), ly = Vector2.Dot(d, b.v);
        float qx = Math.Clamp(lx, -b.hx, b.hx), qy = Math.Clamp(ly, -b.hy, b.hy);
        if (qx == lx && qy == ly)
        {
            // Centre inside the box: out through the nearest side.
            float sx = lx < 0 ? -1 : 1, sy = ly < 0 ? -1 : 1, px = b.hx - MathF.Abs(lx), py = b.hy - MathF.Abs(ly);
            n = px < py ? b.u * sx : b.v * sy;
            p = px < py ? b.c + b.u * (b.hx * sx) + b.v * ly : b.c + b.u * lx + b.v * (b.hy * sy);
            return MathF.Min(px, py) + s.r;
        }
        p = b.c + b.u * qx + b.v * qy;
        float m = (s.c - p).magnitude;
        n = (s.c - p) / m;
        return s.r - m;
    }
}
