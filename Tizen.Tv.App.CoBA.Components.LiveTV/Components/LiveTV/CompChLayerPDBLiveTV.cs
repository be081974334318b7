/*
 * Implements a channel layer component whose instance ID, shaped as source.section, picks a
 * preview section; its children come from CacheChLayerPDBLiveTV through a ComponentControl built
 * in SetID. For TV Plus and HDMI sources it listens for preview database changes. Each change
 * posts an event that stops and restarts a 500 ms timer, whose handler reloads children, elements
 * and items. A 60-second timer started in Run posts an event that reloads children when any
 * preview tile's progress bar has timed out, or otherwise refreshes the tiles. OnExit unregisters
 * the listener and destroys the 60-second timer.
 */
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

using FSEvent = Tizen.TV.Service.CoBA.Common.FSEventManager;
namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class CompChLayerPDBLiveTV : Component, IContentStatusListener, ITitleUpdate, ITimer
    {
        /// <summary>
        /// Created in Run, this starts a 60000 ms timer whose handler posts the parent's
        /// OnUpdateTiles through FSEvent instead of calling it directly. Destroy stops it and is
        /// called from the parent's OnExit.
        /// </summary>
        class UpdateTimer : ITimer
        {
            public const int CHANNEL_UPDATE_INTERVAL = 60000;
            CompChLayerPDBLiveTV parent = null;
            CSTimer updateTimer = null;

            public UpdateTimer(CompChLayerPDBLiveTV parentComp)
            {
                parent = parentComp;
                FSLogger.Info($"Starting channel update timer [{parent.ID}] Inverval: {CHANNEL_UPDATE_INTERVAL}");
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(CHANNEL_UPDATE_INTERVAL);
                updateTimer.SetHandler(this);
                updateTimer.Start();
            }
            ~UpdateTimer()
            {
                FSLogger.Info("Stop channel update timer [" + parent.ID + "]");
            }
            public void Destroy()
            {
                updateTimer?.Stop(true);
                updateTimer = null;
            }
            /// <summary>
            /// Returns true, whereas the parent's reload handler returns false; the value is handed
            /// back to CSTimer.
            /// </summary>
            public bool OnTimer()
            {
                FSLogger.Info("Send Event to update the progress bar on the preivew channel [" + parent.ID + "].");
                FSEvent.Object iObj = new FSEvent.Object(null);
                FSEvent.Send(parent.OnUpdateTiles, iObj);
                return true;
            }
        }

        public const string CLASS_ID = "s/livetv.ch_layer.pdb_livetv";
        public LiveTVParameter Param = null;
        private Tizen.TV.Service.CoBA.Core.PreviewManager PreviewManagerInstance = null;
        private CSTimer timer = null;
        /// <summary>
        /// Delay in milliseconds between a preview database change and the reload it triggers.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;
        /// <summary>
        /// Set to true after any registration attempt, even for sources that do not register, and
        /// reset by UnRegisterPreviewManagerEvent.
        /// </summary>
        private bool IsContentStatusRegistered = false;
        private UpdateTimer tileUpdateTimer = null;

        public CompChLayerPDBLiveTV(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            PreviewManagerInstance = new Tizen.TV.Service.CoBA.Core.PreviewManager();
            SetID(instanceId);
        }

        ~CompChLayerPDBLiveTV()
        {
            FSLogger.Debug("CompLiveTV Destructor " + ID);
        }

        public override void OnExit()
        {
            base.OnExit();
            UnRegisterPreviewManagerEvent();
            PreviewManagerInstance = null;
            tileUpdateTimer?.Destroy();
            tileUpdateTimer = null;
        }
        /// <summary>
        /// Param is re-parsed first because the ChLayerElement and the cache created next both read
        /// it. The ComponentControl is replaced with a fresh cache, and the listener is then
        /// registered unless the flag shows it already was.
        /// </summary>
        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            ParseInstanceID();
            m_control = null;
            this.Elements = new Tizen.TV.Service.CoBA.BPI.Element[]{
                new ChLayerElement(this, Param)
            };
            this.CurrentElement = this.Elements[0];

            m_control = new Tizen.TV.Service.CoBA.Core.ComponentControl(this,
                new CacheChLayerPDBLiveTV(this));
            RegisterPreviewManagerEvent();
        }

        /// <summary>
        /// Only an instance ID with exactly two dot-separated parts is used: the first part sets
        /// Source, HDMI port and MBR index, and the second sets SectionID. Any other shape leaves a
        /// default Param, and its null SectionID makes the cache return no items.
        /// </summary>
        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();

            string[] strArray = InstanceID.Split('.');
            if (strArray != null && strArray.Length == 2)
            {
                LiveTVParameter.ResolveSourceValue(strArray[0], ref Param);
                Param.SectionID = strArray[1];
            }

            DumpLiveTVParameter();
        }
        private void DumpLiveTVParameter()
        {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug($"    - Source ({Param.Source}), HdmiPort ({Param.HdmiPort}/{Param.MbrIndex})");
            FSLogger.Debug("    - SectionID (" + Param.SectionID + ")");
        }

        /// <summary>
        /// The reload timer is created with its handler set but is not started here, so reloads
        /// wait for OnUpdate. If creating it throws, the error is logged and the tile update timer
        /// is not created either.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            FSLogger.Debug("Run Start");

            try
            {
                timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                timer.SetHandler(this);
                tileUpdateTimer = new UpdateTimer(this);
            }
            catch (System.Exception ex)
            {
                FSLogger.Error("Can't create timer " + ex.Message);
            }
        }

        /// <summary>
        /// Invoked by the PreviewManager for the registered section. It posts OnReloadLayers
        /// through FSEvent instead of reloading inline.
        /// </summary>
        public void OnUpdate(string id)
        {
            FSLogger.Error("PreviewDB has been updated : SectionID " + id + ", InstanceID: " + InstanceID);
            FSEvent.Object iObj = new FSEvent.Object(null);
            FSEvent.Send(OnReloadLayers, iObj);
        }

        /// <summary>
        /// Only TV Plus and HDMI sources subscribe to content status changes; other sources never
        /// get OnUpdate calls.
        /// </summary>
        private void RegisterPreviewManagerEvent()
        {
            if(!IsContentStatusRegistered && (ParamSource.TVPlus == Param.Source || ParamSource.HDMI == Param.Source))
            {
                PreviewManagerInstance?.RegisterContentStatusListener(this, Param.SectionID);
            }
            IsContentStatusRegistered = true;
        }

        private void UnRegisterPreviewManagerEvent()
        {
            if(IsContentStatusRegistered && (ParamSource.TVPlus == Param.Source || ParamSource.HDMI == Param.Source))
            {
                PreviewManagerInstance?.UnregisterContentStatusListener(this, Param.SectionID);
            }
            IsContentStatusRegistered = false;
        }

        /// <summary>
        /// Any timed-out preview tile forces ReloadChild, which reruns the cache's time filter.
        /// Otherwise, if at least one tile has a progress bar, the tiles are updated in place. For
        /// example, 3 progress tiles with 1 timed out gives a reload, 3 with 0 timed out gives
        /// updates, and 0 with 0 does nothing.
        /// </summary>
        private void OnUpdateTiles(FSEvent.Object obj)
        {
            int progressTileCount = 0;
            int timeOutTileCount = 0;

            if (null == m_control)
            {
                FSLogger.Debug("m_conitrol of " + ID + " is null");
                return;
            }

            foreach (Component comp in m_control.listComponent)
            {
                if (comp is CompPreviewChLiveTV)
                {
                    CompPreviewChLiveTV component = (CompPreviewChLiveTV)comp;
                    if (component.HasProgressBar())
                    {
                        progressTileCount++;
                    }

                    if (component.IsProgressBarTimeOut())
                    {
                        timeOutTileCount++;
                    }
                }
            }

            FSLogger.Debug($"[{ID}] ProgressTile {progressTileCount}, TimeoutTile {timeOutTileCount}");
            if (timeOutTileCount > 0)
            {
                FSLogger.Debug("[" + ID + "] Reload children tiles.");
                base.ReloadChild();
            }
            else if (progressTileCount > 0)
            {
                FSLogger.Debug("[" + ID + "] Update children tiles.");
                foreach (Component comp in m_control.listComponent)
                {
                    if (comp is CompPreviewChLiveTV)
                    {
                        // Every CompPreviewChLiveTV is updated, not only the ones showing a
                        // progress bar.
                        comp.CurrentElement.Update();
                        comp.UpdateItem();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the section's own preview data, uses its "title" value as a resource key, and
        /// shows the raw value when no localized text exists. With no section data, the current
        /// title is kept unchanged and only logged.
        /// </summary>
        public void UpdateTitleText()
        {
            ChLayerElement currentElement = this.CurrentElement as ChLayerElement;
            if (null == currentElement) return;

            string jsonData = PreviewManagerInstance?.Data(Param.SectionID);
            if (null != jsonData)
            {
                string tid = LiveTVUtil.GetJsonValue(jsonData, "title");
                if (tid == null)
                    tid = "";
                string text = ResourceHelper.Text(tid);
                FSLogger.Debug("sid [" + tid + "], text [" + text + "]");

                if (string.IsNullOrEmpty(text))
                {
                    currentElement.TitleText = tid;
                }
                else
                {
                    currentElement.TitleText = text;
                }
                currentElement.UseSeperator = false;
            }
            FSLogger.Info("Current Title Text: [" + ID + "] -> " + currentElement.TitleText);
        }

        /// <summary>
        /// Stop followed by Start restarts the 500 ms delay each time an update arrives, so the
        /// reload in OnTimer runs after that delay from the latest update.
        /// </summary>
        private void OnReloadLayers(FSEvent.Object obj)
        {
            if (null != timer)
            {
                timer.Stop(true);
                timer.Start();
            }
        }

        /// <summary>
        /// Children are reloaded first so that the elements and items are rebuilt from the new
        /// child list.
        /// </summary>
        public bool OnTimer()
        {
            using (new CheckTime("Reload child layers:" + ID))
            {
                base.ReloadChild();
                base.UpdateElements();
                base.UpdateItem();
            }

            return false;
        }

        /// <summary>
        /// The constructor calls SetID, so parsing, cache setup and listener registration all
        /// happen when an instance is allocated here.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompChLayerPDBLiveTV(parent, instanceId);
        }
    }
}
