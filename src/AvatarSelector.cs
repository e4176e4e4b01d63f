/*
 * Gates an avatar choice behind a reward video unless DataManager already records it as unlocked,
 * keyed by the avatar's UI sprite name. On enable, an unlocked avatar goes straight to
 * unlockAvatar. Otherwise, if the first child's Image is showing, a click plays a reward video
 * whose callback unlocks the avatar. Unlocking hides that child image, adds a click that copies
 * this sprite into the shared AvatarImage, whitens the image, saves the unlock and logs it.
 * OnDisable clears every click listener, so OnEnable rebuilds them each time.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarSelector : MonoBehaviour
{
    private Button m_Button;
    private Avatar m_Avatar;
    private Image  m_RewardVideoImage;
    private void Awake()
    {
        if (m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }
        if (m_Avatar == null)
        {
            m_Avatar = GetComponent<Avatar>();
        }

        // Only the first child is checked. With no children the field stays null, and OnEnable
        // never adds the reward-video click for a locked avatar.
        if (m_RewardVideoImage == null && transform.childCount>0 && transform.GetChild(0) != null )
        {
            m_RewardVideoImage = transform.GetChild(0).GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        if (Singleton<DataManager>.Instance.IsAvatarUnlocked(m_Avatar.AvatarImageUI.sprite.name))
        {
            unlockAvatar();
            return;
        }

        //  Show a reward video to unlock this avatar
        if (m_RewardVideoImage!=null && m_RewardVideoImage.enabled)
        {
            m_Button.AddListener(showRewardOnClick);
        }
    }

    private void showRewardOnClick()
    {
        Singleton<AdsManager>.Instance.ShowRewardVideo((string x) => {
            Debug.LogError("Avatar Rewarded");
            unlockAvatar();
        });
    }

    private void unlockAvatar()
    {
        if (m_RewardVideoImage != null)
        {
            m_RewardVideoImage.enabled = false;
        }
        if (m_Button!=null)
        {
            m_Button.RemoveListener(showRewardOnClick);
        }
        if (m_Avatar!=null)
        {

            // < Brief >
            // User is switching avatar, set new sprite...have lambda func to ensure the prev CurrentImage on_change event..
            // ...won't fire back onto OnImageChanged once it is destroyed (this probably will mess the m_Button right.)
            // < /Brief >
            m_Button.AddListener(()=> { m_Avatar.SetAvatarToCurrentImage(); });

            m_Avatar.AvatarImageUI.color = Color.white;

            Singleton<DataManager>.Instance.SetAvatarUnlock(m_Avatar.AvatarImageUI.sprite.name, true);

            GoogleAnalyticsV4.instance.LogEvent("Impression", "Avatar-Selected", m_Avatar.AvatarImageUI.sprite.name, 0);

        }
    }

    private void OnDisable()
    {
        if (m_Button != null)
        {
            m_Button.onClick.RemoveAllListeners();
        }
    }
}
