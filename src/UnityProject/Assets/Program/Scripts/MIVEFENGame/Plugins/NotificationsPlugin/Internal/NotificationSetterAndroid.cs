/*
 * Android implementation of INotificationSetter that forwards each call to the static
 * NotificationsAndroid bridge. Init must run first because it creates the Java class handle the
 * other calls use. SetTileNotificationWP8 has no Android counterpart and does nothing.
 */
using System;
using System.Collections.Generic;
using NotificationChannel = MIVEFEN.Notifications.Internal.NotificationChannel;

namespace MIVEFEN.Notifications.Internal
{
    public class NotificationSetterAndroid : INotificationSetter
    {
        public void Init(bool logsEnabled)
        {
            NotificationsAndroid.Init(logsEnabled);
        }

        /// <summary>
        /// Returns the number read from the Java plugin unchanged.
        /// </summary>
        public int GetCurrentStartNotifId()
        {
            return NotificationsAndroid.GetCurrNum();
        }

        public string GetCurrentStartNotifIdString()
        {
            return GetCurrentStartNotifId().ToString();
        }

        /// <summary>
        /// Creates channels one at a time in list order; an empty list creates none.
        /// </summary>
        public void InitChannels(List<NotificationChannel> channels)
        {
            foreach (var channel in channels)
            {
                NotificationsAndroid.CreateChannel(channel);
            }
        }

        public void Remove(int[] id)
        {
            NotificationsAndroid.Remove(id);
        }

        public void RemoveAll(bool clearExisting = true)
        {
            NotificationsAndroid.RemoveAll(clearExisting);
        }

        public void SetTileNotificationWP8(string id, DateTime dateTime) {
            // do nothing with this
        }

        public void SetNotification(Notification notification)
        {
            NotificationsAndroid.SetNotification(notification);
        }
    }
}
