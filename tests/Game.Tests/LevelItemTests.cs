/*
 * Drives levels 2 and 3 with scripted touches and engine steps to check level pieces: pooled balls
 * that time out, a draggable handle, a rotating handle, a tap-turned cannon, and a spring, wind,
 * key and portal path into a cup. Each test starts its level with GameWorld.Start before sending
 * input.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelItemTests
{
    /// <summary>
    /// A 0.05 s press at the screen centre fires one ball; Single throws unless exactly one root
    /// Ball is active, so no earlier ball may still be in play.
    /// </summary>
    static Ball ShootOne()
    {
        GameWorld.Run("press 960 540", "wait 0.05", "release");
        return EngineHost.Roots.Select(n => n.GetComponent<Ball>()).Single(n => n != null && n.gameObject.activeSelf);
    }

    [Fact]
    public void BallsAreRemovedByTheShelfTimeOutAndComeBackFromThePool()
    {
        GameWorld.Start(2);
        Ball ball = ShootOne();
        // The ball is at rest but still active after 2 s and gone after 3 s, so removal falls
        // between those times.
        GameWorld.Run("wait 2");
        Assert.True(ball.gameObject.activeSelf);
        Assert.Equal(Vector2.zero, ball.GetComponent<Rigidbody2D>().velocity);
        GameWorld.Run("wait 1");
        Assert.False(ball.gameObject.activeSelf);
        Assert.Equal(0, GameWorld.BallsInFlight());
        // The same Ball object becomes active again, so a removed ball is taken back into use.
        GameWorld.Run("press 960 540", "wait 0.45", "release");
        Assert.True(ball.gameObject.activeSelf);
        Assert.Equal(3, GameWorld.BallsInFlight());
    }

    [Fact]
    public void MoversFollowTheDragAndTurnByTaps()
    {
        GameWorld.Start(2);
        Transform handle = GameObject.Find("Handle").transform;
        GameWorld.Run("press 1147 634", "move 1147 950", "wait 0.4");
        Assert.Equal(new Vector3(0, 3, 0), handle.localPosition);
        Assert.Equal(Vector3.one, handle.Find("picSize").localScale);
        GameWorld.Run("release", "wait 0.4");
        Assert.Equal(Vector3.zero, handle.Find("picSize").localScale);

        GameWorld.Start(3);
        Transform rotate = GameObject.Find("RotateHandle").transform;
        // The points lie on a quarter circle of radius about 140.3 px around (1427.65, 540), e.g.
        // (121.5, 70.15) from it, so the handle should turn 90° in place.
        GameWorld.Run("press 1567.95 540", "move 1549.15 610.15", "move 1497.8 661.5", "move 1427.65 680.3", "release");
        Assert.Equal(90, rotate.eulerAngles.z, 1);
        Assert.True(Vector3.Distance(new Vector3(5, 1.5f, 0), rotate.position) < 0.01f);

        Transform canon = GameObject.Find("ItemCanon1").transform;
        GameWorld.Run("press 212 867", "release", "wait 0.3", "press 212 867", "release", "wait 1.2");
        Assert.InRange(canon.eulerAngles.z, 209, 211);
    }

    [Fact]
    public void SpringWindKeyAndPortalCarryABallToTheCup()
    {
        GameManage game = GameWorld.Start(3);
        Ball ball = ShootOne();
        Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
        Vector3 key = GameObject.Find("ItemKey").transform.position;
        Vector3 exit = GameObject.Find("ItemPortalOut").transform.position;
        bool pushed = false, passedKey = false, teleported = false;
        // Runs at most 600 steps, stopping once the ball is deactivated; each flag compares state
        // before and after one step.
        for (int i = 0; i < 600 && ball.gameObject.activeSelf; i++)
        {
            Vector2 speed = body.velocity;
            Vector3 position = ball.transform.position;
            EngineHost.Step();
            pushed |= System.Math.Abs(position.x + 5.5f) < 1 && body.velocity.y - speed.y > 3;
            passedKey |= Vector3.Distance(ball.transform.position, key) < 0.3f;
            // A teleport is one step that starts over 3 units from the exit and ends within 1 unit
            // of it.
            teleported |= Vector3.Distance(position, exit) > 3 && Vector3.Distance(ball.transform.position, exit) < 1;
        }
        Assert.Equal("Spring", GameObject.Find("ItemSpring").GetComponent<Animator>().currentState);
        Assert.True(pushed, "wind");
        Assert.True(passedKey, "key");
        Assert.True(teleported, "portal");
        Assert.Equal(1, game.Cup.ListItem[0].NowBalls);
    }
}
