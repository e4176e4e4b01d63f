/*
 * Each time the object is enabled, it scales up and back in a yoyo tween. It can deactivate itself
 * when a finite loop count ends.
 */
using UnityEngine;
using DG.Tweening;

public class Pulse : MonoBehaviour
{
    public bool DisableOnCompletion;
    public float ScaleMultiplier = 1.25f;
    public float TimeToMaxSize = 2f;
    /// <summary>
    /// The default of -1 loops forever, so OnComplete and DisableOnCompletion only take effect with
    /// a positive count. A count of 2 grows the object once and shrinks it back.
    /// </summary>
    public int Loops = -1;
    public Ease EaseMode = Ease.Linear;

    private Vector3 m_Scale;

    void OnEnable()
    {
        m_Scale = transform.localScale;
        transform.DOScale(m_Scale * ScaleMultiplier, TimeToMaxSize).SetEase(EaseMode).SetLoops(Loops, LoopType.Yoyo).OnComplete(() =>
            {
                if (DisableOnCompletion)
                    gameObject.SetActive(false);
            });
    }

    /// <summary>
    /// Stops the pulse and puts the scale back, so the next OnEnable pulses from the same size.
    /// </summary>
    void OnDisable()
    {
        transform.DOKill();
        transform.localScale = m_Scale;
    }
}
