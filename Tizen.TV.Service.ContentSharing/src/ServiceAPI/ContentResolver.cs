/*
 * Client-side resolver that sends SQL-like requests to the content sharing framework and reports
 * results asynchronously. The constructor creates a session ID, a connection handler that uses
 * this object as its message listener, and a semaphore starting at zero. SetUserConfigurationInfo
 * creates the RequestManager that tracks each request against a timeout. Each Insert, Query,
 * Update, Delete or Refresh call validates and serializes its statement, creates a Request, sends
 * it through CommandSend and returns at once. The outcome arrives later through the message
 * handlers in the other partial and the listener. The info getters block up to 10000 ms for the
 * framework info event.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Service.ContentSharing.Resolver;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ContentSharing.ServiceAPI
{
    public sealed partial class ContentResolver : IContentResolver, IDisposable, IMessageListener
    {
        /// <summary>
        /// Timeout handed to the RequestManager when the configuration's RequestTimeout is -1.
        /// </summary>
        private static readonly int MAX_LIFETIME = 30000;

        /// <summary>
        /// Maximum semaphore count, and also the number of slots released when framework info
        /// arrives.
        /// </summary>
        private const int MAX_SEM_COUNT = 10;

        /// <summary>
        /// New GUID per instance, passed to the ConnectionHandler.
        /// </summary>
        private String sessionID = null;

        /// <summary>
        /// Held weakly so the resolver does not keep the listener alive; callbacks are skipped once
        /// the target is collected.
        /// </summary>
        private WeakReference<IContentResolverListener> contentResolverListener = null;

        private ConnectionHandler connectionHandler = null;

        private UserConfigurationInfo userInfo = null;

        private ContentSharingFrameworkInfo csfwInfo = null;

        /// <summary>
        /// Null until SetUserConfigurationInfo runs; CommandSend uses ?., so requests sent before
        /// that are not tracked for timeout.
        /// </summary>
        private RequestManager requestManager = null;

        private ResponseInfoPool responseInfoPool = null;

        /// <summary>
        /// Set once framework info arrives; after that, the getters no longer wait on the
        /// semaphore.
        /// </summary>
        private bool csfwInfoInitFlag = false;

        /// <summary>
        /// Starts with zero free slots, so getters block until the "AllContentProviderInfo" event
        /// releases it.
        /// </summary>
        private Semaphore infoWaitSemaphore = null;

        private bool disposed = false;

        public ContentResolver()
        {
            FSLogger.Debug();

            sessionID = Guid.NewGuid().ToString();
            csfwInfo = new ContentSharingFrameworkInfo();
            userInfo = new UserConfigurationInfo();
            connectionHandler = new ConnectionHandler(sessionID);
            infoWaitSemaphore = new Semaphore(0, ContentResolver.MAX_SEM_COUNT);
            // Registers this object for the IMessageListener callbacks implemented in the other
            // partial.
            connectionHandler.SetListener(this);
            responseInfoPool = new ResponseInfoPool();
        }

        /// <summary>
        /// The finalizer passes false, so only the disposed flag is set and managed members are
        /// left to the garbage collector.
        /// </summary>
        ~ContentResolver()
        {
            FSLogger.Debug();
            //Release the internal resources by calling the dispose
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once; a second call returns early because of the disposed flag. With disposing
        /// true, the connection handler is first moved to the Disposing state, then the listener,
        /// info and pools are released, and the handler itself is disposed last.
        /// </summary>
        private void Dispose(bool disposing)
        {
            FSLogger.Debug();

            if (disposed)
                return;

            if (disposing)
            {
                connectionHandler.SetConnectionState(ConnectionStateType.Disposing);
                infoWaitSemaphore = null;
                contentResolverListener = null;
                csfwInfo = null;
                userInfo = null;

                if (requestManager != null)
                {
                    requestManager.Dispose();
                    requestManager = null;
                }

                responseInfoPool.Dispose();
                responseInfoPool = null;

                connectionHandler.Dispose();
                connectionHandler = null;
            }

            FSLogger.Debug("ContentResolver Dispose Done");
            disposed = true;
        }

        /// <summary>
        /// Static check, so it can be called before any resolver exists.
        /// </summary>
        public static bool IsServiceReady()
        {
            return ConnectionHandler.IsContentSharingFrameworkReady();
        }

        /// <summary>
        /// Waits at most 10000 ms on a background task. If the info never arrived,
        /// AllContentProviders is still null and NotExistException is thrown. It returns the shared
        /// csfwInfo object itself.
        /// </summary>
        public Task<ContentSharingFrameworkInfo> GetContentSharingFrameworkInfoAsync()
        {
            return Task.Run(() =>
            {
                if (csfwInfoInitFlag == false)
                {
                    infoWaitSemaphore.WaitOne(10000);
                }

                if (csfwInfo?.AllContentProviders != null)
                {
                    return csfwInfo;
                }

                throw new NotExistException();
            });
        }

        public Task<ContentProviderInfo> GetContentProviderInfoAsync()
        {
            return Task.Run(() =>
            {
                if (csfwInfoInitFlag == false)
                {
                    infoWaitSemaphore.WaitOne(10000);
                }

                // Picks the first provider whose ID equals the configured ContentProviderID; no
                // match leaves null and leads to NotExistException.
                ContentProviderInfo contentProviderInfo = csfwInfo?.AllContentProviders?.Where(
                    item => (item.ID == userInfo.ContentProviderID)).FirstOrDefault();

                if (contentProviderInfo != null)
                {
                    return contentProviderInfo;
                }

                throw new NotExistException();
            });
        }

        public void SetUserConfigurationInfo(UserConfigurationInfo configurationInfo)
        {
            if (configurationInfo == null)
            {
                throw new ArgumentNullException();
            }

            userInfo = configurationInfo;

            // -1 means "use the default": for example, RequestTimeout -1 becomes 30000 before it
            // is given to the RequestManager.
            if (userInfo.RequestTimeout == -1)
            {
                userInfo.RequestTimeout = ContentResolver.MAX_LIFETIME;
            }

            requestManager = new RequestManager(new RequestTimeoutHandler(OnRequestTimeout), userInfo.RequestTimeout);

            try
            {
                // A send failure is only logged; the configuration and the new RequestManager stay
                // in effect locally.
                connectionHandler.SendUserConfiguration(userInfo);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
            }
        }

        /// <summary>
        /// Only one listener is allowed per instance; a second call throws even if the first
        /// listener has since been collected.
        /// </summary>
        public void SetListener(IContentResolverListener listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException();
            }

            if (contentResolverListener != null)
            {
                throw new AlreadySetException("IContentResolverListener has been already set!");
            }

            contentResolverListener = new WeakReference<IContentResolverListener>(listener);
        }

        public Request Insert(SqlInsert sql)
        {
            if (sql == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                // Validation errors are logged and rethrown, so nothing is sent and no Request is
                // created.
                sql.CheckValidation();
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }

            string s = Serializer.Serialize(sql);
            // The returned Request's ID is the key that later matches OnRequestDone and
            // GetResponseInfo.
            var request = Request.NewRequest();

            try
            {
                CommandSend(RequestType.Insert, s, request.ID);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }

            return request;
        }

        /// <summary>
        /// Same validate, serialize, send and return flow as Insert, with RequestType.Query.
        /// </summary>
        public Request Query(SqlQuery sql)
        {
            if (sql == null)
            {
                throw new ArgumentNullException();
            }
            try
            {
                sql.CheckValidation();
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }

            string s = Serializer.Serialize(sql);
            var request = Request.NewRequest();

            try
            {
                CommandSend(RequestType.Query, s, request.ID);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }

            return request;
        }

        /// <summary>
        /// Same flow as Insert, with RequestType.Update.
        /// </summary>
        public Request Update(SqlUpdate sql)
        {
            if (sql == null)
            {
                throw new ArgumentNullException();
            }
            try
            {
                sql.CheckValidation();
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }

            string s = Serializer.Serialize(sql);
            var request = Request.NewRequest();

            try
            {
                CommandSend(RequestType.Update, s, request.ID);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }

            return request;
        }

        /// <summary>
        /// Same flow as Insert, with RequestType.Delete.
        /// </summary>
        public Request Delete(SqlDelete sql)
        {
            if (sql == null)
            {
                throw new ArgumentNullException();
            }
            try
            {
                sql.CheckValidation();
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }

            string s = Serializer.Serialize(sql);
            var request = Request.NewRequest();

            try
            {
                CommandSend(RequestType.Delete, s, request.ID);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }

            return request;
        }

        /// <summary>
        /// Same flow as Insert, with RequestType.Refresh.
        /// </summary>
        public Request Refresh(SqlRefresh sql)
        {
            if (sql == null)
            {
                throw new ArgumentNullException();
            }
            try
            {
                sql.CheckValidation();
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }

            string s = Serializer.Serialize(sql);
            var request = Request.NewRequest();

            try
            {
                CommandSend(RequestType.Refresh, s, request.ID);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }

            return request;
        }

        /// <summary>
        /// Looks up the pool by request ID. The pool is filled for failed results, timeouts and
        /// ResponseInfo messages. When no entry exists, responseInfo is set to null and
        /// NotExistException is thrown.
        /// </summary>
        public void GetResponseInfo(Request request, out ResponseInfo responseInfo)
        {
            var result = responseInfoPool.GetResponseInfo(request.ID, out responseInfo);
            if (result == false)
            {
                responseInfo = null;
                throw new NotExistException();
            }
        }

        /// <summary>
        /// Chooses the transport by payload size. A serialized statement longer than
        /// MAX_MESSAGE_SIZE characters goes through PacketSend; otherwise a single dictionary
        /// carries the optional request ID, the command name from the enum and the data.
        /// </summary>
        private void CommandSend(RequestType requestType, string sql, string requestID = null)
        {
            FSLogger.Debug($"REQFLOW [{requestID}|{requestType}] - Start");

            try
            {
                if (sql.Length > ConnectionHandler.MAX_MESSAGE_SIZE)
                {
                    connectionHandler.PacketSend(requestType, requestID, sql);
                }
                else
                {
                    var bundle = new System.Collections.Generic.Dictionary<string, string>();
                    if (requestID != null)
                    {
                        bundle.Add(Globals.RequestKey.CSFW_RESERVED_REQUEST_ID, requestID);
                    }
                    bundle.Add(Globals.RequestKey.CSFW_RESERVED_COMMAND,
                        requestType.ToString());
                    bundle.Add(Globals.RequestKey.CSFW_RESERVED_DATA, sql);

                    connectionHandler.Send(bundle);
                }

                // Registration happens only after a send that did not throw, so a failed send
                // leaves no tracked request to time out.
                requestManager?.AddRequest(requestID, requestType);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                throw e;
            }
        }
    }
}
