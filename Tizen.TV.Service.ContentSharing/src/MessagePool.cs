/*
 * Holds outgoing messages keyed by request ID until they are removed or go stale. A background
 * thread started in the constructor wakes every MONITORING_PERIOD milliseconds and drops any entry
 * older than RequestTimeout. Callers read the pending set with GetMessageList and clear an entry
 * with Remove once it is answered. Add, GetMessageList, Remove and the monitor all lock the same
 * dictionary, which is the only state they share.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ContentSharing
{
    internal class MessagePool : IDisposable
    {
        /// <summary>
        /// Sleep between expiry scans in milliseconds. With the strict comparison in the monitor,
        /// an entry is dropped between RequestTimeout and about one period later, e.g. between
        /// 30000 and roughly 31000 ms after its timestamp.
        /// </summary>
        private static readonly int MONITORING_PERIOD = 1000;
        /// <summary>
        /// Age limit in milliseconds. The monitor reads it on every pass, so a change takes effect
        /// from the next scan.
        /// </summary>
        public int RequestTimeout { get; set; } = 30000;

        Thread monitorThread;

        private Dictionary<string, Message> waitingMessage = null;
        private bool working = false;
        private bool disposed = false;

        public MessagePool()
        {
            waitingMessage = new Dictionary<string, Message>();
            working = true;
            // The thread starts at once, so the dictionary and the working flag must already be
            // set, or its first pass would exit or hit a null dictionary.
            monitorThread = new Thread(new ThreadStart(MonitorExpiredMessage));
            // A background thread does not keep the process alive if Dispose is never called.
            monitorThread.IsBackground = true;
            monitorThread.Start();
        }

        /// <summary>
        /// Dispose(false) only logs and sets the disposed flag; the monitor thread and dictionary
        /// are left as they are on this path.
        /// </summary>
        ~MessagePool()
        {
            FSLogger.Debug("");
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            FSLogger.Debug("");
            if (disposed) return;

            if (disposing)
            {
                // The loop checks this flag only after a sleep, so the Join below can block for up
                // to about one MONITORING_PERIOD.
                working = false;
                monitorThread?.Join();
                monitorThread = null;

                lock (waitingMessage)
                {
                    waitingMessage.Clear();
                    FSLogger.Debug("RemoveAll");
                    waitingMessage = null;
                }
            }

            disposed = true;
        }

        public void Add(string requestID, Dictionary<string, string> messageToSend)
        {
            if (messageToSend == null)
            {
                throw new ArgumentNullException("message/handler cannot be NULL");
            }

            lock(waitingMessage)
            {
                // Re-adding an existing ID replaces its message and restarts its timeout clock. A
                // new ID takes its timestamp from the Message field initializer. A null requestID
                // makes the dictionary throw ArgumentNullException.
                if(waitingMessage.ContainsKey(requestID))
                {
                    FSLogger.Debug("REQFLOW[" + requestID + "] - Change message");
                    waitingMessage[requestID].messageToSend = messageToSend;
                    waitingMessage[requestID].Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                }
                else
                {
                    Message msg = new Message();
                    msg.messageToSend = messageToSend;
                    waitingMessage.Add(requestID, msg);
                    FSLogger.Debug("REQFLOW[" + requestID + "] - Add to messagepool");
                }
            }
        }

        public List<Dictionary<string, string>> GetMessageList()
        {
            // A new list is built on each call, but it holds the stored dictionaries themselves,
            // so changes to an element also show in the pool's entry. An empty pool yields an
            // empty list, not null.
            List<Dictionary<string, string>> _message = new List<Dictionary<string, string>>();
            lock (waitingMessage) 
            {
                if (waitingMessage.Count > 0)
                {
                    foreach (var msg in waitingMessage)
                    {
                        _message.Add(msg.Value.messageToSend);
                    }
                }
            }
            return _message;
        }

        public void Remove(string requestID)
        {
            lock (waitingMessage)
            {
                // An unknown ID is ignored, since Dictionary.Remove returns false without
                // throwing.
                waitingMessage.Remove(requestID);
            }
        }

        private void MonitorExpiredMessage()
        {
            while (working)
            {
                Thread.Sleep(MONITORING_PERIOD);

                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                // Expired keys are gathered first and removed after the enumeration, because
                // removing from a Dictionary inside its foreach throws InvalidOperationException.
                List<string> _removeList = new List<string>();

                lock (waitingMessage)
                {
                    foreach (var entry in waitingMessage)
                    {
                        long elapsed = now - entry.Value.Timestamp;

                        if (elapsed > RequestTimeout)
                        {
                            _removeList.Add(entry.Key);
                        }
                    }

                    foreach (var key in _removeList)
                    {
                        FSLogger.Error("REQFLOW[" + key + "] - Send timeout, remove from queue");
                        waitingMessage.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// Per-entry record. Timestamp is set at construction and rewritten only when Add reuses
        /// the ID.
        /// </summary>
        private class Message
        {
            public Dictionary<string, string> messageToSend;
            public long Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
