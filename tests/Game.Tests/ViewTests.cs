/*
 * Plays levels to their end and clicks through the success, fail, option and game views, checking
 * gold, the next level, the ad log and saved switches. Hold is the standard centre press, and
 * GameWorld.Start also resets gold, as the second success run starting at 0 shows.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ViewTests
{
    const string Hold = "press 960 540";

    static int Gold()
    {
        return SingleBase<GameDataManager>.getInstance.NumGold;
    }

    [Fact]
    public void SuccessViewGivesTheRewardThenOpensTheNextLevel()
    {
        GameWorld.Start();
        GameWorld.Run(Hold, "wait 3", "release", "wait 4");
        Assert.Equal("+100", GameWorld.Text("UISuccessView(Clone)/lblGold"));
        GameWorld.Run("click btnNext", "wait 0.1");
        // After btnNext the 100 shown is credited and level 2 opens.
        Assert.Equal(100, Gold());
        Assert.False(GameWorld.Shown("UISuccessView(Clone)"));
        Assert.Equal("关卡2", GameWorld.Text("UIGameView(Clone)/lblLevel"));

        GameWorld.Start();
        GameWorld.Run(Hold, "wait 3", "release", "wait 4");
        string label = GameWorld.Text("btnRestart/lblBtnRestart");
        // Stripping the label's fixed suffix leaves a multiplier from 2 to 6, and claiming pays it
        // times 100 after a GameEnd ad, e.g. 3 gives 300 gold.
        int multiple = int.Parse(label.Replace("倍领取", ""));
        Assert.InRange(multiple, 2, 6);
        Assert.Equal(0, Gold());
        GameWorld.Run("click UISuccessView/btnRestart", "wait 0.1");
        Assert.Equal(multiple * 100, Gold());
        Assert.Equal(new[] { "GameEnd" }, AndroidActivity.Ads);
        Assert.Equal(2, GameManage.Instance.NowLevel);
    }

    [Fact]
    public void FailViewRestartsTheLevelOrSkipsItAfterAnAd()
    {
        GameWorld.Start(2);
        // Failing level 2 and restarting returns to the same level with the counter back at 10/10.
        GameWorld.Run(Hold, "wait 3", "release", "wait 4", "click UIFailView/btnRestart", "wait 0.1");
        Assert.False(GameWorld.Shown("UIFailView(Clone)"));
        Assert.Equal("关卡2", GameWorld.Text("UIGameView(Clone)/lblLevel"));
        Assert.Contains("text lblInfo: \"10/10\"", GameWorld.Run("screen"));

        // Failing again and skipping adds a second GameEnd ad then a GameSkip ad and opens level
        // 3.
        GameWorld.Run(Hold, "wait 3", "release", "wait 4", "click btnSkip", "wait 0.1");
        Assert.Equal(new[] { "GameEnd", "GameEnd", "GameSkip" }, AndroidActivity.Ads);
        Assert.Equal("关卡3", GameWorld.Text("UIGameView(Clone)/lblLevel"));
    }

    [Fact]
    public void SkipNeedsAdsOnAndAWatchedAd()
    {
        GameWorld.Start(2);
        // With ads off the fail view offers only restart; with ads on but failing, skip does
        // nothing and level 2 stays.
        Environment.SetEnvironmentVariable("GAME_ADS", "off");
        GameWorld.Run(Hold, "wait 3", "release", "wait 4");
        Assert.True(GameWorld.Shown("UIFailView(Clone)/btnRestart"));
        Assert.False(GameWorld.Shown("UIFailView(Clone)/btnSkip"));

        Environment.SetEnvironmentVariable("GAME_ADS", null);
        Environment.SetEnvironmentVariable("GAME_AD_FAIL", "1");
        GameWorld.Run("click btnRestart", Hold, "wait 3", "release", "wait 4", "click btnSkip", "wait 0.1");
        Assert.True(GameWorld.Shown("UIFailView(Clone)"));
        Assert.Equal(2, GameManage.Instance.NowLevel);
    }

    [Fact]
    public void LastLevelHasNoNextAndNoSkip()
    {
        GameWorld.Start(3);
        GameWorld.Run(Hold, "wait 3", "release", "wait 5");
        Assert.True(GameWorld.Shown("UISuccessView(Clone)/btnRestart"));
        Assert.False(GameWorld.Shown("UISuccessView(Clone)/btnNext"));
        Assert.Equal(3, SingleBase<GameDataManager>.getInstance.PlayNextLevel);

        GameWorld.Start(3);
        // One tap turns the cannon so the shots miss; as the last level, neither view offers next
        // or skip.
        GameWorld.Run("press 212 867", "release", "wait 1.2", Hold, "wait 3", "release", "wait 5");
        Assert.True(GameWorld.Shown("UIFailView(Clone)/btnRestart"));
        Assert.False(GameWorld.Shown("UIFailView(Clone)/btnSkip"));
    }

    [Fact]
    public void OptionsSlideOutSaveTheSwitchesAndButtonsShowPresses()
    {
        GameWorld.Start();
        // Each btnOption click moves GroupOption between (0, -300) and (0, 0) within 0.5 s.
        Assert.Contains("GroupOption at (0, -300)", GameWorld.Run("click btnOption", "wait 0.5", "screen"));
        Assert.Contains("GroupOption at (0, 0)", GameWorld.Run("click btnOption", "wait 0.5", "screen"));

        // Turning sound and vibrate off saves both, swaps the checkmark sprite and mutes later
        // PlaySound calls.
        GameWorld.Run("click togSound", "click togVibrate");
        Assert.False(SingleBase<SoundManager>.getInstance.IsSound);
        Assert.Equal(0, PlayerPrefs.GetInt("IsVibrate"));
        Assert.Equal("UI_toggle_off", GameWorld.Find<Image>("togSound/Checkmark").sprite.name);
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.Shot1);
        Assert.Empty(GameWorld.Sounds());

        Button option = GameWorld.Find<Button>("btnOption");
        EventTrigger trigger = option.GetComponent<EventTrigger>();
        // Pointer down scales to 0.8 and shows the pressed sprite; pointer up restores both, and a
        // non-interactable button ignores the press.
        trigger.OnPointerDown();
        Assert.Equal(Vector3.one * 0.8f, option.transform.localScale);
        Assert.Equal("UI_btn_press", option.image.sprite.name);
        trigger.OnPointerUp();
        Assert.Equal(Vector3.one, option.transform.localScale);
        Assert.Equal("UI_btn_normal", option.image.sprite.name);
        option.interactable = false;
        trigger.OnPointerDown();
        Assert.Equal(Vector3.one, option.transform.localScale);
    }
}
