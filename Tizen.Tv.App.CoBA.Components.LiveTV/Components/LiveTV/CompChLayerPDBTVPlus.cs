using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

using FSEvent = Tizen.TV.Service.CoBA.Common.FSEventManager;
namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// The TV Plus channel row, fed by the preview database; a service-list or preview-data change
    /// schedules a debounced reload of its tiles.
    /// </summary>
    public class CompChLayerPDBTVPlus : Component, IContentStatusListener, ITitleUpdate, ITimer, IServiceListChangedListener
    {
        public const string CLASS_ID = "s/livetv.ch_layer.pdb_tvplus";
        private static readonly uint TIMER_DELAY = 500;

        public LiveTVParameter Param = null;
        private PreviewManager PreviewManagerInstance = null;
        private CSTimer timer = null;

        public CompChLayerPDBTVPlus(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            PreviewManagerInstance = new PreviewManager();
            SetID(instanceId);
        }

        public override void OnExit()
        {
            base.OnExit();
            PreviewManagerInstance?.UnregisterContentStatusListener(this, Param.SectionID);
            PreviewManagerInstance = null;
            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
        }

        /// <summary>
        /// The instance ID is parsed first: the element, the cache and the listener use its Param.
        /// </summary>
        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            ParseInstanceID();
            Elements = new Element[] { new ChLayerElement(this, Param) };
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, new CacheChLayerPDBTVPlus(this));
            PreviewManagerInstance?.RegisterContentStatusListener(this, Param.SectionID);
            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
        }

        /// <summary>
        /// Expects "&lt;source&gt;.&lt;sectionID&gt;"; any other part count leaves Param at its defaults.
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
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug($"    - Source ({Param.Source}), HdmiPort ({Param.HdmiPort}/{Param.MbrIndex})");
            FSLogger.Debug("    - SectionID (" + Param.SectionID + ")");
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            try
            {
                timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                timer.SetHandler(this);
            }
            catch (System.Exception ex)
            {
                FSLogger.Error("Can't create timer " + ex.Message);
            }
        }

        public void OnServiceListChanged(ServiceListChangedEventArgs eventArgs)
        {
            FSLogger.Debug($"[{InstanceID}] ServiceCount: {eventArgs.TotalServiceData}");
            FSEvent.Send(OnReloadLayers, new FSEvent.Object(null));
        }

        public void OnUpdate(string id)
        {
            FSLogger.Error("PreviewDB has been updated : SectionID " + id + ", InstanceID: " + InstanceID);
            FSEvent.Send(OnReloadLayers, new FSEvent.Object(null));
        }

        /// <summary>
        /// The title is the section's preview "title", taken as a text key; the raw value is shown when
        /// no text has that name. Without preview data the title stays as it is.
        /// </summary>
        public void UpdateTitleText()
        {
            ChLayerElement currentElement = CurrentElement as ChLayerElement;
            if (null == currentElement) return;
            currentElement.UseSeperator = false;

            string jsonData = PreviewManagerInstance?.Data(Param.SectionID);
            if (null != jsonData)
            {
                string tid = LiveTVUtil.GetJsonValue(jsonData, "title") ?? "";
                string text = ResourceHelper.Text(tid);
                currentElement.TitleText = string.IsNullOrEmpty(text) ? tid : text;
            }
            FSLogger.Info("Current Title Text: [" + ID + "] -> " + currentElement.TitleText);
        }

        /// <summary>
        /// Restarting the timer debounces bursts of changes into one reload TIMER_DELAY ms after the last.
        /// </summary>
        private void OnReloadLayers(FSEvent.Object obj)
        {
            if (null != timer)
            {
                timer.Stop(true);
                timer.Start();
            }
        }

        public bool OnTimer()
        {
            using (new CheckTime("Reload child layers:" + ID))
            {
                ReloadChild();
                UpdateElements();
                UpdateItem();
            }
            return false;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompChLayerPDBTVPlus(parent, instanceId);
        }
    }
}
