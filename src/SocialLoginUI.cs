using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The social sign-in widget: its text, the signed-in and signed-out icons, the profile picture,
/// the diamonds given for the first social sign-in and the token the Facebook button reads.
/// </summary>
public class SocialLoginUI : MonoBehaviour
{
    public Text SignInText;
    public string UserTokenId = string.Empty;
    public int SocialDiamondsValue = 50;

    public GameObject LoggedInIcon;
    public GameObject LoggedOutIcon;
    public Image ProfileImage;
    public Sprite DefaultProfileImage;

    public string SignInLabel = "Sign In";

    /// <summary>Shows the matching icon; the text reads the player's social name, or SignInLabel.</summary>
    public void SetLoggedInIcon(bool i_IsLoggedIn)
    {
        if (LoggedInIcon != null)
        {
            LoggedInIcon.SetActive(i_IsLoggedIn);
        }

        if (LoggedOutIcon != null)
        {
            LoggedOutIcon.SetActive(!i_IsLoggedIn);
        }

        if (SignInText != null)
        {
            SignInText.text = i_IsLoggedIn ? Singleton<DataManager>.Instance.CurrentSocialUserName : SignInLabel;
        }
    }

    public void SetProfileImage(Sprite i_Sprite)
    {
        if (ProfileImage != null)
        {
            ProfileImage.sprite = i_Sprite;
        }
    }

    public void SetDefaultProfileImage()
    {
        SetProfileImage(DefaultProfileImage);
    }
}
