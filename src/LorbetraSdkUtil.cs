/*
 * Bridges the game to the Android activity for ads and analytics through JNI calls. The instance
 * lives on a persistent GameObject named after the class, and that name plus the method name
 * OnAdCallback are passed to the native side as the reply target for ad results. Each ad position
 * keeps one pending callback in callbackMap, and a new request for the same position replaces it.
 * A failed JNI call is logged, CreateAd reports false to its callback, and IsEnabledAd returns
 * false.
 */
using LocalRepository;
using System;
using System.Collections.Generic;
using UnityEngine;
public class LorbetraSdkUtil : MonoBehaviour
{
    public const string CALLBACK_OBJ = nameof(LorbetraSdkUtil);
    private Dictionary<string, Action<bool>> callbackMap = new Dictionary<string, Action<bool>>();

    private static LorbetraSdkUtil instance;
    /// <summary>
    /// AddComponent runs Awake at once, and Awake assigns instance, so the newly created component
    /// is returned from this same call.
    /// </summary>
    public static LorbetraSdkUtil GetInstance()
    {
        if (instance == null)
        {
            var gameObject = new GameObject(CALLBACK_OBJ);
            gameObject.AddComponent<LorbetraSdkUtil>();
        }
        return instance;
    }
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        instance = this;
    }
    private void OnDestroy()
    {
        instance = null;
    }


    public void OnAdCallback(string positionAdResult)
    {
        var strs = positionAdResult.Split('|');
        string adPostionName = strs[0];
        // The reply is position|code, and a missing code counts as 0, e.g. Reward gives success
        // while Reward|1 gives failure.
        string adCallbackResult = strs.Length > 1 ? strs[1] : "0";
        if (callbackMap.ContainsKey(adPostionName) && callbackMap[adPostionName] != null)
        {
            // The callback stays in the map after it fires, so a repeated reply for the same
            // position invokes it again.
            callbackMap[adPostionName](adCallbackResult == "0");
        }
    }

    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="adPostionName"></param>
    public void CreateAd(string adPostionName, Action<bool> callback = null)
    {
        // Registered before the native call so that a reply arriving early still finds its
        // callback.
        callbackMap[adPostionName] = callback;
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("unityShowAd", adPostionName, CALLBACK_OBJ, "OnAdCallback");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-ShowAD:" + e);
            callback?.Invoke(false);
        }
    }

    /// <summary>
    /// 是否已开启广告
    /// </summary>
    public bool IsEnabledAd(string adPostionName)
    {
        bool result = false;
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                result = jo.Call<bool>("unityIsEnabledAd", adPostionName);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-IsEnabledAd:" + e);
        }
        return result;
    }

    /// <summary>
    /// 日志事件
    /// </summary>
    public void LogEvent(string key, string value = "")
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("unityLogEvent", key, value); //key 和 value 为单条数据
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-LogEvent:" + e);
        }
    }
    public void LogEvent(string key, Dictionary<string, string> dic)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                // The native side creates the map object, which is filled entry by entry and then
                // passed as the event value.
                AndroidJavaObject dict = jo.Call<AndroidJavaObject>("unityLogEventMap");
                foreach (var obk in dic)
                {
                    dict.Call("put", obk.Key, obk.Value);
                }
                jo.Call("unityLogEvent", key, dict); //key 和 value 必须都存在
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-LogEvent:" + e);
        }
    }


}
