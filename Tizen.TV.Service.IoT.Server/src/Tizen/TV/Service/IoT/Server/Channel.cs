using System;

namespace Tizen.TV.Service.IoT.Server
{
    // Channel Class for talking to cloud
    internal class Channel : IChannel
    {
        private string appName;
        /// <summary>
        /// These delegates are kept in fields so the garbage collector does not collect them while
        /// native code still holds the callback pointers passed at registration.
        /// </summary>
        private Interop.LibIoTServer.DataRecieved dataCB;
        private Interop.LibIoTServer.CloudConnectionChanged connectionCB;

        internal Channel(string name)
        {
            Log.Info("IOT_CLIENT", "Channel created : " + name);
            this.appName = name;

            // Both delegates must exist before init, because RegisterApp hands them to native
            // code.
            this.dataCB = new Interop.LibIoTServer.DataRecieved(OnRecievedData);
            this.connectionCB = new Interop.LibIoTServer.CloudConnectionChanged(OnChangedConnection);

            this.init();
        }

        /// <summary>
        /// Unregistration happens only when the finalizer runs, so incoming callbacks can keep
        /// arriving until this instance is collected.
        /// </summary>
        ~Channel()
        {
            Log.Info("IOT_CLIENT", "Destructor!!!");
            this.deinit();
        }

        private void init()
        {
            // Any nonzero result means failure; the native side returns 0 on success and a
            // negative value otherwise.
            if (Interop.LibIoTServer.RegisterApp(this.appName, this.dataCB, this.connectionCB, IntPtr.Zero) != 0)
            {
                throw new ServerException("Failed at LibIoTServer.RegisterApp");
            }
        }

        private void deinit()
        {
            Interop.LibIoTServer.UnregisterApp(this.appName);
        }


        /// <summary>
        /// Private backing events keep raising inside this class, while the public accessors only
        /// add and remove handlers.
        /// </summary>
        private event EventHandler<ReceivedDataEventArgs> ReceivedDataEvent;
        public event EventHandler<ReceivedDataEventArgs> OnReceived
        {
            add
            {
                ReceivedDataEvent += value;
            }
            remove
            {
                ReceivedDataEvent -= value;
            }
        }
        private event EventHandler<ConnectionEventArgs> ConnectionChangeEvent;
        public event EventHandler<ConnectionEventArgs> OnConnectionChanged
        {
            add
            {
                ConnectionChangeEvent += value;
            }
            remove
            {
                ConnectionChangeEvent -= value;
            }
        }

        /// <summary>
        /// The string is wrapped in a sequential struct so it matches the native datachannel_data_s
        /// layout.
        /// </summary>
        public void Send(string data)
        {
            Interop.LibIoTServer.datachannel_data_s temp;
            temp.data = data;
            if(Interop.LibIoTServer.Send(this.appName, temp) != 0)
            {
                throw new ServerException("Failed to send your data");
            }
        }

        public void GetCloudConnection(out bool is_connected)
        {
            if (Interop.LibIoTServer.GetCloudConnection(out is_connected) != 0)
            {
                throw new ServerException("Failed to get CloudConnection");
            }
        }

        //If true, deliver continously. Otherwise, stop delivering.
        //Message is good for read only, it shall not be released.
        //The recieved message with the particular registered application.
        //callback data
        private bool OnRecievedData(string app_name, Interop.LibIoTServer.datachannel_data_s data, IntPtr user_data)
        {
            // Copying to a local first means a handler removed on another thread between the null
            // check and the call cannot cause a null invocation.
            EventHandler<ReceivedDataEventArgs> EventHandler = this.ReceivedDataEvent;

            if (EventHandler == null)
            {
                Log.Fatal("IOT_CLIENT", "There is no registered handler for receivedDataEvent");
                // Returning true keeps native delivery going even when no handler is attached, so
                // messages that arrive before subscription are dropped, not queued.
                return true;
            }

            ReceivedDataEventArgs args = new ReceivedDataEventArgs(data.data);

            EventHandler(this, args);
            return true;
        }

        //Message is good for red only, connection state will not be changed to keep connection
        //The connection state of the cloud connection. TRUE means connected.
        //The user data passed from the datachannel_register_app.
        private void OnChangedConnection(bool connected, IntPtr user_data)
        {
            // Same local copy as in OnRecievedData; with no handler the state change is logged and
            // discarded.
            EventHandler<ConnectionEventArgs> connectionEventHandler = this.ConnectionChangeEvent;
            if (connectionEventHandler == null)
            {
                Log.Fatal("IOT_CLIENT", "There is no registered handler for OnChangedConnection");
                return;
            }
            ConnectionEventArgs args = new ConnectionEventArgs(connected);

            connectionEventHandler(this, args);
        }

    }

    /// <summary>
    /// This is a class for event argument.
    /// </summary>
    public class ReceivedDataEventArgs : EventArgs
    {
        //Read Only.
        public readonly string Data;

        public ReceivedDataEventArgs(string data)
        {
            this.Data = data;
        }

    }

    /// <summary>
    /// This is a class for event argument.
    /// </summary>
    public class ConnectionEventArgs : EventArgs
    {
        //Read Only.
        public readonly bool Data;

        public ConnectionEventArgs(bool data)
        {
            Data = data;
        }

    }



}
