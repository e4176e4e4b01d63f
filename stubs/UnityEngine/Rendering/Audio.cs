// Stand-in for Unity's UnityEngine.AudioClip and AudioSource: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>A sound asset, known by its name (its samples are not kept).</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays clips. Nothing is heard: PlayOneShot prints "Sound: clip name" unless muted, disabled
    /// or inactive.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private float m_Volume = 1f;

        public bool mute { get; set; }
        public bool loop { get; set; }
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        /// <summary>Starts the clip (state only).</summary>
        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip i_Clip)
        {
            PlayOneShot(i_Clip, 1f);
        }

        public void PlayOneShot(AudioClip i_Clip, float i_VolumeScale)
        {
            if (i_Clip != null && !mute && isActiveAndEnabled)
            {
                Debug.Log("Sound: " + i_Clip.name);
            }
        }
    }
}
