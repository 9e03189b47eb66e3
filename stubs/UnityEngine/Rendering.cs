// Stand-in for the Unity engine: camera, renderers, art assets, animator, curves, audio and gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// Perspective, looking along +z from its position (rotation ignored), on a 1920x1080 screen.
public class Camera : Behaviour
{
    public float fieldOfView = 60;
    public float aspect => 1920f / 1080;
    public int pixelWidth => 1920;
    public int pixelHeight => 1080;
    public static Camera main => World.All<Camera>().Find(c => c.CompareTag("MainCamera"));
    float HalfHeight(float depth) => depth * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        var c = transform.position;
        float d = p.z - c.z, h = HalfHeight(d);
        return new Vector3((p.x - c.x) / (h * aspect) * 960 + 960, (p.y - c.y) / h * 540 + 540, d);
    }
    public Vector3 ScreenToWorldPoint(Vector3 s)
    {
        var c = transform.position;
        float h = HalfHeight(s.z);
        return new Vector3(c.x + (s.x - 960) / 960 * h * aspect, c.y + (s.y - 540) / 540 * h, c.z + s.z);
    }
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public Color color = Color.white;
    public Vector2 size = new Vector2(1, 1);
}

public class MaterialPropertyBlock
{
    internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
    public void SetFloat(string name, float value) => floats[name] = value;
}

public class MeshRenderer : Component
{
    readonly Dictionary<string, float> floats = new Dictionary<string, float>();
    public IReadOnlyDictionary<string, float> Floats => floats;
    public void SetPropertyBlock(MaterialPropertyBlock properties)
    {
        floats.Clear();
        foreach (var kv in properties.floats) floats[kv.Key] = kv.Value;
    }
}

public class Shader : Object
{
    /// <summary>
    /// Any name gives a new shader here, unlike Unity, where Shader.Find returns null for a name it
    /// cannot find.
    /// </summary>
    public static Shader Find(string name) => new Shader { m_name = name };
}

public class Material : Object
{
    readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
    /// <summary>
    /// The shader argument is ignored, unlike Unity, where the new material uses it.
    /// </summary>
    public Material(Shader shader) { }
    public void SetTexture(string name, Texture value) => textures[name] = value;
    public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
}

public class Texture : Object { }

public class Texture2D : Texture
{
    public Texture2D(int width, int height) { }
}

public struct Rect
{
    /// <summary>
    /// All four values are dropped, unlike Unity, which keeps the position and size.
    /// </summary>
    public Rect(float x, float y, float width, float height) { }
}

public class Sprite : Object
{
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
}

public class AudioClip : Object { }

public class Animator : Behaviour
{
    public string currentState { get; private set; }
    public void Play(string stateName) => currentState = stateName;
    /// <summary>
    /// The state switches at once and the duration is ignored, unlike Unity, which blends between
    /// states over that time.
    /// </summary>
    public void CrossFade(string stateName, float normalizedTransitionDuration) => currentState = stateName;
}

[Serializable]
public struct Keyframe
{
    public float time, value;
    public Keyframe(float time, float value) => (this.time, this.value) = (time, value);
}

// Linear between keys, clamped at both ends.
[Serializable]
public class AnimationCurve
{
    public Keyframe[] keys = new Keyframe[0];
    public AnimationCurve() { }
    public AnimationCurve(params Keyframe[] keys) => this.keys = keys;
    public float Evaluate(float time)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (time > keys[i].time) continue;
            if (i == 0) return keys[0].value;
            Keyframe a = keys[i - 1], b = keys[i];
            return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
        }
        return keys.Length == 0 ? 0 : keys[^1].value;
    }
}

// Records the names of the clips played.
public class AudioSource : Behaviour
{
    public readonly List<string> played = new List<string>();
    public void PlayOneShot(AudioClip clip) => played.Add(clip?.name);
}

public static class Gizmos
{
    public static Color color;
    public static void DrawLine(Vector3 from, Vector3 to) { }
    public static void DrawCube(Vector3 center, Vector3 size) { }
}
