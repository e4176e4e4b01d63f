/*
 * Runs the continue countdown on the game-over screen: each one-second cycle lowers and pulses the
 * number, and after six cycles the game ends without continuing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Game over continue. In Recovery phase.
/// </summary>

public class GameOverContinue : MonoBehaviour 
{
    public Text CountDownText;
    public Button RestartButton;
    public int TimerStartValue = 5;
    private float m_CountDownTextOriginalSize;
    private float m_CountDown;
    private float m_DummyFloat;

    private void Awake()
    {
        // The x scale is stored as the uniform base size that each enable restores.
        m_CountDownTextOriginalSize = CountDownText.transform.localScale.x;
    }

    private void OnEnable()
    {
        if (RestartButton != null)
        {
            RestartButton.enabled = false;
        }

        m_CountDown = TimerStartValue;
        CountDownText.transform.localScale = Vector3.one * m_CountDownTextOriginalSize;
        CountDownText.text = m_CountDown.ToString();

        // The tween only paces the cycles, and its value goes into a dummy field. Its target is
        // the text's transform, so KillCounter stops it together with the scale pulses.
        DOTween.To(x=>m_DummyFloat = x, 0, 1, 1).OnStepComplete(onCountDownUpdate).OnComplete(onCountDownComplete).SetLoops(6).SetTarget(CountDownText.transform);
    }

    private void OnDisable()
    {
        if (RestartButton != null)
        {
            RestartButton.enabled = true;
        }
        KillCounter();
    }

    public void KillCounter()
    {
        // Killing without completing skips OnComplete, so a countdown stopped this way never calls
        // GameOverNoContinue.
        CountDownText.transform.DOKill(false);
    }

    private void onCountDownUpdate()
    {
        m_CountDown--;
        CountDownText.text = m_CountDown.ToString();
        // Example: a base scale of 2 grows to 2.5 in 0.25 seconds and then returns.
        CountDownText.transform.DOScale(m_CountDownTextOriginalSize * 1.25f, 0.25f).SetLoops(2, LoopType.Yoyo);
    }

    private void onCountDownComplete()
    {
        GameOverNoContinue();
    }

    public void GameOverNoContinue()
    {
        Singleton<GameManager>.Instance.GameOverNoContinue();
    }
}
