/*
 * Implements the recommended-app tile, whose instance id is used as the app's store id. Unlike the
 * recent tile, its element looks up AppsRecommendManager data on every Update and hides the tile
 * when there is no data or no accelerator icon. The element registers with WebAppCommon and with
 * the recommend manager's update listeners in its constructor; OnExit and the finalizer remove
 * both registrations. Recommend-data updates are sent on through FSEventManager before the tile
 * redraws.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using System;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public class CompAppsRecommend : Component
    {
        public static readonly string CLASS_ID = "s/apps.layer.recommend";

        public CompAppsRecommend(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("CompAppsRecommend Start");

            // The component ID is passed as childID so the Add to home item targets this tile.
            Elements = new Element[]
            {
                new CompAppsRecommendElement(this, instanceId, ID)
            };

            CurrentElement = Elements[0];
        }

        ~CompAppsRecommend()
        {
 
        }

        /// <summary>
        /// Casts CurrentElement, so it relies on the single element created in the constructor; the
        /// two calls undo the element's two registrations.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            // The tile's element stops listening as the tile leaves the row.
            Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(InstanceID, (CompAppsRecommendElement)CurrentElement);
            Singleton<AppsRecommendManager>.GetInstance().UnRegisterAppUpdateListener(InstanceID, (CompAppsRecommendElement)CurrentElement);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAppsRecommend(parent, instanceId);
        }

        /// <summary>
        /// While the store app is in the foreground the tile claims focus with priority 100;
        /// otherwise the base class decides.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            if (CommonApp.IsForeground("com.quavilor.tv.store"))
            {
                FSLogger.Debug("WantToFocus !!");
                priority = 100;
                return true;
            }

            return base.WantToFocus(ref priority);
        }

        public override void OnSelected(Element element)
        {
            FSLogger.Debug("CompAppsRecommend OnSelected");

            base.OnSelected(element);

            // When Valsalin.ShowPopup() returns true, no KPI is sent and nothing is launched;
            // launch exceptions below are logged.
            if (Valsalin.ShowPopup())
                return;

            // Sending KPI data
            KPIManager.SendSelect(this);

            try
            {
                FSLogger.Debug("InstanceID:" + InstanceID);
                if (string.IsNullOrEmpty(InstanceID) == false)
                {
                    AppLauncher.LaunchDownloadApps(InstanceID);

                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public override string AcceleratorInfo()
        {
            // The title comes from the last successful render, so before the first Update this
            // gives ",storeId", e.g. ",123".
            return ((CompAppsRecommendElement)CurrentElement).CompAppsRecommendTitle() + "," + ((CompAppsRecommendElement)CurrentElement).CompAppsRecommendStoreId();
        }
        public override string AcceleratorType()
        {
            return "apps";
        }
        public override string AcceleratorSectionInfo()
        {
            return "Recommended Apps";
        }
        public override string ContentType()
        {
            return "apps";
        }
        public override string ContentInfo()
        {
            return "com.quavilor.tv.store";
        }
        public bool IsOriginalComponent() { return Parent is CompAppsRecommendLayer; }
    }

    class CompAppsRecommendElement : Element, IChangedWebAppListener, IAppUpdate
    {
        private CompAppsRecommend parent = null;
        /// <summary>
        /// Set only when AcceleratorUIData finds data; it is not cleared when the data later
        /// disappears.
        /// </summary>
        private string title = "";

        public CompAppsRecommendElement(Entity entity, string instanceId, string childID) : base(entity)
        {
            FSLogger.Debug("instanceId:" + instanceId + " childID:" + childID);

            parent = entity as CompAppsRecommend;
            if (parent == null)
            {
                throw new Exception("CompAppsRecommend should not be null.");
            }

            // Only a tile inside a CompAppsRecommendLayer gets a menu, holding the single Add to
            // home item, which is hidden on The Wall.
            if (parent.IsOriginalComponent() == true)
            {
                FSLogger.Debug("CompAppsRecmommendElement check menu");
                Menu = new System.Collections.Generic.List<MenuItem>();

                AddToHomeMenuItem addtoHomeMenuitem = new AddToHomeMenuItem(childID);
                Menu.Add(addtoHomeMenuitem);

                if (FSSystemProperty.IsTheWall == true)
                {
                    foreach (MenuItem item in Menu)
                    {
                        item.Visible = false;
                    }
                }
            }

            // register event
            Singleton<WebAppCommon>.GetInstance().RegisterListenerByStoreId(parent.InstanceID, this);
            Singleton<AppsRecommendManager>.GetInstance().RegisterAppUpdateListner(parent.InstanceID, this);
        }

        /// <summary>
        /// Finalizer that removes the same two registrations as OnExit.
        /// </summary>
        ~CompAppsRecommendElement()
        {
            Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(Parent.InstanceID, this);
            Singleton<AppsRecommendManager>.GetInstance().UnRegisterAppUpdateListener(Parent.InstanceID, this);
        }

        /// <summary>
        /// Any exception is logged and UIJson keeps its previous value.
        /// </summary>
        public override void Update()
        {
            FSLogger.Debug("CompAppsRecommendElement Update()");

            try
            {
                UIJson = AcceleratorUIData();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
        private string AcceleratorUIData()
        {
            // The data is fetched fresh on each call. A missing entry or an empty icon hides the
            // tile and yields null UIJson; otherwise the tile is shown again and the title is
            // cached.
            AppsData appsRecommendData = Singleton<AppsRecommendManager>.GetInstance().AppsDataById(parent.InstanceID);

            if (appsRecommendData == null || string.IsNullOrEmpty(appsRecommendData.acceleratorIcon))
            {
                FSLogger.Debug("Visible False!");
                parent.Visible = false;
                return null;
            }
            FSLogger.Debug("title(" + appsRecommendData.title + ") storeId:" + appsRecommendData.storeId + " appsRecommendData.acceleratorIcon:" + appsRecommendData.acceleratorIcon);

            title = appsRecommendData.title;
            parent.Visible = true;
            ResourcePreview resourcePreview = new ResourcePreview();

            // lock
            resourcePreview.extension.is_lock = Singleton<WebAppCommon>.GetInstance().LockStatus(appsRecommendData.storeId);

            resourcePreview.title = appsRecommendData.title;

            resourcePreview.focused_icon = appsRecommendData.acceleratorIcon;
            resourcePreview.type = "ImagePreview";

            return ResourceApps.Data(ResourceApps.UIType.PREVIEW, resourcePreview);
        }

        public string CompAppsRecommendTitle()
        {
            return title;
        }

        /// <summary>
        /// Passes the redraw to FSEventManager.Send with a null argument instead of calling
        /// UpdateAll directly as OnChangedLockApp does.
        /// </summary>
        public void OnUpdateApp()
        {
            FSLogger.Debug("OnUpdateApp");

            FSEventManager.Send<FSEventManager.Object>(o =>
            {
                parent.UpdateAll();
            }, null);
        }

        /// <summary>
        /// The store id is the instance id itself, not a value read from AppsData.
        /// </summary>
        public string CompAppsRecommendStoreId()
        {
            return parent.InstanceID;
        }

        public void OnChangedLockApp(string storeId, bool islocked)
        {
            FSLogger.Debug($"storeId:{storeId}, islocked:{islocked}");

            parent.UpdateAll();
        }


        /// <summary>
        /// USB, setup-preview and icon events have no effect on recommend tiles.
        /// </summary>
        public void OnChangedUSBApp(string storeId, bool isExist)
        {
        }

        public void OnChangedSetupPreview(string storeId)
        {
        }

        public void OnWASIconUpdated()
        {
        }
    }
}
