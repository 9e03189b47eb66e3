/*
 * Plays mostly the default level by holding and releasing on the play field, then checks canon and
 * cup counters, the HUD dump from the "screen" command, animator states, sounds and which views
 * are shown. Shooting lowers the canon's NowBalls and caught balls raise the cup's. A full cup
 * moves the complete button and shows the success picture.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    [Fact]
    public void StartShowsTheSavedLevelWithAMarkerForEachCupAndCanon()
    {
        GameWorld.Start();
        string screen = GameWorld.Run("screen");
        Assert.Contains("UIGameView\n", screen);
        Assert.Contains("text lblLevel: \"关卡1\"", screen);
        Assert.Contains("text lblGold: \"0\"", screen);
        Assert.Contains("text lblInfo: \"0/10\"", screen);
        Assert.Contains("text lblInfo: \"12/12\"", screen);
        Assert.Contains("UIOptionView\n", screen);
        Assert.Contains("level GroupLevel1", screen);
    }

    [Fact]
    public void HoldingThePlayFieldShootsUntilReleaseButNotOverSelectedUI()
    {
        GameManage game = GameWorld.Start();
        ItemCanon canon = game.Canon.ListItem[0];
        EventSystem events = GameWorld.Find<EventSystem>("EventSystem");
        // With the EventSystem reporting a selected object, a 0.5 s hold fires nothing and all 12
        // balls stay.
        events.currentSelectedGameObject = events.gameObject;
        GameWorld.Run("press 960 540", "wait 0.5", "release");
        Assert.Equal(12, canon.NowBalls);
        events.currentSelectedGameObject = null;

        // Without a selection the same hold fires three balls, each taking one from the canon with
        // one Shot1 sound; release stops firing, so the count stays 9.
        GameWorld.Run("press 960 540", "wait 0.5");
        Assert.Equal(9, canon.NowBalls);
        Assert.Equal(-3, game.Canon.NowNum);
        Assert.Equal(3, GameWorld.BallsInFlight());
        Assert.Equal("Cannon", canon.GetComponent<Animator>().currentState);
        Assert.Equal(3, GameWorld.Sounds().Count(n => n == "Shot1"));
        Assert.Contains("text lblInfo: \"9/12\"", GameWorld.Run("screen"));
        Assert.False(GameWorld.Shown("picInfo"));
        Assert.True(GameWorld.Shown("UIGameView(Clone)/btnRestart"));
        Assert.False(GameWorld.Shown("UIOptionView(Clone)"));
        GameWorld.Run("release", "wait 1");
        Assert.Equal(9, canon.NowBalls);
    }

    [Fact]
    public void AimDotsFollowTheBarrelAndFade()
    {
        GameManage game = GameWorld.Start();
        ItemCanon canon = game.Canon.ListItem[0];
        canon.transform.Rotate(Vector3.forward, 20);
        GameWorld.Run("wait 0.1");
        SpriteRenderer[] dots = EngineHost.Roots.Where(n => n.name.StartsWith("Shotline")).Select(n => n.GetComponent<SpriteRenderer>()).ToArray();
        Assert.Equal(10, dots.Length);
        Vector3 start = canon.tranShotPoint.position;
        Vector3 speed = canon.tranShotPoint.up * canon.gunForce / 50;
        // Dot i sits at t = 0.05(i + 1) on a path from the shot point with velocity up·gunForce/50
        // under gravity 9.8; dot 0 drops 4.9·0.05² = 0.01225 below straight, and alpha falls from
        // 1 to 0.1 at dot 9.
        for (int i = 0; i < 10; i++)
        {
            float t = 0.05f * (i + 1);
            Vector3 expected = start + speed * t + Vector3.up * (-4.9f * t * t);
            Assert.True(Vector3.Distance(expected, dots[i].transform.position) < 0.001f, "dot " + i);
            Assert.Equal(1 - 0.1f * i, dots[i].color.a, 3);
        }
    }

    [Fact]
    public void CupCatchesBallsFillsStarsAndSlidesInTheCompleteButton()
    {
        GameManage game = GameWorld.Start();
        ItemCup cup = game.Cup.ListItem[0];
        // Six of ten balls give one full star, one half star and one empty star, with the complete
        // button at (0, 0) and no success picture yet.
        GameWorld.Run("press 960 540", "wait 1.1", "release", "wait 4");
        Assert.Equal(6, cup.NowBalls);
        Assert.Equal(6, game.Cup.NowNum);
        Assert.Equal(1, game.NowLevelNumStar);
        string screen = GameWorld.Run("screen");
        Assert.Contains("text lblInfo: \"6/10\"", screen);
        Assert.Contains("star picStar0: 1.00", screen);
        Assert.Contains("star picStar1: 0.50", screen);
        Assert.Contains("star picStar2: 0.00", screen);
        Assert.Contains("btnComplet at (0, 0)", screen);
        // Fill amount is -(fraction × 0.8 − 0.4); for 6 of 10, -(0.48 − 0.4) = -0.08.
        Assert.Equal(-(6 / 10f * 0.8f - 0.4f), cup._meshRenderer.Floats["_FillAmount"], 3);
        Assert.Contains("_WobbleX 0.00", screen);
        Assert.Contains("Saw1", GameWorld.Sounds());
        Assert.False(GameWorld.Shown("picSuccess"));

        // Four more balls fill the cup for two stars, the win animation and a Win object, and move
        // the complete button to (-300, 0).
        GameWorld.Run("press 960 540", "wait 0.7", "release", "wait 3");
        Assert.Equal(10, cup.NowBalls);
        Assert.Equal(2, game.NowLevelNumStar);
        screen = GameWorld.Run("screen");
        Assert.Contains("text lblInfo: \"10/10\"", screen);
        Assert.Contains("btnComplet at (-300, 0)", screen);
        Assert.True(GameWorld.Shown("picSuccess"));
        Assert.Equal("win", cup.GetComponent<Animator>().currentState);
        Assert.Contains(EngineHost.Roots, n => n.name.StartsWith("Win"));
        Assert.False(GameWorld.Shown("UISuccessView(Clone)"));
    }

    [Fact]
    public void CompleteButtonEndsTheLevelWithTheStarsEarned()
    {
        GameManage game = GameWorld.Start();
        GameWorld.Run("press 960 540", "wait 1.8", "release", "wait 3", "click btnComplet", "wait 0.1");
        Assert.False(GameWorld.Shown("UIGameView(Clone)"));
        Assert.Equal("第1关", GameWorld.Text("UISuccessView(Clone)/lblLevel"));
        // The first two stars share one sprite and the third another, matching two stars earned;
        // the next level becomes 2.
        Assert.Equal(new[] { "UI_tanqiu_019", "UI_tanqiu_019", "UI_tanqiu_020" },
            new[] { 0, 1, 2 }.Select(i => GameWorld.Find<Image>("UISuccessView(Clone)/picStar" + i).sprite.name));
        Assert.Equal(2, SingleBase<GameDataManager>.getInstance.PlayNextLevel);
    }

    [Fact]
    public void LevelEndsInSuccessWhenTheCupsAreFullElseInAnAdAndTheFailView()
    {
        GameWorld.Start();
        // A 3 s hold on level 1 earns all three stars and shows the success view with no ad.
        GameWorld.Run("press 960 540", "wait 3", "release", "wait 4");
        Assert.True(GameWorld.Shown("UISuccessView(Clone)"));
        Assert.True(GameWorld.Shown("UIOptionView(Clone)"));
        Assert.Equal(3, GameManage.Instance.NowLevelNumStar);
        Assert.Empty(AndroidActivity.Ads);

        // The same hold on level 2 ends in the fail view after a GameEnd ad, and failing leaves
        // the next level at 2.
        GameWorld.Start(2);
        GameWorld.Run("press 960 540", "wait 3", "release", "wait 8");
        Assert.True(GameWorld.Shown("UIFailView(Clone)"));
        Assert.False(GameWorld.Shown("UIGameView(Clone)"));
        Assert.Equal(new[] { "GameEnd" }, AndroidActivity.Ads);
        Assert.Equal(2, SingleBase<GameDataManager>.getInstance.PlayNextLevel);
    }

    [Fact]
    public void HudRestartReloadsTheLevelWithoutEndingIt()
    {
        GameManage game = GameWorld.Start();
        // Restart mid-shot clears the balls in flight and resets the HUD: counter 12/12, hint
        // shown, restart hidden; the level can still be won after.
        GameWorld.Run("press 960 540", "wait 0.5", "release", "click btnRestart", "wait 0.1");
        Assert.Equal(0, GameWorld.BallsInFlight());
        Assert.False(GameWorld.Shown("UIFailView(Clone)"));
        Assert.False(GameWorld.Shown("UIGameView(Clone)/btnRestart"));
        Assert.True(GameWorld.Shown("picInfo"));
        Assert.Contains("text lblInfo: \"12/12\"", GameWorld.Run("screen"));
        GameWorld.Run("press 960 540", "wait 3", "release", "wait 4");
        Assert.True(GameWorld.Shown("UISuccessView(Clone)"));
    }
}
