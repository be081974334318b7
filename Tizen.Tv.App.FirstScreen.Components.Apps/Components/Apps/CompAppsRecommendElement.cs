/*
 * Renders one tile of the recommended-apps component. It reads its AppsData from
 * AppsRecommendManager again on every Update and inside AcceleratorUIData. It hides the whole
 * parent when the data or its accelerator icon is missing. It listens both for web-app lock
 * changes and for app updates from the manager, and each of these just asks the parent to refresh
 * all its elements.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    internal class CompAppsRecommendElement : Element, IChangedWebAppListener, IAppUpdate
    {
        private CompAppsRecommend parent = null;
        private AppsData appsRecommendData = null;

        public CompAppsRecommendElement(Entity entity, string instanceId, string childID) : base(entity, null)
        {
            // Null here leaves the title and store id empty until Update finds the data.
            appsRecommendData = Singleton<AppsRecommendManager>.GetInstance().AppsDataById(instanceId);
            Logger.Debug($"instanceId:{instanceId} childID:{childID}");
            parent = entity as CompAppsRecommend;

            // Only the original component gets a menu, and that menu holds a single add-to-home
            // item for the child id.
            if (parent.IsOriginalComponent())
            {
                Logger.Debug("CompAppsRecmommendElement check menu");
                Menu = new List<MenuItem>();
                MenuItem item = new AddToHomeMenuItem(childID);
				Menu.Add(item);
            }

            Singleton<FSWebAppCommon>.GetInstance().RegisterListenerByStoreId(parent.InstanceID, this);
            // Both listeners are keyed by the parent's instance id; the tile's OnExit (and the
            // finalizer) removes both with the same key.
            Singleton<AppsRecommendManager>.GetInstance().RegisterAppUpdateListner(parent.InstanceID, this);
        }

        /// <summary>
        /// Unregisters both listeners at collection time, using the base Parent property for the
        /// key.
        /// </summary>
        ~CompAppsRecommendElement()
        {
            Singleton<FSWebAppCommon>.GetInstance().UnregisterListenerByStoreId(Parent.InstanceID, this);
            Singleton<AppsRecommendManager>.GetInstance().UnRegisterAppUpdateListener(Parent.InstanceID, this);
        }

        public override void Update()
        {
            Logger.Debug("CompAppsRecommendElement Update()");
            try
            {
                // Looking the data up again here lets data published after construction show up
                // without rebuilding the element.
                appsRecommendData = Singleton<AppsRecommendManager>.GetInstance().AppsDataById(parent.InstanceID);
                if (appsRecommendData == null)
                {
                    Logger.Debug("appsRecommendData : null~!!");
                    // This early return leaves parent.Visible unchanged; visibility is only set
                    // inside AcceleratorUIData.
                    UIJson = null;
                    return;
                }
                UIJson = AcceleratorUIData(appsRecommendData);
            }
            catch (Exception e)
            {
                // On an exception UIJson keeps its previous value.
                Logger.Exception(e);
            }
        }

        private string AcceleratorUIData(AppsData appsRecommendData)
        {
            // The lookup is repeated by the parent's instance id, and its result also decides
            // visibility.
            appsRecommendData = Singleton<AppsRecommendManager>.GetInstance().AppsDataById(parent.InstanceID);
            // For example, data with a title but an empty acceleratorIcon hides the parent and
            // returns null, so Update stores null in UIJson.
            if (appsRecommendData == null || string.IsNullOrEmpty(appsRecommendData.acceleratorIcon))
            {
                Logger.Debug("Visible False!");
                parent.Visible = false;
                return null;
            }

            Logger.Debug($"title({appsRecommendData.title}) storeId:{appsRecommendData.storeId} appsRecommendData.acceleratorIcon:{appsRecommendData.acceleratorIcon}");
            // Setting this back to true lets a parent hidden earlier reappear once an icon
            // arrives.
            parent.Visible = true;

            ResourcePreview preview = new ResourcePreview();
            preview.extension.is_lock = Singleton<FSWebAppCommon>.GetInstance().LockStatus(appsRecommendData.storeId);
            preview.title = appsRecommendData.title;
            preview.focused_icon = appsRecommendData.acceleratorIcon;
            preview.type = "ImagePreview";

            return ResourceApps.Data(ResourceApps.EUIType.PREVIEW, preview);
        }

        public string CompAppsRecommendTitle()
        {
            return appsRecommendData?.title;
        }

        /// <summary>
        /// Called by AppsRecommendManager through the registration made in the constructor; the
        /// refresh goes through the parent.
        /// </summary>
        public void OnUpdateApp()
        {
            Logger.Debug("");
            parent.UpdateAll();
        }

        public string CompAppsRecommendStoreId()
        {
            return appsRecommendData?.storeId;
        }

        public void OnChangedLockApp(string storeId, bool islocked)
        {
            Logger.Debug($"storeId:{storeId}, islocked:{islocked}");
            parent.UpdateAll();
        }
        /// <summary>
        /// USB changes are ignored here, so this tile's visibility depends only on its data and
        /// icon.
        /// </summary>
        public void OnChangedUSBApp(string storeId, bool isExist)
        {
        }

        public void OnChangedSetupPreview(string storeId)
        {
        }

        public void OnWASIconUpdated ()
        {
        }
    }
}
