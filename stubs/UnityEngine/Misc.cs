// Stand-in for the Unity engine: UnityEvent, RectTransformUtility, WWW and the Android activity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine;

// Persistent calls (from a prefab) run first, as target.SendMessage(method); then the listeners.
[Serializable]
public class UnityEvent
{
    internal readonly List<(GameObject target, string method)> calls = new List<(GameObject, string)>();
    readonly List<Action> listeners = new List<Action>();
    public void AddListener(Action call) => listeners.Add(call);
    public void RemoveAllListeners() => listeners.Clear();
    public void Invoke()
    {
        // Unity invokes a persistent call's method directly on its target object. Here it is sent
        // with SendMessage on the target GameObject instead.
        foreach (var (target, method) in calls.ToArray()) if (target != null) target.SendMessage(method);
        foreach (var a in listeners.ToArray()) a();
    }
}

[Serializable]
public class UnityEvent<T>
{
    readonly List<Action<T>> listeners = new List<Action<T>>();
    public void AddListener(Action<T> call) => listeners.Add(call);
    public void Invoke(T value)
    {
        foreach (var a in listeners.ToArray()) a(value);
    }
}

public static class RectTransformUtility
{
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        var depth = cam == null ? 0 : rect.position.z - cam.transform.position.z;
        localPoint = cam == null ? screenPoint - (Vector2)rect.position
            : rect.InverseTransformPoint(cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth)));
        // This always returns true. Unity returns false when the screen ray never meets the
        // rectangle's plane.
        return true;
    }
}

// A real GET, sent to WWW_BASE (default http://localhost:5081) plus the url's path and query.
public class WWW : IDisposable
{
    static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
    volatile bool done;
    public bool isDone => done;
    public string error { get; private set; }
    public string text { get; private set; }
    public WWW(string url)
    {
        var b = Environment.GetEnvironmentVariable("WWW_BASE");
        var target = (string.IsNullOrEmpty(b) ? "http://localhost:5081" : b.TrimEnd('/')) + new Uri(url).PathAndQuery;
        Task.Run(async () =>
        {
            try
            {
                using var r = await http.GetAsync(target);
                text = await r.Content.ReadAsStringAsync();
                error = r.IsSuccessStatusCode ? null : $"{(int)r.StatusCode} {r.ReasonPhrase}";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        });
    }
    public void Dispose() { }
}

// What the Android activity stand-in was asked for, for tests.
public static class AndroidActivity
{
    public static readonly List<string> Ads = new List<string>(), Events = new List<string>();
}

// The activity (and the map it hands out, with put) answers unityIsEnabledAd (false with GAME_ADS=off), unityShowAd (on a later frame sends
// "pos|0", or "pos|1" with GAME_AD_FAIL=1, to object.method), unityLogEvent and unityLogEventMap.
public class AndroidJavaObject : IDisposable
{
    readonly Dictionary<string, string> map = new Dictionary<string, string>();
    public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    public void Call(string methodName, params object[] args) => Invoke(methodName, args);
    public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);
    public void Dispose() { }

    object Invoke(string m, object[] a)
    {
        switch (m)
        {
            case "put":
                map[a[0].ToString()] = a[1]?.ToString();
                return null;
            case "unityIsEnabledAd":
                return Environment.GetEnvironmentVariable("GAME_ADS") != "off";
            case "unityShowAd":
                string pos = (string)a[0], obj = (string)a[1], method = (string)a[2];
                string result = pos + (Environment.GetEnvironmentVariable("GAME_AD_FAIL") == "1" ? "|1" : "|0");
                Debug.Log("Android: show ad " + pos);
                AndroidActivity.Ads.Add(pos);
                EngineHost.Later(() => GameObject.Find(obj)?.SendMessage(method, result));
                return null;
            case "unityLogEvent":
                var v = a[1] is AndroidJavaObject o ? "{" + string.Join(",", o.map.Select(kv => kv.Key + "=" + kv.Value)) + "}" : a[1]?.ToString();
                var ev = string.IsNullOrEmpty(v) ? a[0].ToString() : a[0] + ":" + v;
                Debug.Log("Android: event " + ev);
                AndroidActivity.Events.Add(ev);
                return null;
            case "unityLogEventMap":
                return new AndroidJavaObject();
        }
        throw new InvalidOperationException("AndroidJavaObject: no method " + m);
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) { }
}
