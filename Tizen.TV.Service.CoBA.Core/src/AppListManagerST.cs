// CoBA's app list manager, built from FirstScreen's AppListManagerST (001) in CoBA's namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.TV.Service.CoBA.Core
{
    public class AppListManagerST : IConfigStrListener, IConfigIntListener, IChangeValue, IDisclaimerChangedListener
    {
        internal Component componentFirstScreen = null;
        internal ComponentSystemLayerBase componentSystemLayer = null;
        internal ComponentAppLayer componentAppLayer = null;
        internal FSMessagePort messagePort = new FSMessagePort("AppListManager");
        internal List<ObjChangeApp> listHandler = new List<ObjChangeApp>();
        internal BGLoading bgLoading = null;
        private string initialFocusID = null;

        internal static bool previous = false;
        internal static bool init = false;
        internal static readonly string COMP_DEMO = "d/demo";

        public AppListManagerST()
        {
            using (CheckTime check = new CheckTime("AppListManagerST:Constructor"))
            {
                try
                {
                    componentFirstScreen = Singleton<ComponentManager>.GetInstance().Instance(ComponentFirstScreen.CLASS_ID, null);
                }
                catch (Exception e)
                {
                    FSLogger.Debug("ComponentManager::AllocInstance function shall be invoked.");
                    FSLogger.Exception(e);
                    throw new Exception("Should invoke ComponentManager::AllocInstance");
                }

                check.Check();

                bgLoading = new BGLoading();
                bgLoading.Create();


                Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.FirstScreenReset, this);
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.FirstScreenResetReady, this);
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SmartHubResetEvent, this);
                Singleton<Vdb>.GetInstance().RegisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
            }
        }

        ~AppListManagerST()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.FirstScreenReset, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.FirstScreenResetReady, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SmartHubResetEvent, this);
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.MakeYourSmartHub, this);
            bgLoading.Destroy();
            Singleton<Vdb>.GetInstance().UnregisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
        }

        protected void NotifyComponent()
        {
            WebAppCommon webCommon = Singleton<WebAppCommon>.GetInstance();
            String setting = string.Format("{0};true", "com.quavilor.tv.store");
            int preloadingCount = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumberOfPreloading, out preloadingCount);
            FSLogger.Debug("PreloadingCount: " + preloadingCount);
            // The string has the form
            // "<store>;true|PreloadingCount;N|MAX;M|BEGIN;|<id>;true|...|END;<count>". Each tile
            // adds one "|id;bool" entry.
            setting += string.Format("|PreloadingCount;{0}|MAX;{1}|BEGIN;", preloadingCount, AppListManager.MAX_TILE);

            int totalcount = 0;
            // The launcher's tiles as the service plug-in manager and the preview updater read them.
            JArray launcherApps = new JArray();
            foreach (var id in Components())
            {
                string mid, iid;
                Component.SeperateComponentID(id, out mid, out iid);

                List<Component> l = new List<Component>();
                GetComponents(id, ref l);
                Component cs = l.FirstOrDefault();
                // Tiles with no component are skipped and are not counted in the END total.
                if (cs == null) continue;
                launcherApps.Add(new JObject { ["id"] = cs.InstanceID, ["component_id"] = cs.ID });
                string storedId = cs.InstanceID;
                FSLogger.Debug(string.Format("  launcher/list : instanceID:{0}, storedId:{1}", cs.InstanceID, storedId));
                if (!string.IsNullOrEmpty(storedId))
                {
                    var res = cs.WantToPreload();
                    switch (res)
                    {
                        case Component.Preloading.Always:
                            setting += string.Format("|{0};true", storedId);
                            break;
                        // "Selected" tiles use up the preloading budget in list order. With
                        // PreloadingCount 2 and three Selected tiles, the first two get true and
                        // the third gets false.
                        case Component.Preloading.Selected:
                            if (preloadingCount > 0)
                            {
                                setting += string.Format("|{0};true", storedId);
                                preloadingCount--;
                            }
                            else
                            {
                                setting += string.Format("|{0};false", storedId);
                            }
                            break;
                        default:
                            setting += string.Format("|{0};false", storedId);
                            break;
                    }
                    FSLogger.Debug(string.Format("   {0} -> {1}", cs.InstanceID, res));
                }
                else
                {
                    setting += string.Format("|{0};false", cs.ID);
                }
                FSLogger.Debug(string.Format("   Result:{0}", setting));
                totalcount++;
            }

            setting += string.Format("|END;{0}", totalcount);
            // The "id;bool" list is the web apps' preloading, which CompWebApp reads; the launcher list is JSON.
            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.APP_PRELOADING, setting);
            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.LauncherList,
                new JObject { ["app_layer"] = new JObject { ["list"] = launcherApps } }.ToString(Formatting.None));
        }

        public void OnChange(FSConfigAdapter.StrKey key, String changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.MakeYourSmartHub:
                    OnMakeYourSmartHub(key, changedValue);
                    break;

                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.IntKey.FirstScreenReset:
                    OnFirstScreenReset(key, changedValue);
                    break;

                case FSConfigAdapter.IntKey.FirstScreenResetReady:
                    OnFirstScreenResetReady(key, changedValue);
                    break;

                case FSConfigAdapter.IntKey.SmartHubResetEvent:
                    OnSmartHubResetEvent(key, changedValue);
                    break;

                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        public void OnChangeValue(Vdb.StringKey key, string value)
        {
        }

        public void OnChangeValue(string key, object value)
        {
        }

        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
            switch (key)
            {
                case Vdb.IntegerKey.TriggerSmartHubReset:
                    OnTriggerSmartHubReset(key, value);
                    break;
            }
        }

        private void OnTriggerSmartHubReset(Vdb.IntegerKey key, int value)
        {
            if (value == 1)
            {
                using (CheckTime check = new CheckTime($"OnTriggerSmartHubReset value: {value}"))
                {
                    m_Reset();
                }
            }
        }

        /// <summary>
        /// Collect the IDs first, then remove them, so the child list is not changed while it is
        /// being walked.
        /// </summary>
        private void m_Reset()
        {
            using (CheckTime check = new CheckTime("m_Reset"))
            {
                if (componentAppLayer != null)
                {
                    FSLogger.Debug("Delete all webapps.");
                    List<string> list = new List<string>();
                    foreach (var item in componentAppLayer.ChildAll())
                    {
                        // Comp d/webapp, org.tizen.browser should be deleted.
                        if (item.ClassID == "d/webapp" || item.ClassID == "org.tizen.browser" || item.ID == "s/livetv@TVPLUS")
                        {
                            list.Add(item.ID);
                        }
                    }

                    foreach (var id in list)
                    {
                        FSLogger.Debug($"RemoveComponent [{id}]");

                        componentAppLayer.RemoveComponent(id);

                        // Removing the browser tile also clears the stored previous third-party
                        // internet ID.
                        if (id == "org.tizen.browser")
                        {
                            FSLogger.Debug($"Change for empty value");
                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.ThirdPartyInternetPreviousId, "");
                        }
                    }

                    // Livetv Component doesn't exist under clean install
                    if (componentAppLayer.ChildAll().Find(x => x.ClassID.StartsWith("s/livetv")) == null)
                    {
                        string livetv = "s/livetv@RF";
                        FSLogger.Debug($"[No LiveTV Component] Add {livetv} to show Setup TV.");
                        InsertComponent(null, livetv, false, null);
                    }
                }
            }
        }

        private void OnFirstScreenReset(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug($"OnFirstScreenReset {changedValue}");
        }

        private void OnFirstScreenResetReady(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("OnFirstScreenResetReady");
        }

        private void OnSmartHubResetEvent(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("OnSmartHubResetEvent");
        }

        public void OnDisclaimerChanged(object arg)
        {
            bool defaultDisclaimerAgree = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();

            using (CheckTime check = new CheckTime($"DefaultDisclaimerAgree: {defaultDisclaimerAgree}"))
            {
                if (!defaultDisclaimerAgree) // if Disagree, reset
                {
                    m_Reset();
                }
            }
        }

        private void OnChanged(FSEventManager.Object obj)
        {
            FSLogger.Debug("A");
            AppListManagerST app = (AppListManagerST)obj.userdata;
            app.OnMakeYourSmartHub(FSConfigAdapter.StrKey.MakeYourSmartHub, null);
        }

        private void OnMakeYourSmartHub(FSConfigAdapter.StrKey key, String changedValue)
        {
            FSLogger.Debug("OnMakeYourSmartHub : " + changedValue);

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MakeYourSmartHub, out string makeYourSmartHub);
            if (makeYourSmartHub == "done")
            {
                using (CheckTime check = new CheckTime("OnMakeYourSmartHub done"))
                {
                    // All removals and the reload are grouped in one bulk operation.
                    using (BPIFactory.GetInstance().NewBulkOperation())
                    {
                        // Voice commands are unregistered before the children go away; LoadApp
                        // registers them again through UpdateNoti.
                        Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TryMakeYourSmartHub, 1);
                        Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommandList(componentSystemLayer?.ChildAll(), VCAction.CompSelect, false);
                        Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommandList(componentAppLayer?.ChildAll(), VCAction.CompSelect, false);

                        FSLogger.Debug($"componentSystemLayer : {(componentSystemLayer == null ? "null" : "not null")}");
                        componentSystemLayer?.ReloadSmartHub(false);
                        componentAppLayer?.ReloadSmartHub(false);
                        // With no system layer, this is the first switch to "done", so the whole
                        // first screen is cleared. Otherwise only the app layer is cleared and
                        // reloaded.
                        if (componentSystemLayer == null) // notdone -> done
                        {
                            BPIFactory.GetInstance().RemoveItem(componentFirstScreen.Node);
                            componentFirstScreen.RemoveChildAll();
                        }
                        else // done -> done
                        {
                            BPIFactory.GetInstance().RemoveItem(componentAppLayer?.Node);
                            componentAppLayer?.RemoveChildAll();
                        }

                        LoadApp();
                    }
                }
            }
        }

        public static void Clear()
        {
            AppLayerCache.Clear();
        }

        class CloudAppList
        {
            public class Apps
            {
                public string store_id;

                public Apps(string _store_id)
                {
                    store_id = _store_id;
                }
            }

            public List<Apps> apps = new List<Apps>();
        }

        class Comp
        {
            public string id;

            public Comp(string id)
            {
                this.id = id;
            }
        }

        class AppList
        {
            public List<Comp> data;
        }

        public void UpdateEdenList()
        {
            // list: the tiles of both layers that can say what they launch, numbered in order
            var sources = new List<IEdenMobile>();
            if (componentSystemLayer != null)
            {
                var systemSources = new List<IEdenMobile>();
                componentSystemLayer.GetEdenMobileAllData(ref systemSources);
                if (systemSources != null)
                    sources.AddRange(systemSources);
            }
            componentAppLayer.GetEdenMobileAllData(ref sources);
            var comps = new List<EdenMobileLaunchers>();
            foreach (IEdenMobile source in sources)
            {
                EdenMobileLaunchers data = source.EdenMobileAllData();
                if (data != null)
                {
                    data.position = comps.Count;
                    comps.Add(data);
                }
            }

            // Serialising and writing run on the lazy thread. The comps list is captured and
            // filled before the job is queued.
            FSLazyThread.RegisterJob(new DelegateJob(_ =>
            {
                var json = JsonConvert.SerializeObject(comps);

                FSLogger.Debug("DATA:" + json);
                if (!string.IsNullOrEmpty(json))
                {
                    // Drops only a null accelerators field that has a comma after it; a last field
                    // with null stays.
                    json = json.Replace("\"accelerators\":null,", "");
                }

                FSLogger.Debug("=> DATA:" + json);

                var f = new global::System.IO.DirectoryInfo("/home/owner/share/voltapps/firstscreen_data/");
                if (!f.Exists)
                {
                    f.Create();
                }

                try
                {
                    // save to file
                    var target = "/home/owner/share/voltapps/firstscreen_data/edenLaunchList.txt";
                    var fi = new FileInfo(target);
                    // FileMode.Create truncates, so the file always holds only the latest list.
                    using (var fs = fi.Open(FileMode.Create))
                    {
                        using (var sw = new StreamWriter(fs))
                        {
                            sw.Write(json);
                            sw.Flush();

                            using (Bundle data = new Bundle())
                            {
                                // The remote-control app is told only when it is running.
                                // Otherwise the file alone carries the update.
                                bool isRunning = ApplicationManager.IsRunning("rcr-device");
                                if (isRunning)
                                {
                                    FSLogger.Debug("rcr-device(edenMobile) is running");
                                    data.AddItem("updateInfo", "ADD");
                                    data.AddItem("type", "LAUNCHER");
                                    messagePort.SendMessage(data, "rcr-device", "firstscreen_info");
                                }
                            }
                        }
                    }
                }
                catch (InvalidOperationException e)
                {
                    FSLogger.Debug("Exception :" + e);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
            ), null);
        }

        public bool AddComponent(string id, bool move, object userdata = null)
        {
            // A duplicate ID throws before anything changes, so listeners and the exported list
            // see each ID only once.
            if (componentAppLayer.GetComponents(id, null))
            {
                throw new Exception(string.Format("ID({0}) is already existed in AppList", id));
            }
            var ret = componentAppLayer.AddComponent(id, move, userdata);

            if (ret)
            {
                // Listeners marked for deletion are dropped before and after notifying, so a
                // listener removed during a callback is not called again on the next change.
                listHandler.RemoveAll(it => it?.delete ?? false);

                foreach (var item in listHandler)
                {
                    // Handlers are held weakly; when the target has been collected, func is null
                    // and the call is skipped.
                    item.handler.TryGetTarget(out var func);
                    func?.OnAddApp(id);
                }

                listHandler.RemoveAll(it => it?.delete ?? false);
            }

            // The list is exported and preload hints are rewritten even when the add fails.
            UpdateEdenList();
            NotifyComponent();

            // TriggerUserMoving is set only when the caller asks for a move.
            if (move)
            {
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerUserMoving, 1);
            }

            return ret;
        }

        public Component InsertComponent(String previous, String id, bool move, object userdata)
        {
            // Returns null before the app layer is loaded, so startup code such as the demo check
            // can call this safely early.
            if (componentAppLayer == null) return null;

            if (componentAppLayer.GetComponents(id, null))
            {
                throw new Exception(string.Format("ID({0}) is already existed in AppList", id));
            }
            var ret = componentAppLayer.InsertComponent(previous, id, move, userdata);
            if (ret != null)
            {
                listHandler.RemoveAll(it => it?.delete ?? false);

                foreach (var item in listHandler)
                {
                    item.handler.TryGetTarget(out var func);
                    func?.OnAddApp(id);
                }

                listHandler.RemoveAll(it => it?.delete ?? false);
            }

            UpdateEdenList();
            NotifyComponent();

            if (move)
            {
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerUserMoving, 1);
            }

            return ret;
        }

        public void RemoveComponent(String id)
        {
            FSLogger.Debug(string.Format("RemoveComponent:{0}", id));

            componentAppLayer.RemoveComponent(id);

            listHandler.RemoveAll(it => it?.delete ?? false);

            foreach (var item in listHandler)
            {
                item.handler.TryGetTarget(out var func);
                func?.OnRemoveApp(id);
            }

            listHandler.RemoveAll(it => it?.delete ?? false);

            UpdateEdenList();
            NotifyComponent();
        }

        public void RenameComponent(String oldname, String newname)
        {
            componentAppLayer.RenameComponent(oldname, newname);
            UpdateEdenList();
            NotifyComponent();
        }

        public void MoveComponent(int from, int to)
        {
            // notify change.
            List<String> ids = componentAppLayer.ChildAll().Select(c => c.ID).ToList();
            string id = null;
            if (from < ids.Count)
            {
                id = ids[from];
            }

            FSLogger.Debug($"MoveComponent from:{from}, to:{to}, id:{id}");

            componentAppLayer.MoveComponent(from, to);

            listHandler.RemoveAll(it => it?.delete ?? false);

            foreach (var item in listHandler)
            {
                item.handler.TryGetTarget(out var func);
                func?.OnMoveApp(id);
            }

            listHandler.RemoveAll(it => it?.delete ?? false);

            UpdateEdenList();
            NotifyComponent();

            // A move always counts as user movement, unlike add and insert, which set it only on
            // request.
            Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerUserMoving, 1);
        }

        public List<String> Components()
        {
            if (componentAppLayer == null) return new List<string>();
            return componentAppLayer.ChildAll().Select(c => c.ID).ToList();
        }

        public void GetLauncherComponenetCount(ref int count)
        {
            count = componentAppLayer.LauncherTileCount();
        }

        /// <summary>
        /// The list is cleared before it is filled, so it only ever holds the matches for this ID.
        /// </summary>
        public bool GetComponents(string id, ref List<Component> list, int max = 9999)
        {
            using (CheckTime check = new CheckTime($"GetComponents:{id}"))
            {
                list.Clear();
                var ret = componentFirstScreen.GetComponents(id, list, max);
                FSLogger.Debug("Count: " + list.Count);
                return ret;
            }
        }

        /// <summary>
        /// Checks only the app layer, not the system layer; false before load.
        /// </summary>
        public bool CheckComponent(string id)
        {
            FSLogger.Debug("CheckComponent : " + id);
            if (componentAppLayer == null) return false;
            var ret = componentAppLayer.Child(id) != null;
            FSLogger.Debug("CheckComponent : " + id + " ret:" + (ret ? "true" : "false"));
            return ret;
        }

        public class ObjChangeApp
        {
            /// <summary>
            /// A weak reference, so registering does not keep the listener alive.
            /// </summary>
            public WeakReference<IChangeApp> handler;
            public Boolean delete = false;

            public ObjChangeApp(WeakReference<IChangeApp> handler)
            {
                this.handler = handler;
            }
        }

        public ObjChangeApp AddAppChangeListener(IChangeApp listener)
        {
            FSLogger.Debug("AddAppChangeListener");
            var wr_listener = new WeakReference<IChangeApp>(listener);

            var obj = new ObjChangeApp(wr_listener);
            listHandler.Add(obj);

            return obj;
        }

        /// <summary>
        /// Only flags the entry; it leaves the list at the next add, insert, remove or move, so
        /// this can be called from inside a listener callback.
        /// </summary>
        public void RemoveAppChangeListener(ObjChangeApp obj)
        {
            FSLogger.Debug("RemoveAppChangeList");
            obj.delete = true;
        }

        public void AddResetListener(IReset listener)
        {
            HandlerManager.GetInstance().AddResetListener(listener);
        }

        public void RemoveResetListener(IReset listener)
        {
            HandlerManager.GetInstance().RemoveResetListener(listener);
        }

        public bool IsLoaded()
        {
            return componentAppLayer != null;
        }

        /// <summary>
        /// Asks one component, on its own thread, whether it wants focus and at what priority. A
        /// null component starts no thread and never wins.
        /// </summary>
        class CheckPriority
        {
            public Component component = null;
            public int priority = 0;
            public bool ret = false;
            global::System.Threading.Thread th = null;

            public CheckPriority(Component comp)
            {
                component = comp;

                if (comp == null)
                    return;

                FSLogger.Debug($"Before Wait : {component.ID}");
                th = new Thread(_ => m_CheckFocus());
                th.Start();
            }

            public void Wait()
            {
                if (component == null)
                    return;
                th.Join();
                FSLogger.Debug($"After Wait : {component.ID}");
            }

            private void m_CheckFocus()
            {
                FSLogger.Debug($" COMP:{component.ID}");
                if (component.WantToFocus(ref priority))
                {
                    ret = true;
                    FSLogger.Debug($"Priority:{priority} <- {component.ID} ");
                }
            }
        }

        public void LoadApp()
        {
            FSLogger.CheckTime("LoadApp - START");

            using (var check = new CheckTime("LoadApp"))
            {
                ComponentManager cm = Singleton<ComponentManager>.GetInstance();

                bgLoading.RemoveAll();

                // The thread pool is enabled only while holding its lock, so components run in the
                // pool only during this block.
                lock (Singleton<ComponentThreadPool>.GetInstance().AutoLock())
                {
                    Singleton<ComponentThreadPool>.GetInstance().SetEnable(true);

                    FSLogger.CheckTime("LoadApp - RunFirstScreen");
                    FSLogger.Debug($"Process LoadApp, start componentSystemLayer !!! : {(componentSystemLayer == null ? "null" : "not null")}");
                    // A null system layer means nothing has been loaded yet, so the whole first
                    // screen runs; later reloads run only the app layer.
                    if (componentSystemLayer == null) // first time
                    {
                        componentFirstScreen.Run(2);
                    }
                    else // not first time
                    {
                        componentAppLayer.Run(1);
                    }

                    FSLogger.Debug("Process LoadApp, start componentAppLayer ");
                    // The layer references are read back from the first screen after Run, so they
                    // point to the children that exist after this load.
                    componentSystemLayer = (ComponentSystemLayerBase)componentFirstScreen.Child(ComponentSystemLayerBase.CLASS_ID);
                    componentAppLayer = (ComponentAppLayer)componentFirstScreen.Child(ComponentAppLayer.CLASS_ID);

                    Singleton<ComponentThreadPool>.GetInstance().SetEnable(false);
                    Singleton<AppSyncManager>.GetInstance().SyncStart();
                }

                FSLogger.CheckTime("LoadApp - WantToFocus");
                List<Component> list = new List<Component>();
                Singleton<ComponentThreadPool>.GetInstance().GetComponents(list);
                FSLogger.Debug($" ThreadPool : {list.Count}");
                int min = 0;
                Component sel = null;


                using (new CheckTime("CheckWantFocus"))
                {
                    foreach (var comp in list)
                    {
                        using (new CheckTime($" WantToFocus:Comp:{comp.ID}"))
                        {
                            int priority = 0;
                            if (comp.WantToFocus(ref priority))
                            {
                                // Strict comparison: a priority of 0 or below never wins, and on
                                // equal priority the first component in the list keeps focus.
                                if (min < priority)
                                {
                                    sel = comp;
                                    min = priority;
                                }
                            }
                        }
                    }
                }

                // A second snapshot of the pool, taken after the focus scan, is the list the
                // preload order is built from.
                List<Component> oilist = new List<Component>();
                Singleton<ComponentThreadPool>.GetInstance().GetComponents(oilist);

                // With no component asking for focus, the last "s/source" in the list becomes the
                // fallback.
                if (sel == null)
                {
                    foreach (var item in list)
                    {
                        FSLogger.Debug($" COMP:{item.ID}");
                        if (item.ClassID == "s/source")
                            sel = item;
                    }
                }

                FSLogger.CheckTime("LoadApp - SetFocus");
                if (sel != null)
                {
                    // Run synchronously to avoid slow starting after reboot while the foreground application is downloading.
                    Singleton<ComponentThreadPool>.GetInstance().RunComponent(sel, false);
                    FSLogger.Debug("SetFocus : " + sel.Node + "ID:" + sel.ID);
                    try
                    {
                        BPIFactory.GetInstance().SetFocus(sel.Node);
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                }

                List<Component> newcomps = new List<Component>();
                FSLogger.CheckTime("LoadApp - Prepare preview loading thread");
                if (sel != null)
                {
                    foreach (var item in oilist)
                    {
                        FSLogger.Debug($"OLDCOMP: {item.ID}");
                    }

                    int index = oilist.FindIndex(item => item == sel);
                    // If the focused component is not in the thread pool list, fall back to the
                    // pool's own order with no distance ranking.
                    if (index < 0)
                    {
                        Singleton<ComponentThreadPool>.GetInstance().GetComponents(newcomps);
                    }
                    else
                    {
                        int maxcount = oilist.Count;

                        // maxcount starts at oilist.Count, which is never less than Count - index
                        // - 1, so this branch never runs; the loop below always walks the full
                        // list length and relies on the bounds checks.
                        if (maxcount < oilist.Count - index - 1)
                        {
                            maxcount = oilist.Count - index - 1;
                        }

                        FSLogger.Debug("   SEL COMP:" + sel.ID);
                        // Builds the background-loading order outward from the focused tile: with
                        // 5 components and the focused one at index 2, the order is 3, 1, 4, 0.
                        // Farther indexes past either end are skipped.
                        for (int count = 1; count <= maxcount; count++)
                        {
                            if (index + count < oilist.Count)
                            {
                                newcomps.Add(oilist[index + count]);
                            }

                            if (index - count >= 0)
                            {
                                newcomps.Add(oilist[index - count]);
                            }
                        }
                    }

                    foreach (var item in newcomps)
                    {
                        FSLogger.Debug($"NEWCOMP: {item.ID}");
                    }
                }

                FSLogger.Debug("-----");
                bgLoading.Set(newcomps);

                FSLogger.CheckTime("LoadApp - Register events");
                // Unregistering first keeps the listener from being registered twice when LoadApp
                // runs again after a reset.
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.MakeYourSmartHub, this);
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.MakeYourSmartHub, this);
                // A hand-off the smart hub finished before this listener was registered is taken now.
                FSEventManager.Send(OnChanged, new FSEventManager.Object(this));

                check.Check();

                // Voice commands and exported list updates are posted as an event so they run
                // after this load finishes.
                FSEventManager.Send(UpdateNoti, new FSEventManager.Object(this, null));
            }
            FSLogger.CheckTime("LoadApp - END");

        }

        void UpdateNoti(FSEventManager.Object obj)
        {
            VoiceManager voiceManager = Singleton<VoiceManager>.GetInstance();
            voiceManager.RegisterVoiceCommandList(componentSystemLayer?.ChildAll(), VCAction.CompSelect, false);
            voiceManager.RegisterVoiceCommandList(componentAppLayer?.ChildAll(), VCAction.CompSelect, true);

            UpdateEdenList();
            NotifyComponent();
        }

        public void Preloading(string id)
        {
            bgLoading.PriorityUp(id);
        }

        /// <summary>
        /// Focus rules in priority order; the first one that sets focus ends the search. The last
        /// step is the source tile whatever the entry point.
        /// </summary>
        public void SetInitialFocusID(string id)
        {
            initialFocusID = id;
        }

        /// <summary>
        /// The component the program was started to focus, once: the id is dropped whether it is found or not.
        /// </summary>
        private bool SetFocusOnInitialID()
        {
            if (string.IsNullOrEmpty(initialFocusID)) return false;
            var list = new List<Component>();
            bool found = GetComponents(initialFocusID, ref list) && list.Count > 0;
            initialFocusID = null;
            if (!found) return false;
            SetFocus(list[0]);
            return true;
        }

        public void Finish()
        {
            bgLoading.Destroy();
        }

        public void SetFocusOnShow()
        {
            using (new CheckTime("SetFocusOnShow"))
            {
                if (SetFocusOnInitialID()) return;
                // "Do not change focus if user already did with first screen" check first.
                if (SetFocusOnLastFocus()) return;
                //Trigger is SourceKey or setting, currentSource key
                if (SetFocusOnCurrentSource(true)) return;
                //Trigger is Voice Command 'Settings'
                if (SetFocusOnVoiceCommand()) return;
                //Trigger is Bixby
                if (SetFocusOnBixby()) return;
                //Trigger is Non-triggered, SICP first screen
                if (SetFocusOnLauncher()) return;

                bool ret = SetFocusOnCurrentSource(false);
                if (!ret)
                {
                    FSLogger.Error("Set Focus Componet does not exist");
                }
            }
        }

        /// <summary>
        /// Keeps the user's own earlier focus when that component asks to keep it.
        /// </summary>
        private bool SetFocusOnLastFocus()
        {
            var lastFocus = Singleton<ComponentObserver>.GetInstance().LastFocusedComponent();
            FSLogger.Debug("LastFocusedComponent ID: " + (lastFocus == null ? null : lastFocus.ID));
            if (lastFocus != null && lastFocus.WantToMaintainLastFocus())
            {
                FSLogger.Debug("SetFocusOnLastFocus !!!");
                SetFocus(lastFocus);
                return true;
            }
            return false;
        }

        private bool SetFocusOnCurrentSource(bool checkEntryPoint)
        {
            FSLogger.Debug("checkEntryPoint: " + checkEntryPoint.ToString());

            if (checkEntryPoint)
            {
                string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
                FSLogger.Debug("AppControlData: " + appControlData);
                if (appControlData == null || appControlData == "")
                {
                    return false;
                }
                // Only the "source_key" and "no_sign_popup" entry points choose the source tile
                // here.
                var json = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);
                if (!json.ContainsKey("entry_point") ||
                    (json["entry_point"] != "source_key" && json["entry_point"] != "no_sign_popup"))
                {
                    return false;
                }
            }

            if (componentSystemLayer == null)
            {
                FSLogger.Debug("SystemLayer is not created yet");
                return false;
            }
            var sourceComp = componentSystemLayer.Child("s/source");
            if (sourceComp == null)
            {
                FSLogger.Debug("s/source does not exist");
                return false;
            }
            // The source component is run first so its layer children exist before they are read.
            Singleton<ComponentThreadPool>.GetInstance().RunComponent(sourceComp, false);
            List<Component> sourceList = sourceComp?.Child("s/source.layer")?.ChildAll();

            if (sourceList == null)
            {
                return false;
            }

            // Falls back to the source tile itself when no source item asks for focus; the first
            // item that asks wins, with no priority compare.
            Component ptr = sourceComp;
            foreach(var item in sourceList)
            {
                FSLogger.Debug("item ID: " + item);
                int priority = 0;
                if (item.WantToFocus(ref priority))
                {
                    ptr = item;
                    break;
                }
            }

            SetFocus(ptr);
            FSLogger.Debug("SetFocusOnCurrentSource !!!");
            return true;
        }

        private bool SetFocusOnVoiceCommand()
        {
            string caller = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + caller);
            // Applies only when launched by the voice app with entry point "settings"; focus goes
            // to the first settings item.
            if (caller != "org.tizen.voice-app")
            {
                return false;
            }
            string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            FSLogger.Debug("AppControlData: " + appControlData);
            if (appControlData == null || appControlData == "")
            {
                return false;
            }
            var json = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);
            if (!json.ContainsKey("entry_point") || json["entry_point"] != "settings")
            {
                return false;
            }

            var setting = componentSystemLayer.Child("s/setting");
            if (setting == null)
            {
                FSLogger.Debug("s/setting does not exist");
                return false;
            }
            List<Component> settingList = setting?.Child("s/setting.layer")?.ChildAll();
            if(settingList == null || settingList.Count == 0)
            {
                return false;
            }
            var ptr = settingList[0];
            SetFocus(ptr);
            FSLogger.Debug("SetFocusOnVoiceCommand !!!");
            return true;
        }

        private bool SetFocusOnBixby()
        {
            string caller = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug($"CallerAppId: {caller}");
            if (caller != "com.quavilor.bixby-agent")
            {
                return false;
            }
            string setfocus = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.BixbySetFocusCompID);
            FSLogger.Debug($"SetFocusCompID: {setfocus}");
            if (setfocus == null || setfocus == "")
            {
                return false;
            }
            var ptr = componentSystemLayer.Child(setfocus);
            if (ptr == null)
            {
                FSLogger.Debug($"{setfocus} does not exist");
                return false;
            }
            SetFocus(ptr);
            // reset after one time use
            Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.BixbySetFocusCompID, "");
            FSLogger.Debug("SetFocusOnBixby !!!");
            return true;
        }

        private bool SetFocusOnLauncher()
        {
            if (componentSystemLayer == null || componentAppLayer == null)
            {
                FSLogger.Error("componentSystemLayer and compoenntAppLayer are null");
                return false;
            }

            bool ret = false;
            using (new CheckTime("SetFocusOnLauncher"))
            {
                int min = 0;
                Component sel = null;

                // Each CheckPriority starts its own thread, so all WantToFocus calls run at once;
                // the loop below joins them in list order, which decides ties.
                List<CheckPriority> oilist = new List<CheckPriority>();

                foreach (var id in componentSystemLayer.ChildAll().Select(c => c.ID))
                {
                    Component item = componentSystemLayer.Child(id);
                    oilist.Add(new CheckPriority(item));
                }

                foreach (var id in componentAppLayer.ChildAll().Select(c => c.ID).ToList())
                {
                    Component item = componentAppLayer.Child(id);
                    oilist.Add(new CheckPriority(item));
                }

                foreach (var item in oilist)
                {
                    item.Wait();
                    if (item.ret)
                    {
                        FSLogger.Debug($"  min:{min}, item.priority:{item.priority}, ID:{item.component.ID}");
                        // Same rule as LoadApp: priority must be above 0, and the earlier tile
                        // wins a tie.
                        if (min < item.priority)
                        {
                            sel = item.component;
                            min = item.priority;
                        }
                    }
                }

                if (sel != null)
                {
                    SetFocus(sel);
                    FSLogger.Debug("SetFocusOnLauncher !!!");
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs the component synchronously before focusing it so its node is ready.
        /// </summary>
        private void SetFocus(Component component)
        {
            // Run synchronously to avoid slow starting after reboot while the foreground application is downloading.
            Singleton<ComponentThreadPool>.GetInstance().RunComponent(component, false);

            FSLogger.Debug("SetFocus : " + component.Node + ", ID:" + component.ID);
            BPIFactory.GetInstance().SetFocus(component.Node);
        }

        /// <summary>
        /// Event callback for UpdateAll; only a Component in userdata is updated.
        /// </summary>
        static void CbUpdate(FSEventManager.Object obj)
        {
            using (new CheckTime("CbUpdate"))
            {
                if (obj.userdata is Component comp)
                {
                    FSLogger.Debug($"ID:{comp.ID}");
                    comp.UpdateAll();
                }
            }
        }

        /// <summary>
        /// The first screen and its direct children update now. Grandchildren update through
        /// separate events so the long work is split into steps.
        /// </summary>
        public void UpdateAll()
        {
            using (new CheckTime("UpdateAll"))
            {
                componentFirstScreen.UpdateElements();
                componentFirstScreen.UpdateItem();

                var child = componentFirstScreen.ChildAll();
                var toUpdate = new List<Component>();
                foreach (var item in child)
                {
                    item.UpdateElements();
                    item.UpdateItem();

                    var child2 = item.ChildAll();
                    foreach (var item2 in child2)
                    {
                        toUpdate.Add(item2);
                    }
                }

                foreach (var item in toUpdate)
                {
                    FSEventManager.Send(CbUpdate, new FSEventManager.Object(item));
                }
            }
        }

        public void UpdateAppLayer()
        {
            using (new CheckTime("UpdateAppLayer"))
            {
                componentFirstScreen.UpdateAppLayer();
            }
        }

        /// <summary>
        /// An unknown type gives 0.
        /// </summary>
        public int VisibleChildCount(AppListManager.Type type)
        {
            int count = 0;
            switch (type)
            {
                case AppListManager.Type.All:
                    count = componentAppLayer.VisibleChildCount() + componentSystemLayer.VisibleChildCount();
                    break;

                case AppListManager.Type.App:
                    count = componentAppLayer.VisibleChildCount();
                    break;

                case AppListManager.Type.System:
                    count = componentSystemLayer.VisibleChildCount();
                    break;
            }

            return count;
        }
    }
}
