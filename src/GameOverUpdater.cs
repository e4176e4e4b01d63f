/*
 * Fills the game-over texts from DataManager each time it is enabled, with best strikes defaulting
 * to 0. The restart button stays disabled while the object is active.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game over updater.
/// </summary>

public class GameOverUpdater : MonoBehaviour 
{
    public Text CurrentDiamonds;
    public Text CurrentStrikes;
    public Text BestStrikes;
    public Button RestartButton;

    private void OnEnable()
    {
        if (RestartButton != null)
        {
            // The button is optional; a null reference is skipped.
            RestartButton.enabled = false;
        }
        CurrentDiamonds.text = Singleton<DataManager>.Instance.CurrentDiamonds.ToString();
        CurrentStrikes.text = Singleton<DataManager>.Instance.CurrentStrikes.ToString();
        BestStrikes.text = Singleton<DataManager>.Instance.GetInt(eDataTypeInt.StrikesBest, 0).ToString();
    }

    private void OnDisable()
    {
        if (RestartButton != null)
        {
            RestartButton.enabled = true;
        }
    }
}
