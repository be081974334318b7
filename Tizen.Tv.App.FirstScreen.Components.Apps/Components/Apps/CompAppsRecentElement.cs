/*
 * Renders one tile of the recent-apps component. The constructor looks up the tile's AppsData by
 * instance id, adds a context menu only on the original component, and registers for web-app
 * change events under the parent's instance id. Update turns that data into preview JSON that
 * includes the current lock state. Lock and USB change events ask the parent to refresh all of its
 * elements.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    internal class CompAppsRecentElement : Element, IChangedWebAppListener
    {
        private CompAppsRecent parent;
        private AppsData appsRecentData = new AppsData();

        public CompAppsRecentElement(Entity entity, string instanceId, string childID) : base(entity, null)
        {
            Logger.Debug("childID:" + childID);
            // This is the only assignment after construction, so Update reuses this snapshot; a
            // null result here leaves the tile without JSON for its lifetime.
            appsRecentData = Singleton<AppsRecentManager>.GetInstance().AppsDataById(instanceId);
            // The parent is dereferenced just below, so the entity must be a CompAppsRecent or the
            // constructor throws NullReferenceException.
            parent = entity as CompAppsRecent;

            if (parent.IsOriginalComponent())
            {
                // Items are added clear-all first, then remove, then add-to-home. Remove is keyed
                // by the tile's instance id, while add-to-home takes the child id.
                Menu = new List<MenuItem>();
                MenuItem item1 = new AddToHomeMenuItem(childID);
                string recentStore = instanceId;
                MenuItem item2 = new RemoveMenuItem(recentStore);
                MenuItem item3 = new ClearAllMenuItem();
                Menu.Add(item3);
                Menu.Add(item2);
                Menu.Add(item1);
            }

            Singleton<FSWebAppCommon>.GetInstance().RegisterListenerByStoreId(parent.InstanceID, this);
        }

        /// <summary>
        /// Runs only when the element is collected, and reads the key from the base Parent property
        /// rather than the parent field.
        /// </summary>
        ~CompAppsRecentElement()
        {
            Singleton<FSWebAppCommon>.GetInstance().UnregisterListenerByStoreId(Parent.InstanceID, this);
        }

        public override void Update()
        {
            Logger.Debug("Update()");
            try
            {
                if (appsRecentData == null)
                {
                    // Clearing UIJson keeps a stale preview from surviving once the data is
                    // missing.
                    UIJson = null;
                    return;
                }
                UIJson = AcceleratorUIData(appsRecentData);
            }
            catch (Exception e)
            {
                // On an exception UIJson keeps whatever value it had before.
                Logger.Exception(e);
            }
            Logger.Debug (UIJson);
        }

        private string AcceleratorUIData(AppsData appsRecentData)
        {
            ResourcePreview preview = new ResourcePreview();
            // Lock state is read at render time, so the lock callback only has to trigger a
            // refresh.
            preview.extension.is_lock = Singleton<FSWebAppCommon>.GetInstance().LockStatus(appsRecentData.storeId);
            preview.title = appsRecentData.title;
            preview.focused_icon = appsRecentData.acceleratorIcon;
            preview.type = "ImagePreview";

            return ResourceApps.Data(ResourceApps.EUIType.PREVIEW, preview);
        }

        public string CompAppsRecentTitle()
        {
            return appsRecentData?.title;
        }

        public string CompAppsRecentStoreId()
        {
            return appsRecentData?.storeId;
        }

        public void OnChangedLockApp(string storeId, bool islocked)
        {
            Logger.Debug($"storeId:{storeId}, islocked:{islocked}");

            parent.UpdateAll();
        }

        public void OnChangedUSBApp(string storeId, bool isExist)
        {
            // Visibility of the whole parent follows isExist, whatever storeId was reported.
            if (!isExist)
            {
                parent.Visible = false;
            }
            else
            {
                parent.Visible = true;
            }
            parent.UpdateAll();
        }

        public void OnChangedSetupPreview(string storeId)
        {
        }

        public void OnWASIconUpdated ()
        {
        }
    }
}
