/*
 * Exercises the settings screen, the diamonds cheat, the social login and rate prompts, the back
 * key, undoing the aim and the tutorial. Most checks read the printed output, such as sounds,
 * vibrations, opened links and ads. Printed captures what a run of commands writes, so an absent
 * line shows that a sound was muted or a prompt was not shown. Several tests relaunch with Start
 * to show a choice was saved. The GameManager dismissal flags are static and keep their values
 * from one test to the next, so the tests that depend on them reset them first.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Settings, the diamonds cheat, the prompts, the back key, undo and the tutorial.</summary>
public class SettingsTests : GameTest
{
    private static GUIManager Gui => Singleton<GUIManager>.Instance;

    /// <summary>A shot aimed off the lane, the game over after the countdown, and a restart.</summary>
    private string MissAndRestart()
    {
        // The drag to x 1000 sends the ball off the lane. The eight seconds cover the five-second
        // countdown and the game over screen that follows, before the restart.
        return Printed("tap 540 600", "drag 540 700 1000 300", "drag 540 700 540 700", "wait 8", "click GameOver/Restart", "wait 1.5");
    }

    [Fact]
    public void SettingsMuteSoundsVibrateOnPinHitsWithTheHapticTypeAndSetTheInputMode()
    {
        Start();
        Assert.Contains("Sound: Click", Printed("click OpenSettings"));
        // With sound and music switched off, no click in this run makes a sound, and after these
        // haptic taps the haptic screen is closed.
        string muted = Printed("click SFXOn", "click MusicOn", "click VibrationOff", "click InputDraw",
            "click HapticTaps", "click HapticTaps", "click HapticTaps", "click HapticTaps", "click HapticTaps");
        Assert.DoesNotContain("Sound:", muted);
        Assert.False(Gui.Screens.HapticScreen.activeSelf);
        // Opening the haptic screen once more and picking heavy prints a heavy impact.
        Assert.Contains("Trigger ImpactHeavy", Printed("click HapticTaps", "click HapticHeavy", "click CloseHaptic", "click CloseSettings"));
        Assert.Equal(InputMode.Draw, Game.InputMode);

        // In draw mode the drag runs downward from 400 to 1000 and still knocks pins. Each pin hit
        // prints the chosen haptic type and a vibration, with no sound.
        string round = Printed("tap 540 600", "drag 540 400 540 1000", "wait 5");
        Assert.True(Game.PinsDown > 0);
        Assert.Contains("VIBRATION: ImpactHeavy" + Environment.NewLine + "Vibrate", round);
        Assert.DoesNotContain("Sound:", round);

        // After the relaunch, music is still muted and sounds stay off until SFXOff is clicked,
        // which makes clicks heard again.
        Start();
        Assert.True(Singleton<SoundManager>.Instance.MusicSource.mute);
        Assert.DoesNotContain("Sound:", Printed("click OpenSettings"));
        Assert.True(Program.Find("MusicOff").activeSelf);
        Assert.Contains("Sound: Click", Printed("click SFXOff"));
    }

    [Theory]
    [InlineData(true, 500, 30)]
    [InlineData(false, 0, 90)]
    public void ElevenCheatTapsGive500DiamondsAndBringTheGiftAnHourCloserOnlyWithTheRemoteFlag(bool i_Flag, int i_Diamonds, int i_GiftMinutes)
    {
        UseRemoteSettings("{\"DiamondsCheat\": " + (i_Flag ? "true" : "false") + "}");
        Start();
        // The gift is saved 90 minutes ahead and then loaded by a second launch.
        Data.SaveGiftTime(DateTime.Now.AddMinutes(90));
        Start();
        // Ten taps give nothing. The eleventh gives 500 diamonds and moves the gift from 90 to 30
        // minutes, but only when the flag is on; the one minute of slack allows for time passing
        // during the run.
        for (int i = 0; i < 10; i++)
        {
            Run("click DiamondsCheat");
        }
        Assert.Equal(0, Data.Diamonds);

        Run("click DiamondsCheat");
        Assert.Equal(i_Diamonds, Data.Diamonds);
        Assert.InRange((Gui.Gift.GiftTime - DateTime.Now).TotalMinutes, i_GiftMinutes - 1, i_GiftMinutes);
        // The moved gift time is saved as well as shown.
        Assert.Equal(Gui.Gift.GiftTime, Data.GetGiftTime());
    }

    [Fact]
    public void AfterEnoughRoundsTheSocialLoginPromptComesThenRateUsWhichOpensTheStorePage()
    {
        GameManager.s_IsSocialLoginDismissed = GameManager.s_IsRateUsDismissed = false;
        Start();
        Data.HasDoneTutorial = true;
        // A best of 20 brings up the continue-from-high-score screen at launch, which is declined
        // before playing.
        Data.StrikesBest = 20;
        Start();
        Run("wait 2.5", "click ContinueFromHighScore/No");
        MissAndRestart();
        MissAndRestart();
        Assert.False(Gui.Screens.SocialLogin.activeSelf);
        MissAndRestart();
        // The social login prompt comes after three rounds. After Later is chosen, the rate prompt
        // comes two rounds on, at five.
        Assert.Equal(3, Data.CurrentGameRounds);
        Assert.True(Gui.Screens.SocialLogin.activeSelf);
        Run("click LoginLater");
        MissAndRestart();
        Assert.False(Gui.Screens.RateUs.activeSelf);
        MissAndRestart();
        Assert.True(Gui.Screens.RateUs.activeSelf);

        // Rating opens the Android store address and saves that the game was rated.
        Assert.Contains("OpenURL: " + Gui.AndroidRateUsURL, Printed("click RateUs/Rate"));
        Assert.True(Data.IsRated);
    }

    /// <summary>Rate and no end the prompt for good; later asks again in another session.</summary>
    [Theory]
    [InlineData("Rate", true, false, false)]
    [InlineData("NoThanks", false, true, false)]
    [InlineData("Later", false, false, true)]
    public void RateUsChoicesSetTheirFlagsAndOnlyLaterAsksAgain(string i_Choice, bool i_Rated, bool i_Forbidden, bool i_AskedAgain)
    {
        Assert.True(rateUsShownAtRestart());
        Run("click RateUs/" + i_Choice);
        Assert.Equal(i_Rated, Data.IsRated);
        Assert.Equal(i_Forbidden, Data.IsShowRateForbidden);
        // Within the same session no choice brings the prompt back, because the static dismissal
        // flag keeps the value the choice gave it.
        Assert.False(rateUsShownAtRestart(false));

        Assert.Equal(i_AskedAgain, rateUsShownAtRestart());
    }

    /// <summary>Launches (a new session unless told otherwise), counts 11 rounds and restarts.</summary>
    private bool rateUsShownAtRestart(bool i_NewSession = true)
    {
        // A new session clears the static dismissal and relaunches. Social login is marked
        // dismissed so that only the rate prompt can appear, and 11 rounds is enough for it to
        // show here.
        if (i_NewSession)
        {
            GameManager.s_IsRateUsDismissed = false;
            Start();
        }
        GameManager.s_IsSocialLoginDismissed = true;
        Data.CurrentGameRounds = 11;
        Game.RestartGame();
        Run("wait 1.5");
        return Gui.Screens.RateUs.activeSelf;
    }

    [Theory]
    [InlineData("click OpenStore", "Welcome")]
    [InlineData("tap 540 600|drag 540 700 540 300|drag 540 700 540 700|wait 0.5", "Pause")]
    [InlineData("wait 0.1", "Exit")]
    public void BackKeyClosesAnOpenScreenPausesPlayOrAsksToExit(string i_Before, string i_Shown)
    {
        Start();
        // The commands are packed into one string split at '|'. Back from the open store returns
        // to the welcome screen, back during a roll pauses, and back at the start asks to exit.
        // Every case except the welcome one leaves the game paused.
        Run(i_Before.Split('|'));
        Run("key Escape");
        Assert.True(Program.Find(i_Shown).activeSelf);
        Assert.False(Gui.Screens.Store.activeSelf);
        Assert.Equal(i_Shown != "Welcome", Game.CurrentInputState == GameInputState.Paused);
        if (i_Shown == "Exit")
        {
            Run("click ExitYes");
            Assert.True(Engine.IsQuitRequested);
        }
    }

    [Fact]
    public void UndoFirstShotResetsTheAim()
    {
        Start();
        Run("tap 540 600", "drag 540 700 700 300");
        Assert.Equal(GameInputState.InputPhase, Game.CurrentInputState);
        // A drag to the right yields a negative x force.
        Assert.True(Singleton<InputManager>.Instance.ForceVector.x < 0f);

        Run("click UndoFirstShot");
        Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);
        Assert.Equal(Vector3.zero, Singleton<InputManager>.Instance.ForceVector);

        Run("drag 540 700 540 300", "drag 540 700 540 700", "wait 0.5");
        Assert.Equal(GameInputState.Playing, Game.CurrentInputState);
        // After the undo, a straight shot keeps the ball centred to two decimals, so nothing of
        // the first aim is left over.
        Assert.Equal(0f, Game.CurrentGame.BowlingBall.transform.localPosition.x, 2);
    }

    [Fact]
    public void TutorialShowsAimThenCurveRestartsOnAMissRepeatsOnTheNextLaneAndEndsAfterTwoStrikes()
    {
        Start();
        TutorialManager tutorial = Gui.TutorialManager;
        Run("tap 540 600", "wait 0.5");
        assertStage(tutorial, 1, "1. Drag to Aim", tutorial.SwipeHand1, tutorial.Stripes1Mask);
        Run("drag 540 700 540 300", "wait 0.5");
        assertStage(tutorial, 2, "2. Drag to Curve", tutorial.SwipeHand2, tutorial.Stripes2Mask);
        Run("drag 540 700 540 700");
        Assert.Equal(0, tutorial.TutorialStage);
        Assert.False(tutorial.SwipeHand2.activeSelf);

        // The shot misses: no game over, the tutorial starts again.
        Run("wait 7");
        Assert.Equal(0, Data.CurrentStrikes);
        Assert.False(Gui.Screens.GameOverContinue.activeSelf);
        Assert.Equal(0, Data.CurrentGameRounds);
        assertStage(tutorial, 1, "1. Drag to Aim", tutorial.SwipeHand1, tutorial.Stripes1Mask);
        Assert.False(Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage1.gameObject.activeSelf);

        // Two more shots of seven seconds each bring one strike. That moves the tutorial to its
        // second lane, which has a single pin and shows the stage-one dots.
        Run("drag 540 700 520 300", "drag 540 700 540 700", "wait 7", "drag 540 700 560 300", "drag 540 700 540 700", "wait 7");
        Assert.Equal(1, Data.CurrentStrikes);
        Assert.True(tutorial.IsSecondTutorial);
        Assert.Equal(1, Game.CurrentGame.PinsNumberToHit);
        assertStage(tutorial, 1, "1. Drag to Aim", tutorial.SwipeHand1, tutorial.Stripes1Mask);
        Assert.True(Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage1.gameObject.activeSelf);

        // The second strike completes the tutorial and hides it.
        Run("drag 540 700 540 300", "drag 540 700 540 700", "wait 7");
        Assert.Equal(2, Data.CurrentStrikes);
        Assert.True(Data.HasDoneTutorial);
        Assert.False(tutorial.gameObject.activeSelf);
    }

    private static void assertStage(TutorialManager i_Tutorial, int i_Stage, string i_Text, GameObject i_Hand, SpriteMask i_Stripes)
    {
        Assert.Equal(i_Stage, i_Tutorial.TutorialStage);
        Assert.Equal(i_Text, i_Tutorial.TutorialText.text);
        Assert.True(i_Hand.activeSelf && i_Stripes.transform.parent.gameObject.activeSelf);
        // SwipeHand2 is shown exactly when the stage's hand is not SwipeHand1, so stage one hides
        // it and stage two uses it.
        Assert.NotEqual(i_Hand == i_Tutorial.SwipeHand1, i_Tutorial.SwipeHand2.activeSelf);
    }
}
