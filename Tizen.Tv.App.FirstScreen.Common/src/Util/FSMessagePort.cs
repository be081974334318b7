/*
 * Wraps a Tizen MessagePort opened under a given name, or under a name built from the process id,
 * and keeps trying until the port is listening. The constructor tries once through OnTimer. If
 * that attempt fails, a background thread wakes every TIMER_CHECK milliseconds and hands
 * sm_CbCheck to EventManager.Send. sm_CbCheck retries OnTimer and sets done once it succeeds,
 * which ends the thread's loop. Handlers attach to the port's MessageReceived event, and
 * SendMessage posts a Bundle to another application's port.
 */
using Tizen.Applications;
using Tizen.Applications.Messages;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public class FSMessagePort
    {
        private static readonly int TIMER_CHECK = 500;

        public string Name { get; protected set; }

        MessagePort messagePort;
        bool done = false;

        public FSMessagePort(string name = null)
        {
            if (name == null)
                name = $"FS/PID/{System.Diagnostics.Process.GetCurrentProcess().Id}";
            Name = name;
            Logger.Debug("Constructor : name " + name);
            messagePort = new MessagePort(name, false);

            if (OnTimer())
            {
                System.Threading.Thread sm_thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart((o) => sm_Main()));
                sm_thread.Start();
            }
        }

        private void sm_CbCheck(EventManager.Object obj)
        {
            if (!OnTimer())
            {
                done = true;
            }
        }

        private void sm_Main()
        {
            FSThread.SetName($"MessagePortThread.{Name}");
            while (!done)
            {
                System.Threading.Thread.Sleep(TIMER_CHECK);
                EventManager.Send(sm_CbCheck, new EventManager.Object(this));
            }
        }

        /// <summary>
        /// Returns true when Listen threw, meaning listening still has to be retried. Returns false
        /// when the port is listening now or already was.
        /// </summary>
        public bool OnTimer()
        {
            using (var debug = new CheckTime($"FSMessageport:{Name}"))
            {
                try
                {
                    Logger.Debug($"messagePort.Listening:{messagePort.Listening}");
                    if (!messagePort.Listening)
                    {
                        messagePort.Listen();
                    }
                }
                catch (System.Exception e)
                {
                    Logger.Error($"MESSAGE:{e.Message}");
                    return true;

                }
            }
            return false;
        }

        public void RegisterOnMessageReceived(System.EventHandler<MessageReceivedEventArgs> messageReceivedCallback)
        {
            messagePort.MessageReceived += messageReceivedCallback;
        }
        public void UnregisterOnMessageReceived(System.EventHandler<MessageReceivedEventArgs> messageReceivedCallback)
        {
            messagePort.MessageReceived -= messageReceivedCallback;
        }

        public void SendMessage(Bundle message, string remoteAppId, string remotePortName)
        {
            messagePort.Send(message, remoteAppId, remotePortName, false);

        }
    }
}
