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
        public bool mute { get; set; }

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
