/*
 * A channel layer component bound to one preview section, whose instance ID ("source.section") is
 * parsed into a LiveTVParameter whenever the ID is set. Setting the ID also builds the single
 * ChLayerElement and the control with its cache, and registers the component with the preview
 * manager for that section and with the TV service manager; OnExit undoes both registrations.
 * Preview data updates and service list changes are passed through EventManager.Send to
 * OnReloadLayers, which restarts a timer created in Run. A burst of notifications within one delay
 * therefore ends in a single reload of children, elements and items when the timer fires.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV {
    public class CompChLayerPDBTVPlus : Tizen.Tv.App.FirstScreen.Components.Component, IContentStatusListener, ITitleUpdate, ITimer, IServiceListChangedListener {
        public const string CLASS_ID = "s/livetv.ch_layer.pdb_tvplus";

        /// <summary>
        /// Delay handed to the library timer; each reload request restarts it, so the reload waits
        /// until notifications stop arriving for this long.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;

        public LiveTVParameter Param = null;

        PreviewManager PreviewManagerInstance = null;
        private Tizen.Tv.App.FirstScreen.Presentation.Library.CSTimer timer = null;

        /// <summary>
        /// PreviewManager is created before SetID runs, because SetID registers this component with
        /// it for the parsed section.
        /// </summary>
        public CompChLayerPDBTVPlus(Tizen.Tv.App.FirstScreen.Components.Component parent, string instanceId) : base(parent, "s/livetv.ch_layer.pdb_tvplus", instanceId) {
            PreviewManagerInstance = new PreviewManager();
            this.SetID(instanceId);
        }

        ~CompChLayerPDBTVPlus() {
            Logger.Debug(string.Format("CompLiveTV Destructor {0}", ID));
        }

        public override void OnExit() {
            base.OnExit();
            // Unregisters with the same SectionID that SetID used for registration.
            PreviewManagerInstance?.UnregisterContentStatusListener(this, Param.SectionID);
            PreviewManagerInstance = null;
            Tizen.Tv.App.FirstScreen.Common.Util.Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
        }

        public override void SetID(string instanceID) {
            base.SetID(instanceID);
            this.ParseInstanceID();
            // Rebuilt on every SetID from the freshly parsed Param, so the element follows the
            // current instance ID.
            Elements = new[] { (Presentation.Element)new ChLayerElement(this, Param) };
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, new CacheChLayerPDBTVPlus(this));
            PreviewManagerInstance?.RegisterContentStatusListener(this, Param.SectionID);
            Tizen.Tv.App.FirstScreen.Common.Util.Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
        }

        /// <summary>
        /// Param is replaced, not updated, so an ID that does not split into exactly two parts on
        /// '.' leaves every field at its default (Source Unknown, SectionID null). Example:
        /// "HDMI2/1.abc" gives Source HDMI, HdmiPort 2, MbrIndex 1, SectionID "abc", while "RF"
        /// alone gives only defaults.
        /// </summary>
        private void ParseInstanceID() {
            Param = new LiveTVParameter();
            string[] splitedID = InstanceID.Split(new[] { '.' });
            if (splitedID != null && splitedID.Length == 2) {
                LiveTVParameter.ResolveSourceValue(splitedID[0], ref Param);
                Param.SectionID = splitedID[1];
            }
            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter() {
            Logger.Debug(string.Format("[LiveTV Parameter: {0}]", ID));
            Logger.Debug(string.Format("    - Source ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
            Logger.Debug(string.Format("    - SectionID ({0})", Param.SectionID));
        }

        public override void Run(int syncCount = 0) {
            base.Run(syncCount);
            Logger.Debug("Run Start");
            try {
                // If timer creation fails, the error is only logged, timer stays null and
                // OnReloadLayers ignores later reload requests.
                this.timer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                this.timer.SetHandler(this);
            } catch (Exception e) {
                Logger.Error(string.Format("Can't create timer {0}", e.Message));
            }
        }

        #region IServiceListChangedListener
        public void OnServiceListChanged(ServiceListChangedEventArgs eventArgs) {
            Logger.Debug(string.Format("[{0}] ServiceCount: {1}", InstanceID, eventArgs.TotalServiceData));
            // Does not reload here; it queues OnReloadLayers, which only restarts the timer.
            EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(this.OnReloadLayers), new EventManager.Object());
        }
        #endregion IServiceListChangedListener

        #region IContentStatusListener
        public void OnUpdate(string id) {
            Logger.Error(string.Format("PreviewDB has been updated : SectionID {0}, InstanceID: {1}", id, InstanceID));
            EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(this.OnReloadLayers), new EventManager.Object());
        }
        #endregion IContentStatusListener
        #region ITitleUpdate
        /// <summary>
        /// The title comes from the "title" field of the section's preview JSON and is tried first
        /// as a resource key: a key with a translation shows the translated text, otherwise the raw
        /// title is shown, and a missing title becomes an empty string. When the preview manager
        /// has no data or is null after OnExit, TitleText keeps its value; any exception is logged
        /// and the title stays unchanged.
        /// </summary>
        public void UpdateTitleText() {
            ChLayerElement currentElement = this.CurrentElement as ChLayerElement;
            if (currentElement == null) {
                return;
            }
            currentElement.UseSeperator = false;
            try {
                string jsonString = PreviewManagerInstance?.Data(Param.SectionID);
                if (jsonString != null) {
                    string title = LiveTVUtil.GetJsonValue(jsonString, "title");
                    if (title == null) {
                        title = "";
                    }
                    string text = Tizen.Tv.App.FirstScreen.Text.Resources.ResourceManager.GetString(title, Tizen.Tv.App.FirstScreen.Text.Resources.Culture);
                    Logger.Debug(string.Format("sid [{0}], text [{1}]", title, text));
                    if (string.IsNullOrEmpty(text)) {
                        currentElement.TitleText = title;
                    } else {
                        currentElement.TitleText = text;
                    }
                }
                Logger.Info(string.Format("Current Title Text: [{0}] -> {1}", ID, currentElement.TitleText));
            } catch (Exception e) {
                Logger.Error(string.Format("Invalid section title. {0}, {1}", ID, e.Message));
            }
        }
        #endregion ITitleUpdate
        private void OnReloadLayers(EventManager.Object obj) {
            // Stop followed by Start restarts the countdown, so repeated calls within TIMER_DELAY
            // push the reload back instead of queuing several.
            if (timer != null) {
                timer.Stop();
                timer.Start();
            }
        }
        #region ITimer
        public bool OnTimer() {
            // The CheckTime scope is labelled with this component's ID and disposed when the
            // reload steps finish.
            using (new Tizen.Tv.App.FirstScreen.Common.CheckTime(string.Format("Reload child layers:{0}", ID))) {
                // Children are reloaded before elements and items are refreshed.
                this.ReloadChild();
                this.UpdateElements();
                this.UpdateItem();
                return false;
            }
        }
        #endregion ITimer

        public static Tizen.Tv.App.FirstScreen.Components.Component Alloc(Tizen.Tv.App.FirstScreen.Components.Component parent, string instanceId) {
            return new CompChLayerPDBTVPlus(parent, instanceId);
        }
    }
}
