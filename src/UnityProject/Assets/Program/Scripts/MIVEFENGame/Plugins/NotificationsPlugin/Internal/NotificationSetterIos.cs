/*
 * iOS implementation of INotificationSetter, which NotificationsBase picks in iOS builds. Every
 * method here does nothing; the start id reads as -1 and its string form as empty rather than
 * "-1".
 */
using System;
using System.Collections.Generic;
using NotificationChannel = MIVEFEN.Notifications.Internal.NotificationChannel;

namespace MIVEFEN.Notifications.Internal
{
    public class NotificationSetterIos : INotificationSetter
    {
        public void Init(bool logsEnabled)
        {
        }

        public void InitChannels(List<NotificationChannel> channels)
        {
            // Channels are not needed as separate entities for iOS
        }

        public int GetCurrentStartNotifId()
        {
            return -1;
        }

        public string GetCurrentStartNotifIdString()
        {
            return string.Empty;
        }

        public void Remove(int[] id)
        {
            
        }

        public void RemoveAll(bool clearExisting = true)
        {
            
        }

        public void SetTileNotificationWP8(string id, DateTime dateTime) {
            // do nothing with this
        }

        public void SetNotification(Notification notification)
        {
            
        }
    }
}
