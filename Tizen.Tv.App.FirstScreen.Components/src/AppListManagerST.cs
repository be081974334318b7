/*
 * Keeps the first-screen component tree: a root component whose system-layer and app-layer
 * children are found only after LoadApp runs them. LoadApp picks a focus target, queues the other
 * components for background preloading in neighbour order, registers for the smart hub hand-off
 * and then posts UpdateNoti. Each app-layer change goes the same way: change the layer, notify the
 * weakly held listeners, then republish the list as a JSON file and as the LauncherList config
 * string. A polling thread reports a demo file on the first USB mount through EventManager, and
 * CbCheckDemo adds or removes the demo tile using two static flags. Reset and hand-off events from
 * config, Vdb and the disclaimer reload or trim the app layer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using ConfigAdapter = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <summary>
    /// Listens to config string and int keys, to Vdb values and to disclaimer changes. The
    /// constructor registers the int, Vdb and disclaimer listeners; LoadApp registers the
    /// MakeYourSmartHub string listener.
    /// </summary>
    public class AppListManagerST : IExceptionLog, IConfigStrListener, IConfigIntListener, IChangeValue, IDisclaimerChangedListener
    {
        /// <summary>
        /// Root of the tree. The two layer fields below are looked up as its children after it has
        /// run.
        /// </summary>
        internal Component componentFirstScreen = null;
        internal ComponentSystemLayer componentSystemLayer = null;
        /// <summary>
        /// Stays null until LoadApp has run. IsLoaded tests this field, so callbacks that arrive
        /// early check it and return.
        /// </summary>
        internal ComponentAppLayer componentAppLayer = null;
        internal FSMessagePort messagePort = new FSMessagePort("AppListManager");
        /// <summary>
        /// Deferred removal: entries are dropped only when their delete flag is set, and only while
        /// a notification pass prunes the list.
        /// </summary>
        internal List<ObjChangeApp> listHandler = new List<ObjChangeApp>();
        /// <summary>
        /// Made in the constructor and destroyed in the finalizer. LoadApp clears it, then sets it
        /// again with the preload order.
        /// </summary>
        internal BGLoading bgLoading = null;

        /// <summary>
        /// Static, so all instances share these flags. previous is true while the demo file was
        /// last reported present. init becomes true once the first-report cleanup of the demo tile
        /// has run.
        /// </summary>
        internal static bool previous = false;
        internal static bool init = false;
        internal static readonly string COMP_DEMO = "d/demo";

        /// <summary>
        /// The root component must already be allocated in ComponentManager; otherwise construction
        /// fails before any listener or thread is set up.
        /// </summary>
        public AppListManagerST()
        {
            using (CheckTime check = new CheckTime("AppListManagerST:Constructor"))
            {
                try
                {
                    // Whatever the lookup throws is logged and replaced by a generic Exception, so
                    // callers see only the "AllocInstance" message.
                    componentFirstScreen = Singleton<ComponentManager>.GetInstance().Instance(ComponentFirstScreen.CLASS_ID, null);
                }
                catch (Exception e)
                {
                    Logger.Debug("ComponentManager::AllocInstance function shall be invoked.");
                    Logger.Exception(e);
                    throw new Exception("Should invoke ComponentManager::AllocInstance");
                }

                check.Check();

                Logger.RegisterException(this);
                bgLoading = new BGLoading();
                bgLoading.Create();

                // Starts the endless polling loop in m_CheckDemo. It touches no component itself
                // and posts its findings to CbCheckDemo through EventManager.
                Thread demoThread = new Thread(_ => m_CheckDemo());
                demoThread.Start();

                // The MakeYourSmartHub string listener is not registered here; LoadApp registers
                // it each time it runs.
                Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
                ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.FirstScreenReset, this);
                ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.FirstScreenResetReady, this);
                ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.SmartHubResetEvent, this);
                Singleton<Vdb>.GetInstance().RegisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
            }
        }

        /// <summary>
        /// Undoes the constructor's registrations and also the MakeYourSmartHub registration that
        /// LoadApp added, then destroys bgLoading.
        /// </summary>
        ~AppListManagerST()
        {
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.FirstScreenReset, this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.FirstScreenResetReady, this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.SmartHubResetEvent, this);
            Logger.UnregisterException(this);
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.MakeYourSmartHub, this);
            bgLoading.Destroy();
            Singleton<Vdb>.GetInstance().UnregisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
        }

        /// <summary>
        /// Builds "&lt;store&gt;;true|PreloadingCount;N|MAX;M|BEGIN;" followed by "|id;flag" for
        /// each app-layer tile and "|END;total". With N=1 and tiles A(Selected), B(Selected),
        /// C(Always), the tail is "BEGIN;|A;true|B;false|C;true|END;3".
        /// </summary>
        protected void NotifyComponent()
        {
            FSWebAppCommon webCommon = new FSWebAppCommon();
            String setting = string.Format("{0};true", "com.quavilor.tv.store");
            int preloadingCount = 0;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumberOfPreloading, out preloadingCount);
            Logger.Debug("PreloadingCount: " + preloadingCount);
            setting += string.Format("|PreloadingCount;{0}|MAX;{1}|BEGIN;", preloadingCount, AppListManager.MAX_TILE);

            int totalcount = 0;
            // Components() returns an empty list before LoadApp, so the string is then just the
            // header plus "|END;0".
            foreach (var id in Components())
            {
                string mid, iid;
                Component.SeperateComponentID(id, out mid, out iid);

                List<Component> l = new List<Component>();
                // The search starts at the root, and only the first match is used. An id with no
                // match is skipped and is not counted.
                GetComponents(id, ref l);
                Component cs = l.FirstOrDefault();
                if (cs == null) continue;
                string storedId = cs.InstanceID;
                Logger.Debug(string.Format("  launcher/list : instanceID:{0}, storedId:{1}", cs.InstanceID, storedId));
                // An empty InstanceID falls back to the plain ID, which is always published as
                // false.
                if (!string.IsNullOrEmpty(storedId))
                {
                    var res = cs.WantToPreload();
                    switch (res)
                    {
                        case Component.Preloading.Always:
                            setting += string.Format("|{0};true", storedId);
                            break;
                        // Selected tiles share the PreloadingCount budget in list order. The first
                        // N of them get true and later ones get false.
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
                    Logger.Debug(string.Format("   {0} -> {1}", cs.InstanceID, res));
                }
                else
                {
                    setting += string.Format("|{0};false", cs.ID);
                }
                Logger.Debug(string.Format("   Result:{0}", setting));
                // Counts every published entry, true or false, so END matches the number of
                // "|id;flag" pairs after BEGIN.
                totalcount++;
            }

            setting += string.Format("|END;{0}", totalcount);
            // Other processes read the result through the LauncherList config key.
            ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.LauncherList, setting);
        }

        /// <summary>
        /// Only MakeYourSmartHub is handled. Any other string key throws.
        /// </summary>
        public void OnChange(ConfigAdapter.EStrKey key, String changedValue)
        {
            switch (key)
            {
                case ConfigAdapter.EStrKey.MakeYourSmartHub:
                    OnMakeYourSmartHub(key, changedValue);
                    break;

                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        /// <summary>
        /// Dispatches the three int keys registered in the constructor. The handlers only log; any
        /// other key throws.
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            switch (key)
            {
                case ConfigAdapter.EIntKey.FirstScreenReset:
                    OnFirstScreenReset(key, changedValue);
                    break;

                case ConfigAdapter.EIntKey.FirstScreenResetReady:
                    OnFirstScreenResetReady(key, changedValue);
                    break;

                case ConfigAdapter.EIntKey.SmartHubResetEvent:
                    OnSmartHubResetEvent(key, changedValue);
                    break;

                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        public void OnChangeValue(Vdb.StringKey key, string value)
        {
        }

        /// <summary>
        /// Only TriggerSmartHubReset is acted on. Other Vdb keys are ignored without an exception,
        /// unlike the config handlers.
        /// </summary>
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
            // Only the value 1 resets; 0 or any other value is ignored.
            if (value == 1)
            {
                using (CheckTime check = new CheckTime($"OnTriggerSmartHubReset value: {value}"))
                {
                    m_Reset();
                }
            }
        }

        /// <summary>
        /// Removes web app, browser and TVPLUS live TV tiles from the app layer. It uses
        /// componentAppLayer directly, so listeners, UpdateEdenMobile and NotifyComponent do not
        /// run for these removals. The final InsertComponent does run them if a live TV tile is
        /// added.
        /// </summary>
        private void m_Reset()
        {
            using (CheckTime check = new CheckTime("m_Reset"))
            {
                // Before LoadApp there is nothing to reset, so the call does nothing.
                if (componentAppLayer != null)
                {
                    Logger.Debug("Delete all webapps.");
                    List<string> list = new List<string>();
                    foreach (var item in componentAppLayer.ChildAll())
                    {
                        // Comp d/webapp, org.tizen.browser should be deleted.
                        if (item.ClassID == "d/webapp" || item.ClassID == "org.tizen.browser" || item.ID == "s/livetv@TVPLUS")
                        {
                            // Ids are collected first and removed in a second loop, so removal
                            // does not happen while ChildAll is being enumerated.
                            list.Add(item.ID);
                        }
                    }

                    foreach (var id in list)
                    {
                        Logger.Debug($"RemoveComponent [{id}]");

                        componentAppLayer.RemoveComponent(id);

                        // Removing the browser tile also blanks ThirdPartyInternetPreviousId.
                        if (id == "org.tizen.browser")
                        {
                            Logger.Debug($"Change for empty value");
                            ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.ThirdPartyInternetPreviousId, "");
                        }
                    }

                    // Livetv Component doesn't exist under clean install
                    if (componentAppLayer.ChildAll().Find(x => x.ClassID.StartsWith("s/livetv")) == null)
                    {
                        // Any class id starting with "s/livetv" counts as present. Only when none
                        // exists is the RF tile inserted, with a null previous id, as the setup
                        // entry.
                        string livetv = "s/livetv@RF";
                        Logger.Debug($"[No LiveTV Component] Add {livetv} to show Setup TV.");
                        InsertComponent(null, livetv, false, null);
                    }
                }
            }
        }

        private void OnFirstScreenReset(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug($"OnFirstScreenReset {changedValue}");
        }

        private void OnFirstScreenResetReady(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("OnFirstScreenResetReady");
        }

        private void OnSmartHubResetEvent(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("OnSmartHubResetEvent");
        }

        /// <summary>
        /// A reset happens only when the default disclaimer agreement is false. An agreement leaves
        /// the tiles untouched.
        /// </summary>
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

        /// <summary>
        /// Runs on the EventManager dispatch with param[0] as the mount path and param[1] as
        /// whether the demo file exists. Example: the file is missing on the first report, so init
        /// is set and any demo tile is removed. The file then appears, so the tile is inserted and
        /// previous becomes true. The file goes away, so the tile is removed and previous becomes
        /// false.
        /// </summary>
        private void CbCheckDemo(EventManager.Object o)
        {
            // Reports that arrive before LoadApp are dropped. The next poll, three seconds later,
            // reports again.
            if (!IsLoaded()) return; // Not initialized yet.

            var path = o.param[0] as string;
            Logger.Debug($"previous:{previous}, init:{init}");
            // An empty path means no USB mount path was found, which is handled like a removed
            // device.
            if (path != "")
            {
                var found = (bool)o.param[1];
                Logger.Debug($"FileCheck:{found}, previous:{previous}, init:{init}");

                if (found)
                {
                    if (!previous) // add
                    {
                        // The CheckComponent guard keeps InsertComponent from throwing on a demo
                        // tile that already exists.
                        if (!CheckComponent(COMP_DEMO))
                        {
                            InsertComponent(null, COMP_DEMO, false, null);
                        }

                        previous = true;
                    }
                }
                else // remove
                {
                    if (previous) // remove
                    {
                        if (CheckComponent(COMP_DEMO))
                        {
                            RemoveComponent(COMP_DEMO);
                        }

                        previous = false;
                    }
                    else // nothing to do
                    {
                        // The first not-found report removes a demo tile that exists then. Later
                        // not-found reports with previous false do nothing.
                        if (!init) // if init, remove it
                        {
                            init = true;

                            if (CheckComponent(COMP_DEMO))
                            {
                                RemoveComponent(COMP_DEMO);
                            }
                        }
                    }
                }
            }
            else // removed device
            {
                // With the device gone, the one-time cleanup and the present-to-absent removal
                // both apply, each guarded by CheckComponent.
                if (!init)
                {
                    if (CheckComponent(COMP_DEMO))
                    {
                        RemoveComponent(COMP_DEMO);
                    }

                    init = true;
                }

                if (previous)
                {
                    if (CheckComponent(COMP_DEMO))
                    {
                        RemoveComponent(COMP_DEMO);
                    }

                    previous = false;
                }
            }
        }

        /// <summary>
        /// Waits 10 seconds, then polls every 3 seconds. A poll is skipped, and no report is sent,
        /// while power is not On or while UsbMounted cannot be read or is 0.
        /// </summary>
        private void m_CheckDemo()
        {
            FSThread.SetName("DemoThread");

            Thread.Sleep(10000);

            PowerManager pm = new PowerManager();

            string path;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.MountPathName, out path);
            // The file looked for is the MountPathName config value plus "-demo", placed under the
            // USB mount path.
            path += "-demo";

            Logger.Debug($"->{path}");

            while (true)
            {
                Thread.Sleep(3000);

                if (pm.PowerState() != PowerManager.State.On)
                {
                    continue;
                }

                if (!ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.UsbMounted, out var usbStatus) || usbStatus == 0)
                {
                    continue;
                }

                string mntPath = "";
                // Only the first USB from GetUSBs is checked.
                foreach (var usb in USBInfo.GetUSBs())
                {
                    mntPath = usb.MountPath;
                    Logger.Debug($"USB MountPath : {mntPath}");
                    break;
                }

                var exist = false;

                Logger.Debug($"previous:{previous}, init:{init}");
                // With no mount path, exist stays false, and the empty path tells CbCheckDemo that
                // the device is gone.
                if (mntPath != "")
                {
                    FileInfo info = new FileInfo(mntPath + "/" + path);
                    exist = info.Exists;
                }

                EventManager.Send(CbCheckDemo, new EventManager.Object(null, new object[] { mntPath, exist }));
            }
        }

        /// <summary>
        /// EventManager callback posted by LoadApp. It passes null as the changed value, which
        /// OnMakeYourSmartHub only logs; that method reads the key from config itself.
        /// </summary>
        private void OnChanged(EventManager.Object obj)
        {
            Logger.Debug("A");
            AppListManagerST app = (AppListManagerST)obj.userdata;
            app.OnMakeYourSmartHub(ConfigAdapter.EStrKey.MakeYourSmartHub, null);
        }

        /// <summary>
        /// Acts only when the stored config value is exactly "done". With no system layer yet, all
        /// of the root's children are removed; otherwise only the app layer is cleared. LoadApp
        /// then rebuilds the tree and, at its end, posts OnChanged again, which comes back here
        /// through the event queue.
        /// </summary>
        private void OnMakeYourSmartHub(ConfigAdapter.EStrKey key, String changedValue)
        {
            Logger.Debug("OnMakeYourSmartHub : " + changedValue);

            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.MakeYourSmartHub, out string makeYourSmartHub);
            if (makeYourSmartHub == "done")
            {
                using (CheckTime check = new CheckTime("OnMakeYourSmartHub done"))
                {
                    // The whole unregister, reload, remove and reload sequence runs inside one
                    // bulk operation on BPI.
                    using (BPI.GetInstance().NewBulkOperation())
                    {
                        Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TryMakeYourSmartHub, 1);
                        // Voice commands for the old children are unregistered before they are
                        // removed. UpdateNoti, posted by LoadApp, registers the new ones.
                        Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommandList(componentSystemLayer?.ChildAll(), VCAction.CompSelect, false);
                        Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommandList(componentAppLayer?.ChildAll(), VCAction.CompSelect, false);

                        Logger.Debug($"componentSystemLayer : {(componentSystemLayer == null ? "null" : "not null")}");
                        componentSystemLayer?.ReloadSmartHub(false);
                        componentAppLayer?.ReloadSmartHub(false);
                        // A null system layer means LoadApp has not completed yet; the else branch
                        // handles a hub that was already loaded.
                        if (componentSystemLayer == null) // notdone -> done
                        {
                            BPI.GetInstance().RemoveItem(componentFirstScreen.Node);
                            componentFirstScreen.RemoveChildAll();
                        }
                        else // done -> done
                        {
                            BPI.GetInstance().RemoveItem(componentAppLayer?.Node);
                            componentAppLayer?.RemoveChildAll();
                        }

                        LoadApp();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the static app-layer cache; no instance is needed.
        /// </summary>
        public static void Clear()
        {
            AppLayerCache.Clear();
        }

        /// <summary>
        /// A list of apps in which each app carries only a store_id field.
        /// </summary>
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

        /// <summary>
        /// Holds a single id string.
        /// </summary>
        class Comp
        {
            public string id;

            public Comp(string id)
            {
                this.id = id;
            }
        }

        /// <summary>
        /// A data list of Comp entries.
        /// </summary>
        class AppList
        {
            public List<Comp> data;
        }

        /// <summary>
        /// Reads launcher data from both layers on the calling thread, then serialises and writes
        /// it on LazyThread. Both layers must exist, so this must not run before LoadApp.
        /// </summary>
        private void UpdateEdenMobile()
        {
            // list
            var comps = new List<EdenMobileLaunchers>();
            componentSystemLayer.GetEdenMobileAllData(ref comps);
            componentAppLayer.GetEdenMobileAllData(ref comps);

            // The closure captures comps. The layers are read before the job is queued, so later
            // tree changes do not alter this snapshot.
            LazyThread.RegisterJob(new DelegateJob(_ =>
            {
                var json = JsonConvert.SerializeObject(comps);

                Logger.Debug("DATA:" + json);
                if (!string.IsNullOrEmpty(json))
                {
                    // Removes only a null accelerators field followed by a comma. For example,
                    // {"id":"x","accelerators":null,"n":1} becomes {"id":"x","n":1}, while a
                    // trailing null accelerators field stays.
                    json = json.Replace("\"accelerators\":null,", "");
                }

                Logger.Debug("=> DATA:" + json);

                // Creates the output directory on first use so that the FileInfo.Open below can
                // create the file.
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
                    // FileMode.Create truncates any earlier list, so the file holds only the
                    // latest snapshot.
                    using (var fs = fi.Open(FileMode.Create))
                    {
                        using (var sw = new StreamWriter(fs))
                        {
                            sw.Write(json);
                            sw.Flush();

                            using (Bundle data = new Bundle())
                            {
                                // The message is sent only after the write and flush, so a
                                // receiver that reads the file on notice sees the full content. If
                                // the receiving app is not running, no message is sent.
                                bool isRunning = ApplicationManager.IsRunning("rcr-device");
                                if (isRunning)
                                {
                                    Logger.Debug("rcr-device(edenMobile) is running");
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
                    Logger.Debug("Exception :" + e);
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }
            ), null);
        }

        /// <summary>
        /// Requires LoadApp to have run. A duplicate id throws before anything changes. Listeners
        /// hear about the add only if the layer accepted it, but the published lists are refreshed
        /// either way.
        /// </summary>
        public bool AddComponent(string id, bool move, object userdata = null)
        {
            if (componentAppLayer.GetComponents(id, null))
            {
                throw new Exception(string.Format("ID({0}) is already existed in AppList", id));
            }
            var ret = componentAppLayer.AddComponent(id, move, userdata);

            if (ret)
            {
                // Pruning before the loop skips listeners already marked deleted. Pruning again
                // afterwards drops those that called RemoveAppChangeListener during the callback.
                listHandler.RemoveAll(it => it?.delete ?? false);

                foreach (var item in listHandler)
                {
                    // A listener that has been garbage collected yields null and is skipped. Its
                    // entry stays in the list until its delete flag is set.
                    item.handler.TryGetTarget(out var func);
                    func?.OnAddApp(id);
                }

                listHandler.RemoveAll(it => it?.delete ?? false);
            }

            UpdateEdenMobile();
            NotifyComponent();

            // TriggerUserMoving is set only when the caller asks for a move.
            if (move)
            {
                // TriggerUserMoving is set only when the caller asks for a move.
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerUserMoving, 1);
            }

            return ret;
        }

        /// <summary>
        /// The previous parameter hides the static previous flag inside this method. It returns
        /// null before LoadApp, and it throws on a duplicate id like AddComponent does.
        /// </summary>
        public Component InsertComponent(String previous, String id, bool move, object userdata)
        {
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

            UpdateEdenMobile();
            NotifyComponent();

            if (move)
            {
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerUserMoving, 1);
            }

            return ret;
        }

        /// <summary>
        /// Does not check that the id exists. Listeners are told of the removal whatever the layer
        /// did.
        /// </summary>
        public void RemoveComponent(String id)
        {
            Logger.Debug(string.Format("RemoveComponent:{0}", id));

            componentAppLayer.RemoveComponent(id);

            listHandler.RemoveAll(it => it?.delete ?? false);

            foreach (var item in listHandler)
            {
                item.handler.TryGetTarget(out var func);
                func?.OnRemoveApp(id);
            }

            listHandler.RemoveAll(it => it?.delete ?? false);

            UpdateEdenMobile();
            NotifyComponent();
        }

        /// <summary>
        /// Renames the tile and republishes both lists; change listeners are not notified.
        /// </summary>
        public void RenameComponent(String oldname, String newname)
        {
            componentAppLayer.RenameComponent(oldname, newname);
            UpdateEdenMobile();
            NotifyComponent();
        }

        /// <summary>
        /// The id is read before the move, because afterwards the index from no longer points at
        /// the moved tile. When from is past the end, the id reported to listeners is null.
        /// </summary>
        public void MoveComponent(int from, int to)
        {
            // notify change.
            List<String> ids = componentAppLayer.Components();
            string id = null;
            if (from < ids.Count)
            {
                id = ids[from];
            }

            Logger.Debug($"MoveComponent from:{from}, to:{to}, id:{id}");

            componentAppLayer.MoveComponent(from, to);

            listHandler.RemoveAll(it => it?.delete ?? false);

            foreach (var item in listHandler)
            {
                item.handler.TryGetTarget(out var func);
                func?.OnMoveApp(id);
            }

            listHandler.RemoveAll(it => it?.delete ?? false);

            UpdateEdenMobile();
            NotifyComponent();

            // Unlike Add and Insert, a move always sets TriggerUserMoving.
            Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerUserMoving, 1);
        }

        public List<String> Components()
        {
            // Returns an empty list before LoadApp, so callers can iterate without checking.
            if (componentAppLayer == null) return new List<string>();
            return componentAppLayer.Components();
        }

        public void GetLauncherComponenetCount(ref int count)
        {
            count = componentAppLayer.LauncherTileCount();
        }

        /// <summary>
        /// Clears the caller's list first, so the list must not be null. The search starts at the
        /// root, so matches may come from either layer.
        /// </summary>
        public bool GetComponents(string id, ref List<Component> list)
        {
            using (CheckTime check = new CheckTime($"GetComponents:{id}"))
            {
                list.Clear();
                var ret = componentFirstScreen.GetComponents(id, list);
                Logger.Debug("Count: " + list.Count);
                return ret;
            }
        }

        /// <summary>
        /// Looks only at direct children of the app layer and returns false before LoadApp.
        /// </summary>
        public bool CheckComponent(string id)
        {
            Logger.Debug("CheckComponent : " + id);
            if (componentAppLayer == null) return false;
            var ret = componentAppLayer.Child(id) != null;
            Logger.Debug("CheckComponent : " + id + " ret:" + (ret ? "true" : "false"));
            return ret;
        }

        /// <summary>
        /// Token returned to a subscriber. The weak reference keeps this manager from holding the
        /// listener alive, and delete marks the entry for the next prune.
        /// </summary>
        public class ObjChangeApp
        {
            public WeakReference<IChangeApp> handler;
            public Boolean delete = false;

            public ObjChangeApp(WeakReference<IChangeApp> handler)
            {
                this.handler = handler;
            }
        }

        public ObjChangeApp AddAppChangeListener(IChangeApp listener)
        {
            Logger.Debug("AddAppChangeListener");
            var wr_listener = new WeakReference<IChangeApp>(listener);

            var obj = new ObjChangeApp(wr_listener);
            listHandler.Add(obj);

            return obj;
        }

        /// <summary>
        /// Removal is deferred: the entry stays in listHandler until the next add, insert, remove
        /// or move pass prunes it.
        /// </summary>
        public void RemoveAppChangeListener(ObjChangeApp obj)
        {
            Logger.Debug("RemoveAppChangeList");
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
        /// Runs one component's WantToFocus on its own thread so that SetFocusOnLauncher can query
        /// all tiles at once. A null component starts no thread, and ret stays false.
        /// </summary>
        class CheckPriority
        {
            public Component component = null;
            public int priority = 0;
            public bool ret = false;
            System.Threading.Thread th = null;

            public CheckPriority(Component comp)
            {
                component = comp;

                if (comp == null)
                    return;

                Logger.Debug($"Before Wait : {component.ID}");
                th = new Thread(_ => m_CheckFocus());
                th.Start();
            }

            public void Wait()
            {
                if (component == null)
                    return;
                // The Join makes priority and ret, written by the worker thread, safe to read
                // after Wait returns.
                th.Join();
                Logger.Debug($"After Wait : {component.ID}");
            }

            private void m_CheckFocus()
            {
                Logger.Debug($" COMP:{component.ID}");
                if (component.WantToFocus(ref priority))
                {
                    ret = true;
                    Logger.Debug($"Priority:{priority} <- {component.ID} ");
                }
            }
        }

        /// <summary>
        /// The first call runs the whole root with depth 2; later calls rerun only the app layer
        /// with depth 1. Focus then goes to the component with the highest positive priority, or
        /// else to an "s/source" component. The rest of the pool is queued for preloading outward
        /// from the focused tile.
        /// </summary>
        public void LoadApp()
        {
            Logger.CheckTime("LoadApp - START");

            using (var check = new CheckTime("LoadApp"))
            {
                ComponentManager cm = Singleton<ComponentManager>.GetInstance();

                // Clears the previous preload queue so a reload does not load stale components.
                bgLoading.RemoveAll();

                lock (Singleton<ComponentThreadPool>.GetInstance().AutoLock())
                {
                    // The thread pool is enabled only while the tree runs and is disabled again
                    // before the lock is released.
                    Singleton<ComponentThreadPool>.GetInstance().SetEnable(true);

                    Logger.CheckTime("LoadApp - RunFirstScreen");
                    Logger.Debug($"Process LoadApp, start componentSystemLayer !!! : {(componentSystemLayer == null ? "null" : "not null")}");
                    if (componentSystemLayer == null) // first time
                    {
                        componentFirstScreen.Run(2);
                    }
                    else // not first time
                    {
                        componentAppLayer.Run(1);
                    }

                    Logger.Debug("Process LoadApp, start componentAppLayer ");
                    // The layers are read after running, because they are children that the run
                    // creates or refreshes.
                    componentSystemLayer = (ComponentSystemLayer)componentFirstScreen.Child(ComponentSystemLayer.CLASS_ID);
                    componentAppLayer = (ComponentAppLayer)componentFirstScreen.Child(ComponentAppLayer.CLASS_ID);

                    Singleton<ComponentThreadPool>.GetInstance().SetEnable(false);
                    Singleton<AppSyncManager>.GetInstance().SyncStart();
                }

                Logger.CheckTime("LoadApp - WantToFocus");
                List<Component> list = new List<Component>();
                Singleton<ComponentThreadPool>.GetInstance().GetComponents(list);
                Logger.Debug($" ThreadPool : {list.Count}");
                // min starts at 0 and the comparison is strict, so a component reporting priority
                // 0 or less is never chosen. On equal priorities the earlier component in the list
                // wins.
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
                                if (min < priority)
                                {
                                    sel = comp;
                                    min = priority;
                                }
                            }
                        }
                    }
                }

                List<Component> oilist = new List<Component>();
                Singleton<ComponentThreadPool>.GetInstance().GetComponents(oilist);

                if (sel == null)
                {
                    // The loop has no break, so with several "s/source" class ids the last one in
                    // the list is taken.
                    foreach (var item in list)
                    {
                        Logger.Debug($" COMP:{item.ID}");
                        if (item.ClassID == "s/source")
                            sel = item;
                    }
                }

                Logger.CheckTime("LoadApp - SetFocus");
                if (sel != null)
                {
                    // Run synchronously to avoid slow starting after reboot while the foreground application is downloading.
                    Singleton<ComponentThreadPool>.GetInstance().RunComponent(sel, false);
                    Logger.Debug("SetFocus : " + sel.Node + "ID:" + sel.ID);
                    try
                    {
                        // A failed SetFocus is only logged, so loading continues to preview
                        // scheduling.
                        BPI.GetInstance().SetFocus(sel.Node);
                    }
                    catch (Exception e)
                    {
                        Logger.Exception(e);
                    }
                }

                List<Component> newcomps = new List<Component>();
                Logger.CheckTime("LoadApp - Prepare preview loading thread");
                if (sel != null)
                {
                    foreach (var item in oilist)
                    {
                        Logger.Debug($"OLDCOMP: {item.ID}");
                    }

                    // If the focused component is not in the second snapshot, the whole pool is
                    // preloaded in pool order.
                    int index = oilist.FindIndex(item => item == sel);
                    if (index < 0)
                    {
                        Singleton<ComponentThreadPool>.GetInstance().GetComponents(newcomps);
                    }
                    else
                    {
                        int maxcount = oilist.Count;

                        if (maxcount < oilist.Count - index - 1)
                        {
                            maxcount = oilist.Count - index - 1;
                        }

                        Logger.Debug("   SEL COMP:" + sel.ID);
                        // Alternates after and before the focused tile. Example: [A,B,C,D,E] with
                        // C focused gives D, B, E, A; once both ends are passed, further counts
                        // add nothing.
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
                        Logger.Debug($"NEWCOMP: {item.ID}");
                    }
                }
                else
                {
                    // With no focused component the pool is preloaded in its own order, so no queued tile is left unloaded.
                    Singleton<ComponentThreadPool>.GetInstance().GetComponents(newcomps);
                }

                Logger.Debug("-----");
                bgLoading.Set(newcomps);

                Logger.CheckTime("LoadApp - Register events");
                // Runs on every LoadApp, including reloads from OnMakeYourSmartHub. The unregister
                // comes before the register.
                ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.MakeYourSmartHub, this);
                ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.MakeYourSmartHub, this);
                // A hand-off the smart hub finished before this listener was registered is taken now.
                EventManager.Send(OnChanged, new EventManager.Object(this));

                check.Check();

                // Voice commands and the published lists are refreshed later, on the event queue,
                // after LoadApp returns.
                EventManager.Send(UpdateNoti, new EventManager.Object(this, null));
            }
            Logger.CheckTime("LoadApp - END");

        }

        /// <summary>
        /// Registers voice selection commands for both layers' children, with a different final
        /// flag for each, then republishes the JSON file and LauncherList.
        /// </summary>
        void UpdateNoti(EventManager.Object obj)
        {
            VoiceManager voiceManager = Singleton<VoiceManager>.GetInstance();
            voiceManager.RegisterVoiceCommandList(componentSystemLayer?.ChildAll(), VCAction.CompSelect, false);
            voiceManager.RegisterVoiceCommandList(componentAppLayer?.ChildAll(), VCAction.CompSelect, true);

            UpdateEdenMobile();
            NotifyComponent();
        }

        public void Preloading(string id)
        {
            // Moves the id up in the background preload queue.
            bgLoading.PriorityUp(id);
        }

        /// <summary>
        /// Tries the strategies in a fixed order and stops at the first that sets focus. The last
        /// resort is the source tile without the entry-point check.
        /// </summary>
        public void SetFocusOnShow()
        {
            using (new CheckTime("SetFocusOnShow"))
            {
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
                    Logger.Error("Set Focus Componet does not exist");
                }
            }
        }

        private bool SetFocusOnLastFocus()
        {
            var lastFocus = Singleton<ComponentObserver>.GetInstance().LastFocusedComponent();
            Logger.Debug("LastFocusedComponent ID: " + (lastFocus == null ? null : lastFocus.ID));
            if (lastFocus != null && lastFocus.WantToMaintainLastFocus())
            {
                Logger.Debug("SetFocusOnLastFocus !!!");
                SetFocus(lastFocus);
                return true;
            }
            return false;
        }

        /// <summary>
        /// With checkEntryPoint true, AppControlData must be JSON whose entry_point is "source_key"
        /// or "no_sign_popup", for example {"entry_point":"source_key"}. Text that is not valid
        /// JSON makes Newtonsoft.Json throw here.
        /// </summary>
        private bool SetFocusOnCurrentSource(bool checkEntryPoint)
        {
            Logger.Debug("checkEntryPoint: " + checkEntryPoint.ToString());

            if (checkEntryPoint)
            {
                string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
                Logger.Debug("AppControlData: " + appControlData);
                if (appControlData == null || appControlData == "")
                {
                    return false;
                }
                var json = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);
                if (!json.ContainsKey("entry_point") ||
                    (json["entry_point"] != "source_key" && json["entry_point"] != "no_sign_popup"))
                {
                    return false;
                }
            }

            if (componentSystemLayer == null)
            {
                Logger.Debug("SystemLayer is not created yet");
                return false;
            }
            var sourceComp = componentSystemLayer.Child("s/source");
            if (sourceComp == null)
            {
                Logger.Debug("s/source does not exist");
                return false;
            }
            // The source component is run synchronously before its layer children are read, so its
            // children list is filled in.
            Singleton<ComponentThreadPool>.GetInstance().RunComponent(sourceComp, false);
            List<Component> sourceList = sourceComp?.Child("s/source.layer")?.ChildAll();

            if (sourceList == null)
            {
                return false;
            }

            Component ptr = sourceComp;
            // The first child that wants focus wins, whatever its priority. If none does, focus
            // stays on the source component itself.
            foreach(var item in sourceList)
            {
                Logger.Debug("item ID: " + item);
                int priority = 0;
                if (item.WantToFocus(ref priority))
                {
                    ptr = item;
                    break;
                }
            }

            SetFocus(ptr);
            Logger.Debug("SetFocusOnCurrentSource !!!");
            return true;
        }

        /// <summary>
        /// Applies only when the caller is the voice app and entry_point is "settings". Focus goes
        /// to the first child of "s/setting.layer".
        /// </summary>
        private bool SetFocusOnVoiceCommand()
        {
            string caller = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug("CallerAppId: " + caller);
            if (caller != "org.tizen.voice-app")
            {
                return false;
            }
            string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            Logger.Debug("AppControlData: " + appControlData);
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
                Logger.Debug("s/setting does not exist");
                return false;
            }
            List<Component> settingList = setting?.Child("s/setting.layer")?.ChildAll();
            if(settingList == null || settingList.Count == 0)
            {
                return false;
            }
            var ptr = settingList[0];
            SetFocus(ptr);
            Logger.Debug("SetFocusOnVoiceCommand !!!");
            return true;
        }

        /// <summary>
        /// Focuses the system-layer child named by BixbySetFocusCompID, only when the caller id
        /// matches. The key is blanked after use, so a later show does not reuse it.
        /// </summary>
        private bool SetFocusOnBixby()
        {
            string caller = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug($"CallerAppId: {caller}");
            if (caller != "com.quavilor.bixby-agent")
            {
                return false;
            }
            string setfocus = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.BixbySetFocusCompID);
            Logger.Debug($"SetFocusCompID: {setfocus}");
            if (setfocus == null || setfocus == "")
            {
                return false;
            }
            var ptr = componentSystemLayer.Child(setfocus);
            if (ptr == null)
            {
                Logger.Debug($"{setfocus} does not exist");
                return false;
            }
            SetFocus(ptr);
            // reset after one time use
            Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.BixbySetFocusCompID, "");
            Logger.Debug("SetFocusOnBixby !!!");
            return true;
        }

        /// <summary>
        /// Starts a CheckPriority thread for every system-layer and app-layer tile, then joins them
        /// in that order. The highest positive priority wins, and on a tie the earlier one, system
        /// layer first, is kept.
        /// </summary>
        private bool SetFocusOnLauncher()
        {
            if (componentSystemLayer == null || componentAppLayer == null)
            {
                Logger.Error("componentSystemLayer and compoenntAppLayer are null");
                return false;
            }

            bool ret = false;
            using (new CheckTime("SetFocusOnLauncher"))
            {
                int min = 0;
                Component sel = null;

                List<CheckPriority> oilist = new List<CheckPriority>();

                foreach (var id in componentSystemLayer.AppList())
                {
                    Component item = componentSystemLayer.Child(id);
                    oilist.Add(new CheckPriority(item));
                }

                foreach (var id in componentAppLayer.Components())
                {
                    Component item = componentAppLayer.Child(id);
                    oilist.Add(new CheckPriority(item));
                }

                foreach (var item in oilist)
                {
                    item.Wait();
                    if (item.ret)
                    {
                        Logger.Debug($"  min:{min}, item.priority:{item.priority}, ID:{item.component.ID}");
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
                    Logger.Debug("SetFocusOnLauncher !!!");
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs the component synchronously before focusing it. Unlike LoadApp, exceptions from
        /// BPI.SetFocus reach the caller.
        /// </summary>
        private void SetFocus(Component component)
        {
            // Run synchronously to avoid slow starting after reboot while the foreground application is downloading.
            Singleton<ComponentThreadPool>.GetInstance().RunComponent(component, false);

            Logger.Debug("SetFocus : " + component.Node + ", ID:" + component.ID);
            BPI.GetInstance().SetFocus(component.Node);
        }

        /// <summary>
        /// Event callback for one component. Userdata that is not a Component is ignored.
        /// </summary>
        static void CbUpdate(EventManager.Object obj)
        {
            using (new CheckTime("CbUpdate"))
            {
                if (obj.userdata is Component comp)
                {
                    Logger.Debug($"ID:{comp.ID}");
                    comp.UpdateAll();
                }
            }
        }

        /// <summary>
        /// The root and its direct children are updated at once. Each grandchild is posted as its
        /// own CbUpdate event, so the deeper work is spread across the event queue.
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
                    EventManager.Send(CbUpdate, new EventManager.Object(item));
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
        /// Both layers must exist. An enum value not listed here gives 0.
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

        /// <summary>
        /// Returns the component's own DebugInfo text for the given depth.
        /// </summary>
        public string MakeComponentInfo(int depth, Component cs)
        {
            string data = "";

            data += cs.DebugInfo(depth);

            return data;
        }

        /// <summary>
        /// Produces "# BEGIN", then "# SystemLayer" and "# AppLayer" sections that list each id
        /// followed by its matching components at depth 1, then "# END". Requires LoadApp to have
        /// run.
        /// </summary>
        public string DebugInfo()
        {
            string data = "";

            data += "# BEGIN----------\n";

            data += "# SystemLayer\n";
            foreach (var item in componentSystemLayer.AppList())
            {
                data += item + "\n";
                List<Component> list = new List<Component>();
                if (GetComponents(item, ref list))
                {
                    foreach (var comp in list)
                    {
                        data += MakeComponentInfo(1, comp);
                    }
                }
            }
            data += "# AppLayer\n";
            foreach (var item in componentAppLayer.Components())
            {
                data += item + "\n";
                List<Component> list = new List<Component>();
                if (GetComponents(item, ref list))
                {
                    foreach (var comp in list)
                    {
                        data += MakeComponentInfo(1, comp);
                    }
                }
            }

            data += "# END  ----------\n";

            return data;
        }
    }
}
