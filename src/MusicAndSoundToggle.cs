/*
 * Drives the settings toggles. On each enable, the On/Off object pairs are set from DataManager's
 * music, SFX and vibration flags, and the setters write changes back through SoundManager or
 * DataManager.
 */
using UnityEngine;

public class MusicAndSoundToggle : MonoBehaviour {

    public GameObject MusicOn;
    public GameObject MusicOff;
    public GameObject SFXOn;
    public GameObject SFXOff;
    public GameObject VibrationOn;
    public GameObject VibrationOff;

	/// <summary>
	/// Each pair gets opposite states, so one of On/Off is visible. Changes made while enabled are
	/// not redrawn here until the next enable.
	/// </summary>
	private void OnEnable()
	{
        MusicOn.SetActive(!Singleton<DataManager>.Instance.IsMusicMuted);
        MusicOff.SetActive(Singleton<DataManager>.Instance.IsMusicMuted);

        SFXOn.SetActive(!Singleton<DataManager>.Instance.IsSFXMuted);
        SFXOff.SetActive(Singleton<DataManager>.Instance.IsSFXMuted);

        VibrationOn.SetActive(Singleton<DataManager>.Instance.IsVibrationEnabled);
        VibrationOff.SetActive(!Singleton<DataManager>.Instance.IsVibrationEnabled);
	}

    public void SetMusicMute(bool i_Value)
    {
        Singleton<SoundManager>.Instance.SetMusicMute(i_Value, true);
    }

    public void SetSFXMute(bool i_Value)
    {
        Singleton<SoundManager>.Instance.SetSFXMute(i_Value, true);
    }
	
    public void SetVibrationState (bool i_Enabled)
    {
        // Vibration is written straight to DataManager, and bool.ToString gives the analytics
        // label "True" or "False".
        Singleton<DataManager>.Instance.IsVibrationEnabled = i_Enabled;
        GoogleAnalyticsV4.instance.LogEvent("Vibration (HapticFeedback)", i_Enabled.ToString(), "None", 0);
    }
}
