/*
 * Parks one ResponseInfo per request ID until a caller collects it with GetResponseInfo, which
 * returns it and removes it in the same locked step. A background thread removes entries nobody
 * collects: it wakes every MONITORING_PERIOD milliseconds and drops anything older than
 * MAX_LIFETIME. Add, GetResponseInfo and the monitor all lock on the pool object itself, while
 * Dispose locks the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ContentSharing
{
    internal class ResponseInfoPool : IDisposable
    {
        private Dictionary<string, InternalResponseInfo> infoList = null;
        bool working = false;

        private static readonly int MONITORING_PERIOD = 1000;
        /// <summary>
        /// Fixed lifetime in milliseconds. With the one-second scan and strict comparison, an
        /// uncollected entry disappears between 30 and about 31 seconds after Add.
        /// </summary>
        private static readonly long MAX_LIFETIME = 30000;

        private Thread monitorThread = null;
        private bool disposed = false;

        public ResponseInfoPool()
        {
            infoList = new Dictionary<string, InternalResponseInfo>();
            working = true;

            // Started only after infoList and working are set, since the thread reads both on its
            // first pass.
            monitorThread = new Thread(new ThreadStart(MonitorExpiredResponseInfo));
            monitorThread.IsBackground = true;
            monitorThread.Start();
        }

        ~ResponseInfoPool()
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
                // The loop checks this flag after its sleep, so Join can block for up to about one
                // MONITORING_PERIOD.
                working = false;
                monitorThread.Join();
                monitorThread = null;
                lock (infoList)
                {
                    infoList.Clear();
                    FSLogger.Debug("RemoveAll");
                    infoList = null;
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Returns false for a duplicate ID and keeps the first stored response, so a later
        /// response for the same request is dropped.
        /// </summary>
        public bool Add(string requestID, ResponseInfo responseInfo)
        {
            lock(this)
            {
                if (infoList.ContainsKey(requestID))
                {
                    FSLogger.Error("Already exist ResponseInfo: [" + requestID + "]");
                }
                else
                {
                    FSLogger.Debug($"REQFLOW[{requestID}|{responseInfo.ErrorType}] - ResponseInfo");
                    infoList.Add(requestID, new InternalResponseInfo(responseInfo));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each stored response can be read only once. A successful call removes it, and a second
        /// call for the same ID returns false with responseInfo set to null.
        /// </summary>
        public bool GetResponseInfo(string requestID, out ResponseInfo responseInfo)
        {
            lock(this)
            {
                InternalResponseInfo rsInfo;
                if (infoList.TryGetValue(requestID, out rsInfo))
                {
                    responseInfo = rsInfo.ResponseInfo;
                    infoList.Remove(requestID);

                    return true;
                }
                FSLogger.Error("Cannot Find ResponseInfo: [" + requestID + "]");
            }
            responseInfo = null;
            return false;
        }

        /// <summary>
        /// Wrapper that records when the response was stored. The timestamp is never refreshed, so
        /// the lifetime counts from Add.
        /// </summary>
        private class InternalResponseInfo
        {
            ~InternalResponseInfo()
            {
                FSLogger.Debug("");
                ResponseInfo = null;
            }

            public long Timestamp { get; protected set; } = 0;
            public ResponseInfo ResponseInfo { get; protected set; } = null;

            public InternalResponseInfo(ResponseInfo info)
            {
                Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                ResponseInfo = info;
            }
        }

        private void MonitorExpiredResponseInfo()
        {
            while (working)
            {
                Thread.Sleep(MONITORING_PERIOD);

                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                // Expired keys are collected during the enumeration and removed afterwards,
                // because removing inside the foreach would throw InvalidOperationException.
                List<string> _removeList = new List<string>();

                lock (this)
                {
                    foreach (var entry in infoList)
                    {
                        long elapsed = now - entry.Value.Timestamp;

                        // The strict comparison keeps an entry whose age is exactly 30000 ms until
                        // the next scan.
                        if (elapsed > MAX_LIFETIME)
                        {
                            FSLogger.Debug("  ==> Expired:[" + entry.Key + "]");
                            _removeList.Add(entry.Key);
                        }
                    }

                    foreach (var key in _removeList)
                    {
                        FSLogger.Debug("Remove ResponseInfo: [" + key + "]");
                        infoList.Remove(key);
                    }
                }
            }
            FSLogger.Debug("End of MonitorExpiredResponseInfo");
        }
    }
}
