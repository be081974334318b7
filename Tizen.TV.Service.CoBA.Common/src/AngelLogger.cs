using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Linq;

namespace Tizen.TV.Service.CoBA.Common
{
    /**
    * @brief Angel logger
    *
    * Angel Logger dectects subfile named "angellog" in share folder
    * If angel exists, it sends logs to the develop IP read from the configuration
    */
    internal class AngelLogger : FSLogger.ILogger
    {
        public static readonly string ANGELLOG = "/home/owner/share/angellog";

        // private
        private Socket socket = null;
        private IPEndPoint endPoint = null;
        bool flagOn = false;
        private List<string> listLog = new List<string>();
        private static long retry = 0;
        private string developIP;


        public AngelLogger()   // Connect UDP for later use
        {
            if (!Connect())
            {
                return;
            }

            string strmsg = string.Format("NS{0,10}, TAG:{1,12} >>> Angel Console by angel.console@example.com \n", FSLogger.dloginittime, FSLogger.TAG);

            try
            {
                socket.SendTo(Encoding.UTF8.GetBytes(strmsg), endPoint);
            }
            catch (Exception)
            {
                socket = null;
                endPoint = null;

                // save to List. this works later
                listLog.Add(strmsg);
            }
        }

        ~AngelLogger()
        {
        }

        private void m_Connect()
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.DevelopeIp, out developIP);
            // developIP must parse as an address; IPAddress.Parse throws otherwise, and that
            // escapes the constructor.
            endPoint = new IPEndPoint(IPAddress.Parse(developIP), 419);
        }

        private bool Connect()
        {
            if (File.Exists(ANGELLOG))
            {
                flagOn = true;
                m_Connect();
            }

            return flagOn;
        }

        /**
        * @brief Write a log
        *
        * @param level   log level
        * @param tag   Log category
        * @param s   log string
        * @param memberName  function name, mac:__func__
        * @param sourceFilePath  source file, mac:__func__+__file__
        * @param sourceLineNumber   source line number, __LINE__
        * @param threadId   thread id
        * @param time   nsec time
        */
        public void Print(LogLevel level, string tag, string s, string memberName, string sourceFilePath, int sourceLineNumber, int threadId, long time)
        {
            if (!flagOn)
            {
                return;
            }

            string fullPath = sourceFilePath;
            string shortPath = fullPath.Split('\\', '/').Last();

            string strmsg = string.Format("NS{0, 10}, TAG:{1,12} T{2, 3} {3,-30}: {4,-20} ({5,5}) {6} {7}", time, tag, threadId, shortPath, memberName, sourceLineNumber, level, s);

            // While there is no socket, every line is queued in memory with no limit until a
            // reconnect succeeds.
            if (socket == null || endPoint == null)
            {
                // save to List. this works later
                listLog.Add(strmsg);

                // if failed then retry
                if (retry == 0)
                {
                    retry = FSLogger.CurrentTime();
                }
                else
                {
                    // every 15sec, retry to reconnect UDP
                    if (FSLogger.CurrentTime() - retry > 15 * 1000 * 1000)
                    {
                        retry = FSLogger.CurrentTime();
                        m_Connect();
                    }
                }

                return;
            }

            // While a backlog exists the current line is not sent; it is dropped, and the backlog
            // drains at most 15 lines per call.
            if (listLog.Count > 0)
            {
                // only send 15 lines at time.
                // so UI don't get totally stuck-_-
                try
                {
                    for (int i = 0; i < 15; i++)
                    {
                        if (listLog.Count == 0)
                        {
                            break;
                        }

                        // Remove only after a successful send, so a failing line stays at the head
                        // and is retried.
                        socket.SendTo(Encoding.UTF8.GetBytes(listLog[0] + "\n"), endPoint);
                        listLog.RemoveAt(0);
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                try
                {
                    var length = socket.SendTo(Encoding.UTF8.GetBytes(strmsg + "\n"), endPoint);
                }
                catch (SocketException)
                {
                    listLog.Add(strmsg);
                }
                catch (Exception e)   // TimeOut
                {
                    // Error mean no receiver
                    socket = null;
                    endPoint = null;

                    Console.WriteLine("  " + e.Message + " / " + e.StackTrace);
                    FSLogger.Exception(e, "Print");
                }
            }
        }
    }
}
