/*
 * Keeps a UI Image in step with a shared AvatarImage sprite, and lets a selector push its own
 * sprite back into that shared slot. Awake finds the Button and Image on the same object when they
 * are not assigned. OnEnable sets button interactivity from the auto-login flag. When UpdateImage
 * is set, it also copies the current sprite and subscribes to changes, and OnDisable removes that
 * same handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class Avatar : MonoBehaviour
{
    //--------------------------------------------------------------------
    public AvatarImage AvatarImage;
    public Image       AvatarImageUI;
    public bool        UpdateImage;
    //--------------------------------------------------------------------
    private Button m_Button;

    private void Awake()
    {
        if (m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }

        if (AvatarImageUI == null)
        {
            AvatarImageUI = GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        if (m_Button != null)
        {
            m_Button.interactable = Singleton<DataManager>.Instance.IsSocialAutoLogin;
        }

        // < Brief > 
        // Listen to current avatar image changes, on local data/asset changes (social logins/reward video...)
        // < /Brief > 
        if (UpdateImage && AvatarImageUI != null)
        {
            onImageChanged();
            // The immediate copy comes first so the image shows the current sprite even if no
            // change event ever fires. The matching removal in OnDisable stops a disabled avatar
            // from receiving updates.
            AvatarImage.OnImageChanged += onImageChanged;
        }

    }

    private void OnDisable()
    {
        if (UpdateImage && AvatarImageUI != null)
        {
            AvatarImage.OnImageChanged -= onImageChanged;
        }
    }

    // < Brief > 
    // Allows AvatarSelector to update current avatar on runtime
    // < /Brief > 
    public void SetAvatarToCurrentImage()
    {
        if (AvatarImage != null)
        {
            AvatarImage.SetSprite(AvatarImageUI.sprite);
        }
    }

    private void onImageChanged()
    {
        if (AvatarImageUI!=null)
        {
            // A null sprite from GetSprite leaves the previous UI sprite in place rather than
            // blanking the image.
            if (AvatarImage.GetSprite() != null)
            {
                AvatarImageUI.sprite = AvatarImage.GetSprite();
            }
        }
    }
}
