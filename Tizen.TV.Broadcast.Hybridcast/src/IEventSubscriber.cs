using System;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.Hybridcast.Utility;
using Tizen.TV.Broadcast.Hybridcast.Privileage;

namespace Tizen.TV.Broadcast.Hybridcast
{
    /// <summary>
    /// Delegate method to notify the slive event to application.
    /// </summary>
    public delegate void EventHandleFunc(HybridcastEvent eventName, int param1, int param2, int param3);

    /// <summary>
    /// Enumeration for HybridcastEvent.
    /// </summary>
    public enum HybridcastEvent : int
    {
        /// <summary>
        /// Indicate the Live data are updated completely.
        /// </summary>
        LiveUpdateComplete = 90001,
        /// <summary>
        /// Indicate the TV+ Service data are updateCompieted completely.
        /// </summary>
        TvPlusServiceUpdateComplete = 90014,
        /// <summary>
        /// Indicate the TV+ data are updated completely.
        /// </summary>
        TvPlusUpdateComplete = 90018,
        /// <summary>
        /// Indicate the status of thumbnail download.
        /// </summary>
        ThumbnailDownloadComplete = 90024,
        /// <summary>
        /// A live event with no update of its own.
        /// </summary>
        LiveEvent,
        /// <summary>
        /// Indicate the closed caption or audio description option changed.
        /// </summary>
        CC_AD_OPTION_CHANGED
    }

    /// <summary>
    /// Interface for EventSubscriber
    /// </summary>
    public interface IEventSubscriber
    {
        /// <summary>
        /// Sets a delegate method which is for receiving the HybridcastEvent.
        /// </summary>
        /// <remarks>
        /// To finish the event subscribing, application must call <see cref="SubscribeEvent(HybridcastEvent)"/> 
        /// SubscrobeEvent <see cref="HybridcastEvent"/>. 
        /// </remarks>
        /// <param name="handler">The delegate method.</param>
        /// <seealso cref="EventHandleFunc"/>
        void SetEventHandler(EventHandleFunc handler);
        /// <summary>
        /// Subscribes events.
        /// </summary>
        /// <param name="eventType">The event to subscrib <see cref="HybridcastEvent"/></param>
        /// <exception cref="IvalidParameterException">Invalid parameter is given.</exception>
        /// <seealso cref="HybridcastEvent"/>
        /// <seealso cref="UnsubscribeEvent(HybridcastEvent)"/>
        void SubscribeEvent(HybridcastEvent eventType);
        /// <summary>
        /// Unsubscribes events.
        /// </summary>
        /// <param name="eventType">The event to unsubscrib <see cref="HybridcastEvent"/></param>
        /// <exception cref="IvalidParameterException">Invalid parameter is given.</exception>
        /// <seealso cref="HybridcastEvent"/>
        /// <seealso cref="SubscribeEvent(HybridcastEvent)"/>
        void UnsubscribeEvent(HybridcastEvent eventType);
    }
}
