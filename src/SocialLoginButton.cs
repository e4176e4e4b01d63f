/*
 * Base behaviour for a social sign-in button: Login records whether to open the leaderboard
 * afterwards, shows a loading label and, unless PlayFab is already authenticated, hands off to the
 * subclass's OnLogin. Subclasses report the outcome through LoginSuccess or LoginFail, which
 * update the shared SocialLoginUI and, on success, run the subclass hook, raise
 * OnSocialLoginSuccess and grant a one-time social diamond reward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using PlayFab;
using PlayFab.ClientModels;
using System;
using Facebook.Unity;


public abstract class SocialLoginButton : MonoBehaviour
{
    [Header("References")]

    public SocialLoginUI SocialLoginUI;

    [Header("Events")]

    public Action OnSocialLoginSuccess;

    /// <summary>
    /// Set by Login and read in LoginSuccess, so it holds the choice made by the most recent Login
    /// call.
    /// </summary>
    protected bool m_ShowLeaderboardAfterConnect; 

    public virtual void Login(bool i_ShowLeaderboardAfterConnect = true)
    {
        m_ShowLeaderboardAfterConnect = i_ShowLeaderboardAfterConnect;

        SocialLoginUI.SignInText.text = "Loading";
        
        if(!LoginHandler.IsPlayFabAuthenticated())
        {
            OnLogin();
        }
        else
        {
            // Already authenticated: no platform login runs and neither the success hook nor
            // OnSocialLoginSuccess fires.
            SocialLoginUI.SetLoggedInIcon(true);
        }
    }

    protected void LoginSuccess(string i_ConnectedUserName)
    {
        Debug.LogError(string.Format("Login Finished Succesfully, User: {0}", i_ConnectedUserName).SetColor(Color.cyan));

        OnLoginSuccess(i_ConnectedUserName);

        OnSocialLoginSuccess.InvokeSafe();

        SocialLoginUI.SetLoggedInIcon(true);

        if(m_ShowLeaderboardAfterConnect)
        {
            Singleton<SocialManager>.Instance.ShowLeaderBoard();
        }

        // The flag limits the diamond reward to the first successful social login.
        if (!Singleton<DataManager>.Instance.IsSocialDiamondsCollected)
        {
            Singleton<DataManager>.Instance.AddDiamonds(SocialLoginUI.SocialDiamondsValue, false, true);
            Singleton<DataManager>.Instance.IsSocialDiamondsCollected = true;
        }
    }

    protected void LoginFail()
    {
        Debug.LogError(("Login Failed").SetColor(Color.cyan));

        SocialLoginUI.SetLoggedInIcon(false);
    }

    protected abstract void OnLogin();
    protected abstract void OnLoginSuccess(string i_ConnectUserName);
}
