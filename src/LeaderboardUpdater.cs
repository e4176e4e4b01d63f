/*
 * Fills the leaderboard panel from SocialManager's ranks. Each enable shows the loading text and
 * starts a coroutine that waits for at least six ranks. It then writes rank, name and strikes into
 * the matching row and picks a profile picture from Facebook, from the current user's avatar, or
 * from a random avatar list. The row holding the current user's avatar is kept, so later avatar
 * changes announced by AvatarImageCurrent reach it without a full refresh.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class LeaderboardUpdater : MonoBehaviour
{
    public Image PlayerAvatarImage;
    public GameObject LeaderBoardItems;
    public Button InviteButton;
    public AvatarList AvatarList;
    public AvatarImage AvatarImageCurrent;

    public LeaderboardUpdaterItem[] Items;

    public Text LoadingText;

    private const string k_Title = "Rank | Name | BestStrikes\n";
    private const string k_Template = "{0} {1} {2}\n";

    private bool m_IsFinishedLoading;
    private LeaderboardUpdaterItem m_LoggedPlayerLeaderboardItem;

    void Awake()
    {
        // Subscribed for the object's lifetime rather than only while enabled, so avatar changes
        // still reach the stored row while the panel is hidden.
        AvatarImageCurrent.OnImageChanged += UpdatePlayerAvatar;
    }

    void OnDestroy()
    {
        AvatarImageCurrent.OnImageChanged -= UpdatePlayerAvatar;
    }

    void OnEnable()
    {
        LoadingText.gameObject.SetActive(true);
        LeaderBoardItems.SetActive(false);
        InviteButton.interactable = FB.IsLoggedIn;
        if (PlayerAvatarImage != null && AvatarImageCurrent != null && AvatarImageCurrent.GetImage() != null)
        {
            PlayerAvatarImage.sprite = AvatarImageCurrent.GetSprite();
        }
        StartCoroutine(waitForFullPlayerRanks());
    }

    private IEnumerator waitForFullPlayerRanks()
    {
        // The condition is polled every frame; if fewer than six ranks ever arrive, the loading
        // text stays up.
        yield return new WaitWhile(() => { return Singleton<SocialManager>.Instance.PlayerRanks.Count < 6; });
        updateLeaderBoard();
    }

    private void updateLeaderBoard()
    { 
        try
        {
            Debug.LogError("Updating leaderboard...");

            string currentName = Singleton<DataManager>.Instance.CurrentSocialUserName;

            LoadingText.gameObject.SetActive(false);
            LeaderBoardItems.SetActive(true);
            float dt = 0;
            for (int i = 0; i < Singleton<SocialManager>.Instance.PlayerRanks.Count; i++)
            {       
                LeaderBoardItem itemData = Singleton<SocialManager>.Instance.PlayerRanks[i];
                if (itemData != null && i < Items.Length && Items[i] != null)
                {
                    LeaderboardUpdaterItem itemUI = Items[i];
                    // Rows whose Id already matches the rank's Id are skipped, so re-enabling with
                    // unchanged ranks keeps the existing text and images.
                    if (itemUI.DisplayName != null && itemUI.Id != itemData.Id)
                    {
                        itemUI.Id = itemData.Id;

                        if (itemUI.RankPosition != null)
                        {
                            itemUI.RankPosition.text = string.Format("{0}", itemData.RankPosition);
                        }
                        if (itemUI.DisplayName != null)
                        {
                            itemUI.DisplayName.text = string.Format("{0}", itemData.DisplayName);
                        }
                        if (itemUI.BestStrikes != null)
                        {
                            itemUI.BestStrikes.text = string.Format("{0}", itemData.BestStrikes);
                        }

                        // Only names made up entirely of whitespace and Arabic or Hebrew letters
                        // go through Reverse; a name that also holds Latin letters or digits is
                        // left unchanged.
                        if (Regex.IsMatch(itemUI.DisplayName.text, @"^[\s\p{IsArabic}\p{IsHebrew}]+$"))
                        {
                            itemUI.DisplayName.text = itemUI.DisplayName.text.Reverse();
                        }

                        if (itemUI.ProfileImage != null)
                        {
                            // The image stays hidden until SetImage receives a sprite, so a failed
                            // or empty download leaves the row without a picture.
                            itemUI.ProfileImage.gameObject.SetActive(false);
                            // A row that now shows another player is no longer the current user's.
                            if (m_LoggedPlayerLeaderboardItem == itemUI)
                            {
                                m_LoggedPlayerLeaderboardItem = null;
                            }
                            // The literal "None" marks a missing network id.
                            if (itemData.FacebookId != "None")//Facebook
                            {
                                // Each download is delayed by dt, which grows by 0.1 s per
                                // refreshed row, so the requests are staggered at 0, 0.1, 0.2 s
                                // and so on.
                                DOVirtual.DelayedCall(dt, () => PlayFabHelper.GetFacebookProfileImage(itemData.FacebookId, (i_Texture) =>
                                {
                                    // The row may be destroyed before the download returns; these
                                    // null checks drop the result in that case.
                                    if (itemUI != null && itemUI.ProfileImage != null && i_Texture != null)
                                    {
                                        itemUI.SetImage(i_Texture.ConvertToSprite());    
                                    }
                                }));
                            }
                            else if ((itemData.GameCenterId != "None" ||  itemData.GooglePlayId != "None") && itemData.DisplayName == currentName)// Social network, current user
                            {
                                // The current user is matched by display name only, and this row
                                // is remembered for UpdatePlayerAvatar.
                                m_LoggedPlayerLeaderboardItem = itemUI;
                                itemUI.SetImage(AvatarImageCurrent.GetSprite());
                            }
                            else//random avatar
                            {
                                if (this.AvatarList != null)
                                {
                                    var avatar = this.AvatarList.GetRandomAvatar();
                                    if (avatar != null)
                                    {
                                        itemUI.SetImage(avatar);
                                    }
                                }
                            }

                            itemUI.Outline.enabled = false;
                            // Any row whose name equals the current user's name is outlined, so
                            // two players sharing that name are both highlighted.
                            if (itemData.DisplayName == currentName)
                            {
                                itemUI.Outline.enabled = true;
                            }
                            dt += 0.1f;
                        }
                    }
                }
            }
            LeaderBoardItems.SetActive(true);
        }
        catch (Exception e)
        {
            // Any failure is logged to the console and to analytics; rows filled before the
            // exception keep their new content.
            string info = string.Format("LeaderboardUpdater-updateLeaderBoard - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(info);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "LeaderboardUpdater-updateLeaderBoard", info, 0);
        }
    }

    public void UpdatePlayerAvatar()
    {
        if (m_LoggedPlayerLeaderboardItem != null)
        {
            m_LoggedPlayerLeaderboardItem.SetImage(AvatarImageCurrent.GetSprite());
        }
    }
}

public class LeaderboardUpdaterItem :MonoBehaviour
{
    /// <summary>
    /// Kept out of serialization, so rows start without an id and the first update refreshes each
    /// of them.
    /// </summary>
    [NonSerialized]
    public string Id;

    public Text RankPosition;
    public Text DisplayName;
    public Text BestStrikes;
    public Image ProfileImage;
    public Outline Outline;
    
    /// <summary>
    /// Editor reset hook that wires the fields from the children named Rank, Name, StrikesBest and
    /// ProfileImage.
    /// </summary>
    void Reset()
    {
        RankPosition = this.gameObject.FindObject("Rank").GetComponent<Text>();
        DisplayName = this.gameObject.FindObject("Name").GetComponent<Text>();
        BestStrikes = this.gameObject.FindObject("StrikesBest").GetComponent<Text>();
        ProfileImage = this.gameObject.FindObject("ProfileImage").GetComponent<Image>();
        Outline = GetComponent<Outline>();
    }

    public void SetImage(Sprite i_Sprite)
    {
        // A null sprite is ignored, which leaves the image hidden if it was hidden before.
        if (ProfileImage != null && i_Sprite != null)
        {
            ProfileImage.sprite = i_Sprite;
            ProfileImage.gameObject.SetActive(true);
        }
    }
}
