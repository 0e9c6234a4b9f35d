/*
 * Do-nothing INotificationSetter that NotificationsBase uses when the build is not for iOS and the
 * runtime platform is not Android. Scheduling and removal calls are ignored, and the start id is
 * always 0, with "0" as its string.
 */
using System;
using System.Collections.Generic;
using NotificationChannel = MIVEFEN.Notifications.Internal.NotificationChannel;

namespace MIVEFEN.Notifications.Internal
{
    public class NotificationSetterNull : INotificationSetter
    {
        public void Init(bool logsEnabled)
        {
        }

        public int GetCurrentStartNotifId()
        {
            return 0;
        }

        public string GetCurrentStartNotifIdString()
        {
            return "0";
        }

        public void InitChannels(List<NotificationChannel> channels)
        {
            
        }

        public void SetNotification(Notification notification)
        {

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
    }
}
