/*
 * Plays the gift lane and the high-score continue offer through scripted Run commands, then checks
 * the saved Data and the screens after each step. Each test calls Start to launch on the shared
 * GameTest state. A second Start relaunches from whatever Data saved, which is how gift times and
 * bests set between the two take effect. Remote settings have to be in place before the launch
 * that reads them, and startWithRemote keeps that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GiftTests : GameTest
{
    /// <summary>
    /// A shot is two drags, aim then curve. Here the aim points straight up the lane and the curve
    /// drag has zero length, so the ball runs straight; the six-second wait lets the roll finish
    /// and the summary come up.
    /// </summary>
    private static readonly string[] k_StraightShot = { "drag 540 700 540 300", "drag 540 700 540 700", "wait 6" };

    private static GUIManager Gui => Singleton<GUIManager>.Instance;

    /// <summary>
    /// Swapping these two calls would launch on the default settings, because the launch is where
    /// the remote values are applied.
    /// </summary>
    private void startWithRemote(string i_Json)
    {
        UseRemoteSettings(i_Json);
        Start();
    }

    [Fact]
    public void GiftLaneThenSummaryOneMoreByVideoThenRestartAndReminder()
    {
        Start();
        // A fresh save has no gift time: the gift is ready at once.
        Run("click Gift", "wait 3");
        Assert.Same(Game.GiftGame, Game.CurrentGame);
        Assert.Equal("It's Gift Time!", Game.GiftTexts[0].text);

        // One straight ball on the gift lane is worth 7 diamonds, and the summary shows them
        // already added to the total.
        Run(k_StraightShot);
        Assert.True(Gui.Screens.GiftSummary.activeSelf);
        Assert.Equal("7", Gui.Screens.GiftSummary.GetComponent<GiftSummaryUpdater>().DiamondsValue.text);
        Assert.Equal(7, Data.Diamonds);

        // Taking one more gift by video closes the offer and zeroes the round's diamond count; the
        // second straight ball takes the total from 7 to 14.
        Run("click Collect", "click OneMoreGiftVideo", "wait 1");
        Assert.False(Gui.Screens.GiftOneMore.activeSelf);
        Assert.Equal(0, Data.CurrentDiamonds);
        Run(k_StraightShot);
        Assert.Equal(14, Data.Diamonds);

        GameManager before = Game;
        // Declining a further gift builds a new GameManager back on GameA. The timer reads 59:5x
        // because the next gift is an hour off and a few seconds have already run.
        Run("click Collect", "click NoMoreGift", "wait 1");
        Assert.NotSame(before, Game);
        Assert.Same(Game.GameA, Game.CurrentGame);
        Assert.Matches("^59:5[0-9]$", Gui.Gift.Text.text);
        Assert.True(Gui.Screens.GiftReminder.activeSelf);

        Run("click AllowNotifications");
        Assert.True(Data.IsNotificationAllowed);
        ScheduledNotification reminder = Assert.Single(LocalNotifications.Scheduled);
        // The reminder is scheduled for 60.25 minutes, a quarter minute past the hour the timer
        // shows, checked to three decimals.
        Assert.Equal(60.25, reminder.Delay.TotalMinutes, 3);
    }

    [Fact]
    public void OneMoreGiftIsOfferedTwiceAtMostThenTheGameRestarts()
    {
        Start();
        GameManager first = Game;
        // The first two collects offer one more gift and keep the same GameManager; the third
        // collect, below, restarts instead.
        for (int i = 0; i < 2; i++)
        {
            Gui.ShowScreen(Gui.Screens.GiftSummary);
            Run("click Collect");
            Assert.True(Gui.Screens.GiftOneMore.activeSelf);
            Assert.Same(first, Game);
        }

        Gui.ShowScreen(Gui.Screens.GiftSummary);
        Run("click Collect");
        Assert.NotSame(first, Game);
        Assert.False(Gui.Screens.GiftOneMore.activeSelf);
    }

    [Fact]
    public void AGiftNotReadyIsRefusedUntilItsTimeComes()
    {
        Start();
        // The gift time is saved thirty minutes ahead and then read back by the relaunch, so the
        // timer starts at 29:5x.
        Data.SaveGiftTime(DateTime.Now.AddMinutes(30));
        Start();
        Assert.Matches("^29:5[0-9]$", Gui.Gift.Text.text);

        Assert.Contains("GIFT NOT READY", Printed(() => Run("click Gift", "wait 3")));
        Assert.Same(Game.GameA, Game.CurrentGame);

        // Setting the widget's time one second into the past, then letting a tenth of a second
        // run, makes the gift ready. Opening it pushes the saved time an hour ahead.
        Gui.Gift.GiftTime = DateTime.Now.AddSeconds(-1);
        Run("wait 0.1", "click Gift", "wait 3");
        Assert.Same(Game.GiftGame, Game.CurrentGame);
        Assert.True(Data.GetGiftTime() > DateTime.Now.AddMinutes(59));
    }

    [Fact]
    public void BonusTimeComesAtCompletions10_20_35AndItsEndCountsAsOne()
    {
        Start();
        List<int> bonusAt = new List<int>();
        int completions = 0;
        // Each pass is one strike, and a bonus round's end also counts as a completion. So the
        // bonus at 10 ends as 11, the one at 20 as 21, and the one at 35 as 36, which ends the
        // loop. That makes 10 + 9 + 14 = 33 strikes.
        while (completions < 35)
        {
            // A strike, as a knocked last pin reports it.
            Game.CheckPinsDown(true);
            completions++;
            Run("wait 3");
            if (Game.CurrentGame == Game.GiftGame)
            {
                bonusAt.Add(completions);
                Assert.Equal("It's Bonus Time!", Game.GiftTexts[0].text);
                int diamonds = Data.Diamonds;
                Run(k_StraightShot);
                Run("wait 3");
                completions++;
                // A bonus round goes straight back to play with its 7 diamonds added and shows no
                // summary screen.
                Assert.False(Gui.Screens.GiftSummary.activeSelf);
                Assert.NotSame(Game.GiftGame, Game.CurrentGame);
                Assert.Equal(diamonds + 7, Data.Diamonds);
            }
        }

        Assert.Equal(new[] { 10, 20, 35 }, bonusAt);
        Assert.Equal(33, Data.CurrentStrikes);
    }

    [Fact]
    public void HighScoreContinueWithDiamondsResumesAtTheBest()
    {
        Start();
        Data.StrikesBest = 21;
        // With a best of 21 and 60 diamonds, the relaunch offers to continue from 21 for 50,
        // leaving 10 after paying.
        Data.AddDiamonds(60, false, true);

        Start();
        Run("wait 3");
        Assert.True(Gui.Screens.ContinueFromHighScore.activeSelf);
        Assert.Equal("50", Gui.HighScoreContinue.DiamondsValueText.text);

        Run("click YesDiamonds", "wait 3");
        Assert.Equal(21, Data.CurrentStrikes);
        Assert.Equal(10, Data.Diamonds);
        Assert.Same(Game.GameB, Game.CurrentGame);
        Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);
    }

    [Fact]
    public void HighScorePriceFollowsRemoteMinMaxAndTheBest()
    {
        startWithRemote("{\"MinHighScoreContinueDiamonds\": 100, \"MaxHighScoreContinueDiamonds\": 300}");
        Data.AddDiamonds(150, false, true);
        HighScoreContinue offer = Gui.HighScoreContinue;
        // Each pair is a best and its price. A best of 99 is raised to the minimum of 100, 1000 is
        // capped at the maximum of 300, and 250 lies between at 200.
        foreach ((int best, int price) in new[] { (99, 100), (250, 200), (1000, 300) })
        {
            Data.StrikesBest = best;
            offer.Show();
            Assert.Equal(price.ToString(), offer.DiamondsValueText.text);
        }

        // Too few diamonds: the store is offered, and a pay click changes nothing.
        Data.StrikesBest = 250;
        // The 150 diamonds held fall short of the price of 200 for a best of 250.
        offer.Show();
        Assert.False(offer.YesDiamondsButton.gameObject.activeSelf);
        Assert.True(offer.OpenStoreButton.gameObject.activeSelf);
        offer.YesContinueFromHighScoreClicked();
        Assert.Equal(150, Data.Diamonds);
        Assert.Equal(0, Data.CurrentStrikes);
    }

    [Fact]
    public void HighScoreContinueByVideoIsOfferedOnlyInASessionsFirstRoundAboveBest2()
    {
        startWithRemote("{\"IsHighScoreContinueDiamondsBased\": false}");
        // A best of 2 gets no offer while 3 does, so the video offer needs a best above 2; taking
        // it pays no diamonds.
        Data.StrikesBest = 2;
        Start();
        Run("wait 3");
        Assert.False(Gui.Screens.ContinueFromHighScore.activeSelf);

        Data.StrikesBest = 3;
        Start();
        Run("wait 3");
        Assert.True(Gui.HighScoreContinue.RewardVideoContainer.activeSelf);
        Run("click YesRewardVideo", "wait 3");
        Assert.Equal(3, Data.CurrentStrikes);
        Assert.Equal(0, Data.Diamonds);

        // Ending the round and restarting stays within the same session, so the offer is not made
        // a second time.
        Data.OnGameOver();
        Game.RestartGame();
        Run("wait 3");
        Assert.False(Gui.Screens.ContinueFromHighScore.activeSelf);
    }
}
