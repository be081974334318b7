using System;
using System.Collections.Generic;

using TVSerivce = Tizen.TV.Broadcast.TVService;
using ContextAware = Tizen.TV.ContextAware;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// CompChLayerContextAware
    /// </summary>
    public class CompChLayerContextAware : Component, ITitleUpdate, ITimer,
                        IServiceListChangedListener, IMbrStateChangedListener, IDisclaimerChangedListener, ISLiveEventListener, IContextAwareEventListener
    {
        /// <summary>
        /// CLASS_ID
        /// </summary>
        public const string CLASS_ID = "s/livetv.ch_layer.context_aware";

        /// <summary>
        /// The timer delay
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;

        /// <summary>
        /// The timer
        /// </summary>
        private CSTimer timer = null;

        /// <summary>
        /// Param
        /// </summary>
        public LiveTVParameter Param = null;


        public CompChLayerContextAware(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            SetID(instanceId);
        }

        ~CompChLayerContextAware()
        {
            FSLogger.Debug("CompLiveTV Destructor " + ID);
        }

        /// <summary>
        /// Called when [exit].
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();

            // Unregistering here keeps managers from calling back into a row that has exited.
            SLiveManager.GetInstance().UnregisterEventHandler(this);
            ContextAwareChManager.GetInstance().UnregisterEventHandler(this);
            TVServiceManager.GetInstance().UnregisterServiceListChangedHandler(this);
            MbrManager.GetInstance().UnregisterEventHandler(this);
            Disclaimer.GetInstance().UnregisterEventHandler(this);
        }

        /// <summary>
        /// Sets identifier.
        /// </summary>
        /// <param name="instanceID">The instance identifier.</param>
        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);

            // Param must be parsed before the element and cache are built, because both read it.
            ParseInstanceID();

            m_control = null;

            Elements = new Element[1];
            Elements[0] = new ChLayerElement(this, Param);
            CurrentElement = Elements[0];

            m_control = new ComponentControl(this, new CacheChLayerContextAware(this));

            // Each registration made here is undone in OnExit.
            SLiveManager.GetInstance().RegisterEventHandler(this);
            ContextAwareChManager.GetInstance().RegisterEventHandler(this);
            TVServiceManager.GetInstance().RegisterServiceListChangedHandler(this);
            MbrManager.GetInstance().RegisterEventHandler(this);
            Disclaimer.GetInstance().RegisterEventHandler(this);
        }

        /// <summary>
        /// Parse inseatnce ID and dump.
        /// </summary>
        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();
            LiveTVParameter.ResolveSourceValue(InstanceID, ref Param);
            DumpLiveTVParameter();
        }

        /// <summary>
        /// Dump collected instance ID.
        /// </summary>
        private void DumpLiveTVParameter()
        {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug(string.Format("    - Source ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
        }

        /// <summary>
        /// Called once after all members of the group are created and ready to do first drawing. The default implementation does nothing.
        /// </summary>
        /// <param name="syncCount">The sync count.</param>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            FSLogger.Debug("Run Start");

            // Children are reloaded only from the timer callback and not inside Run or the event
            // handlers. Reloading directly can re-enter Create/OnEntered recursively.
            try
            {
                /// Wait for both context-ware and TVService module are done.
                /// Do not reload child compoent direclty, it can cause recursive call Create/OnEntered.
                timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                timer.SetHandler(this);
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't create timer " + e.Message);
            }
        }

        /// <summary>
        /// Note that channel will be added and removed.
        /// It will NOT update the ChannelList by EIT info.
        /// </summary>
        /// <param name="eventArgs"></param>
        public void OnServiceListChanged(ServiceListChangedEventArgs eventArgs)
        {
            FSLogger.Debug(string.Format("[{0}] ServiceCount: {1}", InstanceID, eventArgs.TotalServiceData));
            if (this.m_control == null)
            {
                FSLogger.Debug("m_control of " + ID + " is null");
                return;
            }

            /// Only update channe list for cable or air.
            if (Param.Source != ParamSource.RF)
            {
                FSLogger.Debug("Nothing to do.");
                return;
            }

            // Default-channel children refresh their own data first, so the rebuilt row reads
            // their updated state.
            foreach (var compTmp in this.m_control.listComponent)
            {
                if (compTmp is CompDefaultCh compDefault)
                {
                    compDefault.CurrentElement.Update();
                    compDefault.UpdateItem();
                }
            }
            CurrentElement.Update();
           UpdateItem();

            ///reload children about changed service
            FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null), FSEventManager.Priority.Low);
        }

        public void OnContextAwareEvent(ContextAware.ContextAwareEventType eventType)
        {
            FSLogger.Debug(string.Format("[{0}][Event Received] {1}", InstanceID, eventType));
            // History changes affect only RF and HDMI rows; other sources ignore them.
            if (Param.Source == ParamSource.RF || Param.Source == ParamSource.HDMI)
            {
                CurrentElement.Update();
                UpdateItem();

                FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null), FSEventManager.Priority.Low);
            }
        }

        public void OnSLiveEvent(SLiveEventArgs eventArgs)
        {
            FSLogger.Debug(string.Format("[{0}] EventName {1}", InstanceID, eventArgs.EventName));

            SourceType source;
            SourceManager.GetInstance().GetProviderSourceType(out source);
            /// Provider updates Default channel list when ServiceList is changed or fist launch CA app.
            if ((int)eventArgs.EventName == (int)Tizen.TV.Broadcast.Hybridcast.HybridcastEvent.LiveUpdateComplete)
            {
                // UpdateAll is used here because the provider's default list itself may have
                // changed.
                foreach (var compTmp in this.m_control.listComponent)
                {
                    if (compTmp is CompDefaultCh compDefault)
                        compDefault.UpdateAll();
                }
                CurrentElement.Update();
                UpdateItem();

                FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null), FSEventManager.Priority.Low);
            }
        }

        public void OnMbrStateChanged(MbrStateChangedEventArgs eventArgs)
        {
            FSLogger.Debug(string.Format("[{0}] {1} {2} {3}", InstanceID, eventArgs.EventType, eventArgs.Source, eventArgs.OldSource));

            if (Param.Source == ParamSource.HDMI || Param.Source == ParamSource.RF)
            {
                CurrentElement.Update();
                UpdateItem();

                FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null), FSEventManager.Priority.Low);
            }
        }

        /// <summary>
        /// Disclaimer changes update the title and element but do not schedule a child reload.
        /// </summary>
        public void OnDisclaimerChanged(object arg)
        {
            FSLogger.Debug("Update Layer Title Text: " + InstanceID);
            CurrentElement.Update();
            UpdateItem();
        }

        public void UpdateTitleText()
        {
            ChLayerElement chElement = CurrentElement as ChLayerElement;
            if (chElement == null)
                return;

            /// Navigation bar is shown based on child components.
            /// There is no reason to set title text, if no child component is exist mostwatch or recent component.
            bool bTitleTextUpdate = false;
            // The title is set only if some child ID contains "MostWatched" or "Recent". A row
            // filled only with defaults gets a null title, so no navigation title is shown.
            List<Component> children = ChildAll();
            if (children != null)
            {
                foreach (Component child in children)
                {
                    if (child.InstanceID.Contains(ParamDefChType.MostWatched.ToString()) || child.InstanceID.Contains(ParamDefChType.Recent.ToString()))
                    {
                        bTitleTextUpdate = true;
                        break;
                    }
                }
            }

            if (!bTitleTextUpdate)
            {
                chElement.TitleText = null;
            }
            else
            {
                // The title follows the current disclaimer state, matching the way GetItems chose
                // most-watched or recent.
                if (Disclaimer.GetInstance().IsDisclaimerAgreeViewing())
                    chElement.TitleText = ResourcePreviewLayer.Text(ResourcePreviewLayer.TextType.MostWatched);
                else
                    chElement.TitleText = ResourcePreviewLayer.Text(ResourcePreviewLayer.TextType.Recent);
            }

            FSLogger.Debug("Current Title Text: [" + ID + "] -> '" + chElement.TitleText + "'");
        }

        /// <summary>
        /// Stopping and restarting the timer folds a burst of change events into one reload, 500 ms
        /// after the last one. If timer creation failed in Run, or an event arrives before Run, no
        /// reload is scheduled.
        /// </summary>
        private void OnReloadLayers(FSEventManager.Object obj)
        {
            if (timer != null)
            {
                timer.Stop(true);
                timer.Start(nameof(OnReloadLayers));
            }
        }

        /// <summary>
        /// Called at a specific point in time after setting a timer.
        /// </summary>
        /// <returns></returns>
        public bool OnTimer()
        {
            using (new CheckTime("Reload child layers:" + ID))
            {
                /// Reload child , and update ChannelElement and contents.
                ReloadChild();
                // Elements and items are updated after ReloadChild so they reflect the new
                // children.
                UpdateElements();
                UpdateItem();
            }

            return false;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompChLayerContextAware(parent, instanceId);
        }
    }
}
