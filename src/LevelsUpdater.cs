/*
 * Animates the strike counter. On each strikes change it shakes the text for 1.5 s, then shows the
 * new value, pulses the scale and emits 30 particles.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelsUpdater : Singleton<LevelsUpdater>
{
    public Text Text;
    public ParticleSystem ParticleSystem;

    [Header("Anim")]
    public float Strength = 30f;
    public int Vibrato = 20;
    public float Randomness = 90f;

    public float Scale = 1.5f;
    public float ScaleTime = 0.35f;

    public override void OnEnable()
    {
        base.OnEnable();
        Singleton<DataManager>.Instance.OnStrikesValueChanged += onStrikesValueChanged;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnStrikesValueChanged -= onStrikesValueChanged;
        }
    }

    void onStrikesValueChanged(int i_Value)
    {
        Text.rectTransform.DOShakePosition(1.5f, Strength, Vibrato, Randomness, false, false);
        DOVirtual.DelayedCall(1.5f, () =>
        {
            // The scale target is this object's localScale times Scale, and the two yoyo loops
            // bring the text back. With localScale 1 and Scale 1.5, the text grows to 1.5 over
            // 0.35 s and shrinks back.
            Text.text = i_Value.ToString(); Text.transform.DOScale(transform.localScale * Scale, ScaleTime).SetLoops(2, LoopType.Yoyo);
            ParticleSystem.Emit(30);
        });
    }
}
