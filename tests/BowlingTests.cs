/*
 * Drives the bowling game end to end with scripted input commands (tap, press, move, release,
 * drag, click, wait) and checks the game state, counters, printed sound lines and aim dots. Each
 * test calls Start for a fresh game and then feeds commands to Run in order. Printed returns the
 * output written while its commands or action run. The rule tests call LevelManager and Game
 * methods directly, without input.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BowlingTests : GameTest
{
    private static InputManager Controls => Singleton<InputManager>.Instance;
    private static BowlingBall Ball => Game.CurrentGame.BowlingBall;

    /// <summary>
    /// Gives the position of the last active aim dot, which is the far end of the drawn trajectory;
    /// Last throws if no dot is active.
    /// </summary>
    private static Vector3 LastDot()
    {
        return Singleton<TrajectoryDesigner>.Instance.Dots.Last(d => d.gameObject.activeSelf).position;
    }

    [Fact]
    public void PowerAimAndCurveStrikeAndTheNextLaneComesByStrikes()
    {
        Start();
        Game first = Game.CurrentGame;
        Run("tap 540 600", "wait 1");
        Data.SetLevels(6);
        // The first tap starts play: the title has faded to alpha 0 and the fly-in is showing.
        Assert.Equal(0f, Singleton<GUIManager>.Instance.Title.color.a);
        Assert.True(Singleton<GUIManager>.Instance.FlyIn.gameObject.activeSelf);

        // The upward drag sets aim and force, the sideways drag sets the curve, and four seconds
        // let the roll finish.
        string heard = Printed("drag 540 700 540 300", "drag 540 700 580 700", "wait 4");
        Assert.Contains("Sound: Hit few pins", heard);
        // The ball takes the middle and right pins; the middle one falls on the left one. Each
        // pin counts once.
        Assert.Equal(3, Data.CurrentPins);
        Assert.Equal(7, Data.CurrentStrikes);
        Assert.Equal(7, Data.StrikesBest);
        Assert.True(Game.GameOverParticles.isPlaying);

        // Two seconds later a new lane game has replaced the first one, with 6 or 10 pins
        // standing.
        Run("wait 2");
        Assert.NotSame(first, Game.CurrentGame);
        Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);
        Assert.Contains(Game.CurrentGame.PinsNumberToHit, new[] { 6, 10 });
        Assert.Equal(0, Game.PinsDown);
    }

    [Fact]
    public void ADrawnPathPlaysTheBallOnReleaseCurvedToItsTurn()
    {
        Start();
        // The settings buttons switch input to Draw. The path runs down the screen and then turns
        // right, and nothing is played until release.
        Run("click OpenSettings", "click InputDraw", "click CloseSettings", "tap 540 600", "press 540 400", "move 540 900", "move 640 1100");
        Assert.Equal(InputMode.Draw, Data.InputMode);
        Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);

        Run("release");
        Assert.Equal(GameInputState.Playing, Game.CurrentInputState);
        Assert.True(Ball.Rigidbody.velocity.z > 5f);
        Assert.True(Controls.CurveForceVector.x > 0f);

        // Once the roll is over the release is spent: the ball waits for a new path.
        Run("wait 8");
        Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);
        Assert.True(Ball.Rigidbody.isKinematic);
    }

    [Fact]
    public void TheAimDotsFollowAimAndCurveAlongThePathTheBallTakes()
    {
        Start();
        Run("tap 540 600", "press 540 700", "move 500 300");
        // The drag goes from 540 to 500, to the left of the press, and the aim's end lands above
        // 0.2 on x.
        float aimed = LastDot().x;
        Assert.True(aimed > 0.2f);

        // A sideways second drag bends the dots: to the left it pulls the end below the straight
        // aim, and to the right it pushes the end past it.
        Run("release", "press 540 700", "move 440 700");
        Assert.True(LastDot().x < aimed - 0.05f);
        Run("move 640 700");
        Vector3 curved = LastDot();
        Assert.True(curved.x > aimed + 0.05f);

        Run("release");
        Assert.DoesNotContain(Singleton<TrajectoryDesigner>.Instance.Dots, d => d.gameObject.activeSelf);
        // Frames step until the ball reaches the predicted end's z; its x there must be within
        // 0.05 of the dot.
        while (Ball.transform.position.z < curved.z)
        {
            Engine.Frame();
        }
        Assert.InRange(Ball.transform.position.x, curved.x - 0.05f, curved.x + 0.05f);
    }

    [Fact]
    public void AShortTapIsNoShotInEitherMode()
    {
        foreach (bool draw in new[] { false, true })
        {
            Start();
            if (draw)
            {
                Game.SetInputModeDraw();
            }
            // The second tap has no drag, so it must not shoot in either mode.
            Run("tap 540 600", "tap 540 650", "wait 1");
            Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);
            Assert.True(Ball.Rigidbody.isKinematic);
        }
    }

    [Fact]
    public void TheForceIsClampedBetweenItsMinimumAndMaximum()
    {
        Start();
        // A 40-pixel drag is raised to the minimum force and a 700-pixel drag is cut to the
        // maximum, compared to 3 decimals; in draw mode the tests use 100 and 1500 pixels.
        Run("tap 540 600", "press 540 700", "move 540 660");
        Assert.Equal(Controls.m_MinForce, Controls.ForceVector.magnitude, 3);
        Run("move 540 0");
        Assert.Equal(Controls.m_maxForce, Controls.ForceVector.magnitude, 3);
        Run("release");

        Game.SetInputModeDraw();
        Run("press 540 400", "move 540 500");
        Assert.Equal(Controls.m_MinForce, Controls.ForceVector.magnitude, 3);
        Run("move 540 1900");
        Assert.Equal(Controls.m_maxForce, Controls.ForceVector.magnitude, 3);
    }

    [Fact]
    public void ATurnSharperThanARightAnglePlaysTheBallAtOnceAndReleaseRearmsDrawing()
    {
        Start();
        Game.SetInputModeDraw();
        // The path runs 1000 pixels down and then turns back up, which is sharper than a right
        // angle, so the ball plays before release.
        Run("tap 540 600", "press 540 300", "move 540 1300", "move 560 900");
        Assert.Equal(GameInputState.Playing, Game.CurrentInputState);
        Assert.True(Ball.Rigidbody.velocity.z > 5f);

        Run("release", "wait 8", "press 540 400", "move 540 900");
        Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);
        Run("release");
        Assert.Equal(GameInputState.Playing, Game.CurrentInputState);
    }
}

public class BowlingRuleTests : GameTest
{
    [Fact]
    public void LevelsAreChosenByStrikesWithOneCounterSharedByAllGroups()
    {
        Start();
        LevelManager levels = Game.LevelManager;
        Game lane = Game.CurrentGame;
        // The second argument is the strike count: 4 strikes gives 3 or 6 pins, 7 gives 6 or 10,
        // and 50 gives only 10.
        levels.Randomize(lane, 4);
        Assert.Contains(lane.PinsNumberToHit, new[] { 3, 6 });
        levels.Randomize(lane, 7);
        Assert.Contains(lane.PinsNumberToHit, new[] { 6, 10 });
        levels.Randomize(lane, 50);
        Assert.Equal(10, lane.PinsNumberToHit);

        // Each group holds two levels: the shared counter alternates them whichever group asks.
        levels.ShuffelLevelsList();
        levels.Randomize(lane, 0);
        string first = layout(lane);
        // The counter steps once per call: the first and third calls share a parity and so the
        // same level, while the fourth call gets the other one.
        levels.Randomize(lane, 3);
        levels.Randomize(lane, 0);
        Assert.Equal(first, layout(lane));
        levels.Randomize(lane, 0);
        Assert.NotEqual(first, layout(lane));
    }

    private static string layout(Game i_Lane)
    {
        // Lists the positions of the active pins as text, so two layouts compare as strings.
        return string.Join(" ", i_Lane.PinPool.Pins.Where(p => p.gameObject.activeSelf).Select(p => p.transform.localPosition));
    }

    [Fact]
    public void TheHitSoundPlaysOnceARoundAndALevelCompletesOnce()
    {
        Start();
        Run("tap 540 600");
        string heard = Printed(() =>
        {
            // The pins are set down four times, once with the full count, but only one hit sound
            // line may appear and only one strike is counted.
            Game.SetPinsDown(1);
            Game.SetPinsDown(1);
            Game.SetPinsDown(Game.CurrentGame.PinsNumberToHit);
            Game.SetPinsDown(1);
        });
        Assert.Single(heard.Split(Environment.NewLine), l => l.StartsWith("Sound: Hit"));
        Assert.Equal(1, Data.CurrentStrikes);
        Assert.True(Game.IsLevelCompleted);
    }
}
