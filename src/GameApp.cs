using System;
using UnityEngine;

/// <summary>
/// The game clock and the time the version check was taken at.
/// </summary>
public static class GameApp
{
    /// <summary>
    /// Seconds of game time since the start.
    /// </summary>
    public static float GameTime
    {
        get
        {
            return Time.time;
        }
    }
    public static DateTime VersionTime { get; private set; }
    public static void SetVersionTime(DateTime time)
    {
        VersionTime = time;
    }
}
