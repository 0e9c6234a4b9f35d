/*
 * Holds the settings for one scheduled local notification together with its channel. The id and
 * channel are fixed at construction; the other fields are set before the object is passed to an
 * INotificationSetter. The Android bridge copies every field onto a Java-side object when
 * scheduling, and the channel decides whether sound and vibration are requested.
 */
using System;
using MIVEFEN.Notifications.Internal;

namespace MIVEFEN.Notifications
{
    public class Notification
    {
        int id = 0;
        /// <summary>
        /// Cached text form of id, computed once in the constructor.
        /// </summary>
        string idString;
        DateTime timeToFire;
        /// <summary>
        /// Zero unless set; it is passed through unchanged as millisToRepeat.
        /// </summary>
        long millisToRepeat = 0L;
        string status;
        string title;
        string content;
        string iconName;
        /// <summary>
        /// Defaults to true and is forwarded as clearPreviousNotifications on Android.
        /// </summary>
        bool clearPreviousNotifications = true;
        NotificationChannel channel;

        /// <summary>
        /// Creates a new notification with a specified id and channel
        /// </summary>
        public Notification(int id, NotificationChannel channel)
        {
            this.id = id;
            this.idString = id.ToString();
            this.channel = channel;
        }

        public int Id
        {
            get { return id; }
            private set { id = value; }
        }

        public string IdString
        {
            get { return idString; }
            private set { idString = value; }
        }

        public DateTime TimeToFire
        {
            get { return timeToFire; }
            set { timeToFire = value; }
        }

        public long MillisToRepeat
        {
            get { return millisToRepeat; }
            set { millisToRepeat = value; }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        public string IconName
        {
            get { return iconName; }
            set { iconName = value; }
        }

        public bool ClearPreviousNotifications
        {
            get { return clearPreviousNotifications; }
            set { clearPreviousNotifications = value; }
        }

        public NotificationChannel Channel
        {
            get { return channel; }
            private set { channel = value; }
        }
    }
}
