/*
 * Top-level Apps panel component with a single launcher element, whose child layers come from
 * CompAppsList. Selecting it launches the store app with a fixed bundle. The constructor queues
 * registration of listeners for two Vdb keys, disclaimer changes and apps-layer updates, and
 * OnExit removes them. Disclaimer changes are debounced through a timer that reloads the children,
 * so the TnC layer and the app layers swap. Reset requests arriving through AppControlData or
 * TriggerSmartHubReset clear the apps caches.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using System;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public class CompApps : Component, IEdenMobile, ITimer, IDisclaimerChangedListener, IChangeValue
    {
        public static readonly string CLASS_ID = "s/apps";
        public static readonly string APP_STORE = "com.quavilor.tv.store";
        /// <summary>
        /// Delay handed to GetTimer. Each disclaimer change within it restarts the countdown, so a
        /// burst of changes ends in one reload.
        /// </summary>
        private static readonly uint TIMER_DELAY = 300;
        /// <summary>
        /// Created lazily on the first disclaimer change and reused afterwards.
        /// </summary>
        private CSTimer timer = null;
        
        public CompApps(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            using (CheckTime c = new CheckTime("CompApps"))
            {
                Elements = new Element[] { new AppsLauncherElement(this) };
                CurrentElement = Elements[0];
                m_control = new ComponentControl(this, new CompAppsList());
                // Registration is queued through FSEventManager.Send, so it runs when that event
                // is dispatched rather than inside the constructor.
                FSEventManager.Send(obj =>
                {
                    RegisterUpdateHandler();
                }, new FSEventManager.Object(null));
            }
        }

        ~CompApps()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            // Clears the foreground flag that RegisterUpdateHandler set to true, then drops every
            // listener added there.
            FSConfigAdapter.GetInstance().SetConfigBool(FSConfigAdapter.BoolKey.CONFIG_APPS_FOREGROUND_FLAG, false);
            UnregisterUpdateHandler();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompApps(parent, instanceId);
        }

        /// <summary>
        /// Priority rules: if the store app is in the foreground, priority is 100. Otherwise, if
        /// the current source service type is AppSource, priority is 4. Any other case is left to
        /// the base class. For example, with the store app closed while on an app source, the
        /// result is true with priority 4.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            var service = SourceManager.GetInstance().CurrentSourceServiceType();
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LastServiceAppBooting, out var currentBroadcast);

            FSLogger.Debug($"CompWebApp LastServiceAppBooting: {currentBroadcast}, serviceType:{service}");
            if (CommonApp.IsForeground(APP_STORE))
            {
                priority = 100;
                FSLogger.Debug($"CompApps :{currentBroadcast} priority:{priority}");
                return true;
            }
            else if (service == SourceServiceType.AppSource) //SSM 
            {
                priority = 4;
                FSLogger.Debug($"CompApps :{currentBroadcast} priority:{priority}");
                return true;
            }

            return base.WantToFocus(ref priority);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // When ShowPopup returns true, both the store launch and the KPI report are skipped.
            // base.OnSelected has already run by that point.
            if (Valsalin.ShowPopup())
            {
                return;
            }
            // Launch extras for the store app: the localized panel title, a bookmark-launch
            // marker, a relocation target of this package and a default splash screen.
            var bundle = new Dictionary<string, string>();

            bundle.Add("Title", ResourceApps.GetAppsTitle());
            bundle.Add("BookmarkLaunch", "true");
            bundle.Add("SignalUseType", "No");
            bundle.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            bundle.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");

            AppLauncher.LaunchApp(APP_STORE, bundle, false);

            KPIManager.SendSelect(this);

        }


        public override string ContentType()
        {
            return "apps";
        }

        public override string ContentInfo()
        {
            return APP_STORE;
        }

        /// <summary>
        /// Debounces disclaimer events. The first event creates and starts the timer, and later
        /// ones stop and restart it. Any exception from the timer library is logged and swallowed.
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
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        private void RegisterUpdateHandler()
        {
            //when disclaimer not agree, change apps
            FSLogger.Debug("RegisterUpdateHandler");
            // Set to true here and reset to false in OnExit, so the flag follows this component's
            // registered lifetime.
            FSConfigAdapter.GetInstance().SetConfigBool(FSConfigAdapter.BoolKey.CONFIG_APPS_FOREGROUND_FLAG, true);
            Vdb.GetInstance().RegisterListener(Vdb.StringKey.AppControlData, this);
            Vdb.GetInstance().RegisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
            Disclaimer.GetInstance().RegisterEventHandler(this);
            // Its return value is not used.
            AppsCommon.GetInstance();
            // Apps-layer updates reload the child list and then refresh every element through
            // OnDataChanged.
            AppsRecentManager.GetInstance().RegisterEventHandler(AppsType.AppsLayerUpdate, OnDataChanged);
        }

        private void UnregisterUpdateHandler()
        {
            Vdb.GetInstance().UnregisterListener(Vdb.StringKey.AppControlData, this);
            Vdb.GetInstance().UnregisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
            AppsRecentManager.GetInstance().UnRegisterEventHandler(AppsType.AppsLayerUpdate, OnDataChanged);
            Disclaimer.GetInstance().UnregisterEventHandler(this);
        }

        private void OnDataChanged()
        {
            FSLogger.Debug("OnDataChanged");
            ReloadChild();
            UpdateAll();
        }

        /// <summary>
        /// Runs once the debounce delay expires. It reloads the children so CompAppsList re-reads
        /// the disclaimer state and chooses between the TnC setup layer and the three app layers.
        /// </summary>
        public bool OnTimer()
        {
            var disclaimer = Disclaimer.GetInstance().IsDisclaimerAgreeDefault();
            using (new CheckTime($"DefaultDisclaimerAgree: {disclaimer}"))
            {
                ReloadChild();
            }
            return false;
        }

        /// <summary>
        /// Fixed descriptor of this panel for the mobile side: position 0, id and name "APPS", the
        /// store app id, and an icon path under the shared library folder.
        /// </summary>
        public EdenMobileLaunchers EdenMobileAllData()
        {
            FSLogger.Debug("EdenMobileAllData");
            EdenMobileLaunchers data = new EdenMobileLaunchers();
            data.position = 0;
            data.id = "APPS";
            data.appId = APP_STORE;
            data.appType = "volt_app";
            data.name = "APPS";
            FSLogger.Debug("Globals.SHARED_LIB_PATH:" + Globals.SHARED_LIB_PATH);
            data.icon = Globals.SHARED_LIB_PATH + "Resource/apps/apps/sysAppsNromal.png";
            FSLogger.Debug("icon:" + data.icon);
            data.launcherType = "system";
            data.isLock = false;
            return data;
        }

        public override string VoiceName()
        {
            return "TV_SID_NON_APPS_PANEL";
        }

        /// <summary>
        /// Only AppControlData is acted on. The other string keys are ignored.
        /// </summary>
        public void OnChangeValue(Vdb.StringKey key, string value)
        {
            switch (key)
            {
                case Vdb.StringKey.AppControlData:
                    OnAppControlDataChanged(value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Expects a flat JSON object of string values. For example, {"reset_cache":"apps"} clears
        /// the recent-apps cache and sends a recommend-data update. Other keys or other reset_cache
        /// values do nothing. Malformed JSON, non-string values, or a JSON null (which leaves
        /// dic_value null) raise exceptions here, and these are logged.
        /// </summary>
        private void OnAppControlDataChanged(string value)
        {
            FSLogger.Debug($"Changed AppControlData: {value}");
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            try
            {
                var dic_value = JsonConvert.DeserializeObject<Dictionary<string, string>>(value);
                if (dic_value.ContainsKey("reset_cache"))
                {
                    if (dic_value["reset_cache"] == "apps")
                    {
                        FSLogger.Debug("request reset_cache with apps");
                        AppsRecentManager.GetInstance().ClearAllCache(true);
                        AppsRecommendManager.GetInstance().NotifiyUpdate(AppsType.RecommendDataUpdate);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

        }

        /// <summary>
        /// Only TriggerSmartHubReset is acted on. The other integer keys are ignored.
        /// </summary>
        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
            switch(key)
            {
                case Vdb.IntegerKey.TriggerSmartHubReset:
                    OnTriggerSmartHubReset(key, value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the value 1 triggers a reset, and then both the recent and recommend caches are
        /// cleared. This differs from the AppControlData path, which clears the recent cache and
        /// only notifies the recommend manager.
        /// </summary>
        public void OnTriggerSmartHubReset(Vdb.IntegerKey key, int value)
        {
            if (value == 1)
            {
                using (new CheckTime($"OnTriggerSmartHubReset value: {value}"))
                {
                    AppsRecentManager.GetInstance().ClearAllCache(true);
                    AppsRecommendManager.GetInstance().ClearAllCache(true);
                }

            }
        }

        public void OnChangeValue(string key, object value)
        {
            //do nothing
        }        
    }
}
