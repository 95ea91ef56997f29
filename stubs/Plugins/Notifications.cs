// Stand-in for the SimpleAndroidNotifications plug-in (a device service): scheduled notifications are
// kept and printed, nothing is delivered.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

    public static class NotificationManager
    {
        static readonly List<string> scheduled = new List<string>();

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            scheduled.Add(title);
            Console.WriteLine("[notification in " + delay + "] " + title + ": " + message);
            return scheduled.Count;
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Console.WriteLine("[notifications cancelled]");
        }
    }
}
