/*
 * Celebrates a new best strike score. While enabled it listens for the high-score event, then
 * plays confetti and a sound and shows each assigned text with a fixed message.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewHighScore : MonoBehaviour
{
    public Text[] Texts;
    public ParticleSystem Confetti;

    void OnEnable()
    {
        // Subscribed only while enabled, so a record set while this object is inactive gets no
        // celebration.
        Singleton<DataManager>.Instance.OnStrikesBestHighScore += onStrikesBestHighScore;
    }

    void OnDisable()
    {
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnStrikesBestHighScore -= onStrikesBestHighScore;
        }
    }

    private void onStrikesBestHighScore(int i_HighScore)
    {
        Confetti.Play();
        foreach (Text t in Texts)
        {
            if (t != null)
            {
                t.gameObject.SetActive(true);
                t.text = "New Highscore!";
            }
        }
        Debug.LogError(string.Format("New HighScore: {0}", i_HighScore));
        Singleton<SoundManager>.Instance.PlayHighScoreSound();
    }
}
