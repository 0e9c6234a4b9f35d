/*
 * Static bridge to a Java notification plugin through AndroidJavaClass and AndroidJavaObject. Init
 * creates the class handle and must be called before any other method, because each of them calls
 * into that handle. Scheduling and channel creation fill a fresh Java data object field by field,
 * with names that must match the Java fields, and then pass it to a static Java method. Fire times
 * are converted to milliseconds since the Unix epoch.
 */
using System;
using UnityEngine;
namespace MIVEFEN.Notifications.Internal
{
    public class NotificationsAndroid
    {
        const string NotifPluginClassPath = "com.tbegames.notifications.NotificationUnityPlugin";
        const string NotifDataClassPath = "com.tbegames.notifications.NotifData";
        const string ChannelNotifDataClassPath = "com.tbegames.notifications.NotifChannelData";

        static AndroidJavaClass pluginClass = null;
        static DateTime startTime;

        /// <summary>
        /// Shifts the Unix epoch by the local UTC offset, read once here. Subtracting this from a
        /// local time gives UTC epoch milliseconds.
        /// </summary>
        static NotificationsAndroid()
        {
            DateTime start = new DateTime(1970, 1, 1);
            startTime = start.AddHours((DateTime.Now - DateTime.UtcNow).TotalHours);
        }

        public static void Init(bool logsEnabled)
        {
            pluginClass = new AndroidJavaClass(NotifPluginClassPath);
            pluginClass.CallStatic("_init", logsEnabled);
        }

        public static int GetCurrNum()
        {
            return pluginClass.CallStatic<int>("_getCurrNum");
        }

        public static void SetNotification(Notification notif)
        {
            AndroidJavaObject notifData = new AndroidJavaObject(NotifDataClassPath);
            notifData.Set("id", notif.Id);
            notifData.Set("millisToFire", GetMillisFromDate(notif.TimeToFire));
            notifData.Set("millisToRepeat", notif.MillisToRepeat);
            notifData.Set("status", notif.Status);

            notifData.Set("title", notif.Title);
            notifData.Set("content", notif.Content);
            notifData.Set("iconName", notif.IconName);
            notifData.Set("channelId", notif.Channel.Id);
            notifData.Set("clearPreviousNotifications", notif.ClearPreviousNotifications);
            notifData.Set("vibration", notif.Channel.VibrationEnabled);
            // Sound is requested only when the channel enables it and its importance is Default or
            // higher.
            notifData.Set("soundEnabled", notif.Channel.SoundEnabled && notif.Channel.DoesImportanceAllowSounds());
            notifData.Set("customSoundName", notif.Channel.CustomSoundName);
            pluginClass.CallStatic("_scheduleNotification", notifData);
        }

        public static void CreateChannel(NotificationChannel channel)
        {
            AndroidJavaObject channelData = new AndroidJavaObject(ChannelNotifDataClassPath);
            channelData.Set("id", channel.Id);
            channelData.Set("displayName", channel.DisplayName);
            channelData.Set("description", channel.Description);
            channelData.Set("importance", (int)channel.Importance);
            channelData.Set("soundEnabled", channel.SoundEnabled);
            channelData.Set("customSound", channel.CustomSoundName);
            channelData.Set("vibrating", channel.VibrationEnabled);
            pluginClass.CallStatic("_createChannel", channelData);
        }

        public static void Remove(int id)
        {
            pluginClass.CallStatic("_clear", id, true);
        }

        public static void RemoveAll(bool clearExisting = true)
        {
            pluginClass.CallStatic("_clearAll", clearExisting);
        }

        /// <summary>
        /// Clears each id with a separate Java call; an empty array makes no calls.
        /// </summary>
        public static void Remove(int[] ids)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                pluginClass.CallStatic("_clear", ids[i], true);
            }
        }

        /// <summary>
        /// Example: with a +2 hour offset, startTime is 1970-01-01 02:00, so a local time of
        /// 1970-01-01 03:00 gives 3,600,000 ms. Earlier times give negative values.
        /// </summary>
        private static long GetMillisFromDate(DateTime date)
        {
            TimeSpan diff = date - startTime;
            return (long)diff.TotalMilliseconds;
        }
    }
}
