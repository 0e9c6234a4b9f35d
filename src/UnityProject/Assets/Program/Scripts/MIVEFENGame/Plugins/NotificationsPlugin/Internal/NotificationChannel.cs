/*
 * Describes one notification channel: an id fixed at construction, plus display text, importance,
 * sound and vibration settings that the Android bridge copies to the Java side when it creates
 * channels.
 */
namespace MIVEFEN.Notifications.Internal
{
    /// <summary>
    /// Android-only entity, channels can be subscribed to for sound and vibration
    /// </summary>
    public class NotificationChannel
    {
        string id;
        string displayName;
        string description;
        bool soundEnabled;
        string customSoundName;
        bool vibrationEnabled;

        // default values
        ChannelImportance importance = ChannelImportance.Default;

        public NotificationChannel(string id)
        {
            this.id = id;
        }

        public string Id
        {
            get { return id; }
            private set { id = value; }
        }

        public ChannelImportance Importance
        {
            get { return importance; }
            set { importance = value; }
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool SoundEnabled
        {
            get { return soundEnabled; }
            set { soundEnabled = value; }
        }

        public string CustomSoundName
        {
            get { return customSoundName; }
            set { customSoundName = value; }
        }

        public bool VibrationEnabled
        {
            get { return vibrationEnabled; }
            set { vibrationEnabled = value; }
        }

        /// <summary>
        /// True only for Default and High, the values 3 and up. The Android bridge combines this
        /// with SoundEnabled, so a Low channel with sound enabled still sends sound as off.
        /// </summary>
        public bool DoesImportanceAllowSounds()
        {
            return importance >= ChannelImportance.Default;
        }

        /// <summary>
        /// The numeric values matter because they are cast to int and sent to the Java side.
        /// </summary>
        public enum ChannelImportance
        {
            None = 0,
            Min = 1,
            Low = 2,
            Default = 3,
            High = 4
        }
    }
}
