/*
 * Checks GameTool helpers: text and colour conversions, shortened gold amounts, scene lookups,
 * button and navigation callbacks, and the clock. The scene tests start from GameWorld.Start and
 * advance only through GameWorld.Run, so timings follow simulated frames. The time test runs a
 * real HTTP server on a free loopback port and points WWW_BASE at it. It then repeats the fetch
 * after stopping the server, to reach the local-clock branch.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class GameToolTests
{
    [Fact]
    public void ConversionsParseAndFormat()
    {
        Assert.Equal(2.5, "2.5".ToDouble());
        Assert.Equal(0, "two".ToDouble());
        Color color = GameTool.HexToColor("FF800040");
        // Each byte pair is one channel in RGBA order, divided by 255: FF gives 1, 80 gives
        // 128/255, 00 gives 0 and 40 gives 64/255.
        Assert.Equal(new[] { 1f, 128 / 255f, 0f, 64 / 255f }, new[] { color.r, color.g, color.b, color.a });
        // Components are written with at most two decimals and no trailing zeros, so 1.234 becomes
        // 1.23 and -4 stays -4.
        Assert.Equal("1.23,-4,0.5", new Vector3(1.234f, -4, 0.5f).Vector3ToString());
        Assert.Equal(new Vector3(1.23f, -4, 0.5f), "1.23,-4,0.5".StringToVector3());
        // A culture with decimal commas reads back what it wrote.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // In this culture the decimal mark is a comma, the same character that separates the
        // components. The finally block restores the culture so that later tests are unaffected.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(new Vector3(1.23f, -4, 0.5f), new Vector3(1.234f, -4, 0.5f).Vector3ToString().StringToVector3());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal("Win_First_Level", "Win".PointNameFirst(true));
        Assert.Equal("Win_First", "Win".PointNameFirst(false));
        Assert.Equal(90, GameTool.AngleSigned(Vector3.right, Vector3.up, Vector3.forward), 3);
        Assert.Equal(-90, GameTool.AngleSigned(Vector3.right, Vector3.up, Vector3.back), 3);
        Assert.Equal("please check the config!!!", 999.ToLangeuage());
    }

    [Fact]
    public void GoldIsShortenedByThousandSteps()
    {
        Assert.Equal("999", 999d.GoldToString());
        // Each step of 1000 moves up one suffix and keeps three significant digits: 1234 is
        // 1.234K, shown as 1.23K; 12345 is shown as 12.3K; 123456 as 123K.
        Assert.Equal("1.23K", 1234d.GoldToString());
        Assert.Equal("12.3K", 12345d.GoldToString());
        Assert.Equal("123K", 123456d.GoldToString());
        Assert.Equal("1.00M", 1e6.GoldToString());
        Assert.Equal("2.00aa", 2e15.GoldToString());
    }

    [Fact]
    public void SceneHelpersFindPlaceAndCallBack()
    {
        GameWorld.Start();
        Transform canvas = GameObject.Find("Canvas").transform;
        Assert.Equal("0", canvas.FindObj<Text>("UIGameView(Clone)/lblGold").text);
        Vector2 ui = new Vector3(1, 2, 0).WorldToUI((RectTransform)canvas);
        Assert.Equal(1, ui.x, 3);
        Assert.Equal(2, ui.y, 3);
        Camera camera = Camera.main;
        // Index 0 matches the screen's top-left corner and index 3 its bottom-right corner, both
        // 10 units in front of the camera.
        Vector3[] corners = camera.GetCameraFovPositionByDistance(10, camera.transform);
        Assert.Equal(camera.ScreenToWorldPoint(new Vector3(0, 1080, 10)), corners[0]);
        Assert.Equal(camera.ScreenToWorldPoint(new Vector3(1920, 0, 10)), corners[3]);

        Transform moved = new GameObject("moved").transform;
        moved.localPosition = Vector3.one;
        moved.localScale = Vector3.one * 2;
        moved.InitTrans();
        Assert.Equal(Vector3.zero, moved.localPosition);
        Assert.Equal(Vector3.one, moved.localScale);

        int clicks = 0;
        Button button = new GameObject("button").AddComponent<Button>();
        // The second call replaces the first listener, so a click adds 1 rather than 11. The click
        // also plays the UIClick sound.
        button.SetBtnFunc(() => clicks += 10).SetBtnFunc(() => clicks++);
        button.onClick.Invoke();
        Assert.Equal(1, clicks);
        Assert.Contains("UIClick", GameWorld.Sounds());

        NavMeshAgent agent = new GameObject("agent").AddComponent<NavMeshAgent>();
        agent.speed = 10;
        // The goal is 5 units from the origin, so at speed 10 the trip takes about 0.5 s. It is
        // not done after 0.25 s and is done after 0.75 s in all.
        agent.destination = new Vector3(3, 0, 4);
        bool arrived = false;
        agent.SetCallBack(agent.transform, () => arrived = true);
        GameWorld.Run("wait 0.25");
        Assert.False(arrived);
        GameWorld.Run("wait 0.5");
        Assert.True(arrived);
    }

    [Fact]
    public void TimeComesFromTheServerAndGameTimeOrFromTheLocalClock()
    {
        GameWorld.Start();
        // A zone that is neither UTC nor Hong Kong's, so an offset taken twice shows.
        Environment.SetEnvironmentVariable("TZ", "America/New_York");
        TimeZoneInfo.ClearCachedData();
        // Port 0 lets the system pick a free port. The listener is stopped at once so that the
        // HTTP server can take that port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Environment.SetEnvironmentVariable("WWW_BASE", "http://localhost:" + port);
        HttpListener server = TimeServer.Start("http://localhost:" + port + "/");
        try
        {
            FetchTime();
        }
        finally
        {
            server.Stop();
        }
        // The Hong Kong reply less 8 hours reads as the local clock, as the other branch does.
        long local = (DateTime.Now.Ticks - 621355968000000000L) / 10000000;
        Assert.InRange(GameTool.GetTime(), local - 3, local + 3);
        long fetched = GameTool.GetTime();
        GameWorld.Run("wait 10");
        Assert.InRange(GameTool.GetTime() - fetched, 9, 11);

        // The server is stopped by now, so this request fails and the time comes from the local
        // clock, which the simulated wait does not move.
        FetchTime();
        local = (DateTime.Now.Ticks - 621355968000000000L) / 10000000;
        Assert.InRange(GameTool.GetTime(), local - 2, local + 2);
        GameWorld.Run("wait 10");
        Assert.InRange(GameTool.GetTime(), local - 2, local + 2);
        Environment.SetEnvironmentVariable("WWW_BASE", null);
        Environment.SetEnvironmentVariable("TZ", null);
        TimeZoneInfo.ClearCachedData();
    }

    // The request is real, so frames run until the answer or the failure has been taken.
    static void FetchTime()
    {
        DateTime before = GameApp.VersionTime;
        GameTool.GetServetTime();
        // At 20 ms per try, the loop gives up after about 4 seconds.
        for (int i = 0; i < 200 && GameApp.VersionTime == before; i++)
        {
            System.Threading.Thread.Sleep(20);
            EngineHost.Step();
        }
    }
}
