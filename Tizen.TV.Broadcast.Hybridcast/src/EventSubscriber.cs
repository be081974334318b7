using System;
using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.Utility;

namespace Tizen.TV.Broadcast.Hybridcast
{
    /// <summary>
    /// Class for external developer to set their own event handler callback.
    /// </summary>
    class EventSubscriber : IEventSubscriber
    {
        /// <summary>
        /// Shared by every instance, so the handler set last by any caller is the one kept.
        /// </summary>
        static EventSubscriber _instance;
        static EventHandleFunc myCallback;

        /// <summary>
        /// Constructor.
        /// </summary>
        public EventSubscriber()
        {
            // Throws when the platform privilege is not granted, so no instance exists for an
            // unprivileged app.
            Privileage.PrivileageUtil.IsAllowed();
        }

        /// <summary>
        /// Lazy singleton: the privilege check runs only on first use, and the null test has no
        /// lock, so two threads may each build one.
        /// </summary>
        public static EventSubscriber Instance()
        {
            if(_instance == null)
            {
                _instance = new EventSubscriber();
            }
            return _instance;
        }

        /// <summary>
        /// Set user defined event handler for possible events.
        /// </summary>
        /// <param name="handler">Delegate of EventHandler to set.</param>
        public void SetEventHandler(EventHandleFunc handler)
        {
            // The handler is kept here and also handed to the IPC bridge; passing null replaces
            // any earlier handler.
            myCallback = handler;
            Interop.FIIPCConnection_Bridge.RegisterSliveCallBack(handler);
        }

        /// <summary>
        /// Subscribe for an event to daemon and get notified when occurs.
        /// </summary>
        /// <param name="eventType">Event type which You would like to subscribe for</param>
        public void SubscribeEvent(HybridcastEvent eventType)
        {
            // The enum's integer value is what the daemon receives, so enum members must keep
            // their numbers.
            Interop.FIIPCConnection_Bridge.SubscribeSliveEvent((int)eventType);
        }

        /// <summary>
        /// Unsubscribe for an event which was subscribed before.
        /// </summary>
        /// <param name="eventType">Event type which you would like to unsubscribe for</param>
        public void UnsubscribeEvent(HybridcastEvent eventType)
        {
            // Takes the same integer code as SubscribeEvent; the handler set earlier stays
            // registered.
            Interop.FIIPCConnection_Bridge.UnSubsribeSliveEvent((int)eventType);
        }
    }
}
