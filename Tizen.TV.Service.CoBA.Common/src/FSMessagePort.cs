/*
 * Wraps a Tizen MessagePort, by default named after the current process id, and exposes sending
 * and receive-handler registration. The constructor tries once to start listening. If that throws,
 * a background thread retries every 500 ms by posting the check to FSEventManager at low priority,
 * and stops once Listen succeeds.
 */
using System;
using System.Threading;
using System.Diagnostics;
using EventArgs = Tizen.Applications.Messages.MessageReceivedEventArgs;

namespace Tizen.TV.Service.CoBA.Common
{
    ///<summary>
    /// CoBA Service에서 message의 송수신을 담당하는 FSMessagePort 클래스 모듈
    ///</summary>
    public class FSMessagePort
    {
        Tizen.Applications.Messages.MessagePort messagePort;

        public string Name { get; protected set; }

        private bool done = false;
        private static readonly int TIMER_CHECK = 500;

        ///<summary>
        ///Constructors
        ///<para> default - Pid </para>
        ///</summary>
        public FSMessagePort(string name = null)
        {
            if (name == null)
            {
                // For example, process 1234 gives "FS/PID/1234".
                name = string.Format("FS/PID/{0}", Process.GetCurrentProcess().Id);
            }
            Name = name;

            FSLogger.Debug("Constructor : name " + name);
            messagePort = new Tizen.Applications.Messages.MessagePort(name, false);

            if (OnTimer())
            {
                Thread thread = new Thread((unused) => sm_Main());
                thread.Start();
            }
        }

        private void sm_CbCheck(FSEventManager.Object obj)
        {
            if (!OnTimer())
            {
                done = true;
            }
        }
        private void sm_Main()
        {
            FSThread.SetName("MessagePortThread." + Name);

            while (!done)
            {
                Thread.Sleep(TIMER_CHECK);
                // The retry runs on the event manager's side, not here, and done is set there, so
                // this loop may sleep one more interval before it sees the stop.
                FSEventManager.Send(sm_CbCheck, new FSEventManager.Object(this, null), FSEventManager.Priority.Low);
            }
        }

        /// <summary>
        /// Returns true when listening failed and must be retried, false once the port is
        /// listening; this inverted sense drives both the constructor and sm_CbCheck.
        /// </summary>
        private bool OnTimer()
        {
            using (new CheckTime("FSMessageport:" + Name))
            {
                try
                {
                    FSLogger.Debug(string.Format("messagePort.Listening:{0}", messagePort.Listening));
                    if (!messagePort.Listening)
                    {
                        messagePort.Listen();
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error("MESSAGE:" + e.Message);
                    return true;
                }
            }
            return false;
        }

        public void RegisterOnMessageReceived(EventHandler<EventArgs> messageReceivedCallback)
        {
            messagePort.MessageReceived += messageReceivedCallback;
        }

        public void UnregisterOnMessageReceived(EventHandler<EventArgs> messageReceivedCallback)
        {
            messagePort.MessageReceived -= messageReceivedCallback;
        }

        public void SendMessage(Tizen.Applications.Bundle message, string remoteAppId, string remotePortName)
        {
            // The final false sends over a non-trusted channel, matching the non-trusted port
            // created in the constructor.
            messagePort.Send(message, remoteAppId, remotePortName, false);
        }
    }
}
