/*
 * Provides the search entry tile. Selecting it launches the search application with a fixed set of
 * launch parameters, and CompSearchList picks its single child according to whether the disclaimer
 * is agreed. The constructor subscribes to disclaimer, wizard-mode, first-screen-reset,
 * app-control-data and reset-trigger notifications, and OnExit removes the same five, so any new
 * subscription needs both sides. Several of these paths end in SearchManager.RemoveAllSearchData:
 * a setup wizard mode, a reset trigger of 1, a reset_cache request for search, or a disclaimer
 * that is no longer agreed by default. Disclaimer changes are debounced through a timer before the
 * child list is reloaded.
 */
namespace Tizen.Tv.App.CoBA.Components.Search
{
    using System;
    using System.Collections.Generic;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Tizen.TV.Service.CoBA.BPI;
    using Tizen.TV.Service.CoBA.BPI.Library;

    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core;
    using Tizen.TV.Service.CoBA.Core.Util;
    using FSCoBA = Tizen.TV.Service.CoBA;
    using BPI = Tizen.TV.Service.CoBA.BPI;

    public class CompSearch : FSCoBA.Core.Component, ITimer, IConfigIntListener, IConfigStrListener, IChangeValue, IDisclaimerChangedListener
    {
        public static readonly string CLASS_ID = "s/search";
        /// <summary>
        /// Created lazily by the first disclaimer change and reused afterwards, so a burst of
        /// changes shares one pending timer.
        /// </summary>
        private CSTimer timer = null;
        /// <summary>
        /// Debounce delay handed to the library timer for disclaimer changes.
        /// </summary>
        private static readonly uint TIMER_DELAY = 300;

        public CompSearch(FSCoBA.Core.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("CompSearch Constructor");
            // The tile has exactly one element, so Elements[0] is always the current one.
            Elements = new BPI.Element[] { new SearchLauncherElement(this) };
            CurrentElement = Elements[0];

            // CompSearchList decides which child component is built under this tile.
            m_control = new ComponentControl(this, new CompSearchList());
            // Listener registration runs inside an event-manager callback rather than inline in
            // the constructor; OnExit undoes each of these registrations.
            FSEventManager.Send<FSEventManager.Object>(_ =>
            {
                Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.WizardMode, this);
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.FirstScreenReset, this);
                Singleton<Vdb>.GetInstance().RegisterListener(Vdb.StringKey.AppControlData, this);

                // Trigger to remove all setting data by smart hub reset to factory reset.
                Singleton<Vdb>.GetInstance().RegisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
            });
        }

        ~CompSearch()
        {
            FSLogger.Debug("CompSearch Destructor");
        }

        public override void OnExit()
        {
            FSLogger.Debug("CompSearch OnExit");
            base.OnExit();
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.WizardMode, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.FirstScreenReset, this);

            Singleton<Vdb>.GetInstance().UnregisterListener(Vdb.StringKey.AppControlData, this);
            Singleton<Vdb>.GetInstance().UnregisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            FSLogger.Debug("Run Start");
        }

        /// <summary>
        /// Only FirstScreenReset is registered for int config, so any other key reaching here
        /// throws.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.IntKey.FirstScreenReset:
                    OnFirstScreenReset(key, changedValue);
                    break;
                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        /// <summary>
        /// Only WizardMode is registered for string config; any other key throws.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.WizardMode:
                    OnPnpModeChanged(key, changedValue);
                    break;
                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        public static FSCoBA.Core.Component Alloc(FSCoBA.Core.Component parent, string instanceId)
        {
            return new CompSearch(parent, instanceId);
        }

        /// <summary>
        /// While the search application is in the foreground, this tile claims focus with priority
        /// 100; otherwise the base class decides.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            if (CommonApp.IsForeground("com.quavilor.tv.searchall"))
            {
                FSLogger.Debug("WantToFocus !!");
                priority = 100;
                return true;
            }
            return base.WantToFocus(ref priority);
        }

        public override void OnSelected(BPI.Element element)
        {
            base.OnSelected(element);

            // When ShowPopup returns true, the launch and the KPI report are both skipped.
            if (Valsalin.ShowPopup())
                return;

            KPIManager.SendSelect((FSCoBA.Core.Component)this);
            // Launch arguments for the search application; the entry point and the relocate target
            // tell it where it was started from.
            var autoReturn = new Dictionary<string, string>
            {
                { "Title", ResourceSearch.Text(ResourceSearch.TextType.Title)},
                { "enter_point", "firstscreen"},
                { "launcherType", "Volt"},
                { "__K_SPLASH_SCREEN", "LA_UI_DEFAULT"},
                { "__K_RELOCATE_BELOW", DB.PACKAGE_NAME},
            };

            AppLauncher.LaunchApp("com.quavilor.tv.searchall", autoReturn);
        }

        public override string ContentInfo()
        {
            return "com.quavilor.tv.searchall";
        }

        public override string ContentType()
        {
            return "search";
        }

        /// <summary>
        /// Debounces disclaimer changes: the first call creates and starts the timer, and later
        /// calls stop and restart it, so only the last change in a quick series reaches OnTimer
        /// after TIMER_DELAY.
        /// </summary>
        public void OnDisclaimerChanged(object arg)
        {
            try
            {
                if (timer == null)
                {
                    timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                    timer.SetHandler(this);
                    timer.Start();
                }
                else
                {
                    timer.Stop(true);
                    timer.Start();
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Clears stored searches when the disclaimer is not agreed by default, then reloads the
        /// children. CompSearchList makes the same check, so the child switches between the search
        /// layer and the TnC setup layer.
        /// </summary>
        public bool OnTimer()
        {
            using (CheckTime flag = new CheckTime("OnDisclaimerChanged"))
            {
                bool defaultDisclaimerAgree = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();
                FSLogger.Debug($"DefaultDisclaimerAgree: {defaultDisclaimerAgree}");

                if (defaultDisclaimerAgree == false)
                {
                    FSLogger.Debug("Remove search data by IsDisclaimerAgree is false");
                    SearchManager.GetInstance().RemoveAllSearchData();
                }

                base.ReloadChild();
            }

            return false;
        }

        public override string VoiceName()
        {
            return ResourceSearch.VoiceName();
        }

        private void OnPnpModeChanged(FSConfigAdapter.StrKey key, string changedValue)
        {
            using (var flag = new CheckTime("OnPnpModeChanged changedValue: " + changedValue))
            {
                // Only the two setup modes clear the data; any other wizard value leaves it
                // untouched.
                if (changedValue == "PNP_SETUP" || changedValue == "INITIAL_SETUP")
                {
                    SearchManager.GetInstance().RemoveAllSearchData();
                }
            }
        }

        /// <summary>
        /// Only logs the value; no data is changed on a first-screen reset.
        /// </summary>
        private void OnFirstScreenReset(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug(string.Format("OnFirstScreenReset {0}", changedValue));
        }

        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
            switch (key)
            {
                case Vdb.IntegerKey.TriggerSmartHubReset:
                    OnTriggerSmartHubReset(key, value);
                    break;
            }
        }

        public void OnChangeValue(Vdb.StringKey key, string value)
        {
            switch (key)
            {
                case Vdb.StringKey.AppControlData:
                    OnAppControlDataChanged(value);
                    break;
            }
        }

        /// <summary>
        /// Expects a flat JSON object of string values. For example {"reset_cache":"search"} clears
        /// all search data, while {"reset_cache":"apps"} or a missing key does nothing. Parse
        /// errors are caught and logged.
        /// </summary>
        private void OnAppControlDataChanged(string value)
        {
            FSLogger.Debug("Changed AppControlData: " + value);
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            try
            {
                Dictionary<string, string> data = JsonConvert.DeserializeObject<Dictionary<string, string>>(value);
                if(data.ContainsKey("reset_cache") && data["reset_cache"] == "search")
                {
                    FSLogger.Debug("request reset_cache with search");
                    SearchManager.GetInstance().RemoveAllSearchData();
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Only a value of 1 clears the data; 0 or any other value is ignored.
        /// </summary>
        private void OnTriggerSmartHubReset(Vdb.IntegerKey key, int value)
        {
            if (value == 1)
            {
                using (CheckTime flag = new CheckTime(string.Format("OnTriggerSmartHubReset value: {0}", value)))
                {
                    SearchManager.GetInstance().RemoveAllSearchData();
                }
            }
        }

        public void OnChangeValue(string key, object value)
        {
        }
    }

    /// <summary>
    /// Supplies the single child id for the search tile: the search layer when the disclaimer is
    /// agreed by default, otherwise the setup layer with instance "TnCAgree". It always reports
    /// success.
    /// </summary>
    public sealed class CompSearchList : ComponentCache
    {
        public static readonly string SETUP_LAYER_CLASS_ID = "s/setup.layer";
        public override bool GetItems(out string[] items)
        {
            if(Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
                 items = new string[] { CompSearchLayer.CLASS_ID };
            else
                 items = new string[] { FSCoBA.Core.Component.ComponentID(SETUP_LAYER_CLASS_ID, "TnCAgree") };
           return true;
        }
    }

    internal sealed class SearchLauncherElement : BPI.Element
    {
        public SearchLauncherElement(BPI.Entity parent) : base(parent, null)
        {
        }

        /// <summary>
        /// Builds the launcher UI JSON for the HighContrast layout value, then adds "extension":
        /// {"composition_item": true}. JObject.Add throws if the resource JSON already has an
        /// "extension" key.
        /// </summary>
        public override void Update()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HighContrast, out int layoutType);
            UIJson = ResourceSearch.Data(ResourceSearch.UIType.Launcher, layoutType);

            JObject gridTokenObject = JObject.Parse(UIJson);

            JObject extensionObject = new JObject();
            extensionObject.Add("composition_item", true);

            gridTokenObject.Add("extension", extensionObject);
            UIJson = gridTokenObject.ToString();
        }
    }
}
