/*
 * Animates a UI panel in and out with DOTween. Enabling scales it from 0.8 to 1 while fading in,
 * and Close or CloseDisabled shrink it back to 0.8 while fading out, then deactivate it. Awake
 * makes sure a CanvasGroup exists for the fades.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class TweenGrowShrink : MonoBehaviour {

    public CanvasGroup CanvasGroup;
    public bool OverrideDuration = false;
    public float DurationIn = 0.45f;
    public float DurationOut = 0.4f;
    /// <summary>
    /// These are the durations the tweens use. Inspector values replace them only while
    /// OverrideDuration is set, and the copied value then stays.
    /// </summary>
    private float m_DurationIn = 0.45f;
    private float m_DurationOut = 0.4f;
    private Ease m_EaseIn = Ease.OutBack;
    private Ease m_EaseOut = Ease.OutQuad;

	private void Awake()
	{
        if (CanvasGroup == null)
        {
            CanvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        transform.localScale = Vector3.zero;
	}

	private void OnEnable()
	{
        if(OverrideDuration)
        {
            m_DurationIn = DurationIn;
        }

        CanvasGroup.alpha = 0;
        // Killing earlier tweens on the transform stops an unfinished close from deactivating the
        // object after it has been reopened.
        transform.DOKill();
        transform.localScale = Vector3.one * 0.8f;
        transform.DOScale(1, m_DurationIn).SetEase(m_EaseIn).SetId(4);
        // The fade lasts 80% of the scale time, so with defaults it takes 0.36s against a 0.45s
        // scale.
        CanvasGroup.DOFade(1, m_DurationIn * 0.8f);
	}

    public void Close()
    {
        if(OverrideDuration)
        {
            m_DurationOut = DurationOut;
        }

        // A zero-length tween to scale 1 comes first, then the shrink, whose completion
        // deactivates the object so the next activation replays OnEnable.
        transform.DOScale(1, 0);
        transform.DOScale(Vector3.one * 0.8f, m_DurationOut).SetEase(m_EaseOut).OnComplete(()=> {
            gameObject.SetActive(false);
        });

        // With defaults the fade-out takes 0.32s (0.4 × 0.8) and ends before the 0.4s shrink does.
        CanvasGroup.DOFade(0, m_DurationOut * 0.8f);
    }

    /// <summary>
    /// Works like Close, but the button is disabled during the close and enabled again when the
    /// fade ends, which blocks repeat clicks mid-animation.
    /// </summary>
    public void CloseDisabled(Button i_Button)
    {
        if (i_Button != null)
        {
            i_Button.enabled = false;
        }

        if (OverrideDuration)
        {
            m_DurationOut = DurationOut;
        }

        transform.DOScale(1, 0);
        transform.DOScale(Vector3.one * 0.8f, m_DurationOut).SetEase(m_EaseOut).OnComplete(() => {
            gameObject.SetActive(false);
        });

        CanvasGroup.DOFade(0, m_DurationOut * 0.8f).OnComplete(()=> 
        {
            if (i_Button != null)
            {
                i_Button.enabled = true;
            }
        });
    }
}
