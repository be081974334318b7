/*
 * Connects the manager to the platform MBR service and relays its events to listeners. The private
 * constructor creates the cache, starts a thread that waits for the service to be ready and
 * registers a native callback, then subscribes to changes of the current-source config value.
 * Native events reach OnMbrStateChanged, which parses the JSON, calls cache.Build() for several
 * event types and, for activity-modified events, posts a low-priority message that
 * NotifyMbrStateChanged turns into MbrStateChangedEventArgs for each live listener. The
 * config-change handler replays a pending send-key job once the current source matches it, and the
 * finalizer unregisters both the native callback and the config listener.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Newtonsoft.Json.Linq;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Mbr;
using Tizen.TV.System.Framework.Lwipc;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    /// <summary>
    /// The implementation of MbrManager with Tizen MBR APIs
    /// </summary>
    public sealed partial class MbrManager : IConfigStrListener
    {
        /// <summary>
        /// Runs on the thread started by the constructor, so waiting up to 180000 ms (three
        /// minutes) for the ready event does not block construction.
        /// </summary>
        private void OnCallback()
        {
            using (new CheckTime("Mbr.RegisterEventCallback"))
            {
                try
                {
                    // When MBR is unsupported, nothing is registered and cbMbrStateChanged stays
                    // null, so the finalizer skips unregistering.
                    bool isMbrSupported = Mbr.IsSupported();
                    FSLogger.Debug(String.Format("Mbr.IsSupported {0}", isMbrSupported));
                    if (isMbrSupported)
                    {
                        FSLogger.Debug("Waiting MBR service is ready.");
                        // A wait result of 258 is handled as a time-out: it is logged and the
                        // callback is never registered.
                        if (Lwipc.WaitEvent("/tmp/mbr_service_ready", 180000) == 258)
                        {
                            FSLogger.Error("Waiting MBR service - TIME OUT!!!!");
                            return;

                        }
                        FSLogger.Info("MBR service is READY.");
                        // Initial value of ReceiveType is AllReceive, But we don't care for MBR Deleted event. So Change to 
                        // ActivityUpdate.
                        cbMbrStateChanged = OnMbrStateChanged;
                        // Keeping the delegate in a field keeps it reachable while native code
                        // holds it, and lets the finalizer pass the same instance to
                        // UnregisterEventCallback.
                        Mbr.RegisterEventCallback(cbMbrStateChanged, IntPtr.Zero, ReceiveType.AppRegisterMBREvent);
                    }
                }
                catch (Exception)
                {
                    FSLogger.Error("FAILED to register mbr callback.");
                    // Clearing the field after a failure stops the finalizer from unregistering a
                    // callback that may never have been registered.
                    cbMbrStateChanged = null;
                }
            }
        }

        //! Constructor
        private MbrManager()
        {
            using (new CheckTime("MbrManager:Initialize"))
            {
                try
                {
                    // The cache must exist before the thread starts, because native events call
                    // cache.Build().
                    cache = new MbrCache();

                    Thread thread = new Thread(new ParameterizedThreadStart((unused) => OnCallback()));
                    thread.Start();
                }
                catch (Exception e)
                {
                    // A failure here is only logged; the config-change registration below still
                    // runs.
                    FSLogger.Exception(e);
                }

                // Register send key event by manual job
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.CurrentSource, this);
            }
        }

        //! Destructor
        ~MbrManager()
        {
            try
            {
                using (new CheckTime("Mbr.UnregisterEventCallback"))
                {
                    if (cbMbrStateChanged != null)
                    {
                        Mbr.UnregisterEventCallback(cbMbrStateChanged, IntPtr.Zero);
                    }
                }

                // Unregister Config Str Event, to enable send launch key action
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.CurrentSource, this);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            FSLogger.Debug("MbrManager has been destroyed.");
        }

        /// <summary>
        /// obj.param holds the modify type, source string and old-source string, as packed in
        /// OnMbrStateChanged. A missing source becomes "-1", so an add event with no SourceType
        /// gives Source = (SourceType)(-1).
        /// </summary>
        private void NotifyMbrStateChanged(FSEventManager.Object obj)
        {
            try
            {
                MbrStateChangedEventArgs args = new MbrStateChangedEventArgs();

                ActivityModifyType modifyType = (ActivityModifyType)obj.param[0];

                string source = (string)obj.param[1] ?? "-1";
                string oldSource = (string)obj.param[2] ?? "-1";

                // Optical add and delete set only EventType. Unlisted modify types leave args at
                // its defaults, but listeners are still notified.
                switch ((ActivityModifyType)obj.param[0])
                {
                    case ActivityModifyType.ModifyTypeAdd:
                        args.EventType = MbrStateEvent.ADD;
                        args.Source = (SourceType)int.Parse(source);
                        break;
                    case ActivityModifyType.ModifyTypeDelete:
                        args.EventType = MbrStateEvent.DELETE;
                        args.Source = (SourceType)int.Parse(source);
                        break;
                    case ActivityModifyType.ModifyTypeSourceChange:
                        args.EventType = MbrStateEvent.MODIFY;
                        args.Source = (SourceType)int.Parse(source);
                        args.OldSource = (SourceType)int.Parse(oldSource);
                        break;
                    case ActivityModifyType.ModifyTypeOpticalAdd:
                        args.EventType = MbrStateEvent.OPTICAL_ADD;
                        break;
                    case ActivityModifyType.ModifyTypeOpticalDelete:
                        args.EventType = MbrStateEvent.OPTICAL_DELETE;
                        break;
                }

                //
                // copy event delegates to local variable
                //
                List<IMbrStateChangedListener> handlers = new List<IMbrStateChangedListener>();
                lock (listMbrStateChangedNotify)
                {
                    // Entries whose targets were collected are skipped here but stay in the list;
                    // only UnregisterEventHandler removes them.
                    foreach (WeakReference<IMbrStateChangedListener> item in listMbrStateChangedNotify)
                    {
                        // Get target from weak reference.
                        IMbrStateChangedListener handler;
                        item.TryGetTarget(out handler);

                        if (handler != null)
                        {
                            // thread-safely copying using local variable.
                            handlers.Add(handler);
                        }
                    }
                }

                //
                // giving notification to the listeners in the parent thread.
                //
                using (new CheckTime($"Notifying MbrStateChanged Event [{ args.EventType}, { args.Source}, { args.OldSource}]"))
                {
                    // Listeners run after the lock is released, so their code never runs under the
                    // list lock. An exception from one listener ends the loop, so later listeners
                    // miss this event; the exception is logged below.
                    foreach (IMbrStateChangedListener handler in handlers)
                    {
                        handler.OnMbrStateChanged(args);
                    }
                }
            }
            catch (Exception e)
            {
                // int.Parse throws these three exception types for null, non-numeric or
                // out-of-range text, so they are logged as data format errors.
                if (e is ArgumentNullException || e is FormatException || e is OverflowException)
                {
                    FSLogger.Error("MBR Event Data Format Error !!!! " + e.Message);
                }
                else
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Null or empty event data is ignored. Any parse error is logged and drops the whole
        /// event.
        /// </summary>
        private void OnMbrStateChanged(IntPtr pThis, string eventData)
        {
            FSLogger.Info("Mbr event has been received from MBR API. !!!!");

            if (eventData != null && eventData != "")
            {
                FSLogger.Info("[EventData] " + eventData);
                try
                {
                    JObject jsonObject = JObject.Parse(eventData);

                    // EventType is required: if the key is missing, the indexer returns null and
                    // ToString throws, which the catch below logs.
                    string eventMessage = jsonObject["EventType"].ToString();
                    MbrEventMessage eventType = (MbrEventMessage)int.Parse(eventMessage);
                    FSLogger.Debug("    [MbrEventMessage] " + eventType);

                    string dataModifyType = jsonObject["ModifyType"]?.ToString();
                    // A missing ModifyType is parsed as -1.
                    ActivityModifyType modifyType = (ActivityModifyType)int.Parse(dataModifyType ?? "-1");
                    FSLogger.Debug("    [ActivityModifyType] " + modifyType);

                    string dataModifySource = jsonObject["SourceType"]?.ToString();
                    FSLogger.Debug("    [Source] " + dataModifySource);

                    string dataOldModifySource = jsonObject["OldSourceType"]?.ToString();
                    FSLogger.Debug("    [oldSource (Modfied only)] " + dataOldModifySource);

                    switch (eventType)
                    {
                        case MbrEventMessage.MessageActivityModified:
                        case MbrEventMessage.MessageServiceReady:
                        case MbrEventMessage.MessageInfoChangeDone:
                        case MbrEventMessage.MessageOnTVActivityDeleted:
                        case MbrEventMessage.MessageActivityCreateStatus:
                            cache.Build();
                            break;
                        default:
                            // nothing to do
                            break;
                    }

                    // The cache rebuild above runs before the message is posted. Listener
                    // notification is handed to FSEventManager instead of running inside the
                    // native callback.
                    if (eventType == MbrEventMessage.MessageActivityModified)
                    {
                        FSEventManager.Object message = new FSEventManager.Object(null,
                            new object[] { modifyType, dataModifySource, dataOldModifySource });

                        FSEventManager.Send<FSEventManager.Object>(
                            NotifyMbrStateChanged, message, FSEventManager.Priority.Low);
                    }

                }
                catch (Exception e)
                {
                    FSLogger.Error("MBR Event Data Format Error !!!! " + e.Message);
                }
            }

        }

        /// <summary>
        /// Only one deferred job exists at a time; each send request that finds the wrong source
        /// replaces it.
        /// </summary>
        void IConfigStrListener.OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.Debug($"[Key changed] {key}");
            if (key == FSConfigAdapter.StrKey.CurrentSource)
            {
                if (deferredJob != null)
                {
                    // If the source still does not match, the job is kept for the next change.
                    // Replaying it goes through the public send methods, which also clear
                    // deferredJob.
                    if (CheckCurrentSource(deferredJob.SourceType))
                    {
                        FSLogger.Info("Send deferred send key action.");
                        switch (deferredJob.Type)
                        {
                            case SendKeyType.StbFunction:
                                // Param[1] is a type marker: "functionName" means Param[0] is a
                                // function-name string, and any other marker means Param[0] is an
                                // MbrKeyIndex.
                                if ((string)deferredJob.Param[1] == "functionName")
                                {
                                    SendSTBFunctionKey(deferredJob.SourceType, (string)deferredJob.Param[0]);
                                }
                                else
                                {
                                    SendSTBFunctionKey(deferredJob.SourceType, (MbrKeyIndex)deferredJob.Param[0]);
                                }
                                break;
                            case SendKeyType.StbChannel:
                                // Param[0] and Param[1] hold the boxed major and minor channel
                                // numbers.
                                SendSTBChannelKey(deferredJob.SourceType, (int)deferredJob.Param[0], (int)deferredJob.Param[1]);
                                break;
                            default:
                                break;
                        }
                        deferredJob = null;
                    }
                }
            }
        }
    }
}
