/*
 * Buttons that each play one iOS haptic feedback type and store it as the game's chosen feedback.
 * The object deactivates itself on Awake, so it starts hidden.
 */
using UnityEngine;

/// <summary>
/// Haptic UI.
/// </summary>

public class HapticUI : MonoBehaviour 
{
	void Awake()
    {
        // Awake runs when the object first becomes active, so the object is hidden at that moment.
        gameObject.SetActive(false);
    }

    public void HapticLight()
    {
        // Each handler plays a type first and then records the same type on
        // GameManager.HapticFeedback; the two must change together.
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.ImpactLight;
    }

    public void HapticMedium()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.ImpactMedium;
    }

    public void HapticHeavy()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.ImpactHeavy;
    }

    public void HapticSuccess()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Success);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.Success;
    }

    public void HapticWarning()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Warning);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.Warning;
    }

    public void HapticFail()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Failure);
        Singleton<GameManager>.Instance.HapticFeedback = iOSHapticFeedback.iOSFeedbackType.Failure;
    }
}
