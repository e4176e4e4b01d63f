/*
 * Drives a round to its end and checks the continue screen, its diamond and video choices,
 * skipping a level, the diamonds the ball picks up and the interstitial ads. startPlayer sets up a
 * player past the tutorial on a known three-pin row, so a straight ball leaves pins standing and
 * the round ends. playStraight then waits for the continue screen. Prices are read from the
 * screen's text and checked against the change in Data.Diamonds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A round's end: the miss, the continue screen, continue and skip, and the lane's diamonds.</summary>
public class RoundTests : GameTest
{
    /// <summary>
    /// Aim straight, then a zero-length curve drag, so the ball runs straight with no curve.
    /// </summary>
    private static readonly string[] k_Straight = { "drag 540 700 540 300", "drag 540 700 540 700" };
    /// <summary>
    /// Aims far to the right, which ends the round; the two-second wait lets the continue screen
    /// come up.
    /// </summary>
    private static readonly string[] k_Miss = { "drag 540 700 900 600", "drag 540 700 540 700", "wait 2" };

    private static Screens screens => Singleton<GUIManager>.Instance.Screens;

    private static string text(string i_Path)
    {
        return Program.Find(i_Path).GetComponent<Text>().text;
    }

    /// <summary>A player past the tutorial with these diamonds, playing the first lane laid out as Row3.</summary>
    private void startPlayer(int i_Diamonds, string i_Remote = null)
    {
        if (i_Remote != null)
        {
            UseRemoteSettings(i_Remote);
        }
        Start();
        // The tutorial flag is set before the restart so the new round plays as a normal one, in
        // which a miss ends the round.
        Data.HasDoneTutorial = true;
        Data.AddDiamonds(i_Diamonds, false, true);
        // The ads' delayed start is let run before the restart kills every tween.
        Run("wait 2");
        Game.RestartGame();
        // The tap leaves the start screen; the level is laid out after it, on the lane now in
        // play.
        Run("wait 0.1", "tap 540 600");
        // A row of three pins: a straight ball knocks the middle one only and collects two diamonds.
        Game.LevelManager.Randomize(Game.CurrentGame, 0, Program.Find("Row3").GetComponent<Level>());
    }

    /// <summary>Plays a straight ball and runs the game until its roll has ended on the continue screen.</summary>
    private void playStraight()
    {
        Run(k_Straight);
        // At most 150 waits of 0.1 seconds, so up to 15 seconds of play, stopping as soon as the
        // continue screen shows.
        for (int i = 0; i < 150 && !screens.GameOverContinue.activeSelf; i++)
        {
            Run("wait 0.1");
        }
    }

    [Fact]
    public void AMissCountsDownFromFiveThenShowsTheGameOverAndRestartReloads()
    {
        startPlayer(0);
        playStraight();
        Assert.True(screens.GameOverContinue.activeSelf);
        Assert.Equal("5", text("CountDownText"));
        // The count runs from 5 to 0 over five seconds, and the game over screen follows one
        // second later.
        Run("wait 5");
        Assert.Equal("0", text("CountDownText"));
        Assert.False(screens.GameOver.activeSelf);

        Run("wait 1");
        Assert.True(screens.GameOver.activeSelf);
        Assert.True(Data.CurrentDiamonds > 0);
        Assert.Equal(Data.CurrentDiamonds.ToString(), text("GameOver/CurrentDiamonds"));
        Assert.Equal("0", text("GameOver/CurrentStrikes"));
        Assert.Equal("0", text("GameOver/BestStrikes"));
        Assert.Equal(1, Data.CurrentGameRounds);
        Assert.Contains("can't be clicked", Run("click RestartFlyIn"));

        Run("click Restart", "wait 0.1");
        Assert.False(screens.GameOver.activeSelf);
        Assert.Equal(GameInputState.StartScreen, Game.CurrentInputState);
        // The relaunch shows that the round total and the diamonds were saved, not only held in
        // memory.
        Start();
        Assert.Equal(1, Data.TotalGameRounds);
        Assert.Equal(Data.Diamonds, Data.GetInt(eDataTypeInt.Diamonds));
    }

    [Fact]
    public void ContinuingCostsFiveTenFifteenOrAVideoAndPinsDownStayDown()
    {
        startPlayer(100);
        playStraight();
        int pinsDown = Game.CurrentGame.PinPool.Pins.Count(p => p.IsDown);
        Assert.True(pinsDown > 0);
        // The price rises 5, 10, 15 and then stays at 15. Each continue keeps the pins already
        // down, and a miss brings the screen back for the next price.
        foreach (int price in new[] { 5, 10, 15, 15 })
        {
            Assert.Equal(price.ToString(), text("ContinueWithDiamonds/Price"));
            int diamonds = Data.Diamonds;
            Run("click ContinueWithDiamonds");
            Assert.Equal(diamonds - price, Data.Diamonds);
            Assert.False(screens.GameOverContinue.activeSelf);
            Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);
            Assert.Equal(pinsDown, Game.CurrentGame.PinPool.Pins.Count(p => p.IsDown && p.gameObject.activeSelf));
            Run("wait 6");
            Assert.False(screens.GameOver.activeSelf);
            Run(k_Miss);
        }

        // The fifth continue is by video and is counted as one video watched.
        Run("click ContinueWithVideo");
        Assert.False(screens.GameOverContinue.activeSelf);
        Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);
        Assert.Equal(1, Data.TotalVideosWatched);
        Assert.Equal(pinsDown, Game.CurrentGame.PinPool.Pins.Count(p => p.IsDown));
        // The diamonds the first straight ball collected stay collected.
        int diamondsBefore = Data.Diamonds;
        playStraight();
        Assert.Equal(diamondsBefore, Data.Diamonds);
    }

    [Fact]
    public void TooFewDiamondsNeitherContinueNorSkip()
    {
        startPlayer(3);
        Run(k_Miss);
        // 3 diamonds is below the 5 that both continuing and skipping cost. So the buttons refuse
        // the clicks, and direct calls with a price of 5 leave the lane, the diamonds and the play
        // state unchanged.
        Assert.Contains("can't be clicked", Run("click ContinueWithDiamonds", "click SkipLevelWithDiamonds"));
        Game lane = Game.CurrentGame;
        Singleton<GUIManager>.Instance.ContinueGameUIWithDiamonds(5);
        Singleton<GUIManager>.Instance.SkipLevelGameUIWithDiamonds(5);
        Run("wait 3");
        Assert.Equal(3, Data.Diamonds);
        Assert.Same(lane, Game.CurrentGame);
        Assert.Equal(GameInputState.Playing, Game.CurrentInputState);
    }

    [Fact]
    public void SkippingWithDiamondsOrAVideoMovesToANewLevel()
    {
        startPlayer(10);
        playStraight();
        // One pin on GameA is moved 100 units down so that the later return to GameA shows whether
        // the new level sets its pins back in place.
        Game.GameA.PinPool.Pins[0].transform.position += Vector3.down * 100f;
        int diamonds = Data.Diamonds;
        Run("click SkipLevelWithDiamonds", "wait 3");
        Assert.Same(Game.GameB, Game.CurrentGame);
        Assert.False(screens.GameOverContinue.activeSelf);
        Assert.Equal(diamonds - 5, Data.Diamonds);
        Assert.Equal(0, Data.CurrentStrikes);
        Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);
        Assert.True(Game.CurrentGame.PinPool.Pins.Where(p => p.gameObject.activeSelf).All(p => !p.IsDown));

        Run(k_Miss);
        // The second skip costs 10. Skipping by video moves back to GameA, where every active pin
        // is within 0.5 of height 0 again.
        Assert.Equal("10", text("SkipLevelWithDiamonds/Price"));
        Run("click SkipLevelWithVideo", "wait 3");
        Assert.Same(Game.GameA, Game.CurrentGame);
        Assert.All(Game.CurrentGame.PinPool.Pins, p => Assert.True(!p.gameObject.activeSelf || Mathf.Abs(p.transform.position.y) < 0.5f));
        Assert.False(screens.GameOverContinue.activeSelf);
        Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);
    }

    [Fact]
    public void TheBallCollectsLaneDiamondsWorthOneAndTwo()
    {
        Start();
        // A 2-point diamond is placed on the straight path. The straight ball also collects every
        // active 1-point diamond, so the total is their count plus 2.
        Diamond two = Game.CurrentGame.Diamonds2[0];
        two.gameObject.SetActive(true);
        two.transform.localPosition = new Vector3(0f, 0.3f, 3f);
        int onLane = Game.CurrentGame.Diamonds1.Count(d => d.gameObject.activeSelf);
        Run("tap 540 600");
        string output = Printed("drag 540 700 540 300", "drag 540 700 540 700", "wait 1.2");
        Assert.True(two.IsCollected);
        Assert.Equal(onLane + 2, Data.Diamonds);
        Assert.Equal(onLane + 2, Data.CurrentDiamonds);
        Assert.Contains("Sound: Diamond pickup", output);
        // Both diamond pop-up texts are visible right after the pickups, and two seconds later the
        // HUD shows the new total.
        Assert.True(Singleton<GUIManager>.Instance.DiamondTexts[0].color.a > 0f);
        Assert.True(Singleton<GUIManager>.Instance.DiamondTexts[1].color.a > 0f);
        Run("wait 2");
        Assert.Equal(Data.Diamonds.ToString(), text("HUD/DiamondsValue"));
    }

    [Fact]
    public void InterstitialsComeEveryNGameOversAndEveryMStrikes()
    {
        // With both intervals set to 2, the first game over has no ad and the second has one.
        // Likewise, completing a level at 1 strike shows none and at 2 strikes shows one.
        // Engine.Frame lets a frame pass before the printed output is read.
        startPlayer(0, "{\"IsInterstitialEnabled\": true, \"GameOverRoundsInterstitial\": 2, \"GameStrikesInterstitial\": 2}");
        Run("wait 2");
        Assert.DoesNotContain("interstitial", Printed(() => { Game.GameOverNoContinue(); Engine.Frame(); }));
        Assert.Contains("Ad: AdMob interstitial", Printed(() => { Game.GameOverNoContinue(); Engine.Frame(); }));

        Data.CurrentStrikes = 1;
        Assert.DoesNotContain("interstitial", Printed(() => { Game.LevelComplete(); Engine.Frame(); }));
        Data.CurrentStrikes = 2;
        Assert.Contains("Ad: AdMob interstitial", Printed(() => { Game.LevelComplete(); Engine.Frame(); }));
    }
}
