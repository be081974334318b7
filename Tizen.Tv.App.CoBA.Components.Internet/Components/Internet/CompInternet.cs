/*
 * Provides the browser component in the component tree, with one CompInternetElement and a
 * CompInternetList control built in the constructor. The constructor subscribes to AppControlData
 * changes, and OnExit undoes that subscription and resets the recommend manager. WantToFocus asks
 * for priority 11 when saved boot settings or the foreground state point to the browser.
 * OnSelected launches the app unless a popup or the network-disabled message takes over.
 * EdenMobileAllData merges launcher data with recommend accelerators, and AppControlData JSON can
 * clear the recent-site data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public class CompInternet : Component, IEdenMobile, IChangeValue
    {
        /// <summary>
        /// Passed to the base constructor and reused as the launch id and as the store id when
        /// unregistering from WebAppCommon.
        /// </summary>
        public static readonly string CLASS_ID = "org.tizen.browser";
        private PowerManager powerManager = new PowerManager();

        public CompInternet(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            using (new CheckTime("CompInternet:Constructor - Ver.2"))
            {
                FSLogger.Debug("CompInternet ClassID:" + CLASS_ID + ", InstanceID:" + instanceId);
                // Only one element is made, and VoiceName and OnExit cast CurrentElement to
                // CompInternetElement, so it must stay that type.
                Elements = new Element[] { new CompInternetElement(this) };
                CurrentElement = Elements[0];
                m_control = new ComponentControl(this, new CompInternetList());
                // Paired with the UnregisterListener call in OnExit; the listener stays registered
                // until OnExit runs.
                Singleton<Vdb>.GetInstance().RegisterListener(Vdb.StringKey.AppControlData, this);
            }
        }

        ~CompInternet()
        {
        }

        public override void OnExit()
        {
            InternetRecommendManager.GetInstance().Reset();
            FSLogger.Debug("OnExit");
            base.OnExit();
            Singleton<Vdb>.GetInstance().UnregisterListener(Vdb.StringKey.AppControlData, this);
            // Uses the same CLASS_ID and the element that CurrentElement held since construction.
            Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(CLASS_ID, (CompInternetElement)CurrentElement);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompInternet(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            FSLogger.Debug("Launch : org.tizen.browser");
            base.OnSelected(element);

            // Each check can stop the launch, so the app launches only when neither the popup nor
            // the network-disabled message is shown.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            if (Message.Show(Message.Type.NetworkDisable, "org.tizen.browser"))
            {
                FSLogger.Debug("NetworkDisable return");
                return;
            }

            AppLauncher.LaunchDownloadApps(CLASS_ID);
        }

        public override bool WantToFocus(ref int priority)
        {
            // With the power On, focus depends on saved boot settings; in any other power state it
            // depends on whether the browser is in the foreground.
            if (powerManager.PowerState() == PowerManager.State.On)
            {
                int appBooting;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AppBooting, out appBooting);
                string lastService;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LastService, out lastService);
                string lastServiceAppBooting;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LastServiceAppBooting, out lastServiceAppBooting);
                FSLogger.Debug($"appBooting:{appBooting}, lastService:{lastService}, lastServiceAppBooting:{lastServiceAppBooting}");
                // For example, appBooting 1, lastService "app-source" and lastServiceAppBooting
                // "org.tizen.browser" give priority 11, while appBooting 0 falls through to the
                // base decision.
                if (appBooting == 1 && lastService == "app-source" && lastServiceAppBooting == "org.tizen.browser") //Power On Case
                {
                    priority = 11;
                    FSLogger.Debug($"Power Standby Case : priority:{priority}");
                    return true;
                }
            }
            else
            {
                bool isForeground = CommonApp.IsForeground("org.tizen.browser");
                FSLogger.Debug($"isForeground : {isForeground}");
                if (isForeground)
                {
                    priority = 11;
                    FSLogger.Debug($"Normal Case : priority:{priority}");
                    return true;
                }
            }

            // Reached whenever neither branch claims focus, leaving priority to the base class.
            return base.WantToFocus(ref priority);
        }

        public override string VoiceName()
        {
            return ((CompInternetElement)CurrentElement).InternetTitle();
        }

        public EdenMobileLaunchers EdenMobileAllData()
        {
            // The launcher result is returned as fetched unless recommend data exists, and then
            // any accelerators it had are replaced by a new list holding only appsData.
            EdenMobile.EdenMobileLauncher(CLASS_ID, out EdenMobileLaunchers launchersDatas);

            bool isAppDatas = InternetRecommendManager.GetInstance().EdenMobileAcceleratorData(out EdenMobileAccelerators appsData);
            FSLogger.Debug($"isAppDatas:{isAppDatas}");
            if (isAppDatas)
            {
                launchersDatas.accelerators = new List<EdenMobileAccelerators>();
                launchersDatas.accelerators.Add(appsData);
            }
            return launchersDatas;
        }

        //IChangeValue
        public void OnChangeValue(Vdb.StringKey key, string value)
        {
            // Only AppControlData is handled, and every other string key is ignored.
            switch (key)
            {
                case Vdb.StringKey.AppControlData:
                    {
                        OnAppControlDataChanged(value);
                        break;
                    }
            }
        }

        private void OnAppControlDataChanged(string value)
        {
            FSLogger.Debug("Changed AppControlData: " + value);
            // Null or empty values are skipped before parsing.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            try
            {
                // The value must be a JSON object of string values; any other shape throws, and
                // the catch below logs it, so a bad payload never reaches the caller.
                Dictionary<string, string> data = JsonConvert.DeserializeObject<Dictionary<string, string>>(value);

                if (data.ContainsKey("reset_cache"))
                {
                    string resetCache = data["reset_cache"];

                    // For example, {"reset_cache":"internet"} clears all recent data, while
                    // {"reset_cache":"apps"} or a payload without the key does nothing.
                    if (resetCache == "internet")
                    {
                        FSLogger.Debug("request reset_cache with internet");
                        InternetRecentManager.Instance.RemoveAllData();
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        //IChangeValue
        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
        }

        //IChangeValue
        public void OnChangeValue(string key, object value)
        {
        }
    }
}
