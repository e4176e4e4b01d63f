/*
 * Facebook variant of SocialLoginButton. OnLogin hands the stored user token to LoginHandler and
 * reports the result through LoginSuccess or LoginFail. OnLoginSuccess records auto-login and the
 * Facebook name, then fetches the profile picture asynchronously into the login UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookLoginButton : SocialLoginButton
{
    public Text UserNameAndRank;

    //---------------------------------------------------------------------------------
    // Used for Inspector
    public void onFacebookInitComplete()
    {
        // Silent Facebook login
        Login(false);
    }

    protected override void OnLogin()
    {
        // The token is copied before AuthenticateFacebook runs. That call then overwrites
        // FacebookAccessTokenId with the SDK's current token once Facebook sign-in succeeds.
        LoginHandler.FacebookAccessTokenId = SocialLoginUI.UserTokenId;
        LoginHandler.AuthenticateFacebook((string i_ProfileName) => LoginSuccess(i_ProfileName), () => LoginFail());

        GoogleAnalyticsV4.instance.LogEvent("Social-Facebook-LoginStart", "None", "None", 0);

    }

    protected override void OnLoginSuccess(string i_ConnectedUserName)
    {
        Singleton<DataManager>.Instance.IsFacebookSocialAutoLogin = true;

        // < Brief > 
        // Override DataManager ProfileName from LoginHandler.cs
        // < /Brief > 
        Singleton<DataManager>.Instance.FacebookUserName = i_ConnectedUserName;

        PlayFabHelper.GetFacebookProfileImage("me", (Texture2D i_ProfileImage) =>
        {
            Debug.LogError("Fetched Facebook Profile Image Successfully".SetColor(Color.cyan));
            // A null texture from the fetch leaves the current profile image unchanged.
            if (i_ProfileImage != null)
            {
                SocialLoginUI.SetProfileImage(i_ProfileImage.ConvertToSprite());
            }
        });

        GoogleAnalyticsV4.instance.LogEvent("Social-Facebook-LoginFinished", string.Format("FacebookUserName: {0}",Singleton<DataManager>.Instance.FacebookUserName) , "None", 0);

    }
}
