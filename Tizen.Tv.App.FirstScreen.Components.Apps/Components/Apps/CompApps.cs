/*
 * Provides the apps-store launcher component. While alive, it sets a config flag and subscribes to
 * recent-apps layer updates and disclaimer changes. Both events lead to ReloadChild: layer updates
 * reload at once, and disclaimer changes reload through a timer. It asks for focus with priority
 * 100 when the store app is in the foreground, or 4 when the current source is an app source.
 * Selecting it launches the store with fixed launch parameters unless a popup is shown first.
 * OnExit clears the flag and drops the subscriptions made in the constructor.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using System;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class CompApps : Component, IEdenMobile, ITimer, IDisclaimerChangedListener
    {
        public static readonly string CLASS_ID = "s/apps";
        public static readonly string APP_STORE = "com.quavilor.tv.store";
        /// <summary>
        /// Delay given to the library timer that defers the disclaimer-driven reload.
        /// </summary>
        private static readonly uint TIMER_DELAY = 300;

        private CSTimer timer = null;

        public CompApps(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // This is set true here and back to false in OnExit, so the flag marks the span
            // between construction and exit.
            ConfigAdapter.GetInstance().SetConfigBool(ConfigAdapter.EBoolKey.CompAppsRunning, true);
            Elements = new Element[]{ new AppsLauncherElement(this) };
            // There is only one element, so it is also the current one.
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, new CompAppsList());
            RegisterUpdateHandler();
            // These three calls are made only to create the shared instances early; their return
            // values are discarded.
            Singleton<AppsCommon>.GetInstance();
            Singleton<AppsRecentManager>.GetInstance();
            Singleton<AppsRecommendManager>.GetInstance();
            // The timer calls OnTimer on this object, but it is not started until the first
            // disclaimer change arrives.
            timer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
            timer.SetHandler(this);
        }

        ~CompApps()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            ConfigAdapter.GetInstance().SetConfigBool(ConfigAdapter.EBoolKey.CompAppsRunning, false);
            UnregisterUpdateHandler();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompApps(parent, instanceId);
        }

        public override bool WantToFocus(ref int priority)
        {
            var curSourceServiceType = SourceManager.GetInstance().CurrentSourceServiceType();
            string lastServiceAppBooting;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.LastServiceAppBooting, out lastServiceAppBooting);
            Logger.Debug("CompWebApp LastServiceAppBooting: " + lastServiceAppBooting + ", serviceType:" + curSourceServiceType);
            // The foreground check comes first, so it wins. If the store is in front while the
            // source is an app source, the result is 100, not 4. Otherwise the base class decides.
            if (CommonApp.IsForeground(APP_STORE) == true)
            {
                priority = 100;
                Logger.Debug("CompApps :" + lastServiceAppBooting + " priority:" + priority);
                return true;
            }
            else if (curSourceServiceType == ESourceServiceType.AppSource)
            {
                priority = 4;
                Logger.Debug("CompApps :" + lastServiceAppBooting + " priority:" + priority);
                return true;
            }
            return base.WantToFocus(ref priority);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // When ShowPopup returns true, nothing is launched and no select KPI is sent, but
            // base.OnSelected has already run.
            if (Valsalin.ShowPopup())
                return;
            var data = new Dictionary<string, string>();
            data.Add("Title", "APPS");
            data.Add("BookmarkLaunch", "true");
            data.Add("SignalUseType", "No");
            data.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            data.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
            AppLauncher.LaunchApp(CompApps.APP_STORE, data, false);
            KPIManager.SendSelect(this);
        }

        public override string ContentType()
        {
            return "apps";
        }

        public override string ContentInfo()
        {
            return CompApps.APP_STORE;
        }

        public void OnDisclaimerChanged(object arg)
        {
            // Stopping before starting resets the countdown, so each change moves the reload back
            // to TIMER_DELAY after the latest one.
            timer.Stop(true);
            timer.Start();
        }

        private void RegisterUpdateHandler()
        {
            // OnDataChanged reloads immediately, unlike the disclaimer path, which waits for the
            // timer.
            Singleton<AppsRecentManager>.GetInstance().RegisterEventHandler(EAppsType.AppsLayerUpdate, OnDataChanged);
            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
        }

        private void UnregisterUpdateHandler()
        {
            // The same handler method and the same instance are passed as at registration, so both
            // subscriptions made in RegisterUpdateHandler are removed.
            Singleton<AppsRecentManager>.GetInstance().UnRegisterEventHandler(EAppsType.AppsLayerUpdate, OnDataChanged);
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);
        }

        private void OnDataChanged()
        {
            Logger.Debug("OnDataChanged");
            ReloadChild();
        }

        public bool OnTimer()
        {
            var isDisclaimerDefaultAgree = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();
            // The disclaimer default-agree value only labels the CheckTime scope; the reload runs
            // whatever its value.
            using (new CheckTime(String.Format("DefaultDisclaimerAgree: {0}", isDisclaimerDefaultAgree)))
            {
                ReloadChild();
            }
            // Returns false once the reload inside the timed scope is done.
            return false;
        }

        public EdenMobileLaunchers EdenMobileAllData()
        {
            var uriResourcePkgPath = CSFSResourceManager.GetInstance().GetResourcePkgPath();
            // Without a resource package path the icon cannot be built, so no launcher entry is
            // returned.
            if (uriResourcePkgPath == null)
                return null;

            Logger.Debug("");
            EdenMobileLaunchers result = new EdenMobileLaunchers();
            result.position = 0;
            result.id = "APPS";
            result.appId = APP_STORE;
            result.appType = "volt_app";
            result.name = "APPS";
            // The relative path is appended straight to the package path with no separator added,
            // so that path must already end in one.
            result.icon = uriResourcePkgPath + "Resource/apps/apps/sysAppsNromal.png";
            Logger.Debug("icon:" + result.icon);
            result.launcherType = "system";
            result.isLock = false;

            return result;
        }

        public override string VoiceName()
        {
            return "TV_SID_NON_APPS_PANEL";
        }
    }
}
