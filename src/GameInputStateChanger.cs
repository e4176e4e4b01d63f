using UnityEngine;

/// <summary>
/// Game state changer. Switches GameInputState while activated and revert input when deactivated
/// </summary>

public class GameInputStateChanger : MonoBehaviour 
{
	void OnEnable()
    {
        // Pauses input for as long as this object is active.
        Singleton<GameManager>.Instance.CurrentInputState = GameInputState.Paused;
    }

    void OnDisable()
    {
        // Always restores WaitingInput, not the earlier state. The check skips this when
        // GameManager is gone.
        if (Singleton<GameManager>.Instance != null)
        {
            Singleton<GameManager>.Instance.CurrentInputState = GameInputState.WaitingInput;
        }
    }
}
