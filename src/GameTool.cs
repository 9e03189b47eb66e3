/*
 * Collects extension and helper methods shared across the game. The string helpers parse numbers,
 * turn a language id into text for the current language, shorten large numbers with unit suffixes,
 * and write or read vectors in the invariant culture. A coroutine fetches a remote time once;
 * GetTime then adds the game time elapsed since that fetch, or uses the device clock if no fetch
 * succeeded. The remaining helpers cover button wiring with a click sound, UI and camera geometry,
 * hex colors, waiting for a NavMeshAgent to arrive, and names for first-time analytics events.
 */
using DG.Tweening;
using LocalModels.Bean;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameTool
{
    /// <summary>
    /// 转换成Double
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static double ToDouble(this string str)
    {
        double n = 0;
        // A string that cannot be parsed, or a null one, gives 0, because TryParse sets its out
        // value to 0 on failure.
        double.TryParse(str, out n);

        return n;
    }
    /// <summary>
    /// 多语言转换
    /// </summary>
    /// <param name="languageID"></param>
    /// <returns></returns>
    static LanguageDataModule languageDataModule = null;
    public static string ToLangeuage(this int languageID)
    {
        if (languageDataModule == null)
        {
            // The language module is fetched once and cached for all later calls.
            languageDataModule = DataModuleManger.GetDataModule<LanguageDataModule>();

        }
        var itemData=languageDataModule.GetItemDataById(languageID);
        if (itemData == null) 
        {
            return "please check the config!!!";
        }
        var dataTemp = itemData.DataTemp;
        if (dataTemp == null)
        {
            return "please check the config!!!";
        }
        // Languages without a case here give an empty string rather than the config warning.
        switch (LanguageManager.NowLanguage)
        {
            case LanguageType.English:
                return dataTemp.english;
            case LanguageType.Chinese:
                return dataTemp.chinese;
        }

        return "";

    }
    #region 数值单位转换
    /// <summary>
    /// Keys count how many times the value was divided by 1000, e.g. 1 gives K for thousands and 5
    /// starts the two-letter series; counts above 60 have no entry.
    /// </summary>
    static Dictionary<int, string> dicUnitAbbreviate = new Dictionary<int, string>()
    {
        {1,"K" },
        {2,"M" },
        {3,"B" },
        {4,"T" },
        {5,"aa" },
        {6,"ab" },
        {7,"ac" },
        {8,"ad" },
        {9,"ae" },
        {10,"af" },
        {11,"ag" },
        {12,"ah" },
        {13,"ai" },
        {14,"aj" },
        {15,"ak" },
        {16,"al" },
        {17,"am" },
        {18,"an" },
        {19,"ao" },
        {20,"ap" },
        {21,"aq" },
        {22,"ar" },
        {23,"as" },
        {24,"at" },
        {25,"au" },
        {26,"av" },
        {27,"aw" },
        {28,"ax" },
        {29,"ay" },
        {30,"az" },
        {31,"ba" },
        {32,"bb" },
        {33,"bc" },
        {34,"bd" },
        {35,"be" },
        {36,"bf" },
        {37,"bg" },
        {38,"bh" },
        {39,"bi" },
        {40,"bj" },
        {41,"bk" },
        {42,"bl" },
        {43,"bm" },
        {44,"bn" },
        {45,"bo" },
        {46,"bp" },
        {47,"bq" },
        {48,"br" },
        {49,"bs" },
        {50,"bt" },
        {51,"bu" },
        {52,"bv" },
        {53,"bw" },
        {54,"bx" },
        {55,"by" },
        {56,"bz" },
        {57,"ca" },
        {58,"cb" },
        {59,"cc" },
        {60,"cd" }
    };
    public static string GoldToString(this double gold)
    {
        string result = "";
        int unitCount = 0;
        // Worked examples: 1234 becomes 1.234 with one unit and gives 1.23K; 12345 gives 12.3K;
        // 123456 gives 123K; 999 has no unit and gives 999.
        double value = UnitConversion(gold, ref unitCount);
        if (unitCount > 0)
        {
            double temValue = Math.Floor(value);
            // The number of integer digits picks the decimals, so the result keeps about three
            // significant digits before the suffix.
            if (temValue.ToString().Length >= 3)
            {
                result = string.Format("{0}{1}", temValue.ToString(), dicUnitAbbreviate[unitCount]);
            }
            else
            {
                switch (temValue.ToString().Length)
                {
                    case 1:
                        result = string.Format("{0}{1}", value.ToString("0.00"), dicUnitAbbreviate[unitCount]);
                        break;
                    case 2:
                        result = string.Format("{0}{1}", value.ToString("0.0"), dicUnitAbbreviate[unitCount]);
                        break;
                }
            }
        }
        else
        {
            result = value.ToString("0");
        }
        return result;
    }



    /// <summary>
    /// 单位转换
    /// </summary>
    /// <param name="value"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    static double UnitConversion(double value, ref int count)
    {
        // Divides by 1000 repeatedly until the value is below 1000, adding one to count for each
        // division, e.g. 2500000 becomes 2.5 with count 2.
        if (value >= 1000)
        {
            count++;
            value /= 1000;
            value = UnitConversion(value, ref count);
        }

        return value;
    }
    #endregion

    static DateTime ServerTime;
    static double GameTimerScend = 0;
    /// <summary>
    /// 获取服务器时间
    /// </summary>
    /// <returns></returns>
    static bool IsServerTimeDownload = false;
    public static long GetTime()
    {

        long now = 0;
        // Only a successful fetch sets this flag, so before the fetch finishes or after it fails
        // the device clock is used.
        if (IsServerTimeDownload)
        {
            // Advances the fetched time by the GameApp.GameTime that has passed since
            // GameTimerScend was recorded at fetch time.
            DateTime nowTime = ServerTime.AddSeconds(GameApp.GameTime - GameTimerScend);
            // Subtracting the ticks of 1970-01-01 and dividing by ten million ticks per second
            // gives whole seconds since that date.
            now = (nowTime.Ticks - 621355968000000000L) / 10000000;
        }
        else
        {
            now = (System.DateTime.Now.Ticks - 621355968000000000L) / 10000000;
        }
        return now;
    }
    /// <summary>
    /// 获取服务器时间
    /// </summary>
    public static void GetServetTime()
    {
        TaskManager.CreateTask(GetSeverTime());
    }
    /// <summary>
    /// 获取服务器时间
    /// </summary>
    /// <returns></returns>
    static IEnumerator GetSeverTime()
    {
        string url = "https://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";
        using (var www = new WWW(url))
        {
            yield return www;
            if (www.error != null)
            {
                IsServerTimeDownload = false;
                GameApp.SetVersionTime(System.DateTime.Now);
            }
            else
            {
                IsServerTimeDownload = true;
                //获取服务器当前时间
                string result = www.text.Substring(2);
                DateTime startTime = DateTime.MinValue;
                startTime = new DateTime(1970, 1, 1).AddMilliseconds(Convert.ToDouble(result));
                //设置时区
                DateTime now = startTime.AddHours(-8);
                DateTime beginTimeUtc = DateTime.UtcNow;
                DateTime beginTime = System.DateTime.Now;
                // UtcNow minus Now is subtracted below, so the device's local offset from UTC is
                // added to the shifted time.
                TimeSpan span = beginTimeUtc - beginTime;
                ServerTime = now - span;
                // The game-time mark is saved together with ServerTime so that GetTime can measure
                // time elapsed from this point.
                GameTimerScend = GameApp.GameTime;
                GameApp.SetVersionTime(ServerTime);
            }
        }
    }
    /// <summary>
    /// 设置按钮的点击回调
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="events"></param>
    /// <returns></returns>
    public static Button SetBtnFunc(this Button btn, Action events)
    {
        // Existing listeners are removed first, so calling this again replaces the action instead
        // of stacking it; the click sound plays before the action, and the button is returned for
        // chaining.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            SingleBase<SoundManager>.getInstance.PlaySound(SoundName.UIClick);
            events();
        });
        return btn;
    }

    /// <summary>
    /// 查找子节点下的某个组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="transform"></param>
    /// <param name="n"></param>
    /// <returns></returns>
    public static T FindObj<T>(this Transform transform, string n)
    {
        // A missing child makes Find return null, and the following GetComponent call then throws.
        return transform.Find(n).GetComponent<T>();
    }

    /// <summary>
    /// transform 转 UI坐标
    /// </summary>
    /// <param name="woldPos"></param>
    /// <param name="uiParent"></param>
    /// <returns></returns>
    public static Vector2 WorldToUI(this Vector3 woldPos, RectTransform uiParent)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(woldPos);

        Vector2 pos;

        // The screen point from the main camera is mapped into uiParent's local space through the
        // UI manager's camera, so the result is usable as an anchored position under uiParent.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiParent, screenPos, SingleBase<UIManager>.getInstance.UiCamera, out pos);

        return pos;

    }

    /// <summary>
    /// 十六进制转颜色
    /// </summary>
    /// <param name="hex"></param>
    /// <returns></returns>
    public static Color HexToColor(string hex)
    {
        // Expects at least eight hex digits in RRGGBBAA order with no leading sign, e.g. FF000080
        // gives red at alpha 128/255, about 0.5.
        byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);

        byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);

        byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte ba = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

        float r = br / 255f;

        float g = bg / 255f;

        float b = bb / 255f;

        float a = ba / 255f;

        return new Color(r, g, b, a);
    }

    /// <summary>
    /// NavmeshAgent目的地到达回调
    /// </summary>
    /// <param name="nav"></param>
    /// <param name="trans"></param>
    /// <param name="callBack"></param>
    public static void SetCallBack(this UnityEngine.AI.NavMeshAgent nav, Transform trans, Action callBack)
    {
        TaskManager.CreateTask(nav.YieldCheckNavCallBack(trans, callBack));
    }
    /// <summary>
    /// 开始检查是否到达目的地
    /// </summary>
    /// <param name="nav"></param>
    /// <param name="trans"></param>
    /// <param name="callBack"></param>
    /// <returns></returns>
    static IEnumerator YieldCheckNavCallBack(this UnityEngine.AI.NavMeshAgent nav, Transform trans, Action callBack)
    {
        // Distance is measured on the XZ plane only, so a height difference between the agent's
        // destination and trans never delays the callback.
        float distance = Vector3.Distance(new Vector3(nav.destination.x, 0, nav.destination.z), new Vector3(trans.position.x, 0, trans.position.z));

        // Polled once per frame until within 0.05 units; if already that close at start, the
        // callback runs without waiting a frame.
        while (distance > 0.05f)
        {

            distance = Vector3.Distance(new Vector3(nav.destination.x, 0, nav.destination.z), new Vector3(trans.position.x, 0, trans.position.z));
            yield return null;
        }
        callBack?.Invoke();

    }

    /// <summary>
    /// 将transform的基本信息重置
    /// </summary>
    /// <param name="t"></param>
    public static void InitTrans(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }



    /// <summary>
    /// 获取某个FOV下某个距离下的平面的四个角坐标
    /// </summary>
    /// <param name="cam"></param>
    /// <param name="distance"></param>
    /// <param name="cameraTrans"></param>
    /// <returns></returns>
    public static Vector3[] GetCameraFovPositionByDistance(this Camera cam, float distance, Transform cameraTrans)
    {
        var result = new Vector3[4];
        // fieldOfView is the vertical angle, so with 60 degrees at distance 10 the half height is
        // 10·tan 30° ≈ 5.77 and, at aspect 16/9, the half width ≈ 10.26.
        float halfFovRate = cam.fieldOfView / 2f * Mathf.Deg2Rad;
        float aspect = cam.aspect;
        float halfHeight = distance * Mathf.Tan(halfFovRate);
        float halfWidth = halfHeight * aspect;

        // Corner order is top-left, top-right, bottom-left, bottom-right, all on the plane
        // distance units along the camera's forward.
        result[0] = cameraTrans.position - cameraTrans.right * halfWidth;
        result[0] += cameraTrans.up * halfHeight;
        result[0] += cameraTrans.forward * distance;

        result[1] = cameraTrans.position + cameraTrans.right * halfWidth;
        result[1] += cameraTrans.up * halfHeight;
        result[1] += cameraTrans.forward * distance;

        result[2] = cameraTrans.position - cameraTrans.right * halfWidth;
        result[2] -= cameraTrans.up * halfHeight;
        result[2] += cameraTrans.forward * distance;

        result[3] = cameraTrans.position + cameraTrans.right * halfWidth;
        result[3] -= cameraTrans.up * halfHeight;
        result[3] += cameraTrans.forward * distance;

        return result;
    }

    /// <summary>
    /// 转化成字符串
    /// </summary>
    /// <param name="from"></param>
    /// <returns></returns>
    public static string Vector3ToString(this Vector3 from)
    {
        // Values are rounded to two decimals and written in the invariant culture, as
        // StringToVector3 reads them.
        string nowx = ((float)Math.Round(from.x, 2)).ToString(CultureInfo.InvariantCulture);
        string nowy = ((float)Math.Round(from.y, 2)).ToString(CultureInfo.InvariantCulture);
        string nowz = ((float)Math.Round(from.z, 2)).ToString(CultureInfo.InvariantCulture);

        return $"{nowx},{nowy},{nowz}";
    }
    /// <summary>
    /// 解析字符串
    /// </summary>
    /// <param name="from"></param>
    /// <returns></returns>
    public static Vector3 StringToVector3(this string from)
    {
        // Needs at least three comma-separated parts in the invariant format that Vector3ToString
        // writes; any parts after the third are ignored.
        var strs = from.Split(',');
        return new Vector3(Single.Parse(strs[0], CultureInfo.InvariantCulture), Single.Parse(strs[1], CultureInfo.InvariantCulture), Single.Parse(strs[2], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// 打点命名转换
    /// </summary>
    /// <param name="pointName"></param>
    /// <returns></returns>
    public static string PointNameFirst(this string pointName, bool isLevel)
    {
        // For example, Ad_Click gives Ad_Click_First_Level for a level event and Ad_Click_First
        // otherwise.
        if (isLevel) {
            return pointName+"_First_Level";
        }
        return pointName + "_First";
    }


    /// <summary>
    /// 计算两个向量绕法线的有向夹角
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <param name="n"></param>
    /// <returns></returns>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // Result is in -180..180 degrees and its sign follows the right-hand rule about n, e.g. v1
        // = right, v2 = forward, n = up gives −90.
        return Mathf.Atan2(
            Vector3.Dot(n, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
}
