/*
 * Turns game-level ad triggers into calls on LorbetraSdkUtil, using the enum name as the ad
 * position. ShowVideo logs a click event, requests the ad, and logs either a complete or a fail
 * event; the caller's action runs only on success. LogEvent can also send a first-time event at
 * most once per device, with the sent state kept in PlayerPrefs. The params overload fills a
 * shared static dictionary for each call.
 */
using LocalModels.Bean;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameDataManager;
using static UnityEngine.GraphicsBuffer;

public static class SDKManager
{
    static Dictionary<string, string> dicValue = new Dictionary<string, string>();
    public static void ShowInsertVideo()
    {
        ShowVideo(ADTrigger.InsertVideo);
    }

    /// <summary>
    /// 广告展示
    /// </summary>
    /// <param name="aDTrigger"></param>
    /// <param name="VideoCallBack"></param>
    public static void ShowVideo(ADTrigger aDTrigger, Action VideoCallBack = null)
    {
        LogEvent(GetTriggerName(aDTrigger) + "_Click", "", true);
        // VideoCallBack runs only when the native reply reports success; on failure the caller
        // gets no notification beyond the logged event.
        LorbetraSdkUtil.GetInstance().CreateAd(GetTriggerName(aDTrigger), (result) =>
        {
            if (result)
            {
                LogEvent(GetTriggerName(aDTrigger) + "_Complete");
                VideoCallBack?.Invoke();
            }
            else
            {
                LogEvent(GetTriggerName(aDTrigger) + "_Fail");
            }
        });
    }

    /// <summary>
    /// 广告横幅展示
    /// </summary>
    /// <param name="isShow"></param>
    public static void ShowBanner(bool isShow = true)
    {
    }
    /// <summary>
    /// 广告触发名字
    /// </summary>
    /// <param name="aDTrigger"></param>
    /// <returns></returns>
    public static string GetTriggerName(ADTrigger aDTrigger)
    {
        return aDTrigger.ToString();
    }
    // 广告触发器位置是否开启
    public static bool IsEnabledAd(ADTrigger aDTrigger)
    {
        return LorbetraSdkUtil.GetInstance().IsEnabledAd(GetTriggerName(aDTrigger));
    }

    /// <summary>
    /// 日志事件
    /// </summary>
    public static void LogEvent(string pointName, string value="", bool isFirst=false,int levelID=-1)
    {
        LorbetraSdkUtil.GetInstance().LogEvent(pointName,value);
        if (isFirst) 
        {
            //是否关卡
            string pointFirstName = GameTool.PointNameFirst(pointName, levelID != -1);

            // The PlayerPrefs key appends levelID even when it is −1, e.g. GameEnd_Click with no
            // level uses key GameEnd_Click_First-1.
            var isSend = PlayerPrefsTools.GetData(pointFirstName+levelID, false);
            if (!isSend)
            {
                PlayerPrefsTools.SetData(pointFirstName + levelID, true);
                LorbetraSdkUtil.GetInstance().LogEvent(pointFirstName, value);
            }
        }
    }
    /// <summary>
    /// 日志事件
    /// </summary>
    /// <param name="pointName"></param>
    public static void LogEvent(string pointName, params LogEventParams[] value)
    {
        // The static buffer is cleared on every call, and a repeated key keeps its last value.
        dicValue.Clear();
        for (int i=0;i<value.Length;i++) 
        {
            dicValue[value[i].Key] = value[i].Value;
        }
        LorbetraSdkUtil.GetInstance().LogEvent(pointName, dicValue);
    }

}

/// <summary>
/// Holds one key/value pair for the params overload of SDKManager.LogEvent; both parts are set only
/// through the constructor.
/// </summary>
public class LogEventParams
{
    private string key;
    private string value;

    public string Key
    {
        get => key;
        private set => key = value;
    }
    public string Value
    {
        get => value;
        private set => this.value = value;
    }

    public LogEventParams(string key,string value="")
    {
        this.Key = key;
        this.Value = value;
    }
}
