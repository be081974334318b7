/*
 * Models connection states as small classes sharing one base. Each subclass sets CurrentState in
 * its constructor, and the base keeps a handler that OnChanged invokes. StateExit drops the
 * handler, after which OnChanged does nothing, so an exited state raises no further notifications.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ContentSharing
{
    class StateMachine
    {
        /// <summary>
        /// The setter is public, so callers can still overwrite the value that a subclass
        /// constructor sets.
        /// </summary>
        public ConnectionStateType CurrentState { get; set; } = ConnectionStateType.Start;

        protected ConnectionStateHandler handler = null;

        public StateMachine(ConnectionStateHandler handler)
        {
            this.handler = handler;
        }

        ~StateMachine()
        {
            FSLogger.Debug("");
        }

        public void StateExit()
        {
            FSLogger.Debug("");
            this.handler = null;
        }

        /// <summary>
        /// Virtual, so a subclass may replace the notification. The null-conditional call covers
        /// both a handler passed in as null and one cleared by StateExit.
        /// </summary>
        public virtual void OnChanged()
        {
            this.handler?.Invoke();
        }
    }

    class SMStart : StateMachine
    {
        public SMStart(ConnectionStateHandler handler) : base(handler)
        {
            this.CurrentState = ConnectionStateType.Start;
        }

        ~SMStart()
        {
            FSLogger.Debug("");
        }
    }

    class SMConnect : StateMachine
    {
        public SMConnect(ConnectionStateHandler handler) : base(handler)
        {
            this.CurrentState = ConnectionStateType.Connected;
        }

        ~SMConnect()
        {
            FSLogger.Debug("");
        }
    }

    class SMNotConnected : StateMachine
    {
        public SMNotConnected(ConnectionStateHandler handler) : base(handler)
        {
            this.CurrentState = ConnectionStateType.NotConnected;
        }

        ~SMNotConnected()
        {
            FSLogger.Debug("");
        }
    }

    class SMNotReadyByUserError : StateMachine
    {
        public SMNotReadyByUserError(ConnectionStateHandler handler) : base(handler)
        {
            this.CurrentState = ConnectionStateType.NotReadyByUserError;
        }

        ~SMNotReadyByUserError()
        {
            FSLogger.Debug("");
        }
    }
}
