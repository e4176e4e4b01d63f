/*
 * Offers the player a paid continue after a game round, either by spending diamonds or by watching
 * a reward video. Show picks the mode from a remote setting and from video availability, fills in
 * the price, swaps the buy and store buttons by balance, and then opens Panel. Once the player has
 * paid, either yes handler logs an analytics event and calls goToHighScore, which moves play to
 * the next game's lanes and sets levels from StrikesBest. The cost and the mode are read from the
 * managers on every access rather than cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreContinue : MonoBehaviour
{
    public GameObject Panel;
    public GameObject DiamondsContainer;
    public GameObject RewardVideoContainer;
    public Button OpenScreenButton;
    public Button YesDiamondsButton;
    public Button YesRewardVideoButton;
    public Button OpenStoreButton;
    public Button NoButton;
    public Text DiamondsValueText;
    

    /// <summary>
    /// The price grows by 50 for each full 100 of StrikesBest and stays within the remote min and
    /// max. With min 100, max 300 and StrikesBest 250, 250/100 is 2, giving 100 + 100 = 200, while
    /// StrikesBest 99 gives the minimum.
    /// </summary>
    public int DiamondsCost { get { return Mathf.Clamp(MinDiamondsValue + 50 * (Singleton<DataManager>.Instance.StrikesBest / 100), MinDiamondsValue, MaxDiamondsValue); } }
    public int MinDiamondsValue { get { return Singleton<RemoteSettingsManager>.Instance.MinHighScoreContinueDiamonds; } }
    public int MaxDiamondsValue { get { return Singleton<RemoteSettingsManager>.Instance.MaxHighScoreContinueDiamonds; } }
    public bool IsDiamondsBased { get { return Singleton<RemoteSettingsManager>.Instance.IsHighScoreContinueDiamondsBased; } }


    /// <summary>
    /// Listeners are added here and removed in OnDisable, so a disable and enable cycle does not
    /// leave a second handler on any button.
    /// </summary>
    void OnEnable()
    {
        if (YesDiamondsButton != null)
        {
            YesDiamondsButton.AddListener(YesContinueFromHighScoreClicked);
        }
        if (YesRewardVideoButton != null)
        {
            YesRewardVideoButton.AddListener(YesRewardVideoContinueFromHighScoreClicked);
        }

        if (NoButton != null)
        {
            NoButton.AddListener(NoClicked);
        }
    }

    void OnDisable()
    {
        if (YesDiamondsButton != null)
        {
            YesDiamondsButton.RemoveListener(YesContinueFromHighScoreClicked);
        }
        if (YesRewardVideoButton != null)
        {
            YesRewardVideoButton.RemoveListener(YesRewardVideoContinueFromHighScoreClicked);
        }
        if (NoButton != null)
        {
            NoButton.RemoveListener(NoClicked);
        }
    }

    public void Show()
    {
        // Both Panel and the price text are required; if either is unassigned, Show does nothing.
        if (Panel != null && DiamondsValueText != null)
        {
            // Diamonds mode is used when the remote setting asks for it, and also as a fallback
            // when no reward video is ready.
            if ((IsDiamondsBased || !Singleton<AdsManager>.Instance.IsVideoAvailable()))
            {
                if (DiamondsContainer != null)
                {
                    DiamondsContainer.SetActive(true);
                }
                if (RewardVideoContainer != null)
                {
                    RewardVideoContainer.SetActive(false);
                }

                DiamondsValueText.text = DiamondsCost.ToString();

                if (YesDiamondsButton != null)
                {
                    // The yes and store buttons are complementary. With a cost of 200 and 150
                    // diamonds the store button appears and the yes button hides; at 200 or more
                    // diamonds it is the reverse.
                    YesDiamondsButton.gameObject.SetActive((DiamondsCost <= Singleton<DataManager>.Instance.Diamonds));
                }
                if (OpenStoreButton != null)
                {
                    OpenStoreButton.gameObject.SetActive(DiamondsCost > Singleton<DataManager>.Instance.Diamonds);
                }
            }
            else
            {
                if (DiamondsContainer != null)
                {
                    DiamondsContainer.SetActive(false);
                }
                if (RewardVideoContainer != null)
                {
                    RewardVideoContainer.SetActive(true);
                }
            }
            
            Panel.SetActive(true);
        }
    }

    public void YesRewardVideoContinueFromHighScoreClicked()
    { 
        string info = string.Format("TotalGameRounds: {0} DiamondsCost: {1} Diamonds: {2} StrikesBest: {3} TotalVideosWatched: {4}"
            , Singleton<DataManager>.Instance.TotalGameRounds
            , DiamondsCost
            , Singleton<DataManager>.Instance.Diamonds
            , Singleton<DataManager>.Instance.StrikesBest
            , Singleton<DataManager>.Instance.TotalVideosWatched);
        GoogleAnalyticsV4.instance.LogEvent("Impression", "ContinueFromHighScoreRewardVideo-Start", info, 0);

        Debug.LogError("Showing ContinueHighScore Reward Video...");
        // The callback runs once the ad system reports the video finished. Its ad name argument is
        // ignored, and the continue is granted from there.
        Singleton<AdsManager>.Instance.ShowRewardVideo((i_AdName) =>
        {
            Debug.LogError("ContinueHighScore Reward Finished");
            GoogleAnalyticsV4.instance.LogEvent("Impression", "ContinueFromHighScoreRewardVideo-Finish", "None", 0);
            goToHighScore();
        });
    }

    public void YesContinueFromHighScoreClicked()
    {
        // The balance is checked again at click time, since the balance or the remote price may
        // have changed after Show set the button visibility.
        if (DiamondsCost <= Singleton<DataManager>.Instance.Diamonds)
        {
            string info = string.Format("TotalGameRounds: {0} DiamondsCost: {1} Diamonds: {2} StrikesBest: {3} TotalVideosWatched: {4}"
                , Singleton<DataManager>.Instance.TotalGameRounds
                , DiamondsCost
                , Singleton<DataManager>.Instance.Diamonds
                , Singleton<DataManager>.Instance.StrikesBest
                , Singleton<DataManager>.Instance.TotalVideosWatched);
            GoogleAnalyticsV4.instance.LogEvent("Impression", "HighScoreContinue-Yes", info, 0);

            // The cost is deducted as a negative add before goToHighScore, so the game moves on
            // only after payment.
            Singleton<DataManager>.Instance.AddDiamonds(-DiamondsCost, false, true);
            goToHighScore();  
        }
    }

    /// <summary>
    /// Both yes paths share this method, so the video continue and the diamond continue lead to the
    /// same game state.
    /// </summary>
    private void goToHighScore()
    {
        Singleton<GameManager>.Instance.SwitchLanes(Singleton<GameManager>.Instance.NextGame);
        Singleton<GUIManager>.Instance.FlyInTween();
        Singleton<GUIManager>.Instance.FlyOutTween();

        Singleton<DataManager>.Instance.SetLevels(Singleton<DataManager>.Instance.StrikesBest);
    }

    public void NoClicked()
    {
        // Declining only records the choice, with the same context string as the yes paths;
        // nothing here hides the panel or changes game state.
        string info = string.Format("TotalGameRounds: {0} DiamondsCost: {1} Diamonds: {2} StrikesBest: {3} TotalVideosWatched: {4}"
            , Singleton<DataManager>.Instance.TotalGameRounds
            , DiamondsCost
            , Singleton<DataManager>.Instance.Diamonds
            , Singleton<DataManager>.Instance.StrikesBest
            , Singleton<DataManager>.Instance.TotalVideosWatched);
        GoogleAnalyticsV4.instance.LogEvent("Impression", "HighScoreContinue-No", info, 0);
    }
}
