/*
 * Tracks outstanding requests by ID with their RequestType and reports each one that is not
 * removed in time. The constructor stores the timeout callback and starts a background thread that
 * scans the dictionary every MONITORING_PERIOD milliseconds. Any entry older than the timeout
 * given to the constructor is passed to the handler and then dropped. Callers pair AddRequest with
 * RemoveRequest when a reply arrives, and whichever comes first, the removal or the scan, decides
 * whether the handler fires. All access to the dictionary goes through a lock on it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ContentSharing
{
    internal class RequestManager : IDisposable
    {
        /// <summary>
        /// Timeout in milliseconds, fixed at construction. The monitor compares with strict
        /// greater-than, so a request aged exactly this long survives until the next scan.
        /// </summary>
        private int timeout;
        private static readonly int MONITORING_PERIOD = 1000;
        Thread monitorThread;

        private Dictionary<string, RequestInfo> requestList = null;
        private bool requestWatchingWorking = false;
        private bool disposed = false;

        RequestTimeoutHandler handler = null;

        public RequestManager(RequestTimeoutHandler handler, int requestTimeout)
        {
            requestList = new Dictionary<string, RequestInfo>();
            this.handler = handler;
            requestWatchingWorking = true;
            timeout = requestTimeout;
            // Started last so the dictionary, handler and running flag are ready for its first
            // pass.
            monitorThread = new Thread(new ThreadStart(MonitorExpiredRequest));
            monitorThread.IsBackground = true;
            monitorThread.Start();
        }

        /// <summary>
        /// Dispose(false) neither stops the thread nor clears the list.
        /// </summary>
        ~RequestManager()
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
                // The loop sees this flag only after a sleep, so Join waits up to about one
                // period. The handler is cleared only after the thread has ended, so no scan can
                // call it past this point.
                requestWatchingWorking = false;
                monitorThread.Join();
                monitorThread = null;
                handler = null;
                lock (requestList)
                {
                    requestList.Clear();
                    FSLogger.Debug("RemoveAll");
                    requestList = null;
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Returns true only for a new ID. A duplicate is logged and keeps its original timestamp
        /// and type, so adding it again does not extend its deadline.
        /// </summary>
        public bool AddRequest(string requestID, RequestType requestType)
        {
            lock(requestList)
            {
                if (requestList.ContainsKey(requestID))
                {
                    FSLogger.Error("Already exist Request: [" + requestID + "]");
                }
                else
                {
                    FSLogger.Debug($"REQFLOW[{requestID}|{requestType}] - AddRequestManager");

                    RequestInfo info = new RequestInfo();
                    info.RequestType = requestType;
                    requestList.Add(requestID, info);
                   
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false for an unknown ID, and this includes one the monitor has already expired
        /// and removed.
        /// </summary>
        public bool RemoveRequest(string requestID)
        {
            FSLogger.Debug("RemoveRequest: [" + requestID + "]");

            lock (requestList)
            {
                if (!requestList.ContainsKey(requestID))
                {
                    FSLogger.Error("Invaild Request: [" + requestID + "]");
                    return false;
                }

                requestList.Remove(requestID);
                return true;
            }
        }

        private void MonitorExpiredRequest()
        {
            while (requestWatchingWorking)
            {
                Thread.Sleep(MONITORING_PERIOD);

                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                List<string> _removeList = new List<string>();

                lock (requestList)
                {
                    foreach (var entry in requestList)
                    {
                        long elapsed = now - entry.Value.Timestamp;

                        // Example: with a 10000 ms timeout, a scan that measures elapsed 10000
                        // keeps the request, and the next one, measuring about 11000, expires it.
                        if (elapsed > (timeout))
                        {
                            FSLogger.Debug("==> Expired:[" + entry.Key + "]");
                            // The handler runs on the monitor thread while the dictionary lock is
                            // held. An AddRequest or RemoveRequest from another thread waits until
                            // every expired entry in this pass has been reported.
                            handler(entry.Key, entry.Value.RequestType);
                            _removeList.Add(entry.Key);
                        }
                    }

                    // Keys are removed only after the enumeration ends, because changing a
                    // Dictionary inside its foreach throws InvalidOperationException.
                    foreach (var key in _removeList)
                    {
                        FSLogger.Error("REQFLOW[" + key + "] - RequestTimeout");
                        requestList.Remove(key);
                    }
                }
            }
            FSLogger.Debug("End of MonitorExpiredRequest");
        }

        /// <summary>
        /// Timestamp is set in the constructor and never refreshed, so the timeout counts from
        /// AddRequest.
        /// </summary>
        private class RequestInfo
        {
            public long Timestamp { get; protected set; } = 0;
            public RequestType RequestType { get; set; }

            public RequestInfo()
            {
                Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            }
        }
    }
}
