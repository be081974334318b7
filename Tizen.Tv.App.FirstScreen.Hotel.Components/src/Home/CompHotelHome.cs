/*
 * Runs the hotel home web app component and changes how it reacts when its store app is an
 * enterprise home service. The constructor classifies the instance twice: once by reading the
 * installed app's service-type metadata, and once by comparing its package name with a fixed
 * value. An enterprise home instance always asks for focus at priority 10, and its selections are
 * only logged instead of being passed to the base web app. An instance that is the hotel home app
 * listens for app-uninstall config changes until it is finalized. When the uninstalled store id
 * also resolves to that package, it deletes the home app data directory.
 */
using System;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Web;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Hotel.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using DirectoryInfo = System.IO.DirectoryInfo;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Home
{
    public class CompHotelHome : CompWebApp, IConfigStrListener
    {
        /// <summary>
        /// Metadata key whose value is compared with "enterprise.home" in IsEnterpriseHomeService.
        /// </summary>
        private static string SERVICE_TYPE = "http://developer.quavilor.com/tizen/metadata/service.type";

        /// <summary>
        /// Set once in the constructor from the installed app's metadata; it switches WantToFocus
        /// and OnSelected away from the base behavior.
        /// </summary>
        private bool isEnterpriseHome;

        /// <summary>
        /// Set once in the constructor, and checked again in the finalizer so that only a
        /// registered instance unregisters.
        /// </summary>
        private bool isHotelHomeApp;

        public CompHotelHome(Component parent, string instanceId) : base(parent, instanceId)
        {
            Logger.Debug("CompHotelHome");
            Logger.Debug(string.Format("instanceId : {0}", instanceId));
            Logger.Debug(string.Format("CurrentElement.UIJson : {0}", CurrentElement.UIJson));

            // Both checks use instanceId as a store id, so they run once per component, not on
            // each focus or selection.
            isEnterpriseHome = IsEnterpriseHomeService();
            Logger.Debug("isEnterpriseHome: " + isEnterpriseHome);

            isHotelHomeApp = IsHotelHomeApp(instanceId);
            Logger.Debug("isHotelHomeApp: " + isHotelHomeApp);

            if (isHotelHomeApp == true)
            {
                // Registers this instance as the IConfigStrListener, so uninstall notifications
                // reach OnChange and then OnAppUnInstallChange.
                ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.AppUnInstall, this);
            }
        }

        ~CompHotelHome()
        {
            // Runs on the garbage collector's finalizer thread, so the unregister happens at some
            // point after the last reference is dropped, not at a fixed time.
            if (isHotelHomeApp == true)
            {
                ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.AppUnInstall, this);
            }
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompHotelHome(parent, instanceId);
        }

        public override bool WantToFocus(ref int priority)
        {
            Logger.Debug("isEnterpriseHome: " + isEnterpriseHome);
            if (isEnterpriseHome != true)
            {
                // A non-enterprise instance leaves both the decision and the priority to the base
                // web app.
                return base.WantToFocus(ref priority);
            }

            // An enterprise home instance always wants focus and writes a fixed priority of 10
            // into the caller's variable.
            priority = 10;
            Logger.Debug("WantToFocus");
            return true;
        }

        public override void OnSelected(Element element)
        {
            // For an enterprise home the selection only writes debug logs, and the base web app
            // selection never runs; element.Parent must be non-null here.
            if (isEnterpriseHome == true)
            {
                Logger.Debug("isEnterpriseHome: " + isEnterpriseHome);
                Logger.Debug("InstanceID: " + InstanceID);
                Logger.Debug("element.UIJson: " + element.UIJson);
                Logger.Debug("element.Parent.InstanceID: " + element.Parent.InstanceID);
                Logger.Debug("element.Parent.ID: " + element.Parent.ID);
            }
            else
            {
                base.OnSelected(element);
            }
        }

        /// <summary>
        /// Returns false when the lookup throws InvalidOperationException or finds no installed app (the lookup
        /// answers null for a store id it cannot resolve), when the metadata lacks
        /// the service type key, or when its value is anything other than enterprise.home.
        /// </summary>
        private bool IsEnterpriseHomeService()
        {
            // CheckTime wraps the lookup so it can be timed under a label made from the instance
            // id; Check() marks the point after the installed-app lookup.
            using (CheckTime checkTime = new CheckTime(string.Format("CheckServiceType/{0}", InstanceID)))
            {
                ApplicationInfo appInfo = null;
                try
                {
                    appInfo = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(InstanceID);
                }
                catch (InvalidOperationException e)
                {
                    Logger.Error(string.Format("InstanceID:{0}, ERROR:{1}", InstanceID, e.Message));
                    return false;
                }

                checkTime.Check();
                // The null-conditional combined with == true makes a null appInfo fall through to
                // the final return false without throwing.
                if (appInfo?.Metadata.ContainsKey(SERVICE_TYPE) == true)
                {
                    string serviceType = appInfo.Metadata[SERVICE_TYPE];
                    Logger.Debug(string.Format("value:{0}", serviceType));

                    // The match is exact and case-sensitive, so a value such as "Enterprise.Home"
                    // counts as not enterprise.
                    switch (serviceType)
                    {
                        case "enterprise.home":
                            return true;
                        default:
                            return false;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Only AppUnInstall is registered, so any other key reaching this listener throws instead
        /// of being ignored.
        /// </summary>
        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            switch (key)
            {
                case ConfigAdapter.EStrKey.AppUnInstall:
                    OnAppUnInstallChange(key, changedValue);
                    break;
                default:
                    throw new global::System.Exception(string.Format("Unknown key:{0}", key));
            }
        }

        /// <summary>
        /// storeId is the changed config value, meaning the store id of the app just uninstalled;
        /// every exception, whether from the lookup or the delete, is logged and swallowed.
        /// </summary>
        public void OnAppUnInstallChange(ConfigAdapter.EStrKey key, string storeId)
        {
            Logger.Debug("changedValue:" + storeId);
            try
            {
                if (IsHotelHomeApp(storeId) == true)
                {
                    DirectoryInfo hotelHomeDataDir = new DirectoryInfo(DEF.HOME_APP_DATA_DIRECTORY);
                    if (hotelHomeDataDir.Exists == true)
                    {
                        // Recursive delete removes the data directory together with all of its
                        // files and subdirectories.
                        hotelHomeDataDir.Delete(true);
                        Logger.Info(string.Format("Delete HotelHome cache : Files in {0} are deleted", hotelHomeDataDir.Name));
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

        }

        /// <summary>
        /// Resolves storeId to a package name through the ref argument; if the lookup leaves
        /// pkgName empty, the comparison fails and the method returns false.
        /// </summary>
        private bool IsHotelHomeApp(string storeId)
        {
            string pkgName = string.Empty;
            Singleton<WebAppCommon>.GetInstance().GetPackageName2(storeId, ref pkgName);
            Logger.Debug(string.Format("{0}'s packageName : {1}", storeId, pkgName));

            if (pkgName == "i0xI7jUvCY")
            {
                return true;
            }

            return false;
        }
    }
}
