/*
 * Google Play variant of SocialLoginButton. Each login click configures and activates Play Games
 * as the Social platform before authenticating through LoginHandler. Success stores the Play name
 * and resets the login UI to the default profile image.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GooglePlayLoginButton : SocialLoginButton
{
    private void OnEnable()
    {
    }

    protected override void OnLogin()
    {
        var config = new PlayGamesClientConfiguration.Builder().AddOauthScope("profile").RequestServerAuthCode(false).RequestIdToken().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        // Activation must come before Authenticate, since LoginHandler then calls
        // PlayGamesPlatform.Instance and reads Social.localUser.
        PlayGamesPlatform.Activate();

        LoginHandler.Authenticate(Social.localUser, Platform.GooglePlay, (string i_ProfileName) => LoginSuccess(i_ProfileName), () => LoginFail());

        GoogleAnalyticsV4.instance.LogEvent("Social-GooglePlay-LoginStart", "None", "None", 0);
    }

    protected override void OnLoginSuccess(string i_ConnectedUserName)
    {
        Singleton<DataManager>.Instance.IsSocialAutoLogin = true;

        // < Brief > 
        // Override DataManager ProfileName from LoginHandler.cs
        // < /Brief > 
        Singleton<DataManager>.Instance.GooglePlayUserName = Social.localUser.userName;
        SocialLoginUI.SetDefaultProfileImage();

        GoogleAnalyticsV4.instance.LogEvent("Social-GooglePlay-LoginFinished", string.Format("GooglePlayUserName: {0}",Singleton<DataManager>.Instance.GooglePlayUserName), "None", 0);

    }
}
