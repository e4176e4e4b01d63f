/*
 * Drives a timed gift. Each frame a countdown to a saved unlock time fills a progress image, then
 * the gift unlocks with a pulsing glow. GrantGift acts only once the gift is unlocked: it shows
 * the gift and restarts the timer, which is saved and may schedule a notification.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Gift : MonoBehaviour 
{
    public Text Text;
    public Image Progress;
    public Image Glow;
    public bool IsGiftEnabled;
    public System.DateTime GiftTime;

    public double GiftMinutes = 60;

    void Start()
    {
        if (Glow != null)
        {
            Glow.enabled = false;
        }
        GiftTime = Singleton<DataManager>.Instance.GetGiftTime();
    }

    public void ResetGift()
    {
        // The next unlock is GiftMinutes from now in local time, and it is handed to DataManager
        // to save.
        GiftTime = System.DateTime.Now.AddMinutes(GiftMinutes);
        Singleton<DataManager>.Instance.SaveGiftTime(GiftTime);
        if (Singleton<DataManager>.Instance.IsNotificationAllowed)
        {
            SetNotification();
        }
        IsGiftEnabled = false;
        if (Glow != null)
        {
            Glow.enabled = false;
        }
    }

    public void SetNotification()
    {
        Debug.LogError("Set Notification Allowed and Scheduling");
        Singleton<DataManager>.Instance.IsNotificationAllowed = true;
        // The notification is scheduled a quarter minute, 15 seconds, after the gift unlocks.
        Singleton<NotificationPocketPins>.Instance.ScheduleGiftNotification(GiftMinutes + 0.25d);
    }


    void Update()
    {
        System.TimeSpan diff = GiftTime - System.DateTime.Now;
        if (diff.TotalMinutes > 0)
        {
            // Shows the minutes and seconds of the remaining time, each padded to two digits.
            Text.text = string.Format("{0}:{1}", diff.Minutes.ToString("00"), diff.Seconds.ToString("00"));
            if (Progress != null)
            {
              // The fill is the elapsed share of the wait: with 60 minutes and 15 left, (60 - 15)
              // / 60 = 0.75.
              Progress.fillAmount = (float)((GiftMinutes - diff.TotalMinutes) / GiftMinutes);
            }
        }
        else if(!IsGiftEnabled)
        {
            // This unlock branch runs once, because IsGiftEnabled stays true until ResetGift
            // clears it.
            Text.text = string.Empty;
            if (Progress != null)
            {
                Progress.fillAmount = 1;
            }
            IsGiftEnabled = true;
            if (Glow != null)
            {
                Glow.enabled = true;
                // A zero-length fade sets alpha to 1 at once, then it pulses between 1 and 0.6; the
                // pulse of an earlier unlock is stopped first.
                Glow.DOKill();
                Glow.DOFade(1, 0);
                Glow.DOFade(0.6f, 1).SetLoops(-1, LoopType.Yoyo);
            }
        }
    }

    public void GrantGift()
    {
        if (IsGiftEnabled)
        {
            Singleton<GameManager>.Instance.ShowGift();
            ResetGift();
        }
        else
        {
            Debug.LogError("GIFT NOT READY");
        }
    }
}
