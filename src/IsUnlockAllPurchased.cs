/*
 * Greys out the unlock-all button once everything is unlocked, checking the saved flag on enable
 * and listening for later changes while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class IsUnlockAllPurchased : MonoBehaviour
{
    public Button Button;

    void Awake()
    {
        if (Button == null)
        {
            Button = GetComponent<Button>();
        }
    }

    void OnEnable()
    {
        Singleton<DataManager>.Instance.OnIsAllUnlockedValueChanged += onIsAllUnlocked;
        if (Singleton<DataManager>.Instance.IsAllUnlocked && Button != null)
        {
            Button.interactable = false;
        }
    }

    void OnDisable()
    {
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnIsAllUnlockedValueChanged -= onIsAllUnlocked;
        }
    }

    /// <summary>
    /// A false value is ignored, so this class never re-enables the button.
    /// </summary>
    private void onIsAllUnlocked(bool i_Value)
    {
        if (i_Value && Button != null)
        {
            Button.interactable = false;
        }
    }
}
