/*
 * Calls SDKManager directly and checks the ad and event logs kept by AndroidActivity, with
 * GAME_AD_FAIL and GAME_ADS switching ads to failing or off.
 */
using System;
using UnityEngine;
using Xunit;

public class SdkTests
{
    [Fact]
    public void AdsLogTheirEventsAndCallBackWhenWatched()
    {
        GameWorld.Start();
        int watched = 0;
        SDKManager.ShowVideo(ADTrigger.InsertVideo, () => watched++);
        GameWorld.Run("wait 0.1");
        Assert.Equal(new[] { "InsertVideo" }, AndroidActivity.Ads);
        // A watched ad logs click, first-click and complete events in that order and runs the
        // callback once.
        Assert.Equal(new[] { "InsertVideo_Click", "InsertVideo_Click_First", "InsertVideo_Complete" }, AndroidActivity.Events);
        Assert.Equal(1, watched);
        Assert.True(SDKManager.IsEnabledAd(ADTrigger.GameSkip));
        SDKManager.LogEvent("Level", new LogEventParams("id", "3"), new LogEventParams("stars", "2"));
        Assert.Equal("Level:{id=3,stars=2}", AndroidActivity.Events[^1]);
    }

    [Fact]
    public void FirstTimeEventIsSentOnceAndFailedAdsDoNotCallBack()
    {
        GameWorld.Start();
        Environment.SetEnvironmentVariable("GAME_AD_FAIL", "1");
        int watched = 0;
        SDKManager.ShowVideo(ADTrigger.GameEnd, () => watched++);
        SDKManager.ShowVideo(ADTrigger.GameEnd, () => watched++);
        GameWorld.Run("wait 0.1");
        // With failing ads the first-click event is sent once and remembered in prefs, both fail
        // events follow, and no callback runs.
        Assert.Equal(new[] { "GameEnd_Click", "GameEnd_Click_First", "GameEnd_Click", "GameEnd_Fail", "GameEnd_Fail" }, AndroidActivity.Events);
        Assert.Equal(0, watched);
        Assert.True(PlayerPrefsTools.GetData("GameEnd_Click_First-1", false));
        Environment.SetEnvironmentVariable("GAME_ADS", "off");
        Assert.False(SDKManager.IsEnabledAd(ADTrigger.GameSkip));
    }
}
