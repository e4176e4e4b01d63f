/*
 * Plays the UI click sound on each click of a Button. The Button is taken from the same object
 * when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButtonSound : MonoBehaviour
{
    public Button Button;

    /// <summary>
    /// Reset fills the field in the editor, and Awake repeats the lookup at runtime.
    /// </summary>
    private void Reset()
    {
        if (Button == null) {
            Button =GetComponent<Button>();
        }
    }

    private void Awake()
    {
        if (Button == null) {
            Button = GetComponent<Button>();
        }
    }

    private void OnEnable()
    {
        // The listener is added on enable and removed on disable, so it is never registered twice.
        Button.onClick.AddListener(playSound);
    }

    private void OnDisable()
    {
        Button.onClick.RemoveListener(playSound);
    }

    private void playSound()
    {
        Singleton<SoundManager>.Instance.PlayUIClickSound();
    }
}
