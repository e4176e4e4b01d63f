/*
 * Shows the diamond count in a text field. The count is set directly on enable, then counted up or
 * down with a tween whenever DataManager reports a new value.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Diamonds updater.
/// </summary>

public class DiamondsUpdater : MonoBehaviour 
{
    public Text Text;
    public float Duration = 1f;

    private void OnEnable()
    {
        Singleton<DataManager>.Instance.OnDiamondsValueChanged += onDiamondsValueChanged;
        Text.text = Singleton<DataManager>.Instance.Diamonds.ToString();
    }

    private void OnDisable()
    {
        // Unsubscribing is skipped when no DataManager instance is returned.
        if(Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnDiamondsValueChanged -= onDiamondsValueChanged;
        }
    }

    private void onDiamondsValueChanged(int i_Value)
    {
        int CurrentValue = 0;
        // The count starts from the number read back from the shown text; text that does not parse
        // counts from 0.
        int.TryParse(Text.text, out CurrentValue);
        // Negative values become 0, so -3 gives 0; zero and positive values pass unchanged.
        int EndValue = Mathf.Clamp(i_Value, 0, i_Value);
        // A count still running from an earlier change stops where it is.
        DOTween.Kill(this);

        // A rise of exactly one is shown at once. Any other change, a drop included, counts over
        // Duration seconds and shows truncated integers.
        if (EndValue - CurrentValue == 1)
        {
            Text.text = EndValue.ToString();
        }
        else
        {
            DOTween.To(x => Text.text = ((int)x).ToString(), CurrentValue, EndValue, Duration).SetId(this);
        }
    }
}
