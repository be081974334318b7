/*
 * Loads view factories shipped inside installed apps and registers them with BPIFactory, keeping
 * one factory per store id so they can be unregistered later. Load finds the installed app by
 * store id and checks a metadata flag. It then creates the "BPIViewFactory" type from the app's
 * SharedViews.dll and records it only after registration succeeds. Unload reverses this for a
 * recorded store id. A store id must be loaded before Unload does anything, and loading an id that
 * is already recorded is refused.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ExternalViewHelper : Singleton<ExternalViewHelper>
    {
        private readonly string EXTERNAL_VIEW_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-fs-external-view";
        private readonly string EXTERNAL_VIEW_TYPE = "BPIViewFactory";
        /// <summary>
        /// Maps each store id to the factory object registered for it. Only factories whose
        /// registration succeeded are added.
        /// </summary>
        private Dictionary<string, object> factoryList = new Dictionary<string, object>();

        public bool Load(string storeId)
        {
            // A repeat Load returns false without touching the existing registration.
            if (factoryList.ContainsKey(storeId))
            {
                FSLogger.Debug(storeId + " is already loaded.");
                return false;
            }
            try
            {
                FSLogger.Debug("storeId:" + storeId);

                ApplicationInfo appInfo = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(storeId);
                // Starts as non-"true". With a null appInfo the ?. skips TryGetValue entirely. If
                // the key is absent, TryGetValue sets the value to null. Either way the check
                // below fails.
                string metadataValue = "";
                appInfo?.Metadata.TryGetValue(EXTERNAL_VIEW_METADATA_KEY, out metadataValue);
                FSLogger.Debug("metadataValue:" + metadataValue);

                // Only the exact string "true" enables loading. Any other value, or an empty
                // package path, falls through to return false.
                if (metadataValue == "true")
                {
                    string appPath = FSPackageManagerAgent.GetInstance().Path(appInfo.PackageId);
                    if (!string.IsNullOrEmpty(appPath))
                    {
                        FSLogger.Info(storeId + " Path = " + appPath);
                        // The assembly path is the app's install directory plus a fixed relative
                        // DLL path, and the factory type is created from it by name.
                        object factory = AssemblyLoader.CreateByName(appPath + "/shared/res/SharedViews.dll", EXTERNAL_VIEW_TYPE);

                        bool status = BPIFactory.GetInstance().RegisterViewFactory(factory);
                        if (status)
                        {
                            FSLogger.Debug("Inserted " + storeId);
                            factoryList.Add(storeId, factory);
                        }
                        else
                        {
                            // A rejected registration is thrown so the catch below logs it. The
                            // factory is not recorded and Load returns false.
                            throw new InvalidOperationException("Cannot register view for " + storeId);
                        }

                        return true;
                    }
                }

            }catch (Exception e)
            {
                // A failure in lookup, assembly loading or registration ends here and is reported
                // as false.
                FSLogger.Error(string.Format("Couldn't initialize {0} views: {1}", storeId, e));
            }
            return false;
        }

        public bool Unload(string storeId)
        {
            try
            {
                // Unknown store ids return false without logging an error.
                if (factoryList.ContainsKey(storeId))
                {
                    // Unregistering comes before removal. If it throws, the entry stays in the
                    // dictionary and false is returned.
                    BPIFactory.GetInstance().UnregisterViewFactory(factoryList[storeId]);
                    factoryList.Remove(storeId);
                    return true;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Couldn't unregister {0} views: {1}", storeId, e));
            }
            return false;
        }
    }
}
