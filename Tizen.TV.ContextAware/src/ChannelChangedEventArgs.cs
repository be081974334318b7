using System;

namespace Tizen.TV.ContextAware
{
    /// <summary>
    /// Provides arguments for the channel changed.
    /// </summary>
    public class ChannelChangedEventArgs : EventArgs
    {
        /// <summary>
        /// All three values are copied unchanged from the native channel callback, so their meaning
        /// and units are those the native library reports.
        /// </summary>
        ContextAwareEventType eventType;
        string eventData;
        int eventSize;

        /// <summary>
        /// Internal so that only the library raises these arguments; callers receive them but
        /// cannot build them.
        /// </summary>
        internal ChannelChangedEventArgs(ContextAwareEventType eventType, string eventData, int eventSize)
        {
            this.eventType = eventType;
            this.eventData = eventData;
            this.eventSize = eventSize;
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        /// <value>Event type</value>
        public ContextAwareEventType EventType
        {
            get
            {
                return eventType;
            }
        }

        /// <summary>
        /// Gets the event data.
        /// </summary>
        /// <value>Event data</value>
        public string EventData
        {
            get
            {
                return eventData;
            }
        }

        /// <summary>
        /// Gets the event size.
        /// </summary>
        /// <value>Event size</value>
        public int EventSize
        {
            get
            {
                return eventSize;
            }
        }
    }
}
