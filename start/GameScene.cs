/*
 * Builds the whole game scene in code: assets, managers that live for the run, the camera, lanes
 * and levels, input tuning and a canvas holding every screen. At the end, FillBlanks fills
 * whatever references were left unset on the collected roots. Build's order matters. buildLanes
 * reads the CameraManager singleton, so buildCamera runs first. The canvas buttons call the
 * GameManager and InputManager, so those exist before buildCanvas. Assets sit in static fields and
 * the managers live on their singletons, so a reload reuses both. Helpers create popups, paired
 * on/off buttons and shop panels whose costs come from k_ItemCosts by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The game's scene, built in code as Unity would load it: managers (DataManager first), the three
/// lanes, the levels, the camera, the canvas with every screen, the assets and the wiring the
/// inspector would hold.
/// </summary>
public static class GameScene
{
    public const string k_Name = "Game";

    /// <summary>
    /// The three name arrays are indexed alongside k_ItemCosts in itemPanel, so none may be longer
    /// than k_ItemCosts; "Galaxy" at index 2 costs 250.
    /// </summary>
    public static readonly string[] k_BallNames = { "Classic", "Fire", "Galaxy" };
    public static readonly string[] k_LaneNames = { "Wood", "Ice", "Neon" };
    public static readonly string[] k_PinNames = { "White", "Gold", "Crystal" };
    public static readonly int[] k_ItemCosts = { 0, 100, 250 };
    /// <summary>
    /// "unlock_all" and "no_ads_iap" are matched by exact string in buildCanvas to get extra
    /// components.
    /// </summary>
    public static readonly string[] k_ProductIds = { "150_diamonds", "350_diamonds", "500_diamonds", "750_diamonds", "unlock_all", "no_ads_iap" };

    /// <summary>
    /// Shared by every build. s_AvatarImage is the current avatar that the profile button, the
    /// leaderboard and every avatar button all point to.
    /// </summary>
    private static AvatarList s_AvatarList;
    private static AvatarImage s_AvatarImage;

    /// <summary>
    /// Build tests only s_AvatarList, so clearing it is enough to make the next Build call
    /// createAssets, which replaces both fields.
    /// </summary>
    static GameScene()
    {
        // A new launch loads the assets afresh.
        Engine.ResetStandIns += () => s_AvatarList = null;
    }

    public static void Build()
    {
        // Collects every top-level object made here so that one FillBlanks pass at the end covers
        // them all.
        List<GameObject> roots = new List<GameObject>();
        // Assets outlive scene loads, as project assets do.
        if (s_AvatarList == null)
        {
            createAssets();
        }

        // The managers that live for the whole run are built with the first load only; a restart
        // keeps them.
        if (Singleton<DataManager>.Instance == null)
        {
            // DataManager is the first object made inside this call, so its singleton standing for
            // the whole set is what lets a restart skip it.
            buildPersistentManagers(roots);
        }

        Camera camera = buildCamera();
        GameManager gameManager = buildLanes(roots);
        // Input tuning is set here in code. On a restart a fresh InputManager is made, since only
        // the persistent set is kept.
        InputManager input = Add<InputManager>("InputManager");
        input.m_forceMultiplier = 12f;
        input.m_maxForce = 60f;
        input.m_MinForce = 25f;
        input.m_curveForceMultiplier = 3f;
        input.m_curveMaxForce = 12f;
        input.DistanceToCountAsInputDrag = 0.5f;
        input.DistanceToAnotherDrawPosition = 0.3f;
        input.m_drawForceMultiplier = 8f;
        input.m_drawCurveMultiplier = 0.1f;

        // buildCanvas adds the canvas and the SocialManager to roots itself.
        buildCanvas(gameManager, input, roots);

        roots.Add(camera.gameObject);
        roots.Add(input.gameObject);
        // Runs after all wiring, so every reference set above is already filled and only the unset
        // ones get blanks.
        FillBlanks(roots);
    }

    /// <summary>
    /// Every manager here is flagged IsPersistent and added to the roots. RemoteSettings, IAP and
    /// notifications are appended last, but that order has no effect on FillBlanks' single pass.
    /// </summary>
    private static void buildPersistentManagers(List<GameObject> i_Roots)
    {
        DataManager dataManager = Add<DataManager>("DataManager");
        dataManager.IsPersistent = true;
        i_Roots.Add(dataManager.gameObject);

        SoundManager soundManager = Add<SoundManager>("SoundManager");
        soundManager.IsPersistent = true;
        // WOWTaunt holds two clips and LoseTaunt one.
        soundManager.WOWTaunt = new[] { clip("Wow"), clip("Strike") };
        soundManager.LoseTaunt = new[] { clip("Oh no") };
        soundManager.BowlingHitAboveThreeSFX = clip("Hit many pins");
        soundManager.BowlingHitBelowEqualThreeSFX = clip("Hit few pins");
        soundManager.DiamondPickupSFX = clip("Diamond pickup");
        soundManager.UIClickSFX = clip("Click");
        soundManager.HighScoreSFX = clip("High score");
        i_Roots.Add(soundManager.gameObject);

        RemoteSettingsManager remoteSettings = Add<RemoteSettingsManager>("RemoteSettingsManager");
        remoteSettings.IsPersistent = true;
        // The defaults bound the diamond price of continuing from a high score, from 50 up to 200.
        remoteSettings.MinHighScoreContinueDiamondsDefault = 50;
        remoteSettings.MaxHighScoreContinueDiamondsDefault = 200;

        // The AdsManager object is made first so that the events listener can be its child and all
        // the ad components share it. Banner and video get the listener; the interstitial gets
        // none.
        GameObject adsObject = Make("AdsManager");
        AppLovinEventsListener listener = Add<AppLovinEventsListener>("AppLovinEventsListener", adsObject.transform);
        AdsManager ads = adsObject.AddComponent<AdsManager>();
        ads.IsPersistent = true;
        ads.AppLovinBanner = adsObject.AddComponent<AppLovinBanner>();
        ads.AppLovinBanner.AppLovinEventsListener = listener;
        ads.AppLovinInterstitial = adsObject.AddComponent<AppLovinInterstitial>();
        ads.AppLovinVideo = adsObject.AddComponent<AppLovinVideo>();
        ads.AppLovinVideo.AppLovinEventsListener = listener;
        ads.AppIdAndroid = "admob-app";
        ads.BannerPlaceIDAndroid = "admob-banner";
        ads.InterstitialPlaceIDAndroid = "admob-interstitial";
        ads.RewardVideoPlaceIdAndroid = "admob-reward";
        ads.UnityRewardPlaceIDAndroid = "rewardedVideo";
        ads.AppIdIOS = "admob-app-ios";
        ads.BannerPlaceIdIOS = "admob-banner-ios";
        ads.InterstitialPlaceIdIOS = "admob-interstitial-ios";
        ads.RewardVideoPlaceIdIOS = "admob-reward-ios";
        ads.UnityRewardPlaceIdIOS = "rewardedVideo-ios";
        // The cross-promotion object is a child of the ads object and starts hidden.
        ads.CrossPromotionAd = Make("CrossPromotionAd", adsObject.transform);
        ads.CrossPromotionAd.SetActive(false);
        i_Roots.Add(adsObject);

        IAPManager iap = Add<IAPManager>("IAPManager");
        iap.IsPersistent = true;
        NotificationPocketPins notifications = Add<NotificationPocketPins>("NotificationPocketPins");
        notifications.IsPersistent = true;
        i_Roots.Add(remoteSettings.gameObject);
        i_Roots.Add(iap.gameObject);
        i_Roots.Add(notifications.gameObject);
    }

    /// <summary>
    /// Gives an AudioClip that carries only a name and no sound data.
    /// </summary>
    private static AudioClip clip(string i_Name)
    {
        AudioClip audioClip = new AudioClip();
        audioClip.name = i_Name;
        return audioClip;
    }

    /// <summary>
    /// Makes four blank sprites, Avatar1 to Avatar4, and starts the current avatar on the first of
    /// them.
    /// </summary>
    private static void createAssets()
    {
        s_AvatarImage = ScriptableObject.CreateInstance<AvatarImage>();
        s_AvatarList = ScriptableObject.CreateInstance<AvatarList>();
        s_AvatarList.AvatarImages = new Sprite[4];
        for (int i = 0; i < s_AvatarList.AvatarImages.Length; i++)
        {
            s_AvatarList.AvatarImages[i] = BlankSprite("Avatar" + (i + 1));
        }
        s_AvatarList.AvatarImageCurrent = s_AvatarImage;
        s_AvatarImage.Sprite = s_AvatarList.AvatarImages[0];
    }

    /// <summary>
    /// The name fills the asset's name, its ObjectName and its blank sprite's name alike.
    /// </summary>
    private static Item item(string i_Name, int i_Cost, Color i_Color)
    {
        Item asset = ScriptableObject.CreateInstance<Item>();
        asset.name = i_Name;
        asset.ObjectName = i_Name;
        asset.Cost = i_Cost;
        asset.Sprite = BlankSprite(i_Name);
        asset.TrajectoryColor = i_Color;
        return asset;
    }

    /// <summary>
    /// The camera sits at (0, 6, -6), pitched down 40 degrees. The isometric view copies that pose,
    /// and the front view sits lower at (0, 3, -4), pitched down 20 degrees. Views lists them in
    /// that order, isometric first.
    /// </summary>
    private static Camera buildCamera()
    {
        GameObject cameraObject = Make("Main Camera");
        cameraObject.tag = "MainCamera";
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.fieldOfView = 60f;
        cameraObject.transform.position = new Vector3(0f, 6f, -6f);
        cameraObject.transform.rotation = Quaternion.Euler(40f, 0f, 0f);
        CameraManager cameraManager = cameraObject.AddComponent<CameraManager>();
        cameraManager.Camera = camera;
        // Three background colours are handed to CameraManager.
        cameraManager.BgColors = new[] { new Color(0.2f, 0.3f, 0.5f), new Color(0.5f, 0.2f, 0.4f), new Color(0.2f, 0.5f, 0.3f) };
        Transform isometric = Make("IsometricView", cameraObject.transform.parent).transform;
        isometric.position = cameraObject.transform.position;
        isometric.rotation = cameraObject.transform.rotation;
        Transform front = Make("FrontView").transform;
        front.position = new Vector3(0f, 3f, -4f);
        front.rotation = Quaternion.Euler(20f, 0f, 0f);
        cameraManager.Views = new[] { isometric, front };
        return camera;
    }

    /// <summary>
    /// Makes the GameManager and the levels, then three games side by side 20.1 apart: GameA at the
    /// origin is current, GameB to its right is next, and the gift game is to its left. The out
    /// parameters fill the LanesManager's parent and active-lane fields for each game.
    /// </summary>
    private static GameManager buildLanes(List<GameObject> i_Roots)
    {
        GameObject managerObject = Make("GameManager");
        GameManager gameManager = managerObject.AddComponent<GameManager>();
        gameManager.SwitchLanesDelay = 0.75f;
        gameManager.GameOverRoundsInterstitial = 5;
        gameManager.GameStrikesInterstitial = -1;
        gameManager.TotalGameRoundsForSocialLogin = 5;
        gameManager.TotalGameRoundsForRateUs = 10;
        i_Roots.Add(managerObject);

        LevelManager levelManager = Add<LevelManager>("LevelManager");
        gameManager.LevelManager = levelManager;
        // Levels.Build fills the levels before the blanks pass, so the references it sets stay as
        // they are.
        Levels.Build(levelManager);
        // A level's unset spots mean "not used": only the manager's own fields get blanks.
        FillBlanks(levelManager);

        LanesManager lanes = Add<LanesManager>("LanesManager");
        i_Roots.Add(lanes.gameObject);
        TrajectoryDesigner trajectory = Lanes.BuildTrajectoryDesigner();
        i_Roots.Add(trajectory.gameObject);

        // Only the gift game is built with false as the fourth argument.
        gameManager.GameA = Lanes.BuildGame("GameA", new Vector3(0f, 0f, 0f), true, out lanes.CurrGameLanesParent, out lanes.CurrGameActiveLane);
        gameManager.GameB = Lanes.BuildGame("GameB", new Vector3(20.1f, 0f, 0f), true, out lanes.NextGameLanesParent, out lanes.NextGameActiveLane);
        gameManager.GiftGame = Lanes.BuildGame("GiftGame", new Vector3(-20.1f, 0f, 0f), false, out lanes.GiftGameLanesParent, out lanes.GiftGameActiveLane);
        gameManager.CurrentGame = gameManager.GameA;
        gameManager.NextGame = gameManager.GameB;
        // The level manager starts on GameA, matching CurrentGame.
        levelManager.Game = gameManager.GameA;
        foreach (Game game in new[] { gameManager.GameA, gameManager.GameB, gameManager.GiftGame })
        {
            i_Roots.Add(game.gameObject);
        }
        i_Roots.Add(Lanes.BuildInputPlane());

        // One particle object serves both as the game-over particles and as the CameraManager's
        // strike particles. The text particles are its child.
        GameObject strikeParticles = Make("StrikesParticles", null, typeof(ParticleSystem), typeof(StrikesParticlesController));
        gameManager.GameOverParticles = strikeParticles.GetComponent<ParticleSystem>();
        gameManager.GameOverTextParticles = Make("StrikeTextParticles", strikeParticles.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        i_Roots.Add(strikeParticles);
        // This needs the CameraManager that buildCamera added, which is why Build makes the camera
        // before the lanes.
        Singleton<CameraManager>.Instance.StrikesParticles = strikeParticles.GetComponent<StrikesParticlesController>();
        return gameManager;
    }

    /// <summary>
    /// Every screen made here starts inactive. A popup gets a TweenGrowShrink with its own
    /// CanvasGroup, so it opens and closes with a fade. The HUD, Welcome, Tutorial and HapticScreen
    /// are made with UI directly instead.
    /// </summary>
    private static GameObject screen(string i_Name, Transform i_Canvas, bool i_Popup)
    {
        GameObject screenObject = UI(i_Name, i_Canvas);
        if (i_Popup)
        {
            // Its fades drive the popup's own group (left unset, the blanks would give it a child's).
            screenObject.AddComponent<TweenGrowShrink>().CanvasGroup = screenObject.AddComponent<CanvasGroup>();
        }
        screenObject.SetActive(false);
        return screenObject;
    }

    /// <summary>
    /// Lets one lambda close either kind of screen. A popup such as Settings runs its closing
    /// tween, while GameOverContinue, built as a non-popup, is simply deactivated.
    /// </summary>
    private static void close(GameObject i_Screen)
    {
        TweenGrowShrink tween = i_Screen.GetComponent<TweenGrowShrink>();
        if (tween != null)
        {
            tween.Close();
        }
        else
        {
            i_Screen.SetActive(false);
        }
    }

    /// <summary>
    /// Builds the screens section by section into the shared Screens object. Many lambdas read
    /// screens fields only when clicked, so a button may refer to a screen built further down.
    /// Sounds and touch listeners are wired last, once every button exists.
    /// </summary>
    private static void buildCanvas(GameManager i_GameManager, InputManager i_Input, List<GameObject> i_Roots)
    {
        GameObject canvas = UI("Canvas", null);
        i_Roots.Add(canvas);
        Transform root = canvas.transform;

        // The touch surface the player taps and drags on, wired as an event trigger would be.
        TouchSurface touch = UI("TouchSurface", root, typeof(Image)).AddComponent<TouchSurface>();

        GUIManager gui = canvas.AddComponent<GUIManager>();
        gui.AvatarList = s_AvatarList;
        gui.AndroidRateUsURL = "market://details?id=com.studio.bowling";
        gui.IOSRateUsURL = "itms-apps://itunes.apple.com/app/id000000000";
        Screens screens = new Screens();
        gui.Screens = screens;

        // HUD
        screens.HUD = UI("HUD", root);
        gui.RestartFlyIn = Button("RestartFlyIn", screens.HUD.transform, () => i_GameManager.RestartGame()).gameObject;
        gui.FlyIn = (RectTransform)UI("FlyIn", screens.HUD.transform).transform;
        // The strikes text gets a tag, and its LevelsUpdater is what makes EffectsReport print its
        // position.
        LevelsUpdater strikes = UI("StrikesValueText", gui.FlyIn, typeof(Text)).AddComponent<LevelsUpdater>();
        strikes.Text = strikes.GetComponent<Text>();
        strikes.Text.text = "0";
        strikes.tag = Tags.StrikesValueText;
        DiamondsUpdater diamonds = UI("DiamondsValue", screens.HUD.transform, typeof(Text)).AddComponent<DiamondsUpdater>();
        diamonds.Text = diamonds.GetComponent<Text>();
        gui.DiamondHUDPos = (RectTransform)diamonds.transform;
        // Two floating diamond texts, "+1" and "+2", are kept on the HUD.
        gui.DiamondTexts = new[] { Label("DiamondText1", screens.HUD.transform, "+1"), Label("DiamondText2", screens.HUD.transform, "+2") };
        PinsUpdater best = UI("BestValue", screens.HUD.transform, typeof(Text)).AddComponent<PinsUpdater>();
        best.Text = best.GetComponent<Text>();
        NewHighScore newHighScore = UI("NewHighScore", screens.HUD.transform).AddComponent<NewHighScore>();
        newHighScore.Texts = new[] { Label("NewHighScoreText", newHighScore.transform) };
        // The new-high-score text starts hidden.
        newHighScore.Texts[0].gameObject.SetActive(false);
        // The gift round's banner pulses twice, then hides itself.
        i_GameManager.GiftTexts = new[] { Label("GiftText", screens.HUD.transform) };
        Pulse giftPulse = i_GameManager.GiftTexts[0].gameObject.AddComponent<Pulse>();
        giftPulse.DisableOnCompletion = true;
        giftPulse.Loops = 2;
        giftPulse.TimeToMaxSize = 1.5f;
        i_GameManager.GiftTexts[0].gameObject.SetActive(false);
        // The Button helper is called without an action here, so the listener is added once the
        // component it calls exists.
        UndoFirstShot undo = Button("UndoFirstShot", screens.HUD.transform).gameObject.AddComponent<UndoFirstShot>();
        undo.GetComponent<Button>().onClick.AddListener(undo.UndoShot);
        Button cameraSwitch = Button("CameraSwitchButton", screens.HUD.transform, () => Singleton<CameraManager>.Instance.SwitchCamera());
        gui.CameraSwitchButton = cameraSwitch.GetComponent<Image>();
        // The pause button is placed vertically between -180 and -120, according to the aspect
        // ratio.
        PositionByAspectRatio pausePosition = Button("PauseButton", screens.HUD.transform, () => gui.ShowPauseScreen()).gameObject.AddComponent<PositionByAspectRatio>();
        pausePosition.RectTransform = (RectTransform)pausePosition.transform;
        pausePosition.Axis = eAxis.Vertical;
        pausePosition.MinMaxValueByAspectRatio = new Vector2(-180f, -120f);

        // Tutorial
        TutorialManager tutorial = UI("Tutorial", root).AddComponent<TutorialManager>();
        gui.TutorialManager = tutorial;
        tutorial.SwipeHand1 = UI("SwipeHand1", tutorial.transform);
        tutorial.SwipeHand2 = UI("SwipeHand2", tutorial.transform);
        // Each sprite mask is a child of its stripes object.
        tutorial.Stripes1Mask = UI("Stripes1Mask", UI("Stripes1", tutorial.transform).transform, typeof(SpriteMask)).GetComponent<SpriteMask>();
        tutorial.Stripes2Mask = UI("Stripes2Mask", UI("Stripes2", tutorial.transform).transform, typeof(SpriteMask)).GetComponent<SpriteMask>();
        tutorial.TutorialText = Label("TutorialText", tutorial.transform);
        tutorial.SwipeEase = DG.Tweening.Ease.InOutQuad;

        // Welcome
        screens.Welcome = UI("Welcome", root);
        Transform welcome = screens.Welcome.transform;
        gui.Title = Label("Title", welcome, "Bowling");
        // The title's scale follows the aspect ratio, between 0.8 and 1.2.
        gui.Title.gameObject.AddComponent<ScaleByAspectRatio>().MinMaxValueByAspectRatio = new Vector2(0.8f, 1.2f);
        gui.SubTitle = Label("SubTitle", welcome, "Tap to play");
        UI("SubTitlePulse", gui.SubTitle.transform).AddComponent<Pulse>();
        gui.Rank = UI("Rank", welcome);
        gui.Bottom = UI("Bottom", welcome);
        Transform bottom = gui.Bottom.transform;
        GameObject gift = UI("Gift", bottom);
        gui.Gift = gift.AddComponent<Gift>();
        gui.Gift.Text = Label("GiftTimer", gift.transform);
        gui.Gift.Progress = UI("GiftProgress", gift.transform, typeof(Image)).GetComponent<Image>();
        gui.Gift.Glow = UI("GiftGlow", gift.transform, typeof(Image)).GetComponent<Image>();
        // This Button is added directly rather than through the helper, but the sound loop at the
        // end still reaches it.
        gift.AddComponent<Button>().onClick.AddListener(gui.Gift.GrantGift);
        Button("DiamondsCheat", bottom, gui.DiamondsCheat);
        Button("CrossPromotion", bottom, () => Singleton<AdsManager>.Instance.ShowCrossPromotionAd());
        Button("Facebook", bottom, gui.OpenFacebookPage);
        Button("Instagram", bottom, gui.OpenInstagramPage);
        Button("Twitter", bottom, gui.OpenTwitterPage);
        Button("Website", bottom, gui.OpenWebsite);

        // Social login area with the rank and the avatar, on the welcome screen.
        SocialLoginUI socialUI = UI("SocialLoginUI", gui.Rank.transform).AddComponent<SocialLoginUI>();
        socialUI.SocialDiamondsValue = 100;
        socialUI.SignInText = Label("SignInText", socialUI.transform, "Sign in");
        PlayerRankUpdater rank = UI("RankValue", socialUI.transform, typeof(Text)).AddComponent<PlayerRankUpdater>();
        rank.SocialLoginUI = socialUI;
        FacebookLoginButton facebook = Button("FacebookLoginButton", socialUI.transform).gameObject.AddComponent<FacebookLoginButton>();
        facebook.SocialLoginUI = socialUI;
        facebook.GetComponent<Button>().onClick.AddListener(() => facebook.Login());
        GooglePlayLoginButton googlePlay = Button("GooglePlayLoginButton", socialUI.transform).gameObject.AddComponent<GooglePlayLoginButton>();
        googlePlay.SocialLoginUI = socialUI;
        googlePlay.GetComponent<Button>().onClick.AddListener(() => googlePlay.Login());
        // PlatformEnabler marks the Google Play button for Android and the Game Center button for
        // iOS.
        googlePlay.gameObject.AddComponent<PlatformEnabler>().Android = true;
        GameCenterLoginButton gameCenter = Button("GameCenterLoginButton", socialUI.transform).gameObject.AddComponent<GameCenterLoginButton>();
        gameCenter.SocialLoginUI = socialUI;
        gameCenter.GetComponent<Button>().onClick.AddListener(() => gameCenter.Login());
        gameCenter.gameObject.AddComponent<PlatformEnabler>().IOS = true;
        Avatar profile = Button("ProfileAvatar", socialUI.transform).gameObject.AddComponent<Avatar>();
        profile.AvatarImage = s_AvatarImage;
        profile.AvatarImageUI = profile.GetComponent<Image>();
        profile.UpdateImage = true;
        // screens.LeaderBoard is still unset at this point. The lambda reads it only when clicked,
        // after the leaderboard has been built below.
        profile.GetComponent<Button>().onClick.AddListener(() => gui.ShowScreen(screens.LeaderBoard));
        UI("HandPoint", profile.transform).AddComponent<HandPointTween>().DestRotation = new Vector3(0f, 0f, 30f);
        // SocialManager lives outside the canvas, so it is added to the roots here. Its login
        // buttons are the ones just built.
        SocialManager social = Add<SocialManager>("SocialManager");
        social.FacebookLoginButton = facebook;
        social.GooglePlayLoginButton = googlePlay;
        social.GameCenterLoginButton = gameCenter;
        i_Roots.Add(social.gameObject);

        // Continue from the high score: its open button on the welcome screen, its panel a screen.
        HighScoreContinue highScore = UI("HighScoreContinue", welcome).AddComponent<HighScoreContinue>();
        gui.HighScoreContinue = highScore;
        // The panel is a popup, so the YesDiamonds, YesRewardVideo and No buttons close it with
        // its tween.
        screens.ContinueFromHighScore = screen("ContinueFromHighScore", root, true);
        Transform panel = screens.ContinueFromHighScore.transform;
        highScore.Panel = screens.ContinueFromHighScore;
        highScore.OpenScreenButton = Button("OpenHighScoreContinue", welcome, highScore.Show);
        highScore.DiamondsContainer = UI("DiamondsContainer", panel);
        highScore.RewardVideoContainer = UI("RewardVideoContainer", panel);
        highScore.DiamondsValueText = Label("DiamondsValueText", highScore.DiamondsContainer.transform);
        highScore.YesDiamondsButton = Button("YesDiamonds", highScore.DiamondsContainer.transform, () => close(highScore.Panel));
        // The store is built further down; the lambda reads screens.Store only when clicked.
        highScore.OpenStoreButton = Button("OpenStore", highScore.DiamondsContainer.transform, () => gui.ShowScreen(screens.Store));
        highScore.YesRewardVideoButton = Button("YesRewardVideo", highScore.RewardVideoContainer.transform, () => close(highScore.Panel));
        highScore.NoButton = Button("No", panel, () => close(highScore.Panel));

        // Game over with continue
        screens.GameOverContinue = screen("GameOverContinue", root, false);
        Transform overContinue = screens.GameOverContinue.transform;
        GameOverContinue countdown = screens.GameOverContinue.AddComponent<GameOverContinue>();
        countdown.CountDownText = Label("CountDownText", overContinue);
        // The countdown starts from 5.
        countdown.TimerStartValue = 5;
        // A paid continue or skip closes the screen (and its countdown), as the video's callback does.
        Button("ContinueWithDiamonds", overContinue, () => close(screens.GameOverContinue)).gameObject.AddComponent<IsDiamondsAvailable>();
        Button("ContinueWithVideo", overContinue).gameObject.AddComponent<IsVideoAvailable>();
        Button("SkipLevelWithDiamonds", overContinue, () => close(screens.GameOverContinue)).gameObject.AddComponent<IsDiamondsAvailable>().IsSkipLevel = true;
        Button("SkipLevelWithVideo", overContinue).gameObject.AddComponent<IsVideoAvailable>().IsSkipLevel = true;
        Button("NoThanks", overContinue, countdown.GameOverNoContinue);
        // includeInactive is needed because screen left this screen inactive, and the default
        // search would find neither price holder.
        foreach (IsDiamondsAvailable price in screens.GameOverContinue.GetComponentsInChildren<IsDiamondsAvailable>(true))
        {
            price.DiamondsValueText = Label("Price", price.transform);
        }

        // Game over
        screens.GameOver = screen("GameOver", root, false);
        GameOverUpdater gameOver = screens.GameOver.AddComponent<GameOverUpdater>();
        gameOver.CurrentDiamonds = Label("CurrentDiamonds", screens.GameOver.transform);
        gameOver.CurrentStrikes = Label("CurrentStrikes", screens.GameOver.transform);
        gameOver.BestStrikes = Label("BestStrikes", screens.GameOver.transform);
        Button("Restart", screens.GameOver.transform, i_GameManager.RestartGame);
        // The HUD's restart is off while these screens show; the game over screen has its own.
        countdown.RestartButton = gameOver.RestartButton = gui.RestartFlyIn.GetComponent<Button>();

        // Settings
        screens.Settings = screen("Settings", root, true);
        Transform settings = screens.Settings.transform;
        Button("OpenSettings", bottom, () => gui.ShowScreen(screens.Settings));
        MusicAndSoundToggle toggle = screens.Settings.AddComponent<MusicAndSoundToggle>();
        // Each lambda reads the partner field only when clicked, so MusicOn can name MusicOff
        // before it is assigned. A click on MusicOn calls SetMusicMute(true), hides MusicOn and
        // shows MusicOff. Vibration is reversed: the On button passes false.
        toggle.MusicOn = onOff("MusicOn", settings, () => toggle.SetMusicMute(true), () => toggle.MusicOff);
        toggle.MusicOff = onOff("MusicOff", settings, () => toggle.SetMusicMute(false), () => toggle.MusicOn);
        toggle.SFXOn = onOff("SFXOn", settings, () => toggle.SetSFXMute(true), () => toggle.SFXOff);
        toggle.SFXOff = onOff("SFXOff", settings, () => toggle.SetSFXMute(false), () => toggle.SFXOn);
        toggle.VibrationOn = onOff("VibrationOn", settings, () => toggle.SetVibrationState(false), () => toggle.VibrationOff);
        toggle.VibrationOff = onOff("VibrationOff", settings, () => toggle.SetVibrationState(true), () => toggle.VibrationOn);
        Button("InputPowerAndAim", settings, i_GameManager.SetInputModePowerAndAim);
        Button("InputDraw", settings, i_GameManager.SetInputModeDraw);
        Button("HapticTaps", settings, gui.ShowHaptic);
        Button("CloseSettings", settings, gui.ShowScreenWelcomeScreen);

        // HapticScreen is made with UI rather than screen, so it gets no tween and its close
        // button deactivates it directly.
        screens.HapticScreen = UI("HapticScreen", root);
        HapticUI haptic = screens.HapticScreen.AddComponent<HapticUI>();
        Button("HapticLight", screens.HapticScreen.transform, haptic.HapticLight);
        Button("HapticMedium", screens.HapticScreen.transform, haptic.HapticMedium);
        Button("HapticHeavy", screens.HapticScreen.transform, haptic.HapticHeavy);
        Button("HapticSuccess", screens.HapticScreen.transform, haptic.HapticSuccess);
        Button("HapticWarning", screens.HapticScreen.transform, haptic.HapticWarning);
        Button("HapticFail", screens.HapticScreen.transform, haptic.HapticFail);
        Button("CloseHaptic", screens.HapticScreen.transform, () => screens.HapticScreen.SetActive(false));

        // Store: balls and lanes; pins on their own selection screen; in-app purchases.
        screens.Store = screen("Store", root, true);
        screens.PinsSelection = screen("PinsSelection", root, true);
        Button("OpenStore", bottom, () => gui.ShowScreen(screens.Store));
        Button("OpenPins", bottom, () => gui.ShowScreen(screens.PinsSelection));
        // Balls and lanes share the store, while pins have their own screen. Lane tiles carry
        // white, cyan and magenta trajectory colours, and the other two panels are all white.
        itemPanel("Balls", screens.Store.transform, k_BallNames, eDataTypeString.CurrBallSelected, new[] { Color.white, Color.white, Color.white });
        itemPanel("Lanes", screens.Store.transform, k_LaneNames, eDataTypeString.CurrLanesSelected, new[] { Color.white, Color.cyan, Color.magenta });
        itemPanel("Pins", screens.PinsSelection.transform, k_PinNames, eDataTypeString.CurrPinsSelected, new[] { Color.white, Color.white, Color.white });
        Transform iapPanel = UI("InAppPurchases", screens.Store.transform).transform;
        // Each click first marks the purchase as not a restore. The purchase callbacks look up the
        // IAPManager singleton when they fire, not when this line runs.
        foreach (string productId in k_ProductIds)
        {
            Button button = Button(productId, iapPanel);
            IAPButton iapButton = button.gameObject.AddComponent<IAPButton>();
            iapButton.productId = productId;
            button.onClick.AddListener(() => Singleton<IAPManager>.Instance.SetIsRestore(false));
            iapButton.onPurchaseComplete.AddListener(p => Singleton<IAPManager>.Instance.OnPurchaseComplete(p));
            iapButton.onPurchaseFailed.AddListener((p, r) => Singleton<IAPManager>.Instance.OnPurchaseFailed(p, r));
            if (productId == "no_ads_iap")
            {
                button.gameObject.AddComponent<IsNoAdsPurchased>().Button = button;
            }
            if (productId == "unlock_all")
            {
                button.gameObject.AddComponent<IsUnlockAllPurchased>().Button = button;
            }
        }
        Button("CloseStore", screens.Store.transform, gui.ShowScreenWelcomeScreen);
        Button("ClosePins", screens.PinsSelection.transform, gui.ShowScreenWelcomeScreen);

        // Leaderboard with the avatars panel.
        screens.LeaderBoard = screen("LeaderBoard", root, true);
        Transform board = screens.LeaderBoard.transform;
        Button("OpenLeaderBoard", bottom, social.ShowLeaderBoard);
        LeaderboardUpdater leaderboard = screens.LeaderBoard.AddComponent<LeaderboardUpdater>();
        leaderboard.AvatarList = s_AvatarList;
        leaderboard.AvatarImageCurrent = s_AvatarImage;
        leaderboard.LoadingText = Label("LoadingText", board, "Loading...");
        leaderboard.LeaderBoardItems = UI("LeaderBoardItems", board);
        leaderboard.InviteButton = Button("Invite", board, social.Invite);
        // The leaderboard has six rows, Row1 to Row6.
        leaderboard.Items = new LeaderboardUpdaterItem[6];
        for (int i = 0; i < leaderboard.Items.Length; i++)
        {
            LeaderboardUpdaterItem row = UI("Row" + (i + 1), leaderboard.LeaderBoardItems.transform).AddComponent<LeaderboardUpdaterItem>();
            row.RankPosition = Label("RankPosition", row.transform);
            row.DisplayName = Label("DisplayName", row.transform);
            row.BestStrikes = Label("BestStrikes", row.transform);
            row.ProfileImage = UI("ProfileImage", row.transform, typeof(Image)).GetComponent<Image>();
            // The red outline is handed to TweenHUE, and EffectsReport prints that outline's
            // colour while it is enabled.
            row.Outline = row.gameObject.AddComponent<Outline>();
            row.Outline.effectColor = Color.red;
            row.gameObject.AddComponent<TweenHUE>().Outline = row.Outline;
            leaderboard.Items[i] = row;
        }
        Avatars avatars = UI("Avatars", board).AddComponent<Avatars>();
        avatars.AvatarsList = s_AvatarList;
        avatars.AvatarsPanel = avatars.gameObject;
        // One button per avatar sprite. The reward-video icon shows from index 2 on. Only the
        // first two buttons get the listener that sets the current avatar.
        for (int i = 0; i < s_AvatarList.AvatarImages.Length; i++)
        {
            Button button = Button(s_AvatarList.AvatarImages[i].name, avatars.transform);
            button.GetComponent<Image>().sprite = s_AvatarList.AvatarImages[i];
            // The first two avatars are free; the others show the reward video icon until unlocked.
            UI("RewardVideoIcon", button.transform, typeof(Image)).GetComponent<Image>().enabled = i >= 2;
            Avatar avatar = button.gameObject.AddComponent<Avatar>();
            avatar.AvatarImage = s_AvatarImage;
            avatar.AvatarImageUI = button.GetComponent<Image>();
            button.gameObject.AddComponent<AvatarSelector>();
            if (i < 2)
            {
                button.onClick.AddPersistentListener(avatar.SetAvatarToCurrentImage);
            }
        }
        // The template to clone is the Avatars panel's first child, the first button made by the
        // loop above.
        avatars.AvatarGameObjectToClone = avatars.transform.GetChild(0).gameObject;
        Button("CloseLeaderBoard", board, gui.ShowScreenWelcomeScreen);

        // Gift screens
        screens.GiftSummary = screen("GiftSummary", root, true);
        GiftSummaryUpdater giftSummary = screens.GiftSummary.AddComponent<GiftSummaryUpdater>();
        giftSummary.DiamondsValue = Label("DiamondsValue", screens.GiftSummary.transform);
        // Collect calls the summary updater's CloseScreen rather than the shared close helper.
        Button("Collect", screens.GiftSummary.transform, giftSummary.CloseScreen);
        screens.GiftOneMore = screen("GiftOneMore", root, true);
        Button("OneMoreGiftVideo", screens.GiftOneMore.transform).gameObject.AddComponent<IsVideoAvailable>().IsGift = true;
        Button("NoMoreGift", screens.GiftOneMore.transform, i_GameManager.RestartGame);
        screens.GiftReminder = screen("GiftReminder", root, true);
        // Schedules the reminder through the Gift component first, then closes the popup.
        Button("AllowNotifications", screens.GiftReminder.transform, () => { gui.Gift.SetNotification(); close(screens.GiftReminder); });
        Button("NotNow", screens.GiftReminder.transform, () => close(screens.GiftReminder));

        // Exit, pause, social login prompt, rate us
        screens.Exit = screen("Exit", root, true);
        // Exit and Pause each get a GameInputStateChanger.
        screens.Exit.AddComponent<GameInputStateChanger>();
        Button("ExitYes", screens.Exit.transform, gui.ExitGame);
        Button("ExitNo", screens.Exit.transform, () => close(screens.Exit));
        screens.Pause = screen("Pause", root, true);
        screens.Pause.AddComponent<GameInputStateChanger>();
        Button("Resume", screens.Pause.transform, () => close(screens.Pause));
        screens.SocialLogin = screen("SocialLogin", root, true);
        Button("LoginFacebook", screens.SocialLogin.transform, () => { close(screens.SocialLogin); facebook.Login(); });
        // The platform's own sign-in: Game Center on iPhone (its button hides itself), Google Play on Android.
        SocialLoginButton platformLogin = Application.platform == RuntimePlatform.IPhonePlayer ? gameCenter : googlePlay;
        Button(platformLogin == gameCenter ? "LoginGameCenter" : "LoginGooglePlay", screens.SocialLogin.transform, () => { close(screens.SocialLogin); platformLogin.Login(); });
        Button("LoginLater", screens.SocialLogin.transform, () => close(screens.SocialLogin));
        screens.RateUs = screen("RateUs", root, true);
        RateUs rateUs = screens.RateUs.AddComponent<RateUs>();
        // Each choice first tells RateUs which one it was, then closes the popup.
        Button("Rate", screens.RateUs.transform, () => { rateUs.Show(); close(screens.RateUs); });
        Button("NoThanks", screens.RateUs.transform, () => { rateUs.Close(); close(screens.RateUs); });
        Button("Later", screens.RateUs.transform, () => { rateUs.Later(); close(screens.RateUs); });

        // Runs after every button is built and includes inactive ones, so buttons on hidden
        // screens also play the click sound. A button made after this point would get no sound.
        foreach (Button button in canvas.GetComponentsInChildren<Button>(true))
        {
            button.gameObject.AddComponent<PlayButtonSound>().Button = button;
        }

        // A touch-down reaches the GUIManager before the InputManager; a touch-up reaches only the
        // input.
        touch.OnDown.AddListener(gui.OnTouchDown);
        touch.OnDown.AddListener(i_Input.OnTouchDown);
        touch.OnUp.AddListener(i_Input.OnTouchUp);
    }

    /// <summary>
    /// Builds one half of a toggle pair. A click runs the action, hides this button and shows the
    /// partner. i_Other is a Func so that the partner is looked up at click time and may be
    /// assigned after this call.
    /// </summary>
    private static GameObject onOff(string i_Name, Transform i_Parent, Action i_Action, Func<GameObject> i_Other)
    {
        Button button = Button(i_Name, i_Parent);
        button.onClick.AddListener(() =>
        {
            i_Action();
            button.gameObject.SetActive(false);
            i_Other().SetActive(true);
        });
        return button.gameObject;
    }

    /// <summary>
    /// Builds one tile per name. Cost comes from k_ItemCosts and trajectory colour from i_Colors,
    /// both by the same index, so each array needs at least as many entries as i_Names. In the
    /// Lanes panel, "Ice" at index 1 costs 100 and is cyan.
    /// </summary>
    private static void itemPanel(string i_Name, Transform i_Parent, string[] i_Names, eDataTypeString i_Data, Color[] i_Colors)
    {
        Transform panel = UI(i_Name, i_Parent, typeof(BallsPinsFlagsInfoUpdater)).transform;
        // Sibling 0 is the panel's title, so the first item (sibling 1) is the default choice.
        Label("Title", panel, i_Name);
        for (int i = 0; i < i_Names.Length; i++)
        {
            Button button = Button(i_Names[i], panel);
            ItemBehaviour tile = button.gameObject.AddComponent<ItemBehaviour>();
            tile.Item = item(i_Names[i], k_ItemCosts[i], i_Colors[i]);
            tile.DataToLoad = i_Data;
            tile.GrayedOutColor = Color.gray;
            tile.Selector = UI("Selector", button.transform, typeof(Image)).GetComponent<Image>();
            tile.Icon = button.GetComponent<Image>();
            // Lock, PriceTag and PriceText are children of the button, and the cost label and
            // diamond icon sit under the price objects.
            tile.Lock = UI("Lock", button.transform);
            tile.PriceTag = UI("PriceTag", button.transform);
            tile.PriceText = UI("PriceText", button.transform);
            tile.CostText = Label("CostText", tile.PriceText.transform);
            tile.Diamond = UI("Diamond", tile.PriceTag.transform, typeof(Image)).GetComponent<Image>();
            button.onClick.AddListener(tile.Select);
        }
    }
}
