// Universal Notifications Class.
// Don't call this class directly in your scripts - use Notifications instead.
using System;
using System.Collections.Generic;
using UnityEngine;

using NotificationChannel = MIVEFEN.Notifications.Internal.NotificationChannel;

namespace MIVEFEN.Notifications.Internal
{
    public abstract class NotificationsBase<T> : MonoBehaviour where T : NotificationsBase<T>
    {
        static string logTag = "[NotificationsBase] ";
        INotificationSetter notifSetter =
#if UNITY_IOS
            new NotificationSetterIos();
#else
            Application.platform == RuntimePlatform.Android ? (INotificationSetter)new NotificationSetterAndroid() : new NotificationSetterNull();
#endif

        protected List<NotificationChannel> channels = new List<NotificationChannel>();

        protected abstract void InitChannels();

        /// <summary>
        /// Initializes notifications plugin functionality. Should only be called once.
        /// </summary>
        protected void InitInternal(bool enableLogs)
        {
            notifSetter.Init(enableLogs);
            InitChannels();
            notifSetter.InitChannels(channels);
        }

        #region public methods

        // Get the id for our first notification. It's always the largest number, because we always save how many times app was restarted.
        protected int GetCurrentStartNotifId()
        {
            return notifSetter.GetCurrentStartNotifId();
        }

        protected string GetCurrentStartNotifIdString()
        {
            return GetCurrentStartNotifId().ToString();
        }

        /// <summary>
        /// Set a local notification for later delivery.
        /// </summary>
        protected void SetNotification(Notification notification)
        {
            notifSetter.SetNotification(notification);
        }

        /// <summary>
        /// Get an android (only) notification channel for settings purposes
        /// </summary>
        /// <param name="id">string id, defined in the android config file</param>
        protected NotificationChannel GetChannel(string id)
        {
            return channels.Find(c => c.Id == id);
        }

        ///Removes notification instances with the given ids
        protected void Remove(int[] id)
        {
            notifSetter.Remove(id);
        }

        /// <summary>
        /// Removes all existing and set notification instances
        /// </summary>
        protected void RemoveAll(bool clearExisting = true)
        {
            notifSetter.RemoveAll(clearExisting);
        }

        /// <summary>
        /// (WP8 Only) Update application tile notification
        /// </summary>
        protected void SetTileNotificationWP8(string id, DateTime dateTime)
        {
            notifSetter.SetTileNotificationWP8(id ,dateTime);
        }

        #endregion

        protected string GetTag()
        {
            return "[" + gameObject.name + "] ";
        }
    }
}
