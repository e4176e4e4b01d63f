/*
 * Slides an undo button in while input is out of context and out again otherwise. Undoing a shot
 * clears the force and returns to waiting for input. Input-state events are subscribed on each
 * scene load while enabled and dropped on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Undo shot
/// </summary>

public class UndoFirstShot : MonoBehaviour
{
    public Image Image;
    public Ease EaseIn;
    public Ease EaseOut;

    public float Duration = 1f;

    private Vector3 m_OrgPosition;
    
    private void Awake()
    {
        if (Image == null)
        {
            Image = GetComponent<Image>();
        }
        Image.enabled = false;
        // The on-screen x comes from the starting position, and Show returns the button there.
        m_OrgPosition = this.transform.localPosition;
        // Starts the slide off screen with the image already disabled.
        Hide();
    }

    private void OnEnable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
        if (Singleton<InputManager>.Instance != null)
        {
            Singleton<InputManager>.Instance.OnInputStateChanged -= onInputStateChanged;
        }
    }

    public virtual void OnSceneLoaded(UnityEngine.SceneManagement.Scene i_Scene, UnityEngine.SceneManagement.LoadSceneMode i_LoadSceneMode)
    {
        // Subscription waits for a scene load, so no input events arrive until a scene loads.
        Singleton<InputManager>.Instance.OnInputStateChanged += onInputStateChanged;
    }

    public void onInputStateChanged(GameInputState i_InputState)
    {
        if (Image != null)
        {
            if (i_InputState == GameInputState.OutOfContext)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    public void Show()
    {
        if (Image != null)
        {
            // The running slide is stopped so that its end callback cannot disable the image just
            // shown.
            this.transform.DOKill(false);
            Image.enabled = true;
            transform.DOLocalMoveX(m_OrgPosition.x, Duration).SetEase(EaseIn);
        }
    }

    public void Hide()
    {
        if (Image != null)
        {
            this.transform.DOKill(false);
            // Moves to 500 units right of the on-screen x, however often it is hidden. The image is
            // disabled only once the slide finishes.
            transform.DOLocalMoveX(m_OrgPosition.x + 500,Duration).SetEase(EaseOut).OnComplete(() =>
            {
                Image.enabled = false;
            });
        }
    }

    public void UndoShot()
    {
        Singleton<InputManager>.Instance.ForceVector = Vector3.zero;
        Singleton<GameManager>.Instance.CurrentInputState = GameInputState.WaitingInput;

        // The event label records the round count, diamonds and best strikes at the time of the
        // undo.
        string analyticsEvent = string.Format("TotalGameRounds: {0} Diamonds: {1} StrikesBest: {2}",
         Singleton<DataManager>.Instance.TotalGameRounds, Singleton<DataManager>.Instance.Diamonds,
         Singleton<DataManager>.Instance.StrikesBest);
        GoogleAnalyticsV4.instance.LogEvent("Undo-Shot", analyticsEvent, "None", 0);
    }
}
