/*
 * Defines a channel-layer component that takes a source and a section from its instance ID and
 * shows the preview-channel tiles listed under that section, plus a cache that builds the child
 * tile list for a TV Plus layer. For UI and HDMI sources the component listens to a PreviewManager
 * for content-status changes. Each change posts an event that restarts a reload timer, and that
 * timer's handler reloads children, elements and items. Run also starts a periodic tile timer
 * whose events either reload the children when a tile's progress bar has timed out or refresh the
 * preview tiles. OnExit unregisters the listener and destroys the tile timer.
 */
using System;
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Components;

using CommonData = Tizen.Tv.App.FirstScreen.Common;
using Presentation = Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    /// <summary>
    /// Layer component that owns two timers: a reload timer created in Run but only started from
    /// OnReloadLayers, and a periodic UpdateTimer that drives OnUpdateTiles.
    /// </summary>
    public class CompChLayerPDBLiveTV : Component, IContentStatusListener, ITitleUpdate, Presentation.Library.ITimer
    {
        /// <summary>
        /// Delay passed to GetTimer for the reload timer.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;

        /// <summary>
        /// Wraps the periodic tile timer. The constructor creates and starts it, so building an
        /// UpdateTimer is what starts the updates. OnTimer does not touch tiles itself; it posts
        /// the parent's OnUpdateTiles through EventManager at low priority, so the work runs when
        /// that event is dispatched.
        /// </summary>
        private class UpdateTimer : Presentation.Library.ITimer
        {
            private CompChLayerPDBLiveTV parent = null;
            private Presentation.Library.CSTimer updateTimer = null;
            public const int CHANNEL_UPDATE_INTERVAL = 60000;

            public UpdateTimer(CompChLayerPDBLiveTV parentComp)
            {
                this.parent = parentComp;

                Common.Logger.Info("Starting channel update timer ["
                            + this.parent.ID + "] "
                            + "Inverval: " + CHANNEL_UPDATE_INTERVAL);

                updateTimer = Presentation.BPI.GetInstance().GetLibrary().GetTimer(CHANNEL_UPDATE_INTERVAL);
                updateTimer.SetHandler(this);
                updateTimer.Start();
            }

            ~UpdateTimer() // Destructor
            {
                Common.Logger.Info("Stop channel update timer ["
                            + parent.ID + "]");
            }

            public void Destroy()
            {
                if (updateTimer != null)
                {
                    updateTimer.Stop(true);
                    // Clearing the reference makes a second Destroy call a no-op.
                    updateTimer = null;
                }
            }

            public bool OnTimer()
            {
                Common.Logger.Info("Send Event to update the progress bar on the preivew channel ["
                                + parent.ID + "].");

                CommonData.EventManager.Object d = new CommonData.EventManager.Object(null);

                CommonData.EventManager.Send(parent.OnUpdateTiles, d, CommonData.EventManager.Priority.Low);

                return true;
            }
        };


        public const string CLASS_ID = "s/livetv.ch_layer.pdb_livetv";

        /// <summary>
        /// Rebuilt from the instance ID on every SetID call; read by the element, the registration
        /// helpers and the title lookup.
        /// </summary>
        public LiveTVParameter Param = null;

        private PreviewManager PreviewManagerInstance = null;
        private Presentation.Library.CSTimer timer = null;
        /// <summary>
        /// Guards against registering twice. Register sets it to true even when the source is
        /// neither UI nor HDMI and nothing was registered.
        /// </summary>
        private Boolean IsContentStatusRegistered = false;
        private UpdateTimer tileUpdateTimer = null;

        public CompChLayerPDBLiveTV(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Must exist before SetID runs, because SetID ends by registering the listener through
            // this instance.
            PreviewManagerInstance = new PreviewManager();
            SetID(instanceId);
        }

        ~CompChLayerPDBLiveTV() // Destructor
        {
            CommonData.Logger.Debug("CompLiveTV Destructor " + ID);
        }

        public override void OnExit()
        {
            base.OnExit();
            // Runs before PreviewManagerInstance is cleared. Unregister calls through it with ?.,
            // so clearing it first would skip the unregister call without any error.
            UnRegisterPreviewManagerEvent();
            PreviewManagerInstance = null;

            tileUpdateTimer?.Destroy();
            tileUpdateTimer = null;
        }

        /* Override Method */
        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);

            // Fills Param before the element and the registration, both of which read it.
            ParseInstanceID();

            m_control = null;

            Elements = new Presentation.Element[]
            {
                new ChLayerElement(this, Param)
            };
            CurrentElement = Elements[0];

            // Built after Elements is set, so the control starts with the new element in place.
            m_control = new ComponentControl(this, new CacheChLayerPDBLiveTV(this));

            RegisterPreviewManagerEvent();
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();

            // Only an ID that splits into exactly two tokens fills Param. For "a.b", token "a"
            // resolves the source and "b" becomes SectionID. Any other token count leaves Param as
            // a fresh LiveTVParameter.
            String[] token = InstanceID.Split('.');
            if (token != null && token.Length == 2)
            {
                LiveTVParameter.ResolveSourceValue(token[0], ref Param);
                // Section ID. ex) 3.1 or UUIDs
                Param.SectionID = token[1];
            }

            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            CommonData.Logger.Debug("[LiveTV Parameter: " + ID + "]");

            CommonData.Logger.Debug("    - Source (" + Param.Source + "), HdmiPort (" + Param.HdmiPort + "/" + Param.MbrIndex + ")");
            CommonData.Logger.Debug("    - SectionID (" + Param.SectionID + ")");
        }

        /* Override Method */
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            CommonData.Logger.Debug("Run Start");

            try
            {
                // Configured here but not started; OnReloadLayers starts it.
                timer = Presentation.BPI.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                timer.SetHandler(this);

                // If GetTimer throws, this line is never reached and timer stays null, which makes
                // OnReloadLayers do nothing.
                tileUpdateTimer = new UpdateTimer(this);
            }
            catch (Exception e)
            {
                CommonData.Logger.Error("Can't create timer " + e.Message);
            }
        }

        public void OnUpdate(string id)
        {
            CommonData.Logger.Error("PreviewDB has been updated : SectionID " + id
                                    + ", InstanceID: " + InstanceID);

            // Called as the content-status listener. Instead of reloading here, it posts
            // OnReloadLayers, which defers the reload to the timer.
            CommonData.EventManager.Send(OnReloadLayers, new CommonData.EventManager.Object(null), CommonData.EventManager.Priority.Low);
        }


        private void RegisterPreviewManagerEvent()
        {
            // Only UI and HDMI sources have a section to listen to.
            if (IsContentStatusRegistered == false
                && (Param.Source == EParamSource.UI || Param.Source == EParamSource.HDMI))
            {
                PreviewManagerInstance?.RegisterContentStatusListener(this, Param.SectionID);
            }
            IsContentStatusRegistered = true;
        }

        private void UnRegisterPreviewManagerEvent()
        {
            if (IsContentStatusRegistered == true
                && (Param.Source == EParamSource.UI || Param.Source == EParamSource.HDMI))
            {
                PreviewManagerInstance?.UnregisterContentStatusListener(this, Param.SectionID);
            }
            IsContentStatusRegistered = false;
        }

        private void OnUpdateTiles(CommonData.EventManager.Object obj)
        {
            int progressBarCount = 0;
            int timeoutCount = 0;

            if (m_control == null)
            {
                CommonData.Logger.Debug("m_conitrol of " + ID + " is null");
                return;
            }

            // First pass only counts the preview tiles that have a progress bar and those whose
            // bar has timed out.
            foreach (Component child in m_control.listComponent)
            {
                if (child is CompPreviewChLiveTV)
                {
                    CompPreviewChLiveTV currentTile = (CompPreviewChLiveTV)child;
                    if (currentTile.HasProgressBar())
                    {
                        ++progressBarCount;
                    }

                    if (currentTile.IsProgressBarTimeOut())
                    {
                        ++timeoutCount;
                    }
                }
            }

            CommonData.Logger.Debug("[" + ID + "] ProgressTile " + progressBarCount + ", TimeoutTile " + timeoutCount);

            // A timeout takes precedence. With 4 tiles, 3 bars and 1 timeout, all children are
            // reloaded. With 3 bars and 0 timeouts, every preview tile is updated, including the
            // one without a bar. With no bars, nothing happens.
            if (timeoutCount > 0)
            {
                CommonData.Logger.Debug("[" + ID + "] Reload children tiles.");
                ReloadChild();
            }
            else if (progressBarCount > 0)
            {
                CommonData.Logger.Debug("[" + ID + "] Update children tiles.");
                foreach (Component child in m_control.listComponent)
                {
                    if (child is CompPreviewChLiveTV)
                    {
                        child.CurrentElement.Update();
                        child.UpdateItem();
                    }
                }
            }
        }

        public void UpdateTitleText()
        {
            // Returns early while the current element is not a ChLayerElement.
            ChLayerElement element = CurrentElement as ChLayerElement;
            if (element == null)
            {
                /* Not Need to update title test yet */
                return;
            }

            // Is null when the section has no data or after OnExit has cleared the manager; in
            // that case the title is left unchanged and only logged.
            String jsonData = PreviewManagerInstance?.Data(Param.SectionID);
            if (jsonData != null)
            {
                String strStringID = LiveTVUtil.GetJsonValue(jsonData, "title");
                // A missing "title" key becomes an empty string before the resource lookup.
                strStringID = (strStringID == null) ? "" : strStringID;

                String strTitle = Text.Resources.ResourceManager.GetString(strStringID, Text.Resources.Culture);
                CommonData.Logger.Debug("sid [" + strStringID + "], text [" + strTitle + "]");

                // When no localized resource exists for the ID, the raw value from the JSON is
                // shown as the title.
                if (string.IsNullOrEmpty(strTitle))
                {
                    element.TitleText = strStringID;
                }
                else
                {
                    element.TitleText = strTitle;
                }
                element.UseSeperator = false;
            }
            CommonData.Logger.Info("Current Title Text: [" + ID + "] -> " + element.TitleText);
        }

        private void OnReloadLayers(CommonData.EventManager.Object obj)
        {
            // Each content update stops and then starts the reload timer created in Run; the
            // reload itself happens in OnTimer.
            if (timer != null)
            {
                timer.Stop(true);
                timer.Start();
            }
        }

        public bool OnTimer()
        {
            // CheckTime wraps the reload, which runs in a fixed order: children first, then
            // elements, then the item.
            using (new CommonData.CheckTime("Reload child layers:" + ID))
            {
                ReloadChild();
                UpdateElements();
                UpdateItem();
            }

            // Returns false, unlike UpdateTimer.OnTimer, which returns true.
            return false;
        }

        /** @cond HIDDEN_SYMBOLS */
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompChLayerPDBLiveTV(parent, instanceId);
        }
        /** @endcond */ // HIDDEN_SYMBOLS
    };

    /// <summary>
    /// Cache that lists the preview-channel children for a CompChLayerPDBTVPlus layer.
    /// </summary>
    public class CacheChLayerPDBTVPlus : ComponentCache
    {
        public CacheChLayerPDBTVPlus(CompChLayerPDBTVPlus component)
            : base(component)
        {
        }

        /// <summary>
        /// Builds the child IDs from the PreviewManager entries under the layer's section. Returns
        /// false with items set to null only when there is no section ID.
        /// </summary>
        public override Boolean GetItems(out string[] items)
        {
            CompChLayerPDBTVPlus tvplusRel = m_component as CompChLayerPDBTVPlus;
            String sectionId = tvplusRel?.Param.SectionID;
            items = null;

            // Also reached when the component is not a CompChLayerPDBTVPlus, because the ?. yields
            // a null section ID.
            if (sectionId == null || sectionId.Length == 0)
            {
                Common.Logger.Error("Section is null");
                return false;
            }

            PreviewManager pm = new PreviewManager();
            Manager.Source.TVServiceManager tsm = Common.Util.Singleton<Manager.Source.TVServiceManager>.GetInstance();

            // May be null. In that case the loop is skipped and the method still returns true with
            // an empty array.
            String[] previewChList = pm.Childs(sectionId);
            Common.Logger.Info("# of children on " + sectionId + ": " + previewChList?.Length);

            List<String> actualPreviewChList = new List<String>();
            if (previewChList != null)
            {
                foreach (String id in previewChList)
                {
                    String strData = pm.Data(id);
                    if (strData == null)
                    {
                        Common.Logger.Error("pm.Data is null " + id);
                        continue;
                    }

                    Common.Logger.Debug(strData);

                    UIDataPreviewCh previewChData = LiveTVUtil.DeserializeJson<UIDataPreviewCh>(strData);
                    // Entries whose data cannot be deserialized or that have no play URL are
                    // skipped.
                    if (previewChData == null || string.IsNullOrEmpty(previewChData.action_play_url))
                    {
                        Common.Logger.Error("Invalid service ID");
                        continue;
                    }

                    // Skips channels whose play URL has no service data in TVServiceManager, so
                    // only channels with service data become tiles.
                    if (tsm.GetServiceData(previewChData.action_play_url) == null)
                    {
                        Common.Logger.Info("Skip Child: " + id
                                            + " because of service data (" + previewChData.action_play_url + ") isn't found.");
                        continue;
                    }

                    // Each kept entry becomes a TV Plus preview tile whose instance ID is
                    // "TVPlus." followed by the entry's ID, in the same order as the
                    // PreviewManager list.
                    actualPreviewChList.Add(Component.ComponentID(
                                                "s/livetv.preview_ch.tvplus",
                                                "TVPlus." + id));
                    Common.Logger.Info("Add Child: " + id);
                }
            }

            Common.Logger.Info("Total Children : " + actualPreviewChList.Count);
            items = actualPreviewChList.ToArray();

            // Returns true even when every child was skipped.
            return true;
        }
    };
}
