// Stand-in for a device's local notifications: not a device service, a plain replacement that records and prints.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A notification waiting to be shown by the device.</summary>
public class ScheduledNotification
{
    public TimeSpan Delay;
    /// <summary>Local time at which the device would show it.</summary>
    public DateTime FireTime;
}

/// <summary>
/// Device notifications: a scheduled notification is recorded in Scheduled and printed.
/// Engine.ResetStandIns clears the list.
/// </summary>
public static class LocalNotifications
{
    private static readonly List<ScheduledNotification> m_Scheduled = new List<ScheduledNotification>();

    static LocalNotifications()
    {
        Engine.ResetStandIns += () => m_Scheduled.Clear();
    }

    /// <summary>Notifications scheduled so far (stand-in only).</summary>
    public static IReadOnlyList<ScheduledNotification> Scheduled
    {
        get { return m_Scheduled; }
    }

    public static void Schedule(string i_Title, string i_Body, TimeSpan i_Delay)
    {
        ScheduledNotification notification = new ScheduledNotification
        {
            Delay = i_Delay,
            FireTime = DateTime.Now + i_Delay
        };
        m_Scheduled.Add(notification);

        Debug.Log(string.Format("[LocalNotifications] Scheduled \"{0}\": \"{1}\" in {2} (at {3:yyyy-MM-dd HH:mm:ss})",
                                i_Title, i_Body, i_Delay, notification.FireTime));
    }
}
