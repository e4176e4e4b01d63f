using UnityEngine;
using DG.Tweening;

public class Pulse : MonoBehaviour
{
    public bool DisableOnCompletion;
    public float ScaleMultiplier = 1.25f;
    public float TimeToMaxSize = 2f;
    public int Loops = -1;
    public Ease EaseMode = Ease.Linear;

    void OnEnable()
    {
        transform.DOScale(transform.localScale * ScaleMultiplier, TimeToMaxSize).SetEase(EaseMode).SetLoops(Loops, LoopType.Yoyo).OnComplete(() =>
            {
                if (DisableOnCompletion)
                    gameObject.SetActive(false);
            });
    }
}
