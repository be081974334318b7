/*
 * Represents the Internet browser tile as a component. The constructor builds its single element
 * and a list-backed control, then subscribes to recent-item changes so that the tile reloads its
 * children. Run posts an update through EventManager, which also ends in ReloadChild. On selection
 * the tile runs two popup checks before it launches the app. While the browser is in the
 * foreground, WantToFocus claims focus. EdenMobileAllData builds launcher data and adds
 * accelerator data when it is available. OnExit undoes the subscription and the listener
 * registration.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Components.Internet.ResourceInternet;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class CompInternet : Component, IEdenMobile
    {
        /// <summary>
        /// Serves as the component class id and as the app id used for launching, for listener
        /// removal and for the EdenMobile lookup.
        /// </summary>
        public static readonly string CLASS_ID = "org.tizen.browser";

        public CompInternet(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            Logger.Debug("CompInternet ClassID:" + CLASS_ID + ", InstanceID:" + instanceId);
            // Keep this element a CompInternetElement, because OnExit and VoiceName cast
            // CurrentElement to that type.
            Elements = new Element[] { new CompInternetElement(this) };
            CurrentElement = Elements[0];

            m_control = new ComponentControl(this, new CompInternetList());

            // This subscription is paired with UnregisterUpdateHandler in OnExit, so the handler
            // stays live from construction until exit.
            RegisterUpdateHandler();
        }

        ~CompInternet() { }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();
            Singleton<FSWebAppCommon>.GetInstance().UnregisterListenerByStoreId(CLASS_ID, (CompInternetElement)CurrentElement);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompInternet(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {

            Logger.Debug($"Launch : {"org.tizen.browser"}");
            base.OnSelected(element);
            // Checks run in order: Valsalin first, then the network warning. The browser launches
            // only if neither of them shows.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            if (Message.Show(Message.EType.NetworkDisable, "org.tizen.browser"))
            {
                Logger.Debug("NetworkDisable return");
                return;
            }

            // Reached only when both checks above returned false.
            AppLauncher.LaunchDownloadApps(CLASS_ID);
        }

        public override bool WantToFocus(ref int priority)
        {
            bool isForeground = CommonApp.IsForeground("org.tizen.browser");
            Logger.Debug($"isForeground : {isForeground}");
            // While the browser app is in the foreground, the tile claims focus with a fixed
            // priority of 11 and skips the base logic; otherwise the base class decides.
            if (isForeground)
            {
                priority = 11;
                return true;
            }
            return base.WantToFocus(ref priority);
        }

        private void RegisterUpdateHandler()
        {
            InternetRecentManager.Instance.RegisterEventHandler(new InternetRecentManager.ChangeDataHandler(OnDataChanged));
        }

        private void UnregisterUpdateHandler()
        {
            // Delegates compare equal by target and method, so this new delegate matches the one
            // created at registration.
            InternetRecentManager.Instance.UnregisterEventHandler(new InternetRecentManager.ChangeDataHandler(OnDataChanged));
        }

        public override string VoiceName()
        {
            return ((CompInternetElement)CurrentElement).InternetTitle();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            Logger.Debug("CompInternet Run Start");

            try
            {
                // The reload is not done here directly; OnUpdatePreview is dispatched through
                // EventManager with a null payload, and any exception from Send is logged rather
                // than rethrown.
                EventManager.Send(OnUpdatePreview, new EventManager.Object(null));
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public void OnUpdatePreview(EventManager.Object obj)
        {
            Logger.Debug("CompInternet::OnUpdatePreview : " + InstanceID);
            // The payload is ignored; the preview path and the data-change path both end in a full
            // child reload.
            ReloadChild();
        }


        private void OnDataChanged()
        {
            Logger.Debug("OnDataChanged");
            ReloadChild();

        }

        public EdenMobileLaunchers EdenMobileAllData()
        {
            // Fills LaunchersData through the out parameter; the accelerator list is set below
            // only when data exists.
            Components.EdenMobile.EdenMobileLauncher(CLASS_ID, out EdenMobileLaunchers LaunchersData);
            bool bRet = InternetRecommendManager.GetInstance().EdenMobileAcceleratorData(out EdenMobileAccelerators acceleratorData);
            // When bRet is false, accelerators keeps whatever EdenMobileLauncher set; when it is
            // true, accelerators becomes a new one-item list holding acceleratorData.
            if (bRet)
            {
                LaunchersData.accelerators = new List<EdenMobileAccelerators>();
                LaunchersData.accelerators.Add(acceleratorData);
            }
            return LaunchersData;
        }
    }
}
