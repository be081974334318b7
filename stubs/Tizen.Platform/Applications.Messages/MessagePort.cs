// Stands in for the TV platform: message ports, delivered between the ports of this process (the app named by
// the stand-in's "self"); a port of another app is not found, as on a device where that app does not listen.
using System;
using System.Collections.Generic;
using Tizen.StandIn;

namespace Tizen.Applications.Messages
{
    public class MessagePort
    {
        static readonly object locker = new object();
        static readonly Dictionary<(string, bool), MessagePort> listening = new Dictionary<(string, bool), MessagePort>();

        bool listen;

        public MessagePort(string portName, bool trusted)
        {
            if (string.IsNullOrEmpty(portName))
                throw new ArgumentException("Invalid PortName", nameof(portName));
            PortName = portName;
            Trusted = trusted;
        }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public string PortName { get; }

        public bool Trusted { get; }

        public bool Listening => listen;

        public void Listen()
        {
            lock (locker)
            {
                if (listen)
                    throw new InvalidOperationException("Already listening");
                listening[(PortName, Trusted)] = this;
                listen = true;
            }
        }

        public void StopListening()
        {
            lock (locker)
            {
                if (!listen)
                    throw new InvalidOperationException("Already stopped");
                if (listening.TryGetValue((PortName, Trusted), out var port) && port == this)
                    listening.Remove((PortName, Trusted));
                listen = false;
            }
        }

        /// <summary>Delivers the message on the main loop (at once while no loop runs); throws when no such port listens.</summary>
        public void Send(Bundle message, string remoteAppId, string remotePortName)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            MessagePort target = null;
            lock (locker)
            {
                if (remoteAppId == Application.SelfId)
                    listening.TryGetValue((remotePortName, Trusted), out target);
            }
            if (target == null)
                throw new InvalidOperationException("Remote port not found: " + remoteAppId + "/" + remotePortName);
            var args = new MessageReceivedEventArgs(message);
            void Deliver() => target.MessageReceived?.Invoke(target, args);
            if (MainLoop.Thread == null)
                Deliver();
            else
                MainLoop.Post(Deliver);
        }

        /// <summary>Sends to the remote port of the given kind (trusted or not).</summary>
        public void Send(Bundle message, string remoteAppId, string remotePortName, bool trusted)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            MessagePort target = null;
            lock (locker)
            {
                if (remoteAppId == Application.SelfId)
                    listening.TryGetValue((remotePortName, trusted), out target);
            }
            if (target == null)
                throw new InvalidOperationException("Remote port not found: " + remoteAppId + "/" + remotePortName);
            var args = new MessageReceivedEventArgs(message);
            void Deliver() => target.MessageReceived?.Invoke(target, args);
            if (MainLoop.Thread == null)
                Deliver();
            else
                MainLoop.Post(Deliver);
        }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(Bundle message)
        {
            Message = message;
        }

        public Bundle Message { get; }
    }
}
