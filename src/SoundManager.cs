/*
 * Plays music and three separate sound-effect channels, each on its own AudioSource. It applies
 * the saved mute settings at Start and mutes everything while the application is out of focus.
 * Taunts play a random clip from their arrays.
 */
using System;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    [Header("Audio Sources")]
    public AudioSource MusicSource;
    public AudioSource SFXGameAudioSource;
    public AudioSource SFXUIAudioSource;
    public AudioSource SFXTauntAudioSource;

    [Header("Clips")]
    public AudioClip BowlingHitAboveThreeSFX;
    public AudioClip BowlingHitBelowEqualThreeSFX;
    public AudioClip DiamondPickupSFX;
    public AudioClip UIClickSFX;
    public AudioClip[] WOWTaunt;
    public AudioClip[] LoseTaunt;
    public AudioClip HighScoreSFX;

    private bool m_PrevMusicMuteState;
    private bool m_PrevSFXMuteState;


    // Use this for initialization
    public override void Awake()
    {
        base.Awake();

        // This only logs, so later calls on a missing source throw a NullReferenceException.
        if (MusicSource == null || SFXGameAudioSource == null || SFXUIAudioSource == null || SFXTauntAudioSource == null)
        {
            Debug.LogError("SoundManager Error, please set your sound references");
        }
    }

    void Start()
    {
        SetMusicAndSoundMuteToSavedData();
    }


    public void SetMusicMute(bool i_IsMute, bool i_Save = true)
    {
        m_PrevMusicMuteState = MusicSource.mute;

        MusicSource.mute = i_IsMute;

        if (i_Save)
            DataManager.Instance.IsMusicMuted = i_IsMute;
    }

    // Use saved data to set mute/unmutes for game music and Sfx
    public void SetMusicAndSoundMuteToSavedData()
    {
        // Passing true writes the values just read back into DataManager, leaving them unchanged.
        SetMusicMute(DataManager.Instance.IsMusicMuted, true);

        SetSFXMute(DataManager.Instance.IsSFXMuted, true);
    }

    public void SetSFXMute(bool i_IsMute, bool i_Save = true)
    {
        m_PrevSFXMuteState = SFXUIAudioSource.mute;

        // One flag controls all three effect sources, so UI clicks, game hits and taunts are
        // always muted together.
        SFXUIAudioSource.mute = SFXTauntAudioSource.mute = SFXGameAudioSource.mute = i_IsMute;

        if (i_Save)
            DataManager.Instance.IsSFXMuted = i_IsMute;
    }


    public void PlayPinHitSound(int i_NumberOfPins)
    {
        // Example: 4 pins play BowlingHitAboveThreeSFX. Three or fewer, including 0, play
        // BowlingHitBelowEqualThreeSFX.
        if (i_NumberOfPins > 3)
            SFXGameAudioSource.PlayOneShot(BowlingHitAboveThreeSFX);
        else
            SFXGameAudioSource.PlayOneShot(BowlingHitBelowEqualThreeSFX);
    }

    public void PlayDiamondPickupSound()
    {
        SFXGameAudioSource.PlayOneShot(DiamondPickupSFX, 1);
    }

    public void PlayUIClickSound()
    {
        SFXUIAudioSource.PlayOneShot(UIClickSFX);
    }

    public void PlayWowTauntSound()
    {
        playTauntSound(WOWTaunt);
    }

    public void PlayLoseTauntSound()
    {
        playTauntSound(LoseTaunt);
    }

    void playTauntSound(AudioClip[] i_Clip)
    {
        // An empty array plays nothing. A null slot picked at random is skipped, not retried.
        // Random.Range excludes the upper bound, so every slot can be picked.
        if (i_Clip.Length > 0)
        {
            AudioClip l_RandomClip = i_Clip[UnityEngine.Random.Range(0, i_Clip.Length)];

            if (l_RandomClip != null)
            {
                SFXTauntAudioSource.PlayOneShot(l_RandomClip);
            }
        }
    }

    public void PlayHighScoreSound()
    {
        SFXTauntAudioSource.PlayOneShot(HighScoreSFX);
    }


    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            // Passing false for i_Save mutes without overwriting the stored preferences, so
            // regaining focus restores them from DataManager.
            SetMusicMute(true, false);
            SetSFXMute(true, false);
        }
        else
            SetMusicAndSoundMuteToSavedData();
    }
}
