/*
 * Makes the remove-ads button non-interactable once no-ads is owned, checking on enable and on
 * each change event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class IsNoAdsPurchased : MonoBehaviour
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
        Singleton<DataManager>.Instance.OnNoAdsValueChanged += onNoAdsValueChanged;
        if (Singleton<DataManager>.Instance.IsNoAds && Button != null)
        {
            Button.interactable = false;
        }
    }

    void OnDisable()
    {
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnNoAdsValueChanged -= onNoAdsValueChanged;
        }
    }

    /// <summary>
    /// This handler only ever disables; a false value leaves the button as it is.
    /// </summary>
    private void onNoAdsValueChanged(bool i_Value)
    {
        if (i_Value && Button != null)
        {
            Button.interactable = false;
        }
    }
}
