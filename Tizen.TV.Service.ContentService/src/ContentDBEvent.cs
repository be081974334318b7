using System;

namespace Tizen.TV.Service.ContentService
{
    /// <summary>
    /// The ContentDBEvent class contains methods to register / unregister,
    /// as well as send / receive event handler for tile preview changes.
    /// </summary>
    public class ContentDBEvent : IDisposable
    {
        /// <summary>
        /// Each instance owns its own local port with a distinct name, so several instances can
        /// listen at once.
        /// </summary>
        private ContentDBMessagePort dbPort;

        /// <summary>
        /// The handler list passed to the port by the last Listen call.
        /// </summary>
        private EventHandler<ContentDBEventArgs> addedHandlers;

        /// <summary>
        /// EventReceived event
        /// </summary>
        /// <feature>http://tizen.org/feature/appfw.service</feature>
        /// <privilege>http://tizen.org/privilege/appmanager.launch</privilege>
        public event EventHandler<ContentDBEventArgs> EventReceived;
        
        /// <summary>
        /// Constructor of ContentDBEvent class
        /// </summary>
        public ContentDBEvent()
        {
            dbPort = new ContentDBMessagePort();
        }

        /// <summary>
        /// Destructor of ContentDBEvent. It will be call after disconstruct Service
        /// </summary>
        ~ContentDBEvent()
        {
            // Runs the same path as Dispose, so an instance never disposed still sends the
            // unsubscribe request when collected.
            try
            {
                Dispose();
            }
            catch (InvalidOperationException e)
            {
                Log.Error(ContentDBAPI.LOGTAG, "Exception was occurred at finalizer : " + e.Message);
            }
        }

        /// <summary>
        /// Method to register tile preview changes. Message port listening is enabled.
        /// </summary>
        /// <feature>http://tizen.org/feature/appfw.service</feature>
        /// <privilege>http://tizen.org/privilege/appmanager.launch</privilege>
        /// <exception cref="Exception">Thrown when kernel related exception occurred.</exception>
        /// <precondition>EventReceived Event should be Registered.</precondition>
        public void Listen()
        {
            // Passes the handlers registered at this moment. Handlers added to EventReceived later
            // are not forwarded until Listen is called again.
            if (EventReceived != null)
            {
                // The callback list is this instance's port's own. Only messages received by that
                // port reach these handlers.
                addedHandlers = EventReceived;
                dbPort.AddCallback(addedHandlers);
            }
            try
            {
                dbPort.Listen();
            }
            catch (Exception e)
            {
                Log.Error(ContentDBAPI.LOGTAG, "Exception was occurred at Listen() : " + e.Message);
                // Only the message is kept; the original exception is not attached as inner
                // exception.
                throw new InvalidOperationException(e.Message);
            }
        }

        /// <summary>
        /// Method to unregister tile preview changes. Message port listening is disabled.
        /// </summary>
        /// <feature>http://tizen.org/feature/appfw.service</feature>
        /// <privilege>http://tizen.org/privilege/appmanager.launch</privilege>
        /// <exception cref="Exception">Thrown when kernel related exception occurred.</exception>
        public void StopListening()
        {
            try
            {
                dbPort.StopListening();
            }
            catch (Exception e)
            {
                Log.Error(ContentDBAPI.LOGTAG, "Exception was occurred at StopListening() : " + e.Message);
                throw new InvalidOperationException(e.Message);
            }

            // Removal comes after the port is stopped. If stopping throws, the handlers stay
            // registered. Delegate removal only matches the same handler list that Listen added.
            if (addedHandlers != null)
            {
                dbPort.RemoveCallback(addedHandlers);
                addedHandlers = null;
            }
        }

        /// <summary>
        /// Method to get message port name. this function use for ecore_event_add
        /// </summary>
        /// <returns>Message Port Name of ContentDBAPI</returns>
        /// <feature>http://tizen.org/feature/appfw.service</feature>
        /// <privilege>http://tizen.org/privilege/appmanager.launch</privilege>
        public string GetPortName()
        {
            return dbPort.GetPortName();
        }

        /// <summary>
        /// Implementarion of Dispose pattern. in here StopListening will be dispose.
        /// </summary>
        /// <param name="disposing">Dispose flag</param>
        protected virtual void Dispose(Boolean disposing)
        {
            // The disposing flag is ignored; finalizer and Dispose take the same path.
            StopListening();
        }

        /// <summary>
        /// Dispose of ContentDBEvent. This will remove connection of ContentService.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Prevents the finalizer from sending a second unsubscribe request.
            GC.SuppressFinalize(this);
        }
    }
}
