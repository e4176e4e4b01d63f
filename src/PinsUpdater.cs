/*
 * Shows the best strikes score in a Text and follows DataManager's change event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PinsUpdater : MonoBehaviour
{
    public Text Text;

    private void OnEnable()
    {
        Singleton<DataManager>.Instance.OnStrikesBestScoreValueChanged += onStrikesBestScoreValueChanged;
        // Pushing the current value right after subscribing makes the text correct on enable,
        // before any change arrives.
        onStrikesBestScoreValueChanged(Singleton<DataManager>.Instance.StrikesBest);
    }

    private void OnDisable()
    {
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnStrikesBestScoreValueChanged -= onStrikesBestScoreValueChanged;
        }
    }
    private void onStrikesBestScoreValueChanged(int i_Value)
    {
        Text.text = i_Value.ToString();
    }

}
