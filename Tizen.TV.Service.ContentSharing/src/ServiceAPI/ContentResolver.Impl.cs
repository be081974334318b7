/*
 * Handles messages arriving from the content sharing framework connection. Each message is routed
 * by its reserved message-type key to a handler. The handler reads the payload from shared memory
 * when a shared-memory ID is present, and otherwise from a serialized string in the bundle. It
 * then updates shared state (the request manager, the response info pool, the connection state or
 * the framework info). Listener callbacks run on a parallel task through the weakly held listener.
 * The "AllContentProviderInfo" event sets the flag and releases the semaphore that the info
 * getters in the other partial block on.
 */
using System;
using System.Collections.Generic;

using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Service.ContentSharing.Resolver;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ContentSharing.ServiceAPI
{
    public sealed partial class ContentResolver
    {
        /// <summary>
        /// Bundle form of a message, whose type is read from the reserved message-type key; a type
        /// matching no case, including a missing or null one, is ignored.
        /// </summary>
        void IMessageListener.OnMessageReceived(Bundle message)
        {
            FSLogger.Debug();
            string messageType;
            message.TryGetItem(Globals.MessageKey.CSFW_RESERVED_MESSAGETYPE, out messageType);
            switch (messageType)
            {
                case "Request":
                    ProcessRequestMessage(message);
                    break;

                case "ContentProviderEvent":
                    ProcessContentProviderEvent(message);
                    break;

                case "ResponseInfo":
                    ProcessResponseInfoMessage(message);
                    break;

                case "ContentSharingFrameworkEvent":
                    ProcessContentSharingFrameworkEvent(message);
                    break;
            }
        }

        /// <summary>
        /// String form of a message: only "Request" is acted on here, while the other three known
        /// types are accepted and do nothing.
        /// </summary>
        void IMessageListener.OnMessageReceived(string messageType, string message)
        {
            FSLogger.Debug();
            switch (messageType)
            {
                case "Request":
                    ProcessRequestMessage(message);
                    break;

                case "ContentProviderEvent":
                    break;

                case "ResponseInfo":
                    break;

                case "ContentSharingFrameworkEvent":
                    break;
            }
        }

        /// <summary>
        /// Handles a finished request: decodes RequestDoneEventArgs, untracks the request, keeps
        /// failure details in the pool, and notifies the listener.
        /// </summary>
        private void ProcessRequestMessage(Bundle bundle)
        {
            // Only the WeakReference itself is checked here; whether its target is still alive is
            // checked later, inside the task.
            if (contentResolverListener == null)
            {
                FSLogger.Debug("No ContentResolverListener!");

                return;
            }

            // A non-empty shared-memory ID selects the shared-memory payload; otherwise the
            // payload is expected as a serialized string under the message key.
            string sharedMemoryId;
            bundle.TryGetItem(Globals.SharedMemoryKey.CSFW_RESERVED_ID, out sharedMemoryId);

            var args = new RequestDoneEventArgs();
            try
            {
                if (!string.IsNullOrEmpty(sharedMemoryId))
                {
                    string sharedMemoryPath;
                    bundle.TryGetItem(Globals.SharedMemoryKey.CSFW_RESERVED_PATH, out sharedMemoryPath);

                    SharedMemory sm = new SharedMemory(sharedMemoryId, sharedMemoryPath);
                    sm.ReadData(out args);
                    FSLogger.Debug("Message in shared memory");
                }
                else
                {
                    string message;
                    bundle.TryGetItem(Globals.MessageKey.CSFW_RESERVED_MESSAGE, out message);

                    args = Serializer.Deserialize<RequestDoneEventArgs>(message);
                    FSLogger.Debug("Message in string");
                }
            }
            catch (Exception e)
            {
                // Any read or deserialize failure drops the message entirely: the request stays
                // tracked and no callback is made.
                FSLogger.Error($"Exception : {e}");
                return;
            }

            // reqeust to remove Request object!!
            if (requestManager.RemoveRequest(args.RequestID) == false)
            {
                // When the request manager does not report the ID as removed, the result is
                // dropped, so no pool entry is made and no listener is called.
                return;
            }

            FSLogger.Debug($"REQFLOW[{args.RequestID}] - End, Result : {args.Result}]");
            // Only failed results keep their ResponseInfo in the pool, keyed by request ID, where
            // GetResponseInfo can later fetch it.
            if (args.Result == false)
            {
                responseInfoPool.Add(args.RequestID, args.ResponseInfo);
            }

            // The listener is re-checked inside the task because Dispose can null the reference in
            // the meantime. TryGetTarget yields null once the listener has been collected, so the
            // callback is then skipped.
            FSParallelThread.Task((o) =>
            {
                if (contentResolverListener != null)
                {
                    contentResolverListener.TryGetTarget(out IContentResolverListener listener);
                    listener?.OnRequestDone(args);
                }
                return null;
            }, null, false);
        }

        /// <summary>
        /// String-only variant, with no shared-memory path. It ignores RemoveRequest's result and
        /// always notifies, and it does not store ResponseInfo for failed results.
        /// </summary>
        private void ProcessRequestMessage(string message)
        {
            FSLogger.Debug();
            if (contentResolverListener == null)
            {
                FSLogger.Debug("No ContentResolverListener!");
                return;
            }

            var args = new RequestDoneEventArgs();
            try
            {
                args = Serializer.Deserialize<RequestDoneEventArgs>(message);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception : {e}");
                return;
            }

            // reqeust to remove Request object!!
            requestManager.RemoveRequest(args.RequestID);

            FSParallelThread.Task((o) =>
            {
                if (contentResolverListener != null)
                {
                    contentResolverListener.TryGetTarget(out IContentResolverListener listener);
                    listener?.OnRequestDone(args);
                }
                return null;
            }, null, false);
        }

        /// <summary>
        /// Handles provider events. Connection-state events are consumed here; the rest are
        /// forwarded to the listener as OnContentProviderChanged.
        /// </summary>
        private void ProcessContentProviderEvent(Bundle bundle)
        {
            if (contentResolverListener == null)
            {
                FSLogger.Debug("contentResolverListener is null, dispose bundel");
                return;
            }

            string sharedMemoryId;
            bundle.TryGetItem(Globals.SharedMemoryKey.CSFW_RESERVED_ID, out sharedMemoryId);

            var args = new ContentProviderEventArgs();
            try
            {
                if (!string.IsNullOrEmpty(sharedMemoryId))
                {
                    string sharedMemoryPath;
                    bundle.TryGetItem(Globals.SharedMemoryKey.CSFW_RESERVED_PATH, out sharedMemoryPath);

                    SharedMemory sm = new SharedMemory(sharedMemoryId, sharedMemoryPath);
                    sm.ReadData(out args);
                    FSLogger.Debug("Message in shared memory");
                }
                else
                {
                    string message;
                    bundle.TryGetItem(Globals.MessageKey.CSFW_RESERVED_MESSAGE, out message);

                    args = Serializer.Deserialize<ContentProviderEventArgs>(message);
                    FSLogger.Debug("Message in string");
                }
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception : {e}");
                return;
            }

            // A true result means the event only changed the connection state and is not
            // forwarded. For example, Connected sets the state and returns true, so no callback is
            // made. Error sets NotReadyByUserError and returns false, so it is also forwarded.
            if (ChangeConnectionState(args) == true)
            {
                return;
            }

            // paralle thread에서 실행
            FSParallelThread.Task((o) =>
            {
                if (contentResolverListener != null)
                {
                    contentResolverListener.TryGetTarget(out IContentResolverListener listener);
                    listener?.OnContentProviderChanged(args);
                }
                return null;
            }, null, false
            );
        }

        /// <summary>
        /// Maps an event type to a ConnectionStateType on the connection handler and returns
        /// whether the event was fully consumed.
        /// </summary>
        private bool ChangeConnectionState(ContentProviderEventArgs args)
        {
            switch (args.EventType)
            {
                case ContentProviderEventType.Connected:
                    connectionHandler.SetConnectionState(ConnectionStateType.Connected);
                    break;

                case ContentProviderEventType.NotConnected:
                    connectionHandler.SetConnectionState(ConnectionStateType.NotConnected);
                    break;

                case ContentProviderEventType.NotReadyToUse:
                    connectionHandler.SetConnectionState(ConnectionStateType.NotReadyByDeviceError);
                    break;

                case ContentProviderEventType.Error:
                    // Error is the one mapped type that still returns false, so the application is
                    // told about it as well as the state changing.
                    connectionHandler.SetConnectionState(ConnectionStateType.NotReadyByUserError);
                    return false;

                case ContentProviderEventType.ReadyToUse:
                    connectionHandler.SetConnectionState(ConnectionStateType.Ready);
                    break;

                default:
                    // Unmapped event types leave the connection state unchanged and are forwarded.
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Stores a ResponseInfo under the request ID taken from the bundle key, not from the
        /// deserialized object. If either the ID or the message is missing or empty, the message is
        /// dropped.
        /// </summary>
        private void ProcessResponseInfoMessage(Bundle bundle)
        {
            FSLogger.Debug();
            string requestID;
            bundle.TryGetItem(Globals.RequestKey.CSFW_RESERVED_REQUEST_ID, out requestID);

            string message;
            bundle.TryGetItem(Globals.MessageKey.CSFW_RESERVED_MESSAGE, out message);

            if (string.IsNullOrEmpty(requestID) || string.IsNullOrEmpty(message))
            {
                FSLogger.Debug("No requestID or info");
                return;
            }

            try
            {
                ResponseInfo info = Serializer.Deserialize<ResponseInfo>(message);
                responseInfoPool.Add(requestID, info);
            }
            catch (Exception e)
            {
                // A deserialize or pool failure is only logged; nothing is stored and no listener
                // is called.
                FSLogger.Error($"Exception : {e}");
            }
        }

        /// <summary>
        /// Handles framework-level events; only "AllContentProviderInfo" is recognized, and other
        /// event types are ignored.
        /// </summary>
        private void ProcessContentSharingFrameworkEvent(Bundle bundle)
        {
            FSLogger.Debug();
            string eventType;
            bundle.TryGetItem(Globals.MessageKey.CSFW_RESERVED_EVENTTYPE, out eventType);

            switch (eventType)
            {
                case "AllContentProviderInfo":
                    {
                        string sharedMemoryId;
                        bundle.TryGetItem(Globals.SharedMemoryKey.CSFW_RESERVED_ID, out sharedMemoryId);
                        List<ContentProviderInfo> info = new List<ContentProviderInfo>();
                        string version = null;

                        try
                        {
                            if (!string.IsNullOrEmpty(sharedMemoryId))
                            {
                                string sharedMemoryPath;
                                bundle.TryGetItem(Globals.SharedMemoryKey.CSFW_RESERVED_PATH, out sharedMemoryPath);

                                SharedMemory sm = new SharedMemory(sharedMemoryId, sharedMemoryPath);
                                // The provider list is read from shared memory or from the string
                                // with the same ID-based choice as in the other handlers.
                                sm.ReadData(out info);
                                FSLogger.Debug("Message in shared memory");
                            }
                            else
                            {
                                string message;
                                bundle.TryGetItem(Globals.MessageKey.CSFW_RESERVED_MESSAGE, out message);

                                info = Serializer.Deserialize<List<ContentProviderInfo>>(message);
                                FSLogger.Debug("Message in string");
                            }

                            // The version is read inside the try, so a failure here also discards
                            // the provider list; a missing version stays null and is logged as
                            // empty brackets.
                            bundle.TryGetItem(Globals.MessageKey.CSFW_RESERVED_VERSION, out version);
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error($"Exception : {e}");
                            return;
                        }

                        FSLogger.Debug("CSFW Version: [" + version + "]");
                        foreach (var oneInfo in info)
                        {
                            FSLogger.Debug($"READ - ID:{oneInfo.ID}|Name:{oneInfo.Name}" +
                                $"|BasePath:{oneInfo.BasePath}|Description:{oneInfo.Description}");
                        }

                        // The fields are filled before the flag is set and the semaphore is
                        // released, so a getter that wakes or skips the wait finds the data
                        // already in place.
                        csfwInfo.Version = version;
                        csfwInfo.AllContentProviders = info;
                        csfwInfoInitFlag = true;
                        // Releases MAX_SEM_COUNT (10) slots so up to ten getters blocked in
                        // WaitOne wake together; callers that arrive later skip the wait because
                        // the flag is now true.
                        infoWaitSemaphore.Release(ContentResolver.MAX_SEM_COUNT);

                        // paralle thread에서 실행
                        FSParallelThread.Task((o) =>
                        {
                            if (contentResolverListener != null)
                            {
                                contentResolverListener.TryGetTarget(out IContentResolverListener listener);
                                listener?.OnContentSharingFrameworkChanged();
                            }
                            return null;
                        }, null, false);

                        break;
                    }
            }
        }

        /// <summary>
        /// Timeout callback handed to the RequestManager in SetUserConfigurationInfo. It builds a
        /// failed result locally instead of waiting for one from the framework.
        /// </summary>
        private void OnRequestTimeout(string requestID, RequestType requestType)
        {
            FSLogger.Debug($"REQFLOW[{requestID} | {requestType}] - Timeout");
            // Without a listener nothing happens at all, including no pool entry and no remove
            // command sent to the framework.
            if (contentResolverListener == null)
            {
                FSLogger.Debug("No ContentResolverListener!");
                return;
            }

            var args = new RequestDoneEventArgs();
            args.RequestID = requestID;
            args.Result = false;
            args.EventType = requestType;

            // The error message is the default message of a new TimeoutException.
            System.Exception timeoutException = new TimeoutException();
            ResponseInfo responseInfo = new ResponseInfo();
            responseInfo.ErrorType = ErrorType.TimeOut;
            responseInfo.RequestID = requestID;
            responseInfo.ErrorMessage = timeoutException.Message;

            // Stored in the pool so GetResponseInfo on this request reports ErrorType.TimeOut.
            responseInfoPool.Add(requestID, responseInfo);

            // remove request in CSFW
            var bundle = new System.Collections.Generic.Dictionary<string, string>();
            bundle.Add(Globals.RequestKey.CSFW_RESERVED_COMMAND,
                "RemoveRequest");
            bundle.Add(Globals.RequestKey.CSFW_RESERVED_REQUEST_ID, requestID);
            // Tells the framework to drop the timed-out request, using the same reserved command
            // and request-ID keys as CommandSend.
            connectionHandler.Send(bundle);

            FSParallelThread.Task((o) =>
            {
                if (contentResolverListener != null)
                {
                    contentResolverListener.TryGetTarget(out IContentResolverListener listener);
                    listener?.OnRequestDone(args);
                }
                return null;
            }, null, false);
        }

        /// <summary>
        /// Forwards a provider state change to the application after stamping it with the
        /// configured content provider ID.
        /// </summary>
        void IMessageListener.NotifyStateToApp(ContentProviderEventArgs args)
        {
            if (contentResolverListener == null)
            {
                FSLogger.Debug("No ContentResolverListener!");
                return;
            }

            FSParallelThread.Task((o) =>
            {
                if (contentResolverListener != null)
                {
                    // The ID is stamped inside the task; userInfo is read with ?. because Dispose
                    // sets it to null.
                    args.ID = userInfo?.ContentProviderID;
                    contentResolverListener.TryGetTarget(out IContentResolverListener listener);
                    listener?.OnContentProviderChanged(args);
                }
                return null;
            }, null, false);
        }
    }
}
