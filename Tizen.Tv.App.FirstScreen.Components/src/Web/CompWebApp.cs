/*
 * Presents one store-installed web app as a first-screen component, keyed by its instance (store)
 * ID. The constructor runs SetID, which builds the item cache and control, resolves the package
 * name and registers for content-status callbacks. SetID also picks the sub-menu option, creates a
 * single WebAppElement and hides the component when no focused icon is stored. Native and
 * application IDs, and the preview refresh, are loaded later through EventManager callbacks, and
 * both are queued again when installation completes. Focus priority, launch on select and the
 * preload policy are decided per instance, with several hard-coded instance IDs taking their own
 * paths. OnExit removes the three listener registrations made by the constructor and SetID.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.TV.DownloadableApplications;
using Tizen.Tv.App.FirstScreen.Common;
using static Tizen.Tv.App.FirstScreen.Common.EventManager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Web
{
    /// <summary>
    /// One instance exists per web-app store ID; besides being a Component, it receives
    /// content-status, app-sync and web-app change callbacks through the interfaces it implements.
    /// </summary>
    public class CompWebApp : Component, IContentStatusListener, IEdenMobile, IChangeApp, IAppSync, IChangedWebAppListener
    {
        /// <summary>
        /// Class part of this component's ID, passed to the base constructor together with the
        /// instance ID.
        /// </summary>
        public static readonly string CLASS_ID = "d/webapp";

        public static readonly string APP_TVPLUS = "tvplus";
        public static readonly string APP_MELON = "YgmIZRmiap";
        public static readonly string APP_POOQ = "CZuqWL5gWu";
        public static readonly string APP_AMAZON = "evKhCgZelL";
        public static readonly string APP_MUSIC = "57rWrcYFJ3";
        public static readonly string APP_YOUTUBE = "9Ur5IzDKqV";
        public static readonly string APP_NETFLIX = "RN1MCdNq8t";
        public static readonly string APP_SPORTS = "h987r85d4Y";

        public static readonly string APP_AMAZON_ON1 = "org.tizen.ignition";
        public static readonly string APP_ART_ON1 = "org.tizen.art-app";

        /// <summary>
        /// Item source handed to ComponentControl in SetID; when the control loads, GetItems
        /// decides which child components the web app shows.
        /// </summary>
        public class ComponentCacheWebApp : ComponentCache
        {
            private PreviewManager pm = new PreviewManager();

            public ComponentCacheWebApp()
            {
            }

            /// <summary>
            /// The instance ID is kept so GetItems can query the setup state and name the
            /// setup-layer child.
            /// </summary>
            public ComponentCacheWebApp(CompWebApp comp, string instanceId) : base(comp)
            {
                this.InstanceID = instanceId;
            }

            public string InstanceID
            {
                get;
                set;
            }

            /// <summary>
            /// Empty until GetPackageName2 fills it by ref in SetID or OnInstallcomplete; it is the
            /// key for preview children and for the content-status listener registration.
            /// </summary>
            public string packageName = "";

            /// <summary>
            /// Returns a single setup-layer child while setup is pending; otherwise returns the
            /// preview children of the package, rewritten as layer component IDs. The method
            /// returns false only when the preview manager has no child list for the package.
            /// </summary>
            public override bool GetItems(out string[] items)
            {
                bool setupPreview = Singleton<WebAppSetup>.GetInstance().NeedToShowSetupPreviewByInstanceId(this.InstanceID);

                Logger.Debug(string.Format(" instanceID:{0}, {1}  setupPreview:{2}", this.InstanceID, this.packageName, setupPreview), "GetItems", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 68);

                if (setupPreview == true)
                {
                    // The setup layer replaces all preview children, so a pending setup hides any
                    // existing previews.
                    items = new string[]{ Component.ComponentID("s/setup.layer", this.InstanceID) };
                    return true;
                }
                else
                {
                    items = pm.Childs(this.packageName);
                    // A null list means no preview data for this package yet; an empty array still
                    // returns true with zero items.
                    if (items == null)
                        return false;
                    Logger.Debug("Count : " + items.Length, "GetItems", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 85);
                    for (int i = 0; i < items.Length; i++)
                    {
                        // The array is rewritten in place: a raw child "x" becomes
                        // ComponentID(CompWebAppLayer.CLASS_ID, "x").
                        items[i] = Component.ComponentID(CompWebAppLayer.CLASS_ID, items[i]);
                        Logger.Debug("item: " + items[i], "GetItems", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 89);
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Filled in LoadExternalData, or from the save file in WantToFocus when still empty;
        /// WantToFocus prefers it over applicationId for the foreground check.
        /// </summary>
        public string nativeID = "";
        /// <summary>
        /// Filled the same way as nativeID, and used by WantToFocus only when nativeID is empty.
        /// </summary>
        private string applicationId = "";
        private PreviewManager pm = new PreviewManager();
        /// <summary>
        /// Set to InstanceID in SetID; selection, uninstall and install-complete handling all key
        /// on this value.
        /// </summary>
        private string storeId = null;
        /// <summary>
        /// Delay handed to the timer library when a PreloadTimer is created.
        /// </summary>
        private static readonly uint DELAY_PRELOAD = 90000;
        /// <summary>
        /// Created only for one hard-coded instance in SetID; otherwise it stays null.
        /// </summary>
        private PreloadTimer preloadTimer = null;

        /// <summary>
        /// Setup-preview state seen at the last focus. It starts false, so the first focus while
        /// setup is pending counts as a change and triggers a reload.
        /// </summary>
        private bool flagSetup = false;
        /// <summary>
        /// Created in the deferred LoadExternalData call, so until that event runs WantToFocus
        /// skips the helper.
        /// </summary>
        private ComponentHelper helperWantToFocus = null;
        /// <summary>
        /// Instance-level helper used only for GetPackageName2; every other FSWebAppCommon call
        /// goes through the singleton.
        /// </summary>
        FSWebAppCommon webAppCommon = new FSWebAppCommon();

        /// <summary>
        /// Metadata key that CheckMenu reads from the installed application's info.
        /// </summary>
        private static string MENU_KEY = "http://developer.quavilor.com/tizen/metadata/menu";

        AppListManager alm = null;

        private ComponentCacheWebApp cache = null;
        /// <summary>
        /// Unknown means no decision yet. WantToPreload returns the stored value as soon as it is
        /// anything else.
        /// </summary>
        private Component.Preloading cachePreloading = Component.Preloading.Unknown;

        /// <summary>
        /// SetID runs inside the constructor, so the cache, control and element exist before the
        /// two listener registrations below.
        /// </summary>
        public CompWebApp(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            alm = new AppListManager(this);
            this.SetID(instanceId);

            Singleton<FSWebAppCommon>.GetInstance().RegisterListenerByStoreId(instanceId, this);
            Singleton<AppSyncManager>.GetInstance().RegisterAppSyncListener(instanceId, this);
        }

        /// <summary>
        /// Calls base.OnExit first, then removes every registration this class made, using the
        /// package name as it stands now.
        /// </summary>
        public override void OnExit()
        {
            Logger.Debug(string.Format("OnExit:{0}", this.InstanceID), "OnExit", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 205);

            base.OnExit();
            pm.UnregisterContentStatusListener(this, this.cache.packageName);
            Singleton<AppSyncManager>.GetInstance().UnregisterAppSyncListener(this.InstanceID, this);

            Singleton<FSWebAppCommon>.GetInstance().UnregisterListenerByStoreId(this.InstanceID, this);

            // Only the reference is cleared here; the PreloadTimer object is no longer held by
            // this component.
            preloadTimer = null;
        }

        ~CompWebApp()
        {
            Logger.Debug("Destructor CompWebApp:" + this.ID, "Finalize", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 215);
        }

        /// <summary>
        /// Asks WebAppSetup by store ID whether setup must still be shown; OnFocused compares the
        /// result with flagSetup.
        /// </summary>
        private bool NeedToShowSetupPreview()
        {
            using (CheckTime ct = new CheckTime(string.Format("NeedToShowSetupPreview:{0}", this.InstanceID), "NeedToShowSetupPreview", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 220))
            {
                return Singleton<WebAppSetup>.GetInstance().WebAppSetupByInstanceID(this.InstanceID, WebAppSetup.WebAppType.StoreId);
            }
        }

        /// <summary>
        /// Derives MenuOption from the installed app's metadata; a lookup that throws
        /// InvalidOperationException is logged and handled like an app that is not installed.
        /// </summary>
        private void CheckMenu()
        {
            using (CheckTime ct = new CheckTime(string.Format("CheckMenu/{0}", this.InstanceID), "CheckMenu", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 229))
            {
                ApplicationInfo appinfo = null;
                try
                {
                    appinfo = Singleton<FSWebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(this.InstanceID);
                }
                catch (System.InvalidOperationException e)
                {
                    Logger.Error(string.Format("InstanceID:{0}, ERROR:{1}", this.InstanceID, e.Message), "CheckMenu", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 238);
                }
                ct.Check();
                // When the app is not installed, only the one hard-coded instance is given a fixed
                // position with no menu; other instances keep their current MenuOption.
                if (appinfo == null)
                {
                    if (this.InstanceID == "3201710015067")
                    {
                        MenuOption = Component.SubMenu.None;
                        pm.Set(this.InstanceID, "fixed_position", "true", false);
                    }
                }
                else
                {
                    // An installed app without the menu key also keeps its current MenuOption.
                    if (appinfo.Metadata.ContainsKey(MENU_KEY))
                    {
                        string value = appinfo.Metadata[MENU_KEY];
                        Logger.Debug(string.Format("value:{0}", value), "CheckMenu", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 254);
                        // Any value other than "move" or "remove" falls into the first branch. For
                        // example, "hide" gives SubMenu.None and stores fixed_position=true, the
                        // same as "none".
                        switch (value)
                        {
                            case "none":
                            default:
                                MenuOption = Component.SubMenu.None;
                                pm.Set(this.InstanceID, "fixed_position", "true", false);
                                break;

                            case "move":
                                MenuOption = Component.SubMenu.Move;
                                break;

                            case "remove":
                                MenuOption = Component.SubMenu.Remove;
                                break;
                        }
                        Logger.Debug(string.Format("==============> {0}", value), "CheckMenu", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 271);
                    }
                }
            }
        }

        /// <summary>
        /// EventManager callback queued by SetID and OnInstallcomplete; obj is not read. It fills
        /// nativeID and applicationId by ref, loads the external view and creates the focus helper.
        /// </summary>
        public void LoadExternalData(Tizen.Tv.App.FirstScreen.Common.EventManager.Object obj)
        {
            Logger.Debug("A", "LoadExternalData", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 279);
            Singleton<FSWebAppCommon>.GetInstance().GetNativeId(this.InstanceID, ref this.nativeID);
            Logger.Debug(string.Format("nativeId:{0}", this.nativeID), "LoadExternalData", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 281);

            Singleton<FSWebAppCommon>.GetInstance().GetApplicationId(this.InstanceID, ref this.applicationId);
            Logger.Debug(string.Format("applicationId:{0}", this.applicationId), "LoadExternalData", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 284);

            //ExternalViewHelper
            Singleton<ExternalViewHelper>.GetInstance().Load(this.InstanceID);

            // WantToFocus consults this helper only after this line has run.
            this.helperWantToFocus = new ComponentHelper(this.InstanceID);// w3-00016

            Logger.Debug(string.Format("Info:flagSetup:{0}, nativeID:{1}, applicationID:{2}, instanceID:{3}", this.flagSetup, this.nativeID, this.applicationId, this.InstanceID), "LoadExternalData", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 289);
        }

        /// <summary>
        /// Order matters: the cache must exist before the control that takes it, and the package
        /// name must be in cache.packageName before the listener is registered under it. The
        /// element is built last from preview data keyed by instance ID.
        /// </summary>
        public override void SetID(string instanceID)
        {
            using (CheckTime ct = new CheckTime(string.Format("CompWeb:SetID:{0}", instanceID), "SetID", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 295))
            {
                base.SetID(instanceID);

                // 기존 cache 방식으로 구현 함.
                this.cache = new ComponentCacheWebApp(this, instanceID);

                // 테스트를 위해 기존 WebAppCache 가 아닌, CompCache 상속 받은 WebAppCache를 input 으로 넣었음.
                m_control = new ComponentControl(this, cache);

                // If no package name resolves, no content-status listener is registered and
                // LoadExternalData is not queued, so nativeID and applicationId stay empty until
                // OnInstallcomplete or the save-file fallback in WantToFocus.
                if (webAppCommon.GetPackageName2(instanceID, ref this.cache.packageName) == true)
                {
                    pm.RegisterContentStatusListener(this, this.cache.packageName);

                    // For this instance the external view is also loaded synchronously here,
                    // before the deferred LoadExternalData loads it again.
                    if (instanceID == "3201710015067")
                    {
                        using (CheckTime ct1 = new CheckTime(string.Format("External:{0}", this.InstanceID), "SetID", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 307))
                        {
                            Singleton<ExternalViewHelper>.GetInstance().Load(this.InstanceID);// 즉시 동작
                        }
                    }
                    // W15-25441 - Explorer2-164 - [Explorer] The thread name is not set when the Explorer thread is created
                    EventManager.Send(this.LoadExternalData, new Tizen.Tv.App.FirstScreen.Common.EventManager.Object(this), Priority.High);
                }

                // Runs whether or not the package name was resolved.
                this.CheckMenu();

                // This instance is the only one that gets a preload timer.
                if (instanceID == "3201512006785")
                {
                    this.preloadTimer = new PreloadTimer(this);
                }

                Logger.Debug("ID:" + this.ID, "SetID", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 322);

                // storeId is copied after base.SetID, so it matches the InstanceID set there.
                this.storeId = this.InstanceID;// !링크앱 이외에는 this.InstanceID 랑 같다.

                ct.Check();
                // Preview data is looked up by instance ID, unlike the children in GetItems, which
                // are looked up by package name.
                string data = pm.Data(instanceID);
                Logger.Debug("data:" + data, "SetID", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 328);

                // Exactly one element is created. ContentInfo and VoiceName cast CurrentElement to
                // WebAppElement and rely on this.
                this.Elements = new Tizen.Tv.App.FirstScreen.Presentation.Element[]
                {
                    new WebAppElement(this, data, this.storeId)
                };

                this.CurrentElement = this.Elements[0];

                string value = "";
                // A missing focused_icon entry hides the component; this method never sets Visible
                // back to true.
                if (pm.Get(instanceID, "focused_icon", ref value) == false)
                {
                    this.Visible = false;
                    Logger.Debug("visible false", "SetID", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 340);
                }
            }
        }

        /// <summary>
        /// Content-status callback; also called directly by OnFocused. Updates for other IDs are
        /// ignored, and a match on either the instance ID or the package name reloads the items
        /// from index 0 through GetItems.
        /// </summary>
        public void OnUpdate(string id)
        {
            Logger.Debug(String.Format("OnUpdate {0} vs {1} / {2}", id, this.InstanceID, this.cache.packageName), "OnUpdate", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 347);
            if (id != this.InstanceID && id != this.cache.packageName)
            {
                return;
            }

            using (CheckTime ct = new CheckTime(string.Format("OnUpdate : {0}, InstanceID:{1}", id, this.InstanceID), "OnUpdate", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 352))
            {
                ct.Check();
                m_control.Load(0);
            }
        }

        /// <summary>
        /// Checks run in this order: helper component, app already in foreground (priority 11), the
        /// hard-coded instance whose named package is not in foreground (priority 200), then the
        /// base rule. The first match wins.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            Logger.Debug(String.Format("storeId:{0}", this.storeId), "WantToFocus", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 362);

            // w3-00016
            if (this.helperWantToFocus != null)
            {
                // The helper counts only when it reports a component and itself wants focus; its
                // priority is passed through unchanged.
                if (this.helperWantToFocus.IsComponent == true)
                {
                    int priority1 = 0;
                    if (this.helperWantToFocus.WantToFocus(ref priority1) == true)
                    {
                        priority = priority1;
                        return true;
                    }
                }
            }

            Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigStr(Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.LogLaunch, out string logfmt);

            // Fix #ETC-00136 - It's confused which pkgName is being used (nativeID or applicationId?).
            Logger.Debug(String.Format("nativeID:{0} applicationId:{1}", this.nativeID, this.applicationId), "WantToFocus", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 379);

            // Fallback when LoadExternalData has not run yet or produced nothing; the result is
            // written back to the field, so later calls skip the save-file read.
            if (String.IsNullOrEmpty(this.nativeID))
            {
                Singleton<FSWebAppCommon>.GetInstance().GetNativeIdFromSavefile(this.storeId, ref this.nativeID);
            }

            if (String.IsNullOrEmpty(this.applicationId))
            {
                Singleton<FSWebAppCommon>.GetInstance().GetApplicationIdFromSavefile(this.storeId, ref this.applicationId);
            }

            Logger.Debug(String.Format("==> nativeID:{0} applicationId:{1}", this.nativeID, this.applicationId), "WantToFocus", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 389);

            // nativeID wins when both are set. For example, with nativeID empty and applicationId
            // "abc", pkgName becomes "abc"; with both empty, the foreground check is skipped.
            String pkgName = "";
            if (String.IsNullOrEmpty(this.nativeID) == false)
            {
                pkgName = this.nativeID;
            }
            else if (String.IsNullOrEmpty(this.applicationId) == false)
            {
                pkgName = this.applicationId;
            }

            if (String.IsNullOrEmpty(pkgName) == false)
            {
                bool isExist = CommonApp.IsForeground(pkgName);
                Logger.Debug(String.Format("foregroundApp : {0} / isExist : {1}", pkgName, isExist), "WantToFocus", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 404);
                // A web app already in the foreground asks for priority 11.
                if (isExist)
                {
                    //Comp v3_M4_HQ_Foreground - Start Netflix 의 경우에는 앱이 background 에 있을 때, component 는 왼쪽에 포커스가 있어야 함.
                    priority = 11;
                    return true;
                    //Comp v3_M4_HQ_Foreground - End
                }
            }

            // Netflix Optimization - Start
            if (this.InstanceID == "3201710015067" && CommonApp.IsForeground("org.tizen.netflix-app") == false)
            {
                // Component list 가운데로 포커스가 가야함.
                // netflix는 이 케이스일 때 가운데로
                priority = 200;
                return true;
            }
            // Netflix Optimization - End

            return base.WantToFocus(ref priority); //foreground 체크 이다음에 base.WantToFocus호출 하면 된다.
        }

        /// <summary>
        /// Factory with the same arguments as the constructor, used where components are created by
        /// class ID.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompWebApp(parent, instanceId);
        }

        /// <summary>
        /// Adapter that lets UpdateAll run as an EventManager callback; obj is ignored.
        /// </summary>
        private void CbUpdateAll(Tizen.Tv.App.FirstScreen.Common.EventManager.Object obj)
        {
            base.UpdateAll();
        }

        // bga 설치 후 포커스를 받으면 데모 아이콘을 미리보기 아이콘으로 변경
        // bga 설치 시 설치 후 포커싱 전까지는 "데모 아이콘" 표시 됨
        public override void OnFocused(Element element)
        {
            // When the setup state changed since the last focus, the items are reloaded at once
            // and a full update is queued. For example, once setup finishes (previous true,
            // current false), OnUpdate(InstanceID) passes its ID filter and GetItems swaps the
            // setup layer for preview children.
            base.OnFocused(element);

            // Fix #2760302
            bool currentFlag = this.NeedToShowSetupPreview();
            Logger.Debug(string.Format("{0} prevflagSetup:{1} / currentFlag:{2}", this.InstanceID, this.flagSetup, currentFlag), "OnFocused", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 437);
            if (currentFlag != this.flagSetup)
            {
                this.flagSetup = currentFlag;

                Logger.Debug(string.Format("Update WebApp InstanceID:{0}", this.InstanceID), "OnFocused", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 441);
                this.OnUpdate(this.InstanceID);

                // UpdateAll은 Thread를 따로 만들 필요가 없음.
                EventManager.Send(this.CbUpdateAll, new Tizen.Tv.App.FirstScreen.Common.EventManager.Object(this), Priority.High);
            }
        }

        /// <summary>
        /// Gates run in order: a popup being shown, then the uninstall prompt, each ending the
        /// selection. Only then is a KPI event sent and the app launched, or the store detail page
        /// opened when the app is absent.
        /// </summary>
        public override void OnSelected(Element element)
        {
            using (CheckTime ctAll = new CheckTime(string.Format("id:{0}, stored_id:{1}", ID, this.storeId), "OnSelected", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 449))
            {
                base.OnSelected(element);
                ctAll.Check();

                if (Valsalin.ShowPopup())
                {
                    return;
                }

                ctAll.Check();
                // When the prompt is shown, selection stops here; uninstalling then happens only
                // through OnUnInstallHandler.
                if (Message.ShowNeedToUninstallMessage(this.storeId, OnUnInstallHandler))
                {
                    return;
                }

                ctAll.Check();
                // Sent on a worker thread, so the launch below does not wait for it, and the two
                // may run in either order.
                Task.Run(() =>
                {
                    KPIManager.SendSelect(this);
                });

                ctAll.Check();
                if (WebApp.CheckExistApp(this.storeId) == false)
                {
                    // Store detail-page request for this store ID, with this package named as the
                    // caller and as the relocation target.
                    Dictionary<string, string> args = new Dictionary<string, string>();
                    args.Add("Sub_Menu", "detail");
                    args.Add("widget_id", this.storeId);
                    args.Add("caller_id", DB.PACKAGE_NAME);
                    args.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

                    ctAll.Check();
                    AppLauncher.LaunchApp("com.quavilor.tv.store", args, false);
                }
                else
                {
                    ctAll.Check();
                    AppLauncher.LaunchDownloadApps(this.storeId);
                }
            }
        }

        /// <summary>
        /// Format is "&lt;title&gt;,&lt;storeId&gt;", taken from the single WebAppElement.
        /// </summary>
        public override string ContentInfo()
        {
            return ((WebAppElement)this.CurrentElement).WebAppTitle() + "," + this.storeId;
        }

        public override string ContentType()
        {
            return "app";
        }

        /// <summary>
        /// Uninstall is requested first, then the component is detached from its parent and its
        /// node is removed from the presentation.
        /// </summary>
        private void OnUnInstallHandler()
        {
            Logger.Debug("OnUnInstallHandler", "OnUnInstallHandler", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 500);
            WebApp.Uninstall(this.storeId);
            this.Parent.RemoveChild(this);
            BPI.GetInstance().RemoveItem(this.Node);
        }

        /// <summary>
        /// After the base run, a preview refresh is queued rather than run inline.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            Logger.Debug("CompWebApp::Run", "Run", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 508);
            base.Run(syncCount);

            EventManager.Send(this.OnUpdatePreview, new Tizen.Tv.App.FirstScreen.Common.EventManager.Object(), Priority.High);
        }

        /// <summary>
        /// Queued from Run and OnInstallcomplete; obj is not used. Nothing happens while the
        /// package name is still empty, for example before installation.
        /// </summary>
        public void OnUpdatePreview(Tizen.Tv.App.FirstScreen.Common.EventManager.Object obj)
        {
            Logger.Debug(string.Format("CompWebApp::OnUpdatePreview : {0}", this.InstanceID), "OnUpdatePreview", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 516);

            // 20170814 pkgName이 계속 비어있어서 업데이트 호출 전에 채크로직 달음
            if (!string.IsNullOrEmpty(this.cache.packageName))
            {
                this.pm.Update(this.cache.packageName);
            }
        }

        public override string VoiceName()
        {
            return ((WebAppElement)this.CurrentElement).WebAppTitle();
        }

        /// <summary>
        /// Returns whatever EdenMobileLauncher writes to its out parameter for this instance.
        /// </summary>
        public EdenMobileLaunchers EdenMobileAllData()
        {
            EdenMobileLaunchers value;
            EdenMobile.EdenMobileLauncher(this.InstanceID, out value);

            return value;
        }

        /// <summary>
        /// Returns true and sets value only when the installed app has the prelaunch metadata key;
        /// otherwise value is left untouched. An InvalidOperationException returns false at once,
        /// while other exceptions are logged and then fall through with a null app info, which also
        /// yields false.
        /// </summary>
        private bool GetPrelaunchSupport(ref string value)
        {
            ApplicationInfo _appInfo = null;
            try
            {
                _appInfo = Singleton<FSWebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(this.InstanceID);
            }
            catch (System.InvalidOperationException e)
            {
                Logger.Error(string.Format("InstanceID:{0}, ERROR:{1}", this.InstanceID, e.Message), "GetPrelaunchSupport", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 544);
                return false;
            }
            catch (System.Exception e)
            {
                Logger.Exception(e, "GetPrelaunchSupport", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 549);
            }

            string bVal = "";
            if (_appInfo != null)
            {
                foreach (KeyValuePair<string, string> pair in _appInfo.Metadata)
                {
                    Logger.Debug(string.Format("{0} KEY:{1}, Value:{2}", this.InstanceID, pair.Key, pair.Value), "GetPrelaunchSupport", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 556);
                }

                Logger.Debug(string.Format("Info:{0}", _appInfo.GetType()), "GetPrelaunchSupport", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 559);
                if (_appInfo.Metadata.ContainsKey("http://quavilor.com/tv/metadata/prelaunch.support"))
                {
                    bVal = _appInfo.Metadata["http://quavilor.com/tv/metadata/prelaunch.support"];
                    value = bVal;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else return false;
        }


        // W15-13306 - Link Appsssss
        public override Component.Preloading WantToPreload()
        {
            using (CheckTime ct0 = new CheckTime(string.Format("WantToPreload:{0}", this.InstanceID), "WantToPreload", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 578))
            {
                if (this.cachePreloading != Preloading.Unknown)
                {
                    return this.cachePreloading;
                }

                int screenSaverOn = 0;
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.ScreenSaverOn, out screenSaverOn);
                // The cast of ushort.MaxValue marks the type as undetermined; it stays so when the
                // AppDB lookup throws.
                DownloadableApp.AppsType type = (DownloadableApp.AppsType)ushort.MaxValue;
                try
                {
                    AppDB appDB = new AppDB();
                    DownloadableApp info = appDB.GetDownloadableApp(this.InstanceID);
                    type = info.AppType;
                    Logger.Debug(String.Format("{0} => {1}", this.InstanceID, info.AppType), "WantToPreload", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 593);
                }
                catch (Exception e)
                {
                    Logger.Error(e, "WantToPreload", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 597);
                }

                // These three instances count as BGA whatever the database returned, even when the
                // lookup failed.
                switch (this.InstanceID)
                {
                    case "3201512006785":
                    case "11101200001":
                    case "111299001912":
                        type = DownloadableApp.AppsType.BGA;
                        break;
                }

                string bVal = "";
                switch (type)
                {
                    // An undetermined type is cached as No.
                    case (DownloadableApp.AppsType)ushort.MaxValue:
                        this.cachePreloading = Preloading.No;
                        return this.cachePreloading;

                    // Among LINK apps only the hard-coded instance can preload. Missing metadata
                    // gives No, and only the exact value "false" gives No otherwise: "true" gives
                    // Always, and so does "FALSE", because the comparison is case-sensitive.
                    case DownloadableApp.AppsType.LINK:
                        if (this.InstanceID == "3201710015067")
                        {
                            if (!GetPrelaunchSupport(ref bVal))
                            {
                                this.cachePreloading = Preloading.No;
                            }
                            else
                            {
                                if (bVal == "false")
                                {
                                    this.cachePreloading = Preloading.No;
                                }
                                else
                                {
                                    this.cachePreloading = Preloading.Always;
                                }
                            }
                        }
                        else
                        {
                            this.cachePreloading = Preloading.No;
                        }
                        return this.cachePreloading;

                    // For the third instance with the screen saver off (setting 0 or less),
                    // nothing is assigned, so Unknown is returned and the check repeats on the
                    // next call.
                    case DownloadableApp.AppsType.BGA:
                        switch (this.InstanceID)
                        {
                            case "3201512006785":
                                this.cachePreloading = Preloading.Selected;
                                break;
                            case "11101200001":
                                this.cachePreloading = Preloading.Always;
                                break;
                            case "111299001912":    // 20181024 for ART ON EU targets
                                if (screenSaverOn > 0)
                                {
                                    this.cachePreloading = Preloading.Always;
                                }
                                break;
                            default:
                                this.cachePreloading = Preloading.No;
                                break;
                        }
                        break;

                    // Hosted apps default to Selected, with or without metadata; only an exact
                    // "false" value turns preloading off.
                    case DownloadableApp.AppsType.HOSTED:
                        if (!GetPrelaunchSupport(ref bVal))
                        {
                            this.cachePreloading = Preloading.Selected;
                        }
                        else
                        {
                            if (bVal == "false")
                            {
                                this.cachePreloading = Preloading.No;
                            }
                            else
                            {
                                this.cachePreloading = Preloading.Selected;
                            }
                        }
                        break;

                    // No value is assigned for WGT, so Unknown is returned and recomputed on every
                    // call.
                    case DownloadableApp.AppsType.WGT:
                        break;
                }

                return this.cachePreloading;
            }
        }

        public void OnAddApp(string id)
        {
            return;
        }

        public void OnMoveApp(string id)
        {
            return;
        }

        /// <summary>
        /// Splits the removed component ID into class and instance parts, then asks the external
        /// view helper to unload that instance.
        /// </summary>
        public void OnRemoveApp(string id)
        {
            string classId;
            string instanceId;

            Component.SeperateComponentID(id, out classId, out instanceId);
            Logger.Debug(string.Format("id:{0} classID:{1} instanceID:{2}", id, classId, instanceId), "OnRemoveApp", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 704);

            if (instanceId.Equals(instanceId))
            {
                bool result = Singleton<ExternalViewHelper>.GetInstance().Unload(instanceId);
                Logger.Debug(string.Format("Unload result:{0}", result), "OnRemoveApp", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 709);
            }
            return;
        }

        public void OnProgress(bool dim, int percent, string progress_img)
        {
            return;
        }

        /// <summary>
        /// The listener is removed under the old name first, because the package name may have been
        /// read before the install finished. The name is then resolved again from storeId and the
        /// listener registered under the new value. If resolution fails, no listener remains and no
        /// reload is queued.
        /// </summary>
        public void OnInstallcomplete()
        {
            Logger.Debug(string.Format("Install Complete:{0}", this.storeId), "OnInstallcomplete", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 720);
            // 20180103. BGA 설치가 안되다가 이후에 설치된 bga가 혼용 앱처럼 설치됨
            // 기다리지 않고 package 이름을 빼오는 경우가 있어서
            // 기존에 등록된 package를 해지하고 다시 package 이름을 알아오게 수정함
            pm.UnregisterContentStatusListener(this, this.cache.packageName);

            if (webAppCommon.GetPackageName2(this.storeId, ref this.cache.packageName) == true)
            {
                Logger.Debug(".", "OnInstallcomplete", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 724);
                pm.RegisterContentStatusListener(this, this.cache.packageName);

                // W15-25441 - Explorer2-164 - [Explorer] The thread name is not set when the Explorer thread is created
                EventManager.Send(this.LoadExternalData, new Tizen.Tv.App.FirstScreen.Common.EventManager.Object(this), Priority.High);
                // Both callbacks are queued at the same priority; the preview refresh reads the
                // package name that was set just above.
                EventManager.Send(this.OnUpdatePreview, new Tizen.Tv.App.FirstScreen.Common.EventManager.Object(), Priority.High);
            }
            Logger.Debug(".", "OnInstallcomplete", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 729);
        }

        public void OnChangedUSBApp(string storedId, bool isExist)
        {
        }

        public void OnChangedLockApp(string storedId, bool islocked)
        {
        }

        /// <summary>
        /// Ignores changes for other store IDs. For a match, it runs a full UpdateAll on the
        /// calling thread, whereas OnFocused queues it.
        /// </summary>
        public void OnChangedSetupPreview(string storeId)
        {
            Logger.Debug(string.Format("InstanceID:{0} / storeId:{1}", this.InstanceID, storeId), "OnChangedSetupPreview", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 742);

            if (this.InstanceID != storeId)
            {
                return;
            }

            Logger.Debug(string.Format("OnChangedSetupPreview : {0}", storeId), "OnChangedSetupPreview", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 747);
            this.UpdateAll();
        }

        public void OnWASIconUpdated()
        {
        }

        /// <summary>
        /// After DELAY_PRELOAD, launches the parent's app in the background when configuration
        /// allows it.
        /// </summary>
        class PreloadTimer : ITimer
        {
            public CSTimer timer = null;
            private CompWebApp parent = null;

            /// <summary>
            /// On Tizen Lite no timer is created, so timer stays null and this class never
            /// schedules OnTimer.
            /// </summary>
            public PreloadTimer(CompWebApp _parent)
            {
                this.parent = _parent;
                if (SystemProperty.IsTizenLite)
                    return;

                this.timer = BPI.GetInstance().GetLibrary().GetTimer(DELAY_PRELOAD);
                this.timer.SetHandler(this);
                this.timer.Start();
            }

            ~PreloadTimer()
            {
            }

            /// <summary>
            /// Conditions checked in order: memory shortage, Tizen Lite, the LauncherList opt-in,
            /// installed state, then a non-empty native ID. The method returns false on every path,
            /// including after a launch.
            /// </summary>
            public bool OnTimer()
            {
                bool bMemoryOutOfError = false;

                ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.MemoryLack, out bMemoryOutOfError);

                if (bMemoryOutOfError)
                {
                    Logger.Debug("failed preloading : " + this.parent.ID + " / Out of RAM memory", "OnTimer", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 127);
                    return false;
                }
                else if(SystemProperty.IsTizenLite)
                {
                    Logger.Debug("In tizen lite, amazon app is not preloaded.", "OnTimer", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 135);
                    return false;
                }
                else
                {
                    string bList;
                    ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.LauncherList, out bList);

                    // LauncherList is a '|'-separated list of "instanceId;flag" pairs, for example
                    // "a;true|b;false". Entries with fewer than two fields are skipped. Any
                    // matching entry with "true" enables preloading, and later duplicates cannot
                    // clear it.
                    string[] sp1 = bList.Split('|');
                    bool bPreload = false;

                    foreach (string sp in sp1)
                    {
                        string[] sp2 = sp.Split(';');

                        if (sp2.Length < 2)
                            continue;

                        Logger.Debug(String.Format(" -> '{0},{1}'", sp2[0], sp2[1]), "OnTimer", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 148);

                        if (sp2[0] == this.parent.InstanceID)
                        {
                            Logger.Debug("Preloading value : " + sp2[1], "OnTimer", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 151);
                            if (sp2[1] == "true")
                            {
                                bPreload = true;
                            }
                        }
                    }

                    if (!bPreload)
                    {
                        Logger.Debug(String.Format("failed preloading : {0}", this.parent.ID), "OnTimer", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 162);
                        return false;
                    }
                    else if (Singleton<FSWebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(this.parent.InstanceID) == null)
                    {
                        Logger.Error(String.Format("{0} is not installed yet.", this.parent?.InstanceID), "OnTimer", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 168);
                        return false;
                    }

                    string app_id = "";
                    Singleton<FSWebAppCommon>.GetInstance().GetNativeId(this.parent.InstanceID, ref app_id);
                    Logger.Debug(String.Format("PreloadApp App:{0}, app_id:{1}", this.parent.InstanceID, app_id), "OnTimer", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.csfs-0.0.1/BaseComponent/CompWeb/CompWebApp.cs", 174);

                    // Without a native ID there is nothing to launch, so the timer simply returns.
                    if (String.IsNullOrEmpty(app_id) == false)
                    {
                        Dictionary<string, string> args = new Dictionary<string, string>();

                        // Marks the launch as a preload so the app can tell it apart from a user
                        // launch.
                        args.Add("preloading", "true");
                        // preloading 시 XWindow raise 안되도록 하는 파라미터 필요. 2017.07.12
                        args.Add("noRaiseXWindow", "true");

                        AppLauncher.LaunchApp(app_id, args, true);
                    }
                    return false;
                }
            }
        }
    }
}
