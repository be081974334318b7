/*
 * Defines three concrete StateMachine subclasses, each of which passes its handler to the base
 * class and sets CurrentState to one fixed ConnectionStateType value. Their finalizers only write
 * an empty debug log entry.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// ConnectionStateType having value except Ready and Disposing.
    /// </summary>
    internal class SMNotReadyByDeviceError : StateMachine
    {
        public SMNotReadyByDeviceError(ConnectionStateHandler handler) : base(handler)
        {
            // CurrentState is set after the base constructor has run, so any state the base
            // assigns is replaced with NotReadyByDeviceError.
            CurrentState = ConnectionStateType.NotReadyByDeviceError;
        }

        ~SMNotReadyByDeviceError()
        {
            FSLogger.Debug("");
        }
    }

    /// <summary>
    /// ConnectionStateType having property value named Ready
    /// </summary>
    internal class SMReady : StateMachine
    {
        public SMReady(ConnectionStateHandler handler) : base(handler)
        {
            CurrentState = ConnectionStateType.Ready;
        }

        ~SMReady()
        {
            FSLogger.Debug("");
        }
    }

    /// <summary>
    /// ConnectionStateType having Disposing value
    /// </summary>
    internal class SMDisposing : StateMachine
    {
        public SMDisposing(ConnectionStateHandler handler) : base(handler)
        {
            CurrentState = ConnectionStateType.Disposing;
        }
        ~SMDisposing()
        {
            FSLogger.Debug("");
        }
    }
}
