/*
 * Rocks a pointing hand back and forth between its original rotation and DestRotation. If auto
 * login is on or the hint was already shown, the object switches itself off instead.
 */
using UnityEngine;
using DG.Tweening;

public class HandPointTween : MonoBehaviour 
{
    public Vector3 DestRotation;
    public float Duration = 1;
    private Quaternion m_OriginalRotation;

    private void Awake()
    {
        m_OriginalRotation = transform.localRotation;
    }

    private void OnEnable()
    {
        if (Singleton<DataManager>.Instance.IsFacebookSocialAutoLogin)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (!Singleton<DataManager>.Instance.IsAvatarHandPointingShown)
            {

                // Restoring the stored rotation keeps every yoyo between the same two poses.
                transform.localRotation = m_OriginalRotation;
                transform.DOLocalRotate(DestRotation, Duration).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        transform.DOKill(false);
    }
}
