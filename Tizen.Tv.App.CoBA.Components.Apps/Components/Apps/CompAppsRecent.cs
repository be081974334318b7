/*
 * Implements the recent-apps tile, whose instance id is used as the app's store id. Its single
 * element reads the app's AppsData from AppsRecentManager once, in its constructor, and turns it
 * into preview JSON on each Update. The element listens to WebAppCommon for lock and USB changes
 * on that store id and then refreshes the whole tile. Its context menu offers Remove and
 * Uninstall, each confirmed through a message box before the app leaves the recent list; Uninstall
 * also drops it from recommend data and uninstalls it.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using BPI = Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;

using Task = System.Threading.Tasks.Task;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public class CompAppsRecent : Component
    {
        public static readonly string CLASS_ID = "s/apps.layer.recent";

        public CompAppsRecent(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("CompAppsRecent Alloc Start");
            // Exactly one element is created and made current; AcceleratorInfo casts
            // CurrentElement to CompAppsRecentElement and relies on this.
            Elements = new Element[]
            {
                new CompAppsRecentElement(this)
            };

            CurrentElement = Elements[0];
            FSLogger.Debug("CompAppsRecent Alloc End");
        }
        /// <summary>
        /// Factory that returns a new tile for the given parent and store id.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAppsRecent(parent, instanceId);
        }
        /// <summary>
        /// While the store app is in the foreground the tile claims focus with priority 100;
        /// otherwise the base class decides.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            if(CommonApp.IsForeground("com.quavilor.tv.store"))
            {
                FSLogger.Debug("WantToFocus !!");
                priority = 100;
                return true;
            }

            return base.WantToFocus(ref priority);
        }
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When Valsalin.ShowPopup() returns true, selection ends here: no KPI is sent and
            // nothing is launched.
            if (Valsalin.ShowPopup())
                return;

            // Sending KPI data
            KPIManager.SendSelect(this);

            // A null or empty instance id skips the launch, and launch exceptions are logged
            // rather than passed to the caller.
            try
            {
                FSLogger.Debug("InstanceID:" + InstanceID);
                if (string.IsNullOrEmpty(InstanceID) == false)
                {
                    AppLauncher.LaunchDownloadApps(InstanceID);
                }
            }
            catch(Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public override string AcceleratorInfo()
        {
            // Produces "title,storeId", e.g. "News,123"; if the element has no data both parts are
            // null and concatenation yields ",".
            return ((CompAppsRecentElement)CurrentElement).CompAppsRecentTitle() + "," + ((CompAppsRecentElement)CurrentElement).CompAppsRecentStoreId();
        }
        public override string AcceleratorType()
        {
            return "app";
        }
        public override string AcceleratorSectionInfo()
        {
            return "RECENT";
        }
        public override string ContentType()
        {
            return "apps";
        }
        public override string ContentInfo()
        {
            return "com.quavilor.tv.store";
        }
        /// <summary>
        /// True only when the tile sits directly in a CompAppsRecentLayer; only then does the
        /// element build a context menu.
        /// </summary>
        public bool IsOriginalComponent() { return Parent is CompAppsRecentLayer; }
    }

    class CompAppsRecentElement : Element, IChangedWebAppListener
    {
        /// <summary>
        /// The constructor replaces this with the manager's lookup, which can be null; Update and
        /// the title/store-id getters handle that case.
        /// </summary>
        private AppsData appsRecentData = new AppsData();
        private CompAppsRecent parent;

        /// <summary>
        /// Throws if the entity is not a CompAppsRecent. The data fetched here is the snapshot that
        /// every later Update renders.
        /// </summary>
        public CompAppsRecentElement(Entity entity) : base(entity)
        {
            parent = entity as CompAppsRecent;
            if (parent == null)
            {
                throw new Exception("CompAppsRecent should not be null.");
            }

            FSLogger.Debug("instanceId:" + parent.InstanceID + " / ID:" + parent.ID);

            appsRecentData = Singleton<AppsRecentManager>.GetInstance().AppsDataById(parent.InstanceID);

            // register event
            Singleton<WebAppCommon>.GetInstance().RegisterListenerByStoreId(parent.InstanceID, this);
        }

        /// <summary>
        /// Rebuilds the menu from scratch on every Update, in this order: Uninstall (only when the
        /// UninstallVisible config is 1), Clear all, Remove, Add to home. On The Wall the items
        /// stay in the menu but are all hidden.
        /// </summary>
        private void UpdateMenuItems()
        {
            if (parent.IsOriginalComponent() == true)
            {
                FSLogger.Debug("UpdateMenuItems " + parent.InstanceID);

                Menu = new List<MenuItem>();

                AddToHomeMenuItem addToHomeMenuItem = new AddToHomeMenuItem(parent.ID);
                string instanceId = parent.InstanceID;
                RemoveMenuItem removeMenuitem = new RemoveMenuItem(instanceId);
                ClearAllMenuItem clearMenuitem = new ClearAllMenuItem();
                int uninstallConfigVal;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.UninstallVisible, out uninstallConfigVal);

                if (uninstallConfigVal == 1)
                {
                    UninstallMenuItem uninstallMenuitem = new UninstallMenuItem(instanceId);
                    Menu.Add(uninstallMenuitem);
                }
                Menu.Add(clearMenuitem);
                Menu.Add(removeMenuitem);
                Menu.Add(addToHomeMenuItem);
            
                if (FSSystemProperty.IsTheWall == true)
                {
                    foreach (MenuItem item in Menu)
                    {
                        item.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Finalizer that removes this element's WebAppCommon registration for the tile's store id.
        /// </summary>
        ~CompAppsRecentElement()
        {
            Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(Parent.InstanceID, this);
        }

        /// <summary>
        /// The menu is rebuilt before the data check, so a tile without data still gets its menu.
        /// If an exception is thrown, it is logged and UIJson keeps its previous value.
        /// </summary>
        public override void Update()
        {
            FSLogger.Debug("Update()");

            try
            {
                UpdateMenuItems();

                if (appsRecentData==null)
                {
                    UIJson = null;
                    return;
                }

                UIJson = AcceleratorUIData(appsRecentData);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            FSLogger.Debug(UIJson);
        }

        /// <summary>
        /// Fills a ResourcePreview with the lock status for the store id, the title and the
        /// accelerator icon as the focused image, then serializes it as a PREVIEW.
        /// </summary>
        private string AcceleratorUIData(AppsData appsRecentData)
        {
            ResourcePreview resourcePreview = new ResourcePreview();

            // lock
            resourcePreview.extension.is_lock = Singleton<WebAppCommon>.GetInstance().LockStatus(appsRecentData.storeId);
            resourcePreview.title = appsRecentData.title;

            resourcePreview.focused_icon = appsRecentData.acceleratorIcon;
            resourcePreview.type = "ImagePreview";

            return ResourceApps.Data(ResourceApps.UIType.PREVIEW, resourcePreview);
        }

        public string CompAppsRecentTitle()
        {
            // Returns null when the element has no data.
            return appsRecentData?.title;
        }

        public string CompAppsRecentStoreId()
        {
            return appsRecentData?.storeId;
        }

        /// <summary>
        /// Ignores both arguments and redraws the whole tile, so the lock badge is recomputed from
        /// WebAppCommon.
        /// </summary>
        public void OnChangedLockApp(string storeId, bool islocked)
        {
            FSLogger.Debug($"storeId:{storeId}, islocked:{islocked}");

            parent.UpdateAll();
        }
        /// <summary>
        /// Tile visibility follows isExist, e.g. false hides the tile; the tile is then redrawn
        /// either way.
        /// </summary>
        public void OnChangedUSBApp(string storeId, bool isExist)
        {
            if(isExist == false)
            {
                parent.Visible = false;
            }
            else
            {
                parent.Visible = true;
            }

            parent.UpdateAll();
        }

        /// <summary>
        /// Setup-preview and icon updates have no effect on this tile.
        /// </summary>
        public void OnChangedSetupPreview(string storeId)
        {
        }
        public void OnWASIconUpdated()
        {
        }
    }

    public class RemoveMenuItem : CommonMenuItem
    {
        private string instanceId;
        public RemoveMenuItem(string id)
        {
            VoiceType = BPI.MenuItem.VoiceMenuType.Remove;
            instanceId = id;

        }

        /// <summary>
        /// The title is read from resources on each Update, not in the constructor.
        /// </summary>
        public override void Update()
        {
            Title = ResourceApps.Text(ResourceApps.TextType.Remove);
        }

        public override void OnSelected()
        {
            base.OnSelected();

            ShowConfirmMessageBox();
        }

        /// <summary>
        /// Shows a confirm box whose first button runs the removal; the second button has no
        /// callback. Exceptions while building or showing it, including a format error from
        /// ContentsText, are logged.
        /// </summary>
        void ShowConfirmMessageBox()
        {
            try
            {
                string yesButton = ResourceApps.Text(ResourceApps.TextType.PopupRemove);
                string noButton = ResourceApps.Text(ResourceApps.TextType.Cancel);

                List<BPI.MessageBox.Button> buttonsList = new List<BPI.MessageBox.Button>()
                {
                    new BPI.MessageBox.Button(yesButton, OnConfirmButtonSelected),
                    new BPI.MessageBox.Button(noButton, null)
                };

                string messageBoxTitle = ResourceApps.Text(ResourceApps.TextType.PopupRemove);
                BPI.MessageBox msgBox = new BPI.MessageBox(messageBoxTitle, ContentsText(), buttonsList, 1);
                msgBox.Show();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Inserts the app's title into the RemoveMessage text as argument {0}; an empty string is
        /// used if the recent manager no longer knows the id. For example, a text "Remove {0}?"
        /// with the title "News" gives "Remove News?".
        /// </summary>
        private string ContentsText()
        {
            string contentsText = ResourceApps.Text(ResourceApps.TextType.RemoveMessage);

            AppsData appData = Singleton<AppsRecentManager>.GetInstance().AppsDataById(instanceId);
            string title = "";
            if (appData != null)
            {
                title = appData.title;
            }

            contentsText = string.Format(contentsText, title);

            return contentsText;
        }

        /// <summary>
        /// Removes the app from the recent list first. If the recommend manager also holds the same
        /// id, it is told to send a RecommendDataUpdate so recommend tiles can refresh.
        /// </summary>
        private void OnConfirmButtonSelected()
        {
            Singleton<AppsRecentManager>.GetInstance().RecentRemoveItemByStoreId(instanceId, false);

            AppsData appData = Singleton<AppsRecommendManager>.GetInstance().AppsDataById(instanceId);
            if (appData != null)
            {
                FSLogger.Debug("existence id:" + instanceId);
                Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(AppsType.RecommendDataUpdate);
            }
        }
    }

    /// <summary>
    /// Uses the same confirm flow as RemoveMenuItem, including the PopupRemove title and button
    /// label and the Remove voice type; on confirm it also deletes the app and uninstalls it.
    /// </summary>
    public class UninstallMenuItem : CommonMenuItem
    {
        private string instanceId;
        public UninstallMenuItem(string id)
        {
            VoiceType = BPI.MenuItem.VoiceMenuType.Remove;
            instanceId = id;
        }

        public override void Update()
        {
            Title = ResourceApps.Text(ResourceApps.TextType.Uninstall);
        }

        public override void OnSelected()
        {
            base.OnSelected();

            ShowConfirmMessageBox();
        }

        void ShowConfirmMessageBox()
        {
            try
            {
                string yesButton = ResourceApps.Text(ResourceApps.TextType.PopupRemove);
                string noButton = ResourceApps.Text(ResourceApps.TextType.Cancel);

                List<BPI.MessageBox.Button> buttonsList = new List<BPI.MessageBox.Button>()
                {
                    new BPI.MessageBox.Button(yesButton, OnConfirmButtonSelected),
                    new BPI.MessageBox.Button(noButton, null)
                };

                string messageBoxTitle = ResourceApps.Text(ResourceApps.TextType.PopupRemove);
                BPI.MessageBox msgBox = new BPI.MessageBox(messageBoxTitle, ContentsText(), buttonsList, 1);
                msgBox.Show();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private string ContentsText()
        {
            string contentsText = ResourceApps.Text(ResourceApps.TextType.RemoveMessage);

            AppsData appData = Singleton<AppsRecentManager>.GetInstance().AppsDataById(instanceId);
            string title = "";
            if (appData != null)
            {
                title = appData.title;
            }

            contentsText = string.Format(contentsText, title);

            return contentsText;
        }

        /// <summary>
        /// Order: drop the app from the recent list, delete its recommend entry if one exists, then
        /// uninstall by store id.
        /// </summary>
        private void OnConfirmButtonSelected()
        { 
            FSLogger.Debug("OnConfirmButtonSelected");

            Singleton<AppsRecentManager>.GetInstance().RecentRemoveItemByStoreId(instanceId, false);

            AppsData appData = Singleton<AppsRecommendManager>.GetInstance().AppsDataById(instanceId);
            if (appData != null)
            {
                Singleton<AppsRecommendManager>.GetInstance().RecommendDeleteItem(appData);
            }

            FSLogger.Debug("Uninstall :" + instanceId);
            FSWebApp.Uninstall(instanceId);
        }
    }
}
