/*
 * Prepares each test run and reads the resulting scene. Start points PlayerPrefs at a temporary
 * file, clears it along with GAME_ADS and GAME_AD_FAIL, and saves the starting level. It then
 * calls Restart, which resets the engine, the static instance fields of three SingleBase types and
 * Ball's static fields before building the scene. The other helpers run typed commands into one
 * output string and look up shown objects, their text, balls in flight and played sounds.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the scene the start builds, with cleared PlayerPrefs and no game state
// left from an earlier test.
static class GameWorld
{
    const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic;

    public static GameManage Start(int level = 1)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-prefs.json"));
        Environment.SetEnvironmentVariable("GAME_ADS", null);
        Environment.SetEnvironmentVariable("GAME_AD_FAIL", null);
        PlayerPrefs.DeleteAll();
        // Restart builds the scene from the saved values, so the level must be stored before it is
        // called.
        PlayerPrefs.SetInt("PlayNextLevel", level);
        return Restart();
    }

    // A new run of the game on the saved values.
    public static GameManage Restart()
    {
        EngineHost.Reset();
        foreach (Type type in new[] { typeof(SingleBase<GameDataManager>), typeof(SingleBase<CanonManager>), typeof(SingleBase<CupManager>) })
        {
            // These fields are looked up by name, so renaming one makes GetField return null and
            // every test fails here.
            type.GetField("instance", Static).SetValue(null, null);
        }
        typeof(Ball).GetField("ActionOnDestroyBall", Static).SetValue(null, null);
        ((IList)typeof(Ball).GetField("listPoolOut", Static).GetValue(null)).Clear();
        return Scene.Build();
    }

    // Runs typed commands through the start and returns what they print.
    public static string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            Commands.Run(line, output);
        }
        return output.ToString();
    }

    public static T Find<T>(string path)
    {
        GameObject item = GameObject.Find(path);
        Assert.True(item != null, path + " is not shown");
        return item.GetComponent<T>();
    }

    public static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    public static int BallsInFlight()
    {
        return EngineHost.Roots.Count(n => n.activeInHierarchy && n.CompareTag("Ball"));
    }

    public static string Text(string path)
    {
        return Find<UnityEngine.UI.Text>(path).text;
    }

    public static System.Collections.Generic.List<string> Sounds()
    {
        GameObject sound = GameObject.Find("SoundManager");
        // Without a SoundManager the result is a new empty list on each call, not a recorded one.
        return sound == null ? new System.Collections.Generic.List<string>() : sound.GetComponent<AudioSource>().played;
    }
}
