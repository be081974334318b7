using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <summary>
    /// Keeps one registered view factory per store id: an app whose metadata offers external views
    /// has its shared views (shared/res/SharedViews.dll) registered with the back end at most once.
    /// </summary>
    public class ExternalViewHelper : Singleton<ExternalViewHelper>
    {
        private readonly string EXTERNAL_VIEW_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-fs-external-view";
        private readonly string EXTERNAL_VIEW_TYPE = "BPIViewFactory";
        private Dictionary<string, object> factoryList = new Dictionary<string, object>();

        /// <summary>
        /// True only when the app's views were registered by this call; an app already loaded, one
        /// without the metadata "true" or a failed registration gives false.
        /// </summary>
        public bool Load(string storeId)
        {
            if (factoryList.ContainsKey(storeId))
            {
                Logger.Debug(storeId + " is already loaded.");
                return false;
            }
            try
            {
                Logger.Debug("storeId:" + storeId);

                ApplicationInfo appInfo = Singleton<FSWebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(storeId);
                string metadataValue = "";
                appInfo?.Metadata.TryGetValue(EXTERNAL_VIEW_METADATA_KEY, out metadataValue);
                Logger.Debug("metadataValue:" + metadataValue);

                if (metadataValue == "true")
                {
                    string appPath = PackageManager.GetPackage(appInfo.PackageId)?.RootPath;
                    if (!string.IsNullOrEmpty(appPath))
                    {
                        Logger.Info(storeId + " Path = " + appPath);
                        object factory = AssemblyLoader.CreateByName(appPath + "/shared/res/SharedViews.dll", EXTERNAL_VIEW_TYPE);

                        // Recorded only once registered, so Unload never unregisters what the back
                        // end refused.
                        if (BPI.GetInstance().RegisterViewFactory(factory))
                        {
                            Logger.Debug("Inserted " + storeId);
                            factoryList.Add(storeId, factory);
                            return true;
                        }
                        Logger.Error("Cannot register view for " + storeId);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Couldn't initialize {0} views: {1}", storeId, e));
            }
            return false;
        }

        /// <summary>
        /// True only when a factory was registered for this store id and is now unregistered.
        /// </summary>
        public bool Unload(string storeId)
        {
            try
            {
                if (factoryList.ContainsKey(storeId))
                {
                    BPI.GetInstance().UnregisterViewFactory(factoryList[storeId]);
                    factoryList.Remove(storeId);
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Couldn't unregister {0} views: {1}", storeId, e));
            }
            return false;
        }
    }
}
