using System;
using System.Runtime.CompilerServices;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Message broker class that used as bixby agent.
    /// </summary>
    internal class MessageBrokerBixbyAgent : IMessageBroker
    {
        /// <summary>
        /// Indicates whether the object is disposed or not.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Callback handler that used in ES-Mode
        /// </summary>
        private Interop.Bixby.IncomingCommandCallback incommingCommandCallback;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        internal MessageBrokerBixbyAgent()
        {
            // Binding errors from the native library are caught and only logged, so construction
            // never throws.
            try
            {
                Log.Info(Configuration.LogTag, "Bixby IPC Initialize...");
                // A failed initialize is only logged. The callback is still registered and the
                // broker is still created.
                if (!Interop.Bixby.BixbyIpcInitialize())
                {
                    Log.Error(Configuration.LogTag, "Failed to initialize IPC Connection");
                }

                // The delegate is kept in a field so it is not garbage-collected while native code
                // holds the callback.
                incommingCommandCallback = OnReceiveCommand;
                Interop.Bixby.BixbyIpcSetIncomingCommandCallback(incommingCommandCallback, IntPtr.Zero);
                isDisposed = false;
            }
            catch
            {
                Log.Error(Configuration.LogTag, "Failed to bind to native bixby-ipc libarry ! : ");
            }
        }

        /// <summary>
        /// destructor of messagebroker agent class
        /// </summary>
        ~MessageBrokerBixbyAgent()
        {
            // Releases the native IPC if Dispose was never called. isDisposed keeps deinitialize
            // to one call whether it comes from here or from Dispose.
            Dispose();
        }

        public void Dispose()
        {
            if (!isDisposed)
            {
                Log.Info(Configuration.LogTag, "Bixby IPC Deinitialize...");
                Interop.Bixby.BixbyIpcDeinitialize();
                isDisposed = true;
            }
        }

        /// <summary>
        /// Send a command to server-side.
        /// Send [ES->EM] command message to BIXBY-EM Agent to internal IPC layer.
        /// </summary>
        /// <param name="message"> string object of json formatted </param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool Send(string message)
        {
            // Synchronized locks on this instance, so only one message goes out at a time.
            Log.Info(Configuration.LogTag, "[ES->EM] " + message);

            return Interop.Bixby.BixbyIpcSendOutgoingCommand(message);
        }

        /// <summary>
        /// Wrapper method of BixbyIpcIncommingCommandCallback to byte[] (Invokes native BixbyIpcSetIncomingCommandCallback())
        /// Called when IPC receives the incoming status.
        /// Receive [EM->ES] command message from BIXBY-EM Agent to Bixby-Event Server
        /// </summary>
        /// <param name="version"> with version number </param>
        /// <param name="command"> which command using index </param>
        /// <param name="requestId"> request id </param>
        /// <param name="content"> content of the command </param>
        /// <param name="userData"> user data argument </param>
        internal static int OnReceiveCommand(string version, string command, string requestId, string content, IntPtr userData)
        {
            // Static, and userData is ignored because IntPtr.Zero is registered. It returns 1 to
            // native code when CommandHandler.Execute succeeds and 0 otherwise.
            Log.Info(Configuration.LogTag, "[EM->ES] " + command);

            return CommandHandler.Execute(version, command, requestId, content) ? 1 : 0;
        }
    }
}
