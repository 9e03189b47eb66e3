/*
 * Checks start-up state: texts per UI culture, gold and progress surviving GameWorld.Restart, the
 * progress rules in GameDataManager, and the background size and texture.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TextsFollowTheSystemLanguage()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            GameWorld.Start();
            Assert.Equal("Hold to shoot", GameWorld.Text("picInfo/lblHint"));
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            GameWorld.Start();
            Assert.Equal("按住发射", GameWorld.Text("picInfo/lblHint"));
            Assert.Equal("声音", GameWorld.Text("togSound/lblSound"));
        }
        finally
        {
            // The culture is restored even if an assertion throws, so later tests keep the culture
            // they started with.
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void GoldAndProgressAreReadBackOnTheNextRun()
    {
        GameWorld.Start();
        SingleBase<GameDataManager>.getInstance.AddGold(250);
        Assert.Equal("250", GameWorld.Text("UIGameView(Clone)/lblGold"));
        SingleBase<GameDataManager>.getInstance.SetPlayNextLevel(1);
        // Restart keeps saved data, so 250 gold and level 2, reached by finishing level 1, come
        // back.
        GameManage game = GameWorld.Restart();
        Assert.Equal(250, SingleBase<GameDataManager>.getInstance.NumGold);
        Assert.Equal(2, game.NowLevel);
        Assert.Equal("250", GameWorld.Text("UIGameView(Clone)/lblGold"));
        Assert.Equal("关卡2", GameWorld.Text("UIGameView(Clone)/lblLevel"));
    }

    [Fact]
    public void ProgressMovesOnlyFromTheNewestLevelAndNotPastTheLast()
    {
        GameWorld.Start(2);
        GameDataManager data = SingleBase<GameDataManager>.getInstance;
        // Reporting level 1 gives 2; reporting 2 then 3 stops at 3, the last level, and
        // PlayerPrefs holds the same value.
        data.SetPlayNextLevel(1);
        Assert.Equal(2, data.PlayNextLevel);
        data.SetPlayNextLevel(2);
        data.SetPlayNextLevel(3);
        Assert.Equal(3, data.PlayNextLevel);
        Assert.Equal(3, PlayerPrefs.GetInt("PlayNextLevel"));
        // With no gold, a cost of 0 is affordable and 1 is not.
        Assert.True(data.HaveGold(0));
        Assert.False(data.HaveGold(1));
    }

    [Fact]
    public void BackgroundFitsTheScreenAndShowsTheLevelTexture()
    {
        GameManage game = GameWorld.Start(2);
        Vector2 size = GameObject.Find("PlayField").GetComponent<SpriteRenderer>().size;
        // The field sprite spans 1920 × 1080 divided by 38.7, about 49.612 × 27.907 units.
        Assert.Equal(1920 / 38.7f, size.x, 3);
        Assert.Equal(1080 / 38.7f, size.y, 3);
        Assert.Equal("BG2", game.picBG.GetTexture("_BaseMap").name);
    }
}
