/*
 * Tests for the game's supporting tools: remote settings, the studio links, analytics output, the
 * level and item tools run by typed calls, the Remember store, the trajectory prototypes and timed
 * screen effects. Each test launches the scene with Start, or the prototype scene by name. It
 * drives time and input through Run, reads printed output through Printed, and checks components
 * found by path through the find helper. Many checks sample an animation partway through, so the
 * waits and the ranges asserted belong together.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolsTests : GameTest
{
    /// <summary>
    /// Fails with a null reference if the path finds no object, rather than returning null.
    /// </summary>
    private static T find<T>(string i_Name) where T : Component
    {
        return Program.Find(i_Name).GetComponent<T>();
    }

    [Fact]
    public void RemoteSettingsReachTheGameAtLoadAndAfterARestart()
    {
        // The settings must apply at first load and still hold after a restart. After the restart
        // an interstitial is due, as printed after three more seconds.
        UseRemoteSettings("{\"GameOverRoundsInterstitial\": 2, \"GameStrikesInterstitial\": 3, \"MinHighScoreContinueDiamonds\": 120, \"IsInterstitialEnabled\": true}");
        Start();
        Run("wait 1");
        Assert.Equal(2, Game.GameOverRoundsInterstitial);
        Assert.Equal(3, Game.GameStrikesInterstitial);
        // MinHighScoreContinueDiamonds from the settings sets the continue cost directly, here to
        // 120.
        Assert.Equal(120, Singleton<GUIManager>.Instance.HighScoreContinue.DiamondsCost);

        Run("click RestartFlyIn", "wait 0.5");
        Assert.Equal(2, Game.GameOverRoundsInterstitial);
        Assert.Contains("Interstitial: True", Printed("wait 3"));
    }

    [Fact]
    public void RemoteSettingsKeepTheirDefaultsWhenAKeyIsMissingOrOfAnotherType()
    {
        // A string "2" where an int is expected, and 1 where a bool is expected, are ignored
        // rather than converted. The defaults then apply: 5 rounds, -1 strikes, and banners off.
        UseRemoteSettings("{\"GameOverRoundsInterstitial\": \"2\", \"IsBannerEnabled\": 1}");
        Start();
        Run("wait 1");
        RemoteSettingsManager settings = Singleton<RemoteSettingsManager>.Instance;
        Assert.Equal(5, Game.GameOverRoundsInterstitial);
        Assert.Equal(-1, Game.GameStrikesInterstitial);
        Assert.False(settings.IsBannerEnabled || settings.IsInterstitialEnabled || settings.DiamondsCheat || settings.IsAppLovinVideosEnabled);
        Assert.True(settings.IsUnityAdsVideosEnabled && settings.IsHighScoreContinueDiamondsBased);
        Data.StrikesBest = 250;
        // The scene's 50 to 200: 50 + 50 * 2, held under the maximum.
        Assert.Equal(150, Singleton<GUIManager>.Instance.HighScoreContinue.DiamondsCost);
        Data.StrikesBest = 900;
        // A best of 900 would give 50 + 50 * 2 or more, but the cost stops at the maximum of 200.
        Assert.Equal(200, Singleton<GUIManager>.Instance.HighScoreContinue.DiamondsCost);
    }

    [Fact]
    public void StudioPagesOpenTheirAddresses()
    {
        Start();
        string[] buttons = { "Facebook", "Instagram", "Twitter", "Website" };
        string[] events = { "OpenFacebookUrl", "OpenInstagramPage", "OpenTwitterPage", "OpenWebsite" };
        // The patterns escape the dots and need at least one character after the host; the three
        // arrays above are matched by index.
        string[] addresses = { @"https://www\.facebook\.com/\S+", @"https://www\.instagram\.com/\S+", @"https://twitter\.com/\S+", @"https?://\S+" };
        for (int i = 0; i < buttons.Length; i++)
        {
            string[] lines = Printed("click " + buttons[i]).Split(Environment.NewLine);
            // Exactly one OpenURL line must be printed per click, and it must match the whole
            // line.
            Assert.Matches("^OpenURL: " + addresses[i] + "$", Assert.Single(lines, l => l.StartsWith("OpenURL: ")));
            Assert.Contains(lines, l => l.StartsWith("[GoogleAnalytics] Event category: Impression action: " + events[i] + " "));
        }
    }

    [Fact]
    public void ARoundReachesEveryAnalyticsStandIn()
    {
        string[] lines = Printed(() =>
        {
            Start();
            Data.HasDoneTutorial = true;
            // Input is one real swipe, then a zero-length drag at a single point, then ten seconds
            // of play, then a restart from the game-over screen.
            Run("tap 540 600", "drag 540 700 200 300", "drag 540 700 540 700", "wait 10", "click GameOver/Restart");
        }).Split(Environment.NewLine);
        Assert.Contains("[GameAnalytics] Progression Start game", lines);
        Assert.Contains("[GameAnalytics] Progression Complete game score: 0", lines);
        Assert.Contains(lines, l => l.StartsWith("[GoogleAnalytics] Event category: GameOver-Details action: CurrentGameRounds: 1"));
        Assert.Contains("[GoogleAnalytics] Event category: GameLoaded action: 1 label:  value: 0", lines);
        // The order is checked too: start, game start, fail, complete, then the next level's start
        // after the restart.
        Assert.Equal(new[] { "Analytics: LevelStart 0", "Analytics: GameStart", "Analytics: LevelFail 0", "Analytics: LevelComplete 0", "Analytics: LevelStart 0" },
            lines.Where(l => l.StartsWith("Analytics: ")));
    }

    [Fact]
    public void ToolsRunAsTheInspectorCallsThem()
    {
        Start();
        LevelManager levels = Game.LevelManager;
        Run("call LevelManager ResetPrevLevel");
        // Right after launch, ResetPrevLevel leaves 6 pins to hit; once the levels are rebuilt,
        // shuffled and randomized there are 3.
        Assert.Equal(6, Game.CurrentGame.PinsNumberToHit);
        Run("call LevelManager RebuildLevels", "call LevelManager ShuffelLevelsList", "call LevelManager RandomizePins", "call LevelManager SetMaterials");
        Assert.Equal(3, Game.CurrentGame.PinsNumberToHit);
        Assert.Equal(4, levels.LevelsConfig.Length);
        // Single demands exactly one MovingPins level in the second config. SetMaterials must
        // assign the manager's own material objects to it, which Assert.Same checks by reference.
        LevelPin moving = levels.LevelsConfig[1].Levels.Single(l => l.name == "MovingPins").PinsTransformPositions[0];
        Assert.Same(levels.PinMaterial, moving.GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Same(levels.PinDestMaterial, moving.MoveDest.GetComponent<MeshRenderer>().sharedMaterial);

        ItemBehaviour fire = find<ItemBehaviour>("Balls/Fire");
        Run("click OpenStore");
        // SetImagesAndCost rereads the item, so a cost changed at run time shows as 999.
        fire.Item.Cost = 999;
        Run("call Balls SetImagesAndCost");
        Assert.Equal("999", fire.CostText.text);
        Assert.Same(fire.Item.Sprite, fire.Icon.sprite);

        TutorialManager tutorial = Singleton<GUIManager>.Instance.TutorialManager;
        Run("call Canvas/Tutorial StartTutorial");
        Assert.True(tutorial.SwipeHand1.activeSelf && !tutorial.SwipeHand2.activeSelf);
        // Part two swaps the hands, and shows its text after half a second.
        Run("call Canvas/Tutorial TutorialPart2", "wait 0.5");
        Assert.True(tutorial.SwipeHand2.activeSelf && !tutorial.SwipeHand1.activeSelf);
        Assert.Equal("2. Drag to Curve", tutorial.TutorialText.text);
        Run("call Canvas/Tutorial EndTutorial");
        Assert.False(tutorial.SwipeHand1.activeSelf || tutorial.SwipeHand2.activeSelf || tutorial.Stripes1Mask.transform.parent.gameObject.activeSelf);

        Assert.Contains(" Diamonds ", Run("call DataManager GetDataTypesInt"));
        Assert.StartsWith("CurrBallSelected CurrLanesSelected", Run("call DataManager GetDataTypesString"));
        Data.SetAvatarUnlock("Avatar3", true);
        Data.Diamonds = 40;
        // Clear keeps avatar unlocks and diamonds: Avatar3 is the only avatar listed, and the 40
        // diamonds remain.
        Assert.Equal("Avatar3" + Environment.NewLine, Run("call DataManager Clear", "call DataManager GetAvatars"));
        Assert.Equal(40, Data.Diamonds);
        // The first read of the unset Ball key prints nothing, so only the read after storing Fire
        // appears in the output.
        Assert.Equal("Fire" + Environment.NewLine, Run("call GameManager Remember Ball", "call GameManager Remember Ball Fire", "call GameManager Remember Ball"));
    }

    [Fact]
    public void ResetPrevLevelFallsBackToTheStrikeFiveLevelsElseRestoresThePreviousLevel()
    {
        Start();
        Game lane = Game.CurrentGame;
        LevelManager levels = Game.LevelManager;
        levels.ResetPrevLevel();
        Assert.True(lane.Obstacle.activeSelf || lane.MovingObstacle.activeSelf);

        // Randomizing with 10 turns on the rotating wall. ResetPrevLevel then brings back a level
        // without the wall or obstacles and with 3 pins, as set up by the earlier call with 0.
        levels.Randomize(lane, 0);
        levels.Randomize(lane, 10);
        Assert.True(lane.RotatingWall.activeSelf);
        levels.ResetPrevLevel();
        Assert.Equal(3, lane.PinsNumberToHit);
        Assert.False(lane.RotatingWall.activeSelf || lane.Obstacle.activeSelf || lane.MovingObstacle.activeSelf);
    }

    [Fact]
    public void RememberGivesTheDefaultForAMissingKeyAndThrowsForAnotherType()
    {
        Start();
        // A missing key returns the type's default: 0 for int and null for string. A stored int
        // read as a string throws InvalidCastException instead of converting.
        Assert.Equal(0, Game.Remember<int>("Speed"));
        Assert.Null(Game.Remember<string>("Speed"));
        Game.Remember("Speed", 5);
        Assert.Equal(5, Game.Remember<int>("Speed"));
        Assert.Throws<InvalidCastException>(() => Game.Remember<string>("Speed"));
    }

    [Fact]
    public void PrototypesDrawThePathAndATapLaunchesTheBallAlongIt()
    {
        Start(PrototypeScene.k_Name);
        Run("wait 1");
        LineRenderer path2 = find<LineRenderer>("Simulation2");
        LineRenderer path3 = find<LineRenderer>("Simulation3");
        LineRenderer path4 = find<LineRenderer>("Simulation4");
        // The path ends where it drops below the floor: no point is left behind at the origin.
        Assert.True(path2.GetPosition(path2.positionCount - 1).z > path2.GetPosition(10).z);
        Assert.True(path2.GetPosition(10).z > path2.GetPosition(0).z);
        // The third path must have more than five points and end past z 1.
        Assert.True(path3.positionCount > 5 && path3.GetPosition(path3.positionCount - 1).z > 1f);

        // The next frame runs no fixed step: the tap still launches the balls, the hand-driven one along its path.
        Run("wait 0.08", "tap 540 900", "wait 0.15");
        Assert.InRange(path2.transform.position.z, path2.GetPosition(0).z, path2.GetPosition(path2.positionCount - 1).z);
        Run("wait 0.41");
        foreach (LineRenderer ball in new[] { path2, path3, path4 })
        {
            Assert.True(ball.transform.position.z > 0.5f, ball.name);
        }
        // Before the O key, the fourth path holds only 2 points; afterwards it has more than 100,
        // starting ahead of where the ball had reached.
        Assert.Equal(2, path4.positionCount);
        float launched = path4.transform.position.z;
        // The O key too is pressed on a frame with no fixed step.
        Run("key O", "wait 0.05");
        Assert.True(path4.positionCount > 100);
        Assert.True(path4.GetPosition(0).z > launched);
    }

    [Fact]
    public void ScreenEffectsChangeOverTime()
    {
        Start();
        // Precision 3 compares after rounding to three decimals.
        Assert.Equal(0.95f, Program.Find("Title").transform.localScale.x, 3);
        Assert.Equal(new Vector3(1.3f, 2.415f, 1.59f), Singleton<CameraManager>.Instance.StrikesParticles.transform.position);
        Assert.Equal(-157.5f, find<RectTransform>("PauseButton").anchoredPosition.y, 3);
        Assert.False(Program.Find("GameCenterLoginButton").activeSelf);
        Data.StrikesBest = 1;
        Assert.Equal("1", find<Text>("BestValue").text);
        Run("tap 540 600");
        // Strikes as a strike adds them: the second beats the best of 1.
        Data.AddLevels(1);
        Data.AddLevels(1);
        Run("wait 1");
        Text strikes = find<Text>("StrikesValueText");
        // One second in, the count still reads 0 while the text is offset. The second strike
        // already shows New Highscore; by 1.7 s the count reads 2 and the text is scaled up.
        Assert.Equal("0", strikes.text);
        Assert.NotEqual(Vector3.zero, strikes.transform.localPosition);
        Assert.Equal("New Highscore!", find<Text>("NewHighScoreText").text);
        Run("wait 0.7");
        Assert.Equal("2", strikes.text);
        Assert.True(strikes.transform.localScale.x > 1.05f);

        Data.AddDiamonds(100);
        Run("wait 0.4");
        int shown = int.Parse(find<Text>("DiamondsValue").text);
        // 0.4 s after 100 diamonds are added, the display is mid-count: at least 1 above the old
        // value and at least 1 below the new one.
        Assert.InRange(shown, Data.Diamonds - 99, Data.Diamonds - 1);

        Run("click PauseButton", "wait 0.1");
        GameObject pause = Program.Find("Pause");
        Assert.Equal(GameInputState.Paused, Game.CurrentInputState);
        // 0.1 s into opening, the pause panel is between sizes and partly faded.
        Assert.InRange(pause.transform.localScale.x, 0.81f, 1.2f);
        Assert.InRange(pause.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        Run("click Resume", "wait 0.2");
        // 0.2 s after Resume it is still shown while shrinking. By 0.5 s it is hidden and input is
        // back to waiting.
        Assert.True(pause.activeSelf && pause.transform.localScale.x < 1f);
        Run("wait 0.3");
        Assert.False(pause.activeSelf);
        Assert.Equal(GameInputState.WaitingInput, Game.CurrentInputState);

        GameObject pulse = Program.Find("SubTitlePulse");
        Assert.True(pulse.transform.localScale.x > 1.01f);
        // Hidden mid-pulse and shown again, it pulses from its own size.
        pulse.SetActive(false);
        pulse.SetActive(true);
        Run("wait 2");
        // After two seconds shown again, the pulse scale is between 1.2 and 1.251.
        Assert.InRange(pulse.transform.localScale.x, 1.2f, 1.251f);
        Assert.True(Quaternion.Angle(Program.Find("HandPoint").transform.localRotation, Quaternion.identity) > 1f);
        MeshRenderer dot = Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage1.GetComponent<DotsTrajectoryBolding>().Renderers[0];
        Outline outline = find<Outline>("Row1");
        Color red = outline.effectColor;
        dot.transform.parent.gameObject.SetActive(true);
        Singleton<GUIManager>.Instance.Screens.LeaderBoard.SetActive(true);
        outline.transform.parent.gameObject.SetActive(true);
        Run("wait 0.1");
        Assert.InRange(dot.material.color.a, 0.35f, 0.99f);
        // Once their parents are shown, the tutorial dot fades to partial alpha and the row
        // outline moves off its starting colour within 0.1 s.
        Assert.NotEqual(red, outline.effectColor);

        Run("click CameraSwitchButton");
        Assert.Equal(new Vector3(0f, 1.86f, 1.87f), Singleton<CameraManager>.Instance.StrikesParticles.transform.position);
    }
}
