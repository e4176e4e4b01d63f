/*
 * Pulses the dots of a trajectory in turn: each renderer fades to full alpha and back, staggered
 * by Duration, in a sequence that repeats endlessly.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Dots trajectory tween.
/// </summary>
public class DotsTrajectoryBolding : MonoBehaviour 
{
    public MeshRenderer[] Renderers;
    public float Duration = 0.2f;

    void OnEnable()
    {
        Sequence sequence = DOTween.Sequence().SetLoops(-1).SetTarget(this); 
        float StartTime = 0f;
       
        foreach(MeshRenderer meshRenderer in Renderers)
        {
            // Example: with three renderers and Duration 0.2, the dots start at 0, 0.2 and 0.4
            // seconds, and each fade takes 0.4 seconds there and back.
            sequence.Insert(StartTime, meshRenderer.material.DOFade(1f, Duration).SetLoops(2,LoopType.Yoyo));
            StartTime += Duration;
        }
    }

    void OnDisable()
    {
        DOTween.Kill(this, true);
    }
}
