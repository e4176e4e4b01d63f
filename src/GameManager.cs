/*
 * Runs the bowling round loop across two alternating lanes plus a gift lane. Pin falls reported
 * through SetPinsDown are counted until they reach the current lane's target, and then
 * LevelComplete schedules a lane switch after SwitchLanesDelay. SwitchLanes prepares the incoming
 * lane when its tween starts and swaps the CurrentGame and NextGame references when it completes.
 * m_IsPinsHitEnabled stops pin counting from LevelComplete or GameOver until InitGame turns it
 * back on. GameOver chooses between finishing a bonus round, retrying during the tutorial, and the
 * continue or gift screens, while GameOverNoContinue logs analytics and may show an interstitial.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EasyEditor;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager>
{
    public static bool s_IsRateUsDismissed;
    public static bool s_IsSocialLoginDismissed = false;

    public LevelManager LevelManager;

    [Header("Current/Next Game")]
    public Game CurrentGame;
    public Game NextGame;

    [Header("Games")]
    public Game GameA;
    public Game GameB;
    public Game GiftGame;

    /// <summary>
    /// Seconds to wait after a completed level before the lane switch starts, passed to
    /// DOVirtual.DelayedCall.
    /// </summary>
    public float SwitchLanesDelay = 0.75f;
    /// <summary>
    /// Used as a modulus divisor in GameOverNoContinue, so it must not be zero. With 5, an
    /// interstitial shows when CurrentGameRounds is 5, 10, 15 and so on.
    /// </summary>
    public int GameOverRoundsInterstitial = 5;

    /// <summary>
    /// Zero or negative turns off strike-based ads, because LevelComplete only checks when this is
    /// above zero. With 3, an ad shows at 3, 6 and 9 strikes.
    /// </summary>
    public int GameStrikesInterstitial = -1;

    /// <summary>
    /// Lets the pin hit sound play only on the first CheckPinsDown per throw. OnSceneLoaded and
    /// InitGame set it again.
    /// </summary>
    private bool m_MakeHitSound = true;

    [ReadOnly] public bool IsLevelCompleted = true;
    public InputMode InputMode;
    public GameInputState CurrentInputState;
    public ParticleSystem GameOverParticles;
    public ParticleSystem GameOverTextParticles;
    [ReadOnly] public int PinsDown;
    [ReadOnly] public int PinsNumberToHit;
    [ReadOnly] public bool IsPinHit;

    /// <summary>
    /// Cleared by LevelComplete and GameOver, so pins that fall later cannot complete the level a
    /// second time. Only InitGame sets it back to true.
    /// </summary>
    private bool m_IsPinsHitEnabled = true;
    public Text[] GiftTexts;
    public ParticleSystem Confetti;

    [Header("In-Game Gift")]
    public int InGameGiftShowValue = 10;
    public int InGameGiftStep = 10;

    [Header("Social")]
    public int TotalGameRoundsForSocialLogin = 5;

    [Header("RateUs")]
    public int TotalGameRoundsForRateUs = 10;

    /// <summary>
    /// Untyped key-value store used by both Remember overloads.
    /// </summary>
    private Dictionary<string, object> m_Memory = new Dictionary<string, object>();

    public iOSHapticFeedback.iOSFeedbackType HapticFeedback = iOSHapticFeedback.iOSFeedbackType.ImpactMedium;

    /// <summary>
    /// Completions since this component was created. It is only ever incremented, and it is
    /// compared with InGameGiftShowValue.
    /// </summary>
    private int m_LevelComplete;

    /// <summary>
    /// Set when LevelComplete schedules a bonus round. A game over on the gift lane while it is set
    /// counts as a completion, not a loss.
    /// </summary>
    private bool m_ForceGiftLevelComplete;

    /// <summary>
    /// Returns default(T) for a missing key. The cast throws if the stored value is not a T.
    /// </summary>
    public T Remember<T>(string i_Key)
    {
        object value = null;
        if ( m_Memory.TryGetValue(i_Key, out value) ) { return (T)value; }
        return default(T);
    }

    /// <summary>
    /// Overwrites any value already stored under the key.
    /// </summary>
    public void Remember<T>(string i_Key, T i_Value)
    {
        m_Memory[i_Key] = i_Value;
    }

    void Start()
    {
        CurrentGame.SetDiamondRotation(true);
    }

    /// <summary>
    /// Takes the saved input mode, lays out the current lane for the current strike count, places
    /// the ball and logs a level start.
    /// </summary>
    public override void OnSceneLoaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
    {
        base.OnSceneLoaded(i_Scene, i_LoadSceneMode);
        InputMode = Singleton<DataManager>.Instance.InputMode;
        m_MakeHitSound = true;
        LevelManager.Randomize(CurrentGame, Singleton<DataManager>.Instance.CurrentStrikes);
        CurrentGame.SetBall();

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "game");
        GoogleAnalyticsV4.instance.LogEvent("GameLoaded", Singleton<DataManager>.Instance.TotalGameRounds.ToString(), string.Empty, 0);

        AnalyticsEvent.LevelStart(Singleton<DataManager>.Instance.StrikesBest);
    }

    /// <summary>
    /// Called from InitGame, LevelComplete and GameOver, so tweens with these ids stop at each of
    /// those points.
    /// </summary>
    private void killGameOverTweens()
    {
        DOTween.Kill(5);
        DOTween.Kill(8);
        DOTween.Kill(1000);
    }

    /// <summary>
    /// Resets input, turns pin counting and the hit sound back on, and stops diamond rotation on
    /// both lanes before initialising the given lane. It is called by SwitchLanes for the incoming
    /// lane and by ContinueGame for the current one.
    /// </summary>
    public void InitGame(Game i_Game)
    {
        Singleton<InputManager>.Instance.Init();

        m_MakeHitSound = true;
        m_IsPinsHitEnabled = true;
        NextGame.SetDiamondRotation(false);
        CurrentGame.SetDiamondRotation(false);

        killGameOverTweens();
        i_Game.Init();
    }

    /// <summary>
    /// Adds to PinsDown instead of replacing it. Two calls of 1 take it from 0 to 2, with a
    /// completion check after each. Vibration happens even when counting is disabled.
    /// </summary>
    public void SetPinsDown(int i_Value)
    {
        PinsDown += i_Value;
        CheckPinsDown();

        if ( Singleton<DataManager>.Instance.IsVibrationEnabled )
        {
            Debug.LogError("VIBRATION: " + HapticFeedback);
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Compares against CurrentGame.PinsNumberToHit, not the cached field. With a target of 3 and
    /// PinsDown at 3, the level completes. i_Pass forces completion whatever the count.
    /// </summary>
    public void CheckPinsDown(bool i_Pass = false)
    {
        if ( !m_IsPinsHitEnabled ) { return; }

        if ( m_MakeHitSound ) 
        { 
            m_MakeHitSound = false;
            Singleton<SoundManager>.Instance.PlayPinHitSound(CurrentGame.PinsNumberToHit);
        }

        if ( PinsDown >= CurrentGame.PinsNumberToHit || i_Pass )
        {
            Singleton<DataManager>.Instance.AddLevels(1);
            CurrentGame.BowlingBall.tag = Tags.Untagged;
            LevelComplete();
        }
    }

    void setGameOverTextParticles()
    {
        if ( GameOverTextParticles != null )
        {
            var textureSheetAnimation = GameOverTextParticles.textureSheetAnimation;
            // Below 4 strikes the text animation always uses row 0. From 4 strikes on it picks a
            // random row.
            if( Singleton<DataManager>.Instance.CurrentStrikes < 4 )
            {
                textureSheetAnimation.rowIndex = 0;
            }
            else
            {
                textureSheetAnimation.useRandomRow = true;
            }
        }
    }

    /// <summary>
    /// Ends the level: records progress, maybe ends the tutorial, decides whether a bonus round
    /// follows and schedules the lane switch.
    /// </summary>
    public void LevelComplete(bool i_ShowStrikeParticles = true)
    {
        m_IsPinsHitEnabled = false;
        // Any completion ends a marked gift round; only reaching the next bonus time marks one again.
        m_ForceGiftLevelComplete = false;
        // The tutorial is marked done once the player reaches 2 strikes without having finished
        // it.
        if( !Singleton<DataManager>.Instance.HasDoneTutorial && Singleton<DataManager>.Instance.CurrentStrikes >= 2 )
        {
            Singleton<GUIManager>.Instance.TutorialManager.IsSecondTutorial = false;
            Singleton<DataManager>.Instance.HasDoneTutorial = true;
            Singleton<GUIManager>.Instance.TutorialManager.gameObject.SetActive(false);
        }

        if ( i_ShowStrikeParticles )
        {
            setGameOverTextParticles();
            GameOverParticles.Play();
            Singleton<SoundManager>.Instance.PlayWowTauntSound();
        }

        IsLevelCompleted = true;
        m_LevelComplete++;

        // True only when the count hits the threshold exactly. For example, the 10th completion
        // triggers a bonus, while the 11th to 19th go to NextGame.
        if ( m_LevelComplete - InGameGiftShowValue == 0 )
        {
            InGameGiftShowValue += InGameGiftStep;
            InGameGiftStep += 5;

            m_ForceGiftLevelComplete = true;

            // NextGame is left as it is here. SwitchLanes makes the lane it leaves the next lane,
            // and if that lane is the gift lane it replaces it with GameA or GameB.
            DOVirtual.DelayedCall(SwitchLanesDelay, () => 
            {
                SwitchLanes(GiftGame);
            });

            Confetti.Play();
            foreach( var giftText in GiftTexts )
            {
                if ( giftText != null )
                {
                    giftText.gameObject.SetActive(true);
                    giftText.text = "It's Bonus Time!";
                }
            }

            Singleton<SoundManager>.Instance.PlayHighScoreSound();
        }
        else
        {
            DOVirtual.DelayedCall(SwitchLanesDelay, () => 
            {
                SwitchLanes(NextGame);
            });
        }

        killGameOverTweens();
        IsPinHit = false;

        // Uses the strike count after LevelComplete's caller has added its level, so strike ads
        // line up with multiples of GameStrikesInterstitial.
        if( GameStrikesInterstitial > 0 && Singleton<DataManager>.Instance.CurrentStrikes % GameStrikesInterstitial == 0 )
        {
            Debug.LogError("Showing Strikes Ad");
            Singleton<AdsManager>.Instance.ShowInterstitial();
        }
    }

    /// <summary>
    /// Switches to the gift lane at once, without a delay, and resets diamonds to 0.
    /// m_ForceGiftLevelComplete is not set here, so a game over on this lane goes to the gift
    /// summary screen.
    /// </summary>
    public void ShowGift()
    {
        Singleton<GUIManager>.Instance.FlyOutTween();
        Singleton<GUIManager>.Instance.RestartFlyInTween();
        Singleton<DataManager>.Instance.CurrentDiamonds = 0;
        GiftGame.gameObject.SetActive(true);
        SwitchLanes(GiftGame);
        Confetti.Play();
        foreach( var giftText in GiftTexts )
        {
            if ( giftText != null )
            {
                giftText.gameObject.SetActive(true);
                giftText.text = "It's Gift Time!";
            }
        }

        Debug.LogError("ShowGift");

        GoogleAnalyticsV4.instance.LogEvent("Impression", "ShowGift", "None", 0);
    }

    /// <summary>
    /// Both lane tweens last 1.5 seconds. The outgoing lane moves to a fixed point while the
    /// incoming lane moves into the outgoing lane's old spot. Setup runs in OnStart so the incoming
    /// lane is ready while it moves. The swap and counter reset run in OnComplete.
    /// </summary>
    public void SwitchLanes(Game i_NextGame, Action i_Callback = null)
    {
        CurrentGame.BowlingBall.SetIsKinematic(true);
        var posCurrentGame = CurrentGame.transform.position;
        var posNextGame = i_NextGame.transform.position;

        CurrentGame.transform.DOMove(new Vector3(-20.1f, 0f, -17.3f), 1.5f).OnStart(() => 
        { 
            if( CurrentGame.PinPool != null )
            {
                CurrentGame.PinPool.HideAll();
            }

            // At exactly 1 strike, before the tutorial is done, the incoming lane gets the
            // tutorial layout instead of a random one.
            if ( !Singleton<DataManager>.Instance.HasDoneTutorial && Singleton<DataManager>.Instance.CurrentStrikes == 1 )
            {
                LevelManager.SetTutorialLevel(i_NextGame);
            }
            else
            {
                LevelManager.Randomize(i_NextGame, Singleton<DataManager>.Instance.CurrentStrikes);
            }
            InitGame(i_NextGame);
            
            i_NextGame.transform.DOMove(posCurrentGame, 1.5f);
            // Input stays paused for the whole move and returns to WaitingInput in OnComplete.
            CurrentInputState = GameInputState.Paused;
            Singleton<CameraManager>.Instance.SwitchBgColor();
        }).OnComplete(() => 
        {
            Singleton<TrajectoryDesigner>.Instance.IsEnabled = true;
            // The outgoing lane takes the incoming lane's starting position, so it waits there as
            // the next lane.
            CurrentGame.transform.position = posNextGame;
            var temp = i_NextGame;
            i_NextGame = CurrentGame;
            CurrentGame = temp;
            NextGame = i_NextGame;

            // The gift lane never stays queued as NextGame. It is replaced by whichever of GameA
            // and GameB is not current.
            if( NextGame == GiftGame )
            {
                NextGame = CurrentGame == GameA ? GameB : GameA;
            }
            CurrentInputState = GameInputState.WaitingInput;

            if ( !Singleton<DataManager>.Instance.HasDoneTutorial && Singleton<DataManager>.Instance.CurrentStrikes == 1 )
            {
                Singleton<GUIManager>.Instance.TutorialManager.IsSecondTutorial = true;
                Singleton<GUIManager>.Instance.TutorialManager.MoveToNextTutorialStage();
            }

            // Counters reset only after the swap, so PinsNumberToHit reflects the lane now in
            // play.
            PinsDown = 0;
            PinsNumberToHit = CurrentGame.PinsNumberToHit;
            i_Callback.InvokeSafe();
        });
    }

    public void GameOver()
    {
        // Saves before any branch, so every game-over path keeps the data stored so far.
        Singleton<DataManager>.Instance.Save(false);

        // Losing a scheduled bonus round still counts as a completion, just without strike
        // particles. LevelComplete also clears the flag.
        if( CurrentGame == GiftGame && m_ForceGiftLevelComplete )
        {
            m_ForceGiftLevelComplete = false;
            LevelComplete(false);
        }
        else
        {
            m_IsPinsHitEnabled = false;
            CurrentGame.BowlingBall.tag = Tags.Untagged;
            killGameOverTweens();

            if ( CurrentGame == GiftGame )
            {
                Singleton<GUIManager>.Instance.ShowScreen(Singleton<GUIManager>.Instance.Screens.GiftSummary, false);
            }
            else
            {
                // During the tutorial a miss never ends the run: the lane is continued and the
                // tutorial restarts.
                if( !Singleton<DataManager>.Instance.HasDoneTutorial )
                {
                    ContinueGame();
                    Singleton<GUIManager>.Instance.TutorialManager.StartTutorial();
                }
                else
                {
                    Singleton<SoundManager>.Instance.PlayLoseTauntSound();
                    Singleton<GUIManager>.Instance.ShowScreen(Singleton<GUIManager>.Instance.Screens.GameOverContinue, false);
                }
            }
        }
    }

    /// <summary>
    /// Final game over: updates data, logs round, pin and strike details to three analytics
    /// services, may show an ad, then opens the GameOver screen.
    /// </summary>
    public void GameOverNoContinue()
    {
        Singleton<DataManager>.Instance.OnGameOver();
        string details = $"CurrentGameRounds: {Singleton<DataManager>.Instance.CurrentGameRounds} (Max: {Singleton<DataManager>.Instance.GetInt(eDataTypeInt.TotalGameRounds)})" +
                                    $"  Pins: {Singleton<DataManager>.Instance.CurrentPins} (Max: {Singleton<DataManager>.Instance.GetInt(eDataTypeInt.Pins)})" +
                                    $"  Diamonds: {Singleton<DataManager>.Instance.GetInt(eDataTypeInt.Diamonds)}" +
                                    $"  CurrentStrikes: {Singleton<DataManager>.Instance.CurrentStrikes} (Best: {Singleton<DataManager>.Instance.GetInt(eDataTypeInt.StrikesBest)})" +
                                    $" Videos: {Singleton<DataManager>.Instance.TotalVideosWatched}" +
                                    $" Facebook: {Singleton<DataManager>.Instance.FacebookUserName}";

        GoogleAnalyticsV4.instance.LogEvent("GameOver-Details", details, "None", 0);
        GoogleAnalyticsV4.instance.LogEvent("GameOver", "StrikesBest", Singleton<DataManager>.Instance.StrikesBest.ToString(), 0);

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "game", Singleton<DataManager>.Instance.CurrentStrikes);

        AnalyticsEvent.LevelFail(Singleton<DataManager>.Instance.CurrentStrikes);
        AnalyticsEvent.LevelComplete(Singleton<DataManager>.Instance.StrikesBest);

        if( Singleton<DataManager>.Instance.CurrentGameRounds % GameOverRoundsInterstitial == 0 )
        {
            Debug.LogError("Showing GameOver Ad");
            Singleton<AdsManager>.Instance.ShowInterstitial();
        }

        Singleton<GUIManager>.Instance.ShowScreen(Singleton<GUIManager>.Instance.Screens.GameOver, false);
    }

    public void SkipLevel()
    {
        SwitchLanes(NextGame);
    }
    
    /// <summary>
    /// Re-initialises the current lane without laying it out again, so pins already down stay down.
    /// The level completes only if the number of downed pins equals the target exactly.
    /// </summary>
    public void ContinueGame()
    {
        InitGame(CurrentGame);
        int pinsDown = 0;
        foreach( var pin in CurrentGame.PinPool.Pins )
        {
            if ( pin.IsDown ) { pinsDown++; }
        }

        if ( pinsDown == CurrentGame.PinsNumberToHit )
        {
            LevelComplete();
        }
    }
    
    /// <summary>
    /// Stops all tweens first so that pending delayed calls, such as a scheduled SwitchLanes, do
    /// not run during or after the reload.
    /// </summary>
    public void RestartGame()
    {
        DOTween.KillAll();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    
    public void SetInputModePowerAndAim()
    {
        // Sets both the saved setting and this component's own copy, so they stay in step until
        // the next scene load.
        Singleton<DataManager>.Instance.InputMode = InputMode = InputMode.PowerAndAim;
    }
    
    public void SetInputModeDraw()
    {
        Singleton<DataManager>.Instance.InputMode = InputMode = InputMode.Draw;
    }
}

/// <summary>
/// Holds references to the UI screen objects, with helpers for checking and hiding them.
/// </summary>
[Serializable]
public class Screens
{
    public GameObject HUD;

    public GameObject Welcome;

    public GameObject GameOver;
    public GameObject GameOverContinue;

    public GameObject Settings;

    public GameObject PinsSelection;

    public GameObject LeaderBoard;

    public GameObject GiftSummary;
    public GameObject GiftOneMore;
    public GameObject GiftReminder;

    public GameObject Store;

    public GameObject Exit;

    public GameObject Pause;

    public GameObject SocialLogin;

    public GameObject ContinueFromHighScore;

    public GameObject RateUs;

    public GameObject HapticScreen;

    /// <summary>
    /// Only these seven screens count as blocking. Welcome, Pause, GameOverContinue and the other
    /// screens do not.
    /// </summary>
    public bool IsScreenActive => GameOver.activeSelf || Settings.activeSelf || PinsSelection.activeSelf || Store.activeSelf || Exit.activeSelf || LeaderBoard.activeSelf || GiftSummary.activeSelf;

    /// <summary>
    /// Deactivates every screen that has a field here except ContinueFromHighScore and
    /// HapticScreen. HUD is deactivated only when i_HideHUD is true.
    /// </summary>
    public void HideAll(bool i_HideHUD = false)
    {
        Welcome.SetActive(false);
        GameOver.SetActive(false);
        GameOverContinue.SetActive(false);
        Settings.SetActive(false);
        PinsSelection.SetActive(false);
        LeaderBoard.SetActive(false);
        GiftSummary.SetActive(false);
        GiftOneMore.SetActive(false);
        GiftReminder.SetActive(false);
        Store.SetActive(false);
        Exit.SetActive(false);
        Pause.SetActive(false);
        SocialLogin.SetActive(false);
        RateUs.SetActive(false);

        if ( i_HideHUD )
        {
            HUD.SetActive(false);
        }
    }
}
