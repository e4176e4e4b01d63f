/*
 * Shows the player's rank in this object's Text and keeps it current through DataManager's rank
 * event while enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerRankUpdater : MonoBehaviour
{
    public SocialLoginUI SocialLoginUI;

    private Text m_Text;

    private void Awake()
    {
        // If none is assigned, the nearest SocialLoginUI in the parents is used.
        if (SocialLoginUI == null)
        {
            SocialLoginUI = GetComponentInParent<SocialLoginUI>();
        }
    }

    private void OnEnable()
    {
        // The Text is fetched before the first update, because updateRankText writes to it at
        // once.
        m_Text = GetComponent<Text>();
        updateRankText(Singleton<DataManager>.Instance.PlayerRank);
        Singleton<DataManager>.Instance.OnPlayerRankValueChanged += updateRankText;
    }

    private void OnDisable()
    {
        if(Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnPlayerRankValueChanged -= updateRankText;
        }
    }

    private void updateRankText(int i_RankValue)
    {
        // For example, rank 12 becomes "#12".
        m_Text.text = String.Format("#{0}",i_RankValue);
        // Any rank value, including the one pushed on enable, sets the social icon to whether
        // PlayFab is signed in.
        SocialLoginUI.SetLoggedInIcon(LoginHandler.IsPlayFabAuthenticated());
    }
}
