/*
 * Keeps the gift reminder's title and body and passes them to LocalNotifications with a delay of
 * the given number of minutes.
 */
using System;

/// <summary>Schedules the device's gift reminder.</summary>
public class NotificationPocketPins : Singleton<NotificationPocketPins>
{
    public string GiftTitle = "Gift";
    public string GiftBody = "Your gift is ready! Come back and collect it.";

    public void ScheduleGiftNotification(double i_Minutes)
    {
        LocalNotifications.Schedule(GiftTitle, GiftBody, TimeSpan.FromMinutes(i_Minutes));
    }
}
