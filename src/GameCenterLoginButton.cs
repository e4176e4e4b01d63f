using UnityEngine;

public class GameCenterLoginButton : SocialLoginButton
{
    public bool IsDebugShow;

    private void OnEnable()
    {
        // Hides the button everywhere except in the editor with IsDebugShow on.
        if (IsDebugShow && Application.isEditor)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    protected override void OnLogin()
    {
        // Does nothing if PlayFab is already logged in; no callback fires then.
        LoginHandler.Authenticate(Social.localUser, Platform.GameCenter, (string i_ProfileName) => LoginSuccess(i_ProfileName), () => LoginFail());
        GoogleAnalyticsV4.instance.LogEvent("Social-GameCenter-LoginStart", "None", "None", 0);
    }

    protected override void OnLoginSuccess(string i_ConnectedUserName)
    {
        // Enables Avatar buttons, which read this flag on enable.
        Singleton<DataManager>.Instance.IsSocialAutoLogin = true;

        // < Brief >  
        // Override DataManager ProfileName from LoginHandler.cs
        // < /Brief > 
        Singleton<DataManager>.Instance.GameCenterUserName = Social.localUser.userName;

        // < Brief > 
        // GameCenter Login grants the local player's actual name and id from...GC Users
        // not from linked Apple/GC username and password
        // < /Brief > 
        SocialLoginUI.SetDefaultProfileImage();

        GoogleAnalyticsV4.instance.LogEvent("Social-GameCenter-LoginFinished", string.Format("GameCenterUserName: {0}",Singleton<DataManager>.Instance.GameCenterUserName), "None", 0);
    }
}
