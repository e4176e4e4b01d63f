/*
 * Drives the game's menu layer. On each scene load it resets and tweens the start-screen elements,
 * then picks at most one prompt to show a second later: social login, rate us, or high-score
 * continue. Screens are switched through the shared Screens object. Continuing or skipping a level
 * is paid for either by deducting stored diamonds or by finishing a reward video; GameManager then
 * changes the game and the outcome is logged to analytics. Floating diamond labels are animated
 * from a world position into the HUD counter, and Escape routes to closing a screen, pausing, or
 * asking to exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class GUIManager : Singleton<GUIManager>
{
	public TutorialManager TutorialManager;

    /// <summary>
    /// Duration shared by both fly-in tweens, for the restart group and for the FlyIn panel.
    /// </summary>
    public float RestartButtonDuration = 1f;
       
    public Screens Screens;

    public Text Title;

    public Text SubTitle;

    public HighScoreContinue HighScoreContinue;

    public GameObject Rank;

    public GameObject Bottom;

    public GameObject RestartFlyIn;

    public RectTransform FlyIn;

    public Gift Gift;

    public Image CameraSwitchButton;

    private Vector3 m_OrgTop;
    private Vector3 m_OrgBottom;
    /// <summary>
    /// Captured in Awake before OnSceneLoaded displaces the elements, so the fly-in tweens can
    /// return them to their authored layout.
    /// </summary>
    private Vector3 m_OrgRestartFlyInPosition;
	private Vector3 m_OrgFlyInPosition;

    public RectTransform DiamondHUDPos;

    public Text[] DiamondTexts;
    /// <summary>
    /// Seconds for the pop-in phase of SetDiamondText (fade in, rise, scale up);
    /// DiamondTextAnimationSpeed2 is the length of the flight to the HUD.
    /// </summary>
    public float DiamondTextAnimationSpeed = 0.5f;
    public float DiamondTextAnimationSpeed2 = 0.5f;
    public AvatarList AvatarList;
    public Action BallsItemDeselect;
    public Action PinsItemDeselect;
    public Action LanesItemDeselect;

    public string IOSRateUsURL;
    public string AndroidRateUsURL;

    /// <summary>
    /// Counts DiamondsCheat taps; reset only when the reward fires.
    /// </summary>
    private int m_DiamondsCheatClickCount;
    /// <summary>
    /// Counts ShowHaptic calls and is never reset here, so once it passes 5 every further call
    /// shows the haptic screen.
    /// </summary>
    private int m_ShowHaptic;
    /// <summary>
    /// Last diamond cost paid for a continue or skip, reported in the reward-video analytics
    /// events.
    /// </summary>
    private int m_PrevDiamondsContinueValue;

    public override void Awake()
    {
        base.Awake();

        // Positions are captured here, once, before OnSceneLoaded moves the elements off screen;
        // FlyInTween and RestartFlyInTween tween back to these values.
        m_OrgBottom = Bottom.transform.position;
        m_OrgRestartFlyInPosition = RestartFlyIn.transform.localPosition;
		m_OrgFlyInPosition = FlyIn.transform.localPosition;

        if (TutorialManager == null)
        {
            Debug.LogError("Please set TutorialManager reference");
        }

        // A zero-duration fade hides every floating diamond label until SetDiamondText fades one
        // in.
        for (int i=0; i<DiamondTexts.Length; i++)
        {
            DiamondTexts[i].DOFade(0, 0f);
        }
    }

    public override void OnSceneLoaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
    {
        base.OnSceneLoaded(i_Scene, i_LoadSceneMode);

        // Both fly-in groups start hidden and displaced. The restart group goes 300 units above
        // its current local y, and the FlyIn panel goes 1.5 screen widths to the left (x = -1620
        // on a 1080-pixel-wide screen). Zero-duration tweens apply each move at once.
        RestartFlyIn.SetActive(false);
        RestartFlyIn.transform.localPosition = new Vector3(0, RestartFlyIn.transform.localPosition.y + 300f, 0);

        FlyIn.gameObject.SetActive(false);
        FlyIn.DOLocalMoveX(-Screen.width * 1.5f, 0f);

        // Passing false leaves the HUD visible while the other screens are hidden.
        ShowScreen(Screens.Welcome, false);

        AvatarList.OnSceneLoaded();

        // The reminder shows once per collected gift, because the flag is cleared before the
        // screen is activated.
        if(Singleton<DataManager>.Instance.WasGiftCollected && !Singleton<DataManager>.Instance.IsNotificationAllowed)
        {
			Singleton<DataManager>.Instance.WasGiftCollected = false;
			Debug.LogError("Showing Gift Reminder permission screen");
			Screens.GiftReminder.SetActive(true);
        }

        // After a 1 s delay at most one prompt is chosen, in priority order: social login, then
        // rate us, then high-score continue. For example, with 3 rounds played and a best of 10
        // strikes, the social login branch matches through its second clause, provided the static
        // dismissed flag and both auto-login flags are false.
        DOVirtual.DelayedCall(1f, () => 
        {
            if ( ( Singleton<DataManager>.Instance.CurrentGameRounds > Singleton<GameManager>.Instance.TotalGameRoundsForSocialLogin || 
                   ( Singleton<DataManager>.Instance.CurrentGameRounds > 2 && Singleton<DataManager>.Instance.StrikesBest >= 10 ) ) && 
                   !GameManager.s_IsSocialLoginDismissed && 
                   !Singleton<DataManager>.Instance.IsSocialAutoLogin && 
                   !Singleton<DataManager>.Instance.IsFacebookSocialAutoLogin )
            {
                // The static flag is set before showing, so this prompt is offered only once while
                // the flag stays set. That holds even if ShowSocialLogin finds the player already
                // authenticated and shows nothing.
                GameManager.s_IsSocialLoginDismissed = true;
                ShowSocialLogin();
            }
            else if ( ( Singleton<DataManager>.Instance.CurrentGameRounds > Singleton<GameManager>.Instance.TotalGameRoundsForRateUs ||
                        ( Singleton<DataManager>.Instance.CurrentGameRounds > 4 && Singleton<DataManager>.Instance.StrikesBest >= 20 ) ) &&
                        !GameManager.s_IsRateUsDismissed )
            {
                // Same one-shot pattern as the social login; ShowRateUs still checks the rated and
                // forbidden flags itself.
                GameManager.s_IsRateUsDismissed = true;
                ShowRateUs();
            }
            else if (Singleton<DataManager>.Instance.CurrentGameRounds == 0 && Singleton<DataManager>.Instance.StrikesBest > 2)
            {
                DOVirtual.DelayedCall(1f, () =>
                {
                    HighScoreContinue.Show();
                });
            }
        });        
    }
    void Start ()
    {
        // The tutorial runs only for a player who has not finished it and whose best is under 2
        // strikes; anyone else is marked as done, so later starts take the same branch.
        if (!Singleton<DataManager>.Instance.HasDoneTutorial && Singleton<DataManager>.Instance.StrikesBest < 2)
        {
            TutorialManager.gameObject.SetActive(true);
        }
        else
        {
            TutorialManager.gameObject.SetActive(false);
            Singleton<DataManager>.Instance.HasDoneTutorial = true;
        }
    }

	public void ShowScreenWelcomeScreen()
	{
		ShowScreen (Screens.Welcome);
	}

    /// <summary>
    /// Hides everything first so only the requested screen remains active; i_HideHUD is passed
    /// through to HideAll.
    /// </summary>
    public void ShowScreen(GameObject i_Screen, bool i_HideHUD = false)
    {
        Screens.HideAll(i_HideHUD);
        i_Screen.SetActive(true);
    }

    /// <summary>
    /// Acts only on the start screen. A touch there advances tutorial stage 0 and sends the title
    /// elements off screen. It then brings in the fly-in groups unless the current game is the gift
    /// game, and finally initializes input.
    /// </summary>
    public void OnTouchDown()
    {
        if (Singleton<GameManager>.Instance.CurrentInputState == GameInputState.StartScreen)
        {
            if (TutorialManager.TutorialStage == 0)
            { 
                TutorialManager.MoveToNextTutorialStage();                   
            }                

            FlyOutTween();

            if(Singleton<GameManager>.Instance.CurrentGame != Singleton<GameManager>.Instance.GiftGame)
            {
                FlyInTween();
            }

            Singleton<InputManager>.Instance.Init();
        }
    }

    public void FlyOutTween()
    {       
        Title.DOFade(0, 1f);
        // Killing the subtitle's tweens first stops any tween already running on it from competing
        // with the fade-out.
        SubTitle.DOKill();
        SubTitle.DOFade(0, 1f);
		// Moves are relative, 1000 units from wherever each element currently is, so a second call
		// would push them further rather than to a fixed spot.
		HighScoreContinue.OpenScreenButton.transform.DOLocalMoveX(1000, 3f).SetRelative();
		Rank.transform.DOLocalMoveX(-1000, 3f).SetRelative();
        Bottom.transform.DOLocalMoveY(-1000, 1.5f).SetRelative();
    }

    public void FlyInTween()
    {
        RestartFlyInTween();

        FlyIn.gameObject.SetActive(true);
		// Only x is tweened; the panel keeps its current y.
		FlyIn.DOLocalMoveX(m_OrgFlyInPosition.x, RestartButtonDuration); 
    }

    public void RestartFlyInTween()
    {
        RestartFlyIn.SetActive(true);
        RestartFlyIn.transform.DOLocalMove(m_OrgRestartFlyInPosition, RestartButtonDuration);
    }
          
    public void ShowOneMoreGiftRewardVideo()
    {
        // The Finish event is logged only from the reward callback, so a video that never rewards
        // leaves just the Start event.
        GoogleAnalyticsV4.instance.LogEvent("Impression", "ShowOneMoreGift-Start", "None", 0);

        ShowRewardVideo(() =>
        {
            GoogleAnalyticsV4.instance.LogEvent("Impression", "ShowOneMoreGift-Finish", "None", 0);

            // Once rewarded, the gift game is started with all screens hidden and the current
            // diamond count reset to 0.
            Screens.HideAll();
            Singleton<GameManager>.Instance.InitGame(Singleton<GameManager>.Instance.GiftGame);
            Singleton<DataManager>.Instance.CurrentDiamonds = 0;
        });
    }

    /// <summary>
    /// i_Callback runs only from AdsManager's reward callback, so nothing happens if that callback
    /// never fires; the ad name passed back is ignored.
    /// </summary>
    public void ShowRewardVideo(Action i_Callback)
    {
        Singleton<AdsManager>.Instance.ShowRewardVideo((i_AdName) =>
        {
            Debug.LogError("Reward Finished");
            i_Callback.InvokeSafe();
        });
    }

    public void SendButtonImpression(string i_ButtonName)
    {
        var sendText = string.Format("{0}-Clicked",i_ButtonName);
        GoogleAnalyticsV4.instance.LogEvent("Impression", sendText, "None", 0);
    }

    public void OpenFacebookPage()
    {
        GoogleAnalyticsV4.instance.LogEvent("Impression", "OpenFacebookUrl", "PelteNix", 0);
        Application.OpenURL("https://www.facebook.com/peltenix");
    }

    public void OpenInstagramPage()
    {
        GoogleAnalyticsV4.instance.LogEvent("Impression", "OpenInstagramPage", "PelteNix", 0);
        Application.OpenURL("https://www.instagram.com/peltenixstudio/");
    }

    public void OpenTwitterPage()
    {
        GoogleAnalyticsV4.instance.LogEvent("Impression", "OpenTwitterPage", "PelteNix", 0);
        Application.OpenURL("https://twitter.com/peltenixstudios");
    }

    public void OpenWebsite()
    {
        GoogleAnalyticsV4.instance.LogEvent("Impression", "OpenWebsite", "PelteNix", 0);
        Application.OpenURL("http://peltenix.com");
    }

    public void DiamondsCheat()
    {
        // Works only when the remote setting enables it. The 11th tap (count above 10) adds 500
        // diamonds, resets the count and moves the saved gift time back 60 minutes. It then
        // reloads Gift.GiftTime from DataManager so the widget and the stored value agree.
        if (Singleton<RemoteSettingsManager>.Instance.DiamondsCheat)
        {
            m_DiamondsCheatClickCount++;
            if (m_DiamondsCheatClickCount > 10)
            {
                Singleton<DataManager>.Instance.AddDiamonds(500, false, true);
                m_DiamondsCheatClickCount = 0;

                Singleton<DataManager>.Instance.SaveGiftTime(Gift.GiftTime.AddMinutes(-60));
                Gift.GiftTime = Singleton<DataManager>.Instance.GetGiftTime();
            }
        }
    }

    public void ShowHaptic()
    {
        m_ShowHaptic++;
        if (m_ShowHaptic > 5)
        {
            Screens.HapticScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing when the stored balance is below the cost. Otherwise the cost is remembered for
    /// later reward-video analytics, deducted by adding its negative, and the game continues. The
    /// analytics text is built after the deduction, so DiamondsLeft shows the balance that remains.
    /// </summary>
    public void ContinueGameUIWithDiamonds(int i_DiamondsValue)
    {
        var diamondsNow = Singleton<DataManager>.Instance.GetInt(eDataTypeInt.Diamonds);
        if (diamondsNow >= i_DiamondsValue)
        {
            m_PrevDiamondsContinueValue = i_DiamondsValue;
            Singleton<DataManager>.Instance.AddDiamonds(-i_DiamondsValue, false, true);
            Singleton<GameManager>.Instance.ContinueGame();

            string strDimension = string.Format("DiamondsLeft: {0} Cost: {1} Strikes: {2} BestStrikes: {3}",
                                                Singleton<DataManager>.Instance.Diamonds,
                                                i_DiamondsValue,
                                                Singleton<DataManager>.Instance.CurrentStrikes,
                                                Singleton<DataManager>.Instance.StrikesBest);

            GoogleAnalyticsV4.instance.LogEvent("Continue", "Diamonds", strDimension, 0);
        }
    }

    public void ContinueGameUIWithRewardVideo()
    {
        // Every effect waits for the reward callback: the game continues, the video is counted,
        // screens close, and the event is logged with the last diamond cost paid.
        ShowRewardVideo(() => 
        {
            Singleton<GameManager>.Instance.ContinueGame();
            Singleton<DataManager>.Instance.TotalVideosWatched++;
            Screens.HideAll();

            string strDimension = string.Format("Diamonds: {0} TotalVideosWatched: {1} PrevDiamondsContinue: {2} Strikes: {3} BestStrikes: {4}",
                                                Singleton<DataManager>.Instance.Diamonds,
                                                Singleton<DataManager>.Instance.TotalVideosWatched,
                                                m_PrevDiamondsContinueValue,
                                                Singleton<DataManager>.Instance.CurrentStrikes,
                                                Singleton<DataManager>.Instance.StrikesBest);

            GoogleAnalyticsV4.instance.LogEvent("Continue", "RewardVideos", strDimension, 0);
        });
    }

    /// <summary>
    /// Same balance check and deduction as ContinueGameUIWithDiamonds, but here the analytics event
    /// is sent before SkipLevel runs.
    /// </summary>
    public void SkipLevelGameUIWithDiamonds(int i_DiamondsValue)
    {
        var diamondsNow = Singleton<DataManager>.Instance.GetInt(eDataTypeInt.Diamonds);
        if (diamondsNow >= i_DiamondsValue)
        {
            m_PrevDiamondsContinueValue = i_DiamondsValue;
            Singleton<DataManager>.Instance.AddDiamonds(-i_DiamondsValue, false, true);

            string strDimension = string.Format("DiamondsLeft: {0} Cost: {1} Strikes: {2} BestStrikes: {3}",
                                                Singleton<DataManager>.Instance.Diamonds,
                                                i_DiamondsValue,
                                                Singleton<DataManager>.Instance.CurrentStrikes,
                                                Singleton<DataManager>.Instance.StrikesBest);

            GoogleAnalyticsV4.instance.LogEvent("Continue", "SkipLevelDiamonds", strDimension, 0);

            Singleton<GameManager>.Instance.SkipLevel();
        }
    }
    public void SkipLevelUIWithRewardVideo()
    {
        // Screens are hidden and the event is logged before SkipLevel is called, all inside the
        // reward callback.
        ShowRewardVideo(() => 
        {
            Singleton<DataManager>.Instance.TotalVideosWatched++;
            Screens.HideAll();

            string strDimension = string.Format("Diamonds: {0} TotalVideosWatched: {1} PrevDiamondsContinue: {2} Strikes: {3} BestStrikes: {4}",
                                    Singleton<DataManager>.Instance.Diamonds,
                                    Singleton<DataManager>.Instance.TotalVideosWatched,
                                    m_PrevDiamondsContinueValue,
                                    Singleton<DataManager>.Instance.CurrentStrikes,
                                    Singleton<DataManager>.Instance.StrikesBest);

            GoogleAnalyticsV4.instance.LogEvent("Continue", "SkipLevelRewardVideo", strDimension, 0);

            Singleton<GameManager>.Instance.SkipLevel();
        });
    }

    public void ShowSocialLogin()
    {
        // The screen is shown only to players not yet authenticated.
        if (!LoginHandler.IsPlayFabAuthenticated())
        {
            Screens.SocialLogin.SetActive(true);
        }
    }

    public void ShowRateUs()
    {
        // Rate-us appears only if the player has neither rated nor been barred from seeing it.
        if (!Singleton<DataManager>.Instance.IsRated &&
            !Singleton<DataManager>.Instance.IsShowRateForbidden)
        {
            Screens.RateUs.SetActive(true);
        }
    }

    /// <summary>
    /// Traced with both speeds at 0.5: the label fades in, rises one world unit and scales from 0
    /// to 1 during 0–0.5 s. At 0.75 s it starts flying to DiamondHUDPos (arriving at 1.25 s) and
    /// i_CallBack fires. At 1.0 s it fades and shrinks over 0.35 s, finishing at 1.35 s.
    /// i_TextIndex must lie within DiamondTexts.
    /// </summary>
    public void SetDiamondText(int i_TextIndex, Vector3 i_DiamondPosition, TweenCallback i_CallBack)
    {
        DiamondTexts[i_TextIndex].gameObject.SetActive(true);
        // Resetting alpha and scale to zero and placing the label at the diamond's screen point
        // gives every run the same starting state.
        DiamondTexts[i_TextIndex].DOFade(0, 0f);
        DiamondTexts[i_TextIndex].transform.localScale = Vector3.zero;
        DiamondTexts[i_TextIndex].transform.position = Camera.main.WorldToScreenPoint(i_DiamondPosition);

        DiamondTexts[i_TextIndex].DOFade(1, DiamondTextAnimationSpeed);
        DiamondTexts[i_TextIndex].transform.DOMove(Camera.main.WorldToScreenPoint(i_DiamondPosition + Vector3.up), DiamondTextAnimationSpeed).SetEase(Ease.OutBack);

        DiamondTexts[i_TextIndex].transform.DOScale(Vector3.one, DiamondTextAnimationSpeed).SetEase(Ease.OutBack);

        DOVirtual.DelayedCall(DiamondTextAnimationSpeed2 + 0.25f, i_CallBack);
        DiamondTexts[i_TextIndex].rectTransform.DOMove(DiamondHUDPos.position, DiamondTextAnimationSpeed2).SetDelay(DiamondTextAnimationSpeed + 0.25f);
        DiamondTexts[i_TextIndex].DOFade(0, 0.35f).SetDelay(DiamondTextAnimationSpeed + 0.25f + DiamondTextAnimationSpeed2 - 0.25f);
        DiamondTexts[i_TextIndex].transform.DOScale(0, 0.35f).SetDelay(DiamondTextAnimationSpeed + 0.25f + DiamondTextAnimationSpeed2 - 0.25f);
    }

    void Update()
    {
        // Unity reports the Android back button as Escape, so it takes this path too.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseScreenOrExitGame();
        }
    }

	public void ShowPauseScreen()
    {
        Screens.Pause.SetActive(true);
    }

	/// <summary>
	/// Priority: any open screen returns to the welcome screen, otherwise active gameplay pauses,
	/// otherwise the exit prompt opens.
	/// </summary>
	public void CloseScreenOrExitGame()
    {
        if (Screens.IsScreenActive)
        {
			ShowScreenWelcomeScreen ();
        }			 
        else if (Singleton<GameManager>.Instance.CurrentInputState == GameInputState.Playing)
        {
			ShowPauseScreen ();
        }
        else
        {
            Screens.Exit.SetActive(true);
        }        
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void OpenRateUsURL()
    {        
        Application.OpenURL(AndroidRateUsURL);
    }
}
