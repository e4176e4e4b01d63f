// Stand-in for the iOS Haptic Feedback plug-in: not the plug-in, a plain replacement that prints what it was asked.
using UnityEngine;

/// <summary>
/// Haptic engine: a trigger is printed to standard output instead of shaking a device.
/// </summary>
public class iOSHapticFeedback
{
    public enum iOSFeedbackType
    {
        ImpactLight,
        ImpactMedium,
        ImpactHeavy,
        Success,
        Warning,
        Failure
    }

    private static readonly iOSHapticFeedback m_Instance = new iOSHapticFeedback();

    public static iOSHapticFeedback Instance
    {
        get { return m_Instance; }
    }

    public void Trigger(iOSFeedbackType i_Type)
    {
        Debug.Log(string.Format("[iOSHapticFeedback] Trigger {0}", i_Type));
    }
}
