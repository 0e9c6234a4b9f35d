/*
 * Declares the contract a platform notification backend implements, covering initialization with
 * logging, channel setup, scheduling, removal by id or in bulk, a tile notification by id and
 * time, and an int id getter; it holds no logic of its own.
 */
using System;
using System.Collections.Generic;

namespace MIVEFEN.Notifications.Internal
{
    public interface INotificationSetter
    {
        void Init(bool logsEnabled);
        int GetCurrentStartNotifId();
        void InitChannels(List<NotificationChannel> channels);
        void Remove(int[] id);
        void RemoveAll(bool clearExisting = true);
        void SetTileNotificationWP8(string id, DateTime dateTime);
        void SetNotification(Notification notification);
    }
}
