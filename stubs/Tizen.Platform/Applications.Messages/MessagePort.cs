// Stands in for the TV platform: message ports between the programs of this machine, each its own process. A port of
// this process (the app Application.SelfId names) gets a message at once; a message to another app's port is left in
// that port's folder under the ports folder (TV_MESSAGE_PORTS, else tv-standin-ports in the temporary folder),
// <app id>/<port>.<trusted|untrusted>/, and reaches the port when its program listens: at once if it runs, else when
// it starts. A listening port is marked there by the file "listening" holding its process id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Tizen.StandIn;

namespace Tizen.Applications.Messages
{
    public class MessagePort : IDisposable
    {
        static readonly object locker = new object();
        static readonly Dictionary<(string, bool), MessagePort> listening = new Dictionary<(string, bool), MessagePort>();

        bool listen;
        Timer poll;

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

        internal static string Folder(string appId, string portName, bool trusted)
        {
            string root = Environment.GetEnvironmentVariable("TV_MESSAGE_PORTS");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Path.GetTempPath(), "tv-standin-ports");
            return Path.Combine(root, appId, portName + (trusted ? ".trusted" : ".untrusted"));
        }

        /// <summary>Whether a program listens on the port: its mark names a process that runs.</summary>
        internal static bool IsListening(string appId, string portName, bool trusted)
        {
            string mark = Path.Combine(Folder(appId, portName, trusted), "listening");
            try
            {
                return File.Exists(mark) && Directory.Exists("/proc/" + File.ReadAllText(mark).Trim());
            }
            catch (IOException)
            {
                return false;
            }
        }

        public void Listen()
        {
            lock (locker)
            {
                if (listen)
                    throw new InvalidOperationException("Already listening");
                listening[(PortName, Trusted)] = this;
                listen = true;
                string folder = Folder(Application.SelfId, PortName, Trusted);
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "listening"), Environment.ProcessId.ToString());
                poll = new Timer(_ => Receive(folder), null, 0, 100);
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
                poll?.Dispose();
                poll = null;
                File.Delete(Path.Combine(Folder(Application.SelfId, PortName, Trusted), "listening"));
            }
        }

        /// <summary>Stops listening, if the port listens.</summary>
        public void Dispose()
        {
            if (listen)
                StopListening();
        }

        /// <summary>Hands on the messages left in the port's folder, oldest first.</summary>
        void Receive(string folder)
        {
            foreach (string file in Directory.GetFiles(folder, "*.msg").OrderBy(f => f, StringComparer.Ordinal))
            {
                string text;
                try
                {
                    text = File.ReadAllText(file);
                    File.Delete(file);
                }
                catch (IOException)
                {
                    continue;
                }
                var doc = JsonDocument.Parse(text).RootElement;
                var remote = new RemoteValues
                {
                    AppId = doc.GetProperty("appId").GetString(),
                    PortName = doc.GetProperty("portName").GetString(),
                    Trusted = doc.GetProperty("trusted").GetBoolean(),
                };
                Deliver(this, new MessageReceivedEventArgs(Bundle.Decode(doc.GetProperty("message").GetString()), remote));
            }
        }

        static void Deliver(MessagePort target, MessageReceivedEventArgs args)
        {
            void Raise() => target.MessageReceived?.Invoke(target, args);
            if (MainLoop.Thread == null)
                Raise();
            else
                MainLoop.Post(Raise);
        }

        /// <summary>Sends to the remote port of this port's kind (trusted or not).</summary>
        public void Send(Bundle message, string remoteAppId, string remotePortName) => Send(message, remoteAppId, remotePortName, Trusted);

        /// <summary>Sends to the remote port of the given kind: a port of this process gets it on the main loop (at
        /// once while no loop runs), or the call throws when it does not listen; another app's port gets it when its
        /// program listens.</summary>
        public void Send(Bundle message, string remoteAppId, string remotePortName, bool trusted)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            var remote = new RemoteValues { AppId = Application.SelfId, PortName = PortName, Trusted = Trusted };
            if (remoteAppId == Application.SelfId)
            {
                MessagePort target;
                lock (locker)
                    listening.TryGetValue((remotePortName, trusted), out target);
                if (target == null)
                    throw new InvalidOperationException("Remote port not found: " + remoteAppId + "/" + remotePortName);
                Deliver(target, new MessageReceivedEventArgs(message, remote));
                return;
            }
            string folder = Folder(remoteAppId, remotePortName, trusted);
            Directory.CreateDirectory(folder);
            string text = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["appId"] = remote.AppId,
                ["portName"] = remote.PortName,
                ["trusted"] = remote.Trusted,
                ["message"] = message.Encode(),
            });
            string name = Path.Combine(folder, DateTime.UtcNow.Ticks.ToString("D20") + "-" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(name + ".tmp", text);
            File.Move(name + ".tmp", name + ".msg");
        }
    }

    /// <summary>The port a message came from.</summary>
    public class RemoteValues
    {
        public string AppId { get; set; }

        public string PortName { get; set; }

        public bool Trusted { get; set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(Bundle message) : this(message, null)
        {
        }

        internal MessageReceivedEventArgs(Bundle message, RemoteValues remote)
        {
            Message = message;
            Remote = remote;
        }

        public Bundle Message { get; }

        public RemoteValues Remote { get; }
    }

    public enum State
    {
        Registered,
        Unregistered,
    }

    public class RemotePortStateChangedEventArgs : EventArgs
    {
        internal RemotePortStateChangedEventArgs(State status)
        {
            Status = status;
        }

        public State Status { get; }
    }

    /// <summary>Another program's port: whether it listens, and each change of that (watched while a handler is set).</summary>
    public class RemotePort : IDisposable
    {
        EventHandler<RemotePortStateChangedEventArgs> stateChanged;
        Timer watch;
        bool lastRunning;

        public RemotePort(string appId, string portName, bool trusted)
        {
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(portName))
                throw new ArgumentException("Invalid parameter");
            AppId = appId;
            PortName = portName;
            Trusted = trusted;
        }

        public string AppId { get; }

        public string PortName { get; }

        public bool Trusted { get; }

        public bool IsRunning() => MessagePort.IsListening(AppId, PortName, Trusted);

        public event EventHandler<RemotePortStateChangedEventArgs> RemotePortStateChanged
        {
            add
            {
                if (stateChanged == null)
                {
                    lastRunning = IsRunning();
                    watch = new Timer(_ => Check(), null, 100, 100);
                }
                stateChanged += value;
            }
            remove
            {
                stateChanged -= value;
                if (stateChanged == null)
                {
                    watch?.Dispose();
                    watch = null;
                }
            }
        }

        void Check()
        {
            bool running = IsRunning();
            if (running == lastRunning)
                return;
            lastRunning = running;
            var args = new RemotePortStateChangedEventArgs(running ? State.Registered : State.Unregistered);
            void Raise() => stateChanged?.Invoke(this, args);
            if (MainLoop.Thread == null)
                Raise();
            else
                MainLoop.Post(Raise);
        }

        public void Dispose()
        {
            watch?.Dispose();
            watch = null;
            stateChanged = null;
        }
    }
}
