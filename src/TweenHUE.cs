/*
 * While enabled, swings an Outline's hue back and forth without end, keeping its original
 * saturation and value.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TweenHUE : MonoBehaviour
{
    public Outline Outline;
    public float Duration = 2;

	private void OnEnable()
	{
        if(Outline != null)
        {
            Color.RGBToHSV(Outline.effectColor, out float _, out float S, out float V);
                // h runs from 0 to 359 and is divided by 359, so the hue spans 0 to 1; for
                // example, h 179.5 gives 0.5. The tween targets the transform, so OnDisable's
                // DOTween.Kill(transform) stops it.
                DOVirtual.Float(0, 359, Duration, (float h)=> 
                {
                    Outline.effectColor = Color.HSVToRGB(h / 359, S, V);
                }).SetLoops(-1, LoopType.Yoyo).SetTarget(transform);
        }
	}

	private void OnDisable()
	{
        DOTween.Kill(transform);
	}
}
