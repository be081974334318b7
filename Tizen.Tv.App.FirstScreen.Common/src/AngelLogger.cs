/*
 * Sends log records as UDP datagrams to the address in the DevelopeIp config string, port 419, but
 * only when the angellog marker file exists at construction. Connect checks the marker and builds
 * the socket and endpoint, the constructor sends a banner line, and Print formats each record into
 * one line and sends it. A null socket or endpoint is the disabled state: Print returns at once,
 * and failures other than SocketException put the logger into that state for good.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Common
{
    class AngelLogger : ILogger
    {
        private static int CONFIG_IMPROVE_LOG = 0;
        public static readonly string ANGELLOG = "/home/owner/share/angellog";



        Socket socket = null;
        EndPoint endPoint = null;
        string developIP;


        /// <summary>
        /// Reads the target address from the DevelopeIp config string and builds a UDP socket plus
        /// an endpoint on port 419; a datagram socket needs no handshake, so no host is contacted
        /// here.
        /// </summary>
        void m_Connect()
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.DevelopeIp, out developIP);
            endPoint = new IPEndPoint(IPAddress.Parse(developIP), 419);
        }

        bool Connect()
        {

            int state = 0;
            // Logging is enabled only while the angellog marker file exists; without it Connect
            // returns false and socket and endPoint stay null, which Print treats as disabled.
            if (System.IO.File.Exists(ANGELLOG))
            {
                state = 1;
            }
            switch (state)
            {
                case 0:
                    return false;
                case 1:
                    m_Connect();
                    break;
                case 2:
                    CONFIG_IMPROVE_LOG = 1;
                    m_Connect();
                    Thread thread = new Thread(delegate (Object unused)
                    {
                        m_Main();
                    });
                    thread.Start();
                    break;
            }
            return true;
        }

        private static readonly object autolock = new Object();

        Boolean escape = false;

        private List<string> history = new List<string>();
        private List<string> historyback = new List<string>();
        public AngelLogger()
        {
            if (!Connect())
            {
                return;
            }

            // The first datagram is a banner; if sending it throws, both fields are cleared so
            // every later Print returns immediately.
            try
            {
                socket.SendTo(Encoding.UTF8.GetBytes(" >>> Angel Console by developer@example.com \n"), endPoint);
            }
            catch (Exception)
            {
                socket = null;
                endPoint = null;
            }
        }

        ~AngelLogger()
        {
            escape = true;
        }

        private void m_Main()
        {
            FSThread.SetName("AngelLoggerThread");
            while (!escape)
            {
                List<string> items = null;
                lock (autolock)
                {
                    if (history.Count > 0)
                    {
                        items = history;
                        history = historyback;
                    }
                }
                if (items != null)
                {
                    foreach (string item in items)
                    {
                        socket.SendTo(Encoding.UTF8.GetBytes(item + "\n"), endPoint);
                    }
                    items.Clear();
                    historyback = items;
                }

                Thread.Sleep(100);
            }
        }
        public void Print(LogLevel level, string s, string memberName, string sourceFilePath, int sourceLineNumber, int threadId, long time)
        {
            // Null here means the logger is off, either because the marker file was absent or
            // because an earlier send failed.
            if (socket == null || endPoint == null)
            {
                return;
            }

            // Keeps only the file name from the caller path, splitting on both separator styles;
            // e.g. src/Util/Logger.cs gives Logger.cs.
            string filename = sourceFilePath.Split('\\', '/').Last();
            // One line per record: time padded to 10, Logger.TAG, thread id padded to 10, file
            // name left-aligned in 30, member in 20, line number in 5, then level name and
            // message; the newline is added at send time.
            string temp = String.Format("NS{0, 10}, {1} T{2, 10} {3,-30}: {4,-20} ({5,5}) {6} {7}",
                time, Logger.TAG, threadId, filename, memberName, sourceLineNumber, level.ToString(), s);
            try
            {
                if (CONFIG_IMPROVE_LOG != 0)
                {
                    lock (autolock)
                    {
                        history.Add(temp);
                    }
                }
                else
                {
                    socket.SendTo(Encoding.UTF8.GetBytes(temp + "\n"), endPoint);
                }
            }
            catch (SocketException)
            {
            }
            catch (Exception e)
            {
                // A SocketException is ignored and the next Print simply tries again; any other
                // failure disables the logger. Logger.Exception routes the error back through
                // Logger, and since socket is already null this logger drops that record.
                socket = null;
                endPoint = null;
                Console.WriteLine("  " + e.Message + " / " + e.StackTrace);
                Logger.Exception(e);

            }

        }


    }
}
