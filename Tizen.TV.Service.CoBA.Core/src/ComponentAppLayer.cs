/*
 * Keeps the launcher's ordered list of app tiles (m_control.listComponent) in step with the
 * layerApp cache, the BPI view nodes and the voice commands, so that each add, insert, remove,
 * rename or move updates all of them. Run subscribes to three config string keys, OnExit drops
 * them, and OnChange routes each change to its handler. The share-list key makes a round trip:
 * UpdateShareList publishes the current IDs as JSON, and OnUpdateShareList applies incoming
 * removed/added/moved deltas while availableToUpdate blocks republishing. A thread started in the
 * constructor polls a USB drive for the demo package and hands each result to CbCheckDemo through
 * FSEventManager.Send. OnExit stops that thread by setting escape and releasing semCheckDemo.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications;
using Tizen.Uix.VoiceControl;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Layer component that owns the app tiles and receives config string changes through the
    /// IConfigStrListener.OnChange callback.
    /// </summary>
    internal class ComponentAppLayer : ComponentAppLayerBase, IConfigStrListener
    {
        /// <summary>
        /// ID of the demo tile: CbCheckDemo inserts it when the demo package is installed and
        /// removes it when the package file is no longer on the USB drive.
        /// </summary>
        internal static readonly string COMP_DEMO = "d/demo";
        /// <summary>
        /// JSON shape of the app_layer object in the share list; Json.NET writes these exact
        /// property names, so renaming one changes the stored format.
        /// </summary>
        private class ShareListAppLayer
        {
            /// <summary>
            /// Full target order of component IDs. The three lists below are optional deltas, and
            /// OnUpdateShareList treats a null one as no change of that kind.
            /// </summary>
            public List<string> list { get; set; }
            public List<string> added { get; set; }
            public List<string> removed { get; set; }
            public List<string> moved { get; set; }
        }
        /// <summary>
        /// Top-level wrapper so the JSON reads as {"app_layer": {...}}.
        /// </summary>
        private class ShareListRootObject
        {
            public ShareListAppLayer app_layer { get; set; }
        }

        /// <summary>
        /// Cache created in the constructor; each list change made here is mirrored into it by ID
        /// or index.
        /// </summary>
        AppLayerCache layerApp = null;
        /// <summary>
        /// Cleared while OnUpdateShareList applies an incoming list, so UpdateShareList skips
        /// publishing until the finally block sets it back; volatile because the flag can be read
        /// from other threads.
        /// </summary>
        private volatile bool availableToUpdate = true;

        /// <summary>
        /// Per-ID marker used while OnUpdateShareList walks the target list; None entries only give
        /// position and set prev.
        /// </summary>
        enum ShareListType
        {
            None,
            Added,
            Removed,
            Moved
        }

        /// <summary>
        /// Set once by OnExit; the demo thread checks it after every wait and exits when it is
        /// true.
        /// </summary>
        bool escape = false;
        /// <summary>
        /// Starts with a count of zero, so WaitOne acts as a timed sleep, and OnExit's single
        /// Release wakes the thread early.
        /// </summary>
        Semaphore semCheckDemo = new Semaphore(0, 50);
        /// <summary>
        /// Install-progress subscription kept so OnExit can detach it; while it is non-null,
        /// CbCheckDemo does not subscribe again.
        /// </summary>
        private EventHandler<PackageManagerEventArgs> eventHandler = null;

        /// <summary>
        /// The cache is created first because the control wraps it. The demo thread starts at once,
        /// before Run. It is not marked as a background thread, so it keeps running until escape is
        /// set.
        /// </summary>
        public ComponentAppLayer(Component parent, string instanceId)
            : base(parent, ComponentAppLayerBase.CLASS_ID, instanceId)
        {
            layerApp = new AppLayerCache(this);
            m_control = new CompAppLayerControl(this, new CompAppLayerCache(layerApp));

            Thread thr = new Thread(new ParameterizedThreadStart((unused) =>
            {
                m_CheckDemo();
            }));
            thr.Start();
        }

        /// <summary>
        /// Factory with the (parent, instanceId) signature used to create this layer.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new ComponentAppLayer(parent, instanceId);
        }

        /// <summary>
        /// Undoes Run's three registrations. The escape guard makes Release happen at most once, so
        /// repeated OnExit calls cannot overfill the semaphore. Finally it detaches the
        /// install-progress handler if one was attached.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();

            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.TV_EDEN_CONTAINER_INFO, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.FirstScreenShareList, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.TV_EDEN_DIFFERENCE_RECOMMENDED, this);

            FSLogger.Debug(string.Format("OnExit escape:{0}", escape));
            if (!escape)
            {
                escape = true;
                semCheckDemo.Release();
            }
            if (eventHandler != null)
            {
                PackageManager.InstallProgressChanged -= eventHandler;
                eventHandler = null;
            }
        }

        /// <summary>
        /// Config callbacks can only reach OnChange after these registrations, which follow
        /// base.Run.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.TV_EDEN_CONTAINER_INFO, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.FirstScreenShareList, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.TV_EDEN_DIFFERENCE_RECOMMENDED, this);
        }

        /// <summary>
        /// The tile at from is fetched and its position read before base.OnMove runs, so the KPI
        /// event gets the index from before the move. Setting the status to Normal clears
        /// WaitingForUserResponse, which AddComponent sets for move mode.
        /// </summary>
        public override void OnMove(int from, int to)
        {
            FSLogger.Debug("OnMove from:" + from + " , to:" + to);

            AppListManager ba = new AppListManager();

            var moveItem = m_control.listComponent[from];
            moveItem.SetStatus(Component.Status.Normal);

            int index;
            string text;
            moveItem.PositionIndex(out index, out text);

            base.OnMove(from, to);

            ba.MoveComponent(from, to);

            KPIManager.SendMoveLauncher(moveItem, index);
        }

        /// <summary>
        /// Does no work for the entity; removals go through RemoveComponent.
        /// </summary>
        public override void OnRemove(BPI.Entity entity)
        {
        }

        public override int LauncherTileCount()
        {
            return m_control.listComponent.Count;
        }

        /// <summary>
        /// Returns true and shows the too-many-items popup once the list already holds MAX_TILE
        /// tiles, so the next add is refused. AddComponent returns false and InsertComponent
        /// returns null in that case.
        /// </summary>
        private bool CheckMax()
        {
            if (m_control.listComponent.Count >= AppListManager.MAX_TILE)
            {
                List<MessageBox.Button> buttons = new List<MessageBox.Button>
                {
                    new MessageBox.Button(ResourceBaseComponent.Text(ResourceBaseComponent.TextType.BtnOk), OnOkButtonSelected)
                };
                MessageBox popup = new MessageBox(
                    ResourceBaseComponent.MessageBoxTitle(ResourceBaseComponent.MessageType.TooManyItems),
                    ResourceBaseComponent.MessageBoxContent(ResourceBaseComponent.MessageType.TooManyItems), buttons, 0,
                    DimType.Dim);

                popup.Show();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pressing OK only sends the max-popup KPI event.
        /// </summary>
        private void OnOkButtonSelected()
        {
            KPIManager.SendMaxPopup();
        }

        /// <summary>
        /// Appends a tile at the end. The component is Run before it goes into the list and cache.
        /// In move mode it starts as WaitingForUserResponse and BPI is asked to move its node;
        /// otherwise its elements and item are drawn at once. Returns false for a full launcher, an
        /// unknown id or any exception.
        /// </summary>
        public override bool AddComponent(string id, bool move, object userdata)
        {
            if (CheckMax())
            {
                return false;
            }

            try
            {
                FSLogger.Debug("AddComponent ID:" + id);
                Component comp = ComponentManager.GetInstance().Instance(id, this);
                if (comp == null)
                {
                    FSLogger.Error("ComponentMangaer doesn't component such as " + id);
                    return false;
                }

                if (move)
                {
                    comp.SetStatus(Component.Status.WaitingForUserResponse);
                }

                if (userdata != null)
                {
                    comp.SetUserData(userdata);
                }

                comp.Run();
                m_control.listComponent.Add(comp);

                layerApp.AddComponent(id);

                CompAppLayerControl.AttachMenu(comp);

                if (move)
                {
                    // `as string` gives null for non-string userdata, so hotplug is true only when
                    // userdata is the HOTPLUG_POSTFIX string itself.
                    bool isHotplug = Manager.Globals.HOTPLUG_POSTFIX == userdata as string;
                    BPIFactory.GetInstance().RequestMove(comp.Node, isHotplug);
                }
                else
                {
                    comp.UpdateElements();
                    comp.UpdateItem();
                }
                VoiceManager.GetInstance().RegisterVoiceCommand(comp.VoiceName(), VCAction.CompSelect, comp, true);
                return true;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Inserts after the tile whose ID is previous and returns the new component, or null on a
        /// full launcher or on any failure. An unknown previous makes FindIndex return -1, and the
        /// thrown exception is caught and logged.
        /// </summary>
        public override Component InsertComponent(string previous, string id, bool move, object userdata)
        {
            if (CheckMax())
            {
                return null;
            }

            Component component = null;
            try
            {
                FSLogger.Debug("InsertComponent // PreviousID:" + previous + ", ID:" + id);
                // With no previous this stays 0, so the default target is index 1, after the first
                // tile. On an empty list the clamp below brings it back to 0.
                int previousIndex = 0;
                if (!string.IsNullOrEmpty(previous))
                {
                    previousIndex = m_control.listComponent.FindIndex((_comp) => _comp.ID == previous);
                    FSLogger.Debug(string.Format("previousIndex:{0}", previousIndex));
                    if (previousIndex == -1)
                    {
                        throw new Exception("previousIndex should not -1");
                    }
                }

                // Counts tiles that pass the contentId or InstanceID test and remembers the ID of
                // the last match. The count itself is later used as an insert position.
                int lastQuavilorService1Index = 0;
                string lastQuavilorService1Id = "";
                bool existQuavilorService1 = false;
                PreviewManager pm = new PreviewManager();
                foreach (Component comp in m_control.listComponent)
                {
                    string contentId = "";
                    pm.Get(comp.InstanceID, "contentId", ref contentId);
                    FSLogger.Debug(" ID:" + comp.ID + " / instanceID:" + comp.InstanceID + " / contentId:" + contentId);
                    if (contentId == "QUAVILOR_SERVICE1" || comp.InstanceID == "3201710015067")
                    {
                        lastQuavilorService1Index++;
                        lastQuavilorService1Id = comp.ID;
                        existQuavilorService1 = true;
                    }
                }

                int insertIndex = 0;

                FSLogger.Debug(string.Format("previousIndex:{0}, lastQuavilorService1Index:{1}", previousIndex, lastQuavilorService1Index));

                // Example: two matching tiles and no previous gives count 2 > 0, so the new tile
                // goes at index 2 and previous becomes the last match's ID. With no match and
                // previous at index 3, it goes at index 4.
                if (existQuavilorService1 && lastQuavilorService1Index > previousIndex)
                {
                    insertIndex = lastQuavilorService1Index;
                    previous = lastQuavilorService1Id;
                }
                else
                {
                    insertIndex = previousIndex + 1;

                    int maxCount = m_control.listComponent.Count;
                    if (maxCount < insertIndex)
                    {
                        FSLogger.Debug(string.Format("Insert Index [{0}] is greater than total count [{1}]", insertIndex, maxCount));
                        insertIndex = maxCount;
                    }
                }

                FSLogger.Debug(string.Format("Coordinated Insert Index:{0}, Previous ID:{1}", insertIndex, previous));

                // Resolved after previous may have been replaced, so Run gets the adjusted
                // neighbour.
                Component prev = Child(previous);

                component = ComponentManager.GetInstance().Instance(id, this);
                if (component == null)
                {
                    throw new Exception(id + " component is not exist in ComponentManager");
                }

                if (userdata != null)
                {
                    component.SetUserData(userdata);
                }

                component.Run(prev);

                m_control.listComponent.Insert(insertIndex, component);
                // The cache is told the neighbour's ID, not the index used for the list.
                layerApp.InsertComponent(previous, id);

                CompAppLayerControl.AttachMenu(component);

                // Unlike AddComponent, move mode here neither sets WaitingForUserResponse nor
                // passes a hotplug flag.
                if (move)
                {
                    BPIFactory.GetInstance().RequestMove(component.Node);
                }
                else
                {
                    component.UpdateElements();
                    component.UpdateItem();
                }
                VoiceManager.GetInstance().RegisterVoiceCommand(component.VoiceName(), VCAction.CompSelect, component, true);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return null;
            }
            return component;
        }

        /// <summary>
        /// An unknown id makes Child return null. The null-conditional calls then hand null to the
        /// voice and BPI calls, while the cache removal still runs with the id. Voice commands are
        /// dropped before the component leaves its parent.
        /// </summary>
        public override void RemoveComponent(string id)
        {
            using (new CheckTime("RemoveComponent id: " + id))
            {
                Component component = Child(id);
                VoiceManager.GetInstance().UnregisterVoiceCommand(component?.VoiceName(), VCAction.CompSelect, component, true);
                layerApp.RemoveComponent(id);
                component?.Parent.RemoveChild(component);
                BPIFactory.GetInstance().RemoveItem(component?.Node);
            }
        }

        /// <summary>
        /// Looks up the tile by its old full ID. SeperateComponentID splits newname, and its second
        /// output becomes the tile's ID, while the cache gets both full names. If the old ID is not
        /// found, the current IDs are only logged and nothing changes.
        /// </summary>
        public override void RenameComponent(string oldname, string newname)
        {
            try
            {
                FSLogger.Debug("RenameComponent From:" + oldname + ", To:" + newname);

                Component comp = m_control.listComponent.Find(it => it.ID == oldname);
                if (comp != null)
                {
                    string original, oldClassId;
                    Component.SeperateComponentID(newname, out original, out oldClassId);
                    comp.SetID(oldClassId);

                    layerApp.RenameComponent(oldname, newname);

                    comp.UpdateElements();
                    comp.UpdateItem();
                }
                else
                {
                    foreach (Component tmp in m_control.listComponent)
                    {
                        FSLogger.Debug("ID:" + tmp.ID);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Removes then inserts, so to is an index in the shortened list. For example, [A,B,C,D]
        /// with from 0 and to 2 becomes [B,C,A,D]. Only the moved tile is redrawn, and the cache
        /// gets the same two indexes.
        /// </summary>
        public override void MoveComponent(int from, int to)
        {
            Component component = m_control.listComponent[from];
            m_control.listComponent.RemoveAt(from);
            m_control.listComponent.Insert(to, component);
            m_control.listComponent[to].UpdateAll();

            layerApp.MoveComponent(from, to);
        }

        public override void ReloadSmartHub(bool force = false)
        {
            layerApp.ReloadSmartHub(force);
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, in launcher order. Tiles that do not
        /// implement IEdenMobile are skipped.
        /// </summary>
        public override void GetEdenMobileAllData(ref List<IEdenMobile> list)
        {
            foreach (Component comp in m_control.listComponent)
            {
                FSLogger.Debug("comp.ID:" + comp.ID);
                IEdenMobile obj = comp as IEdenMobile;
                if (obj != null)
                {
                    list.Add(obj);
                }
                else
                {
                    FSLogger.Debug("data is null!");
                }
            }
        }

        /// <summary>
        /// Only the three keys registered in Run are expected; any other key throws. A change to
        /// the recommended-difference key republishes the current list whatever its value.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.TV_EDEN_CONTAINER_INFO:
                    OnMakeYourSmartHub(key, changedValue);
                    break;
                case FSConfigAdapter.StrKey.FirstScreenShareList:
                    OnUpdateShareList(changedValue);
                    break;
                case FSConfigAdapter.StrKey.TV_EDEN_DIFFERENCE_RECOMMENDED:
                    UpdateShareList();
                    break;
                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        /// <summary>
        /// Ignores changedValue and re-reads the key, acting only when it reads "done". Inside one
        /// bulk-operation scope it sets the Vdb flag and unregisters voice commands while the
        /// children still exist. It then reloads the cache, removes this layer's node and all
        /// children, and rebuilds the tiles through LoadApp.
        /// </summary>
        private void OnMakeYourSmartHub(FSConfigAdapter.StrKey key, string changedValue)
        {
            if (!Internal.IsEdenProfile)
            {
                FSLogger.Debug("It is not Eden profile, ignore it");
                return;
            }
            FSLogger.Debug("OnMakeYourSmartHub : " + changedValue);
            string value;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.TV_EDEN_CONTAINER_INFO, out value);
            if (value == "done")
            {
                using (new CheckTime("OnMakeYourSmartHub done"))
                {
                    using (BPIFactory.GetInstance().NewBulkOperation())
                    {
                        Vdb.GetInstance().Set(Vdb.IntegerKey.TryMakeYourSmartHub, 1);
                        VoiceManager.GetInstance().UnregisterVoiceCommandList(ChildAll(), VCAction.CompSelect, false);
                        ReloadSmartHub();
                        BPIFactory.GetInstance().RemoveItem(Node);
                        RemoveChildAll();

                        AppListManager ba = new AppListManager();
                        ba.LoadApp();
                    }
                }
            }
        }

        /// <summary>
        /// Publishes only the full ID list. Json.NET writes the unset deltas as null by default, so
        /// if this value comes back through OnChange, OnUpdateShareList finds no deltas and returns
        /// early.
        /// </summary>
        public void UpdateShareList()
        {
            if (availableToUpdate)
            {
                using (new CheckTime("Update db/eden/share/list"))
                {
                    List<string> list = m_control.listComponent.Select(comp => comp.ID).ToList();
                    ShareListRootObject jsonObject = new ShareListRootObject()
                    {
                        app_layer = new ShareListAppLayer()
                        {
                            list = list,
                        }
                    };
                    string json = JsonConvert.SerializeObject(jsonObject);
                    FSLogger.Debug("db/eden/share/list - [" + json + "]");
                    FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.FirstScreenShareList, json);
                }
            }
            else
            {
                FSLogger.Debug("skip UpdateShareList");
            }
        }

        /// <summary>
        /// Applies an incoming share list with updates blocked; the finally block restores
        /// availableToUpdate even on early returns. A null or empty value, unreadable JSON, a
        /// missing list or no deltas at all stops it before anything changes.
        /// </summary>
        private void OnUpdateShareList(string changedValue)
        {
            if (string.IsNullOrEmpty(changedValue))
            {
                FSLogger.Error("Invalid db/eden/share/list");
                return;
            }

            try
            {
                availableToUpdate = false;
                ShareListRootObject jsonResult = null;
                try
                {
                    jsonResult = JsonConvert.DeserializeObject<ShareListRootObject>(changedValue);
                }
                catch (Exception e)
                {
                    FSLogger.Error(string.Format("Exception: {0}", e));
                }
                if (jsonResult?.app_layer?.list == null)
                {
                    FSLogger.Error("Cannot deserialize json from [" + changedValue + "]");
                    return;
                }

                bool isModifyAdded = jsonResult.app_layer.added != null;
                bool isModifyRemoved = jsonResult.app_layer.removed != null;
                bool isModifyMoved = jsonResult.app_layer.moved != null;

                if (!isModifyAdded && !isModifyRemoved && !isModifyMoved)
                {
                    FSLogger.Error("No Change!!!");
                    return;
                }
                FSLogger.Debug(string.Format("Total Count: [{0}]", jsonResult.app_layer.list.Count));
                AppListManager manager = new AppListManager();
                try
                {
                    // Removals run first, so later indexes come from a list that no longer holds
                    // the removed tiles.
                    if (isModifyRemoved)
                    {
                        foreach (string id in jsonResult.app_layer.removed)
                        {
                            FSLogger.Debug("share/list -- Removed: [" + id + "]");
                            manager.RemoveComponent(id);
                        }
                    }
                    // Builds one entry per target ID marked None. A duplicate ID makes
                    // ToDictionary throw, which the catch below handles by resyncing with
                    // UpdateEdenList.
                    Dictionary<string, ShareListType> dicList = jsonResult.app_layer.list.ToDictionary(item => item, item => ShareListType.None);
                    if (isModifyAdded)
                    {
                        foreach (string id in jsonResult.app_layer.added)
                        {
                            FSLogger.Debug("share/list -- Added: [" + id + "]");
                            dicList[id] = ShareListType.Added;
                        }
                    }
                    if (isModifyMoved)
                    {
                        foreach (string id in jsonResult.app_layer.moved)
                        {
                            FSLogger.Debug("share/list -- Moved: [" + id + "]");
                            dicList[id] = ShareListType.Moved;
                        }
                    }

                    // Holds the ID walked just before the current one, so each Added tile is
                    // inserted after its target predecessor. For example, list [A,B,C] with added
                    // [C] inserts C after B.
                    string prev = null;
                    foreach (KeyValuePair<string, ShareListType> kvPair in dicList)
                    {
                        string id = kvPair.Key;
                        switch (kvPair.Value)
                        {
                            case ShareListType.Added:
                                // HDMI IDs are split. If SourceManager reports the source as a
                                // live TV cable box, the ID is swapped for the s/livetv ID with
                                // the same class part, unless that tile already exists, in which
                                // case the HDMI ID is kept.
                                if (id.StartsWith("s/source.layer.hdmi"))
                                {
                                    string original, classId;
                                    Component.SeperateComponentID(id, out original, out classId);

                                    SourceInfo sourceInfo;
                                    SourceManager.GetInstance().GetSourceInfo(classId, out sourceInfo);
                                    if (SourceManager.GetInstance().IsLiveTVCableBox(sourceInfo))
                                    {
                                        FSLogger.Debug("    [" + id + "] is LiveTV STB!");
                                        string tvId = Component.ComponentID("s/livetv", classId);
                                        if (!manager.CheckComponent(tvId))
                                        {
                                            FSLogger.Debug("    LiveTV STB --> [" + tvId + "]");
                                            id = tvId;
                                        }
                                        else
                                        {
                                            FSLogger.Debug("    Already exists on Launcher - [" + tvId + "]");
                                        }
                                    }
                                }
                                manager.InsertComponent(prev, id);
                                break;

                            case ShareListType.Moved:
                                // fromIndex is the tile's current position and toIndex its
                                // position in the target list.
                                int fromIndex = m_control.listComponent.Select(comp => comp.ID).ToList().IndexOf(id);
                                int toIndex = dicList.Keys.ToList().IndexOf(id);
                                FSLogger.Debug(string.Format("    From:[{0}] To:[{1}]", fromIndex, toIndex));
                                // The neighbour node is chosen by direction. Moving C in [A,B,C,D]
                                // to index 1 gives 1 < 2, so the node at 0 (A) is used. Moving A
                                // from 0 to 2 uses the node currently at 2 (C), because slots
                                // shift once A leaves.
                                object prevObject = toIndex == 0
                                    ? null : toIndex < fromIndex
                                    ? m_control.listComponent[toIndex - 1].Node
                                    : m_control.listComponent[toIndex].Node;
                                object nextObject = m_control.listComponent[fromIndex].Node;
                                BPIFactory.GetInstance().MoveItem(null, prevObject, nextObject);
                                layerApp.MoveComponent(fromIndex, toIndex);
                                break;
                        }
                        // Set for every entry, including None ones and the swapped livetv ID.
                        prev = id;
                    }

                    // The Eden list is resynced after the walk, and also in the catch before the
                    // exception is logged.
                    if (isModifyAdded | isModifyMoved | isModifyRemoved)
                    {
                        manager.UpdateEdenList();
                    }
                }
                catch (Exception e)
                {
                    manager.UpdateEdenList();
                    FSLogger.Exception(e);
                }
            }
            finally
            {
                availableToUpdate = true;
            }
        }

        /// <summary>
        /// Reads param as built by m_CheckDemo: [0] USB mount path, [1] whether the package file
        /// exists, [2] package name. When the file exists, the demo tile is added if the package is
        /// installed; otherwise an install is started. When the file is absent, the tile is removed
        /// and the package uninstalled.
        /// </summary>
        private void CbCheckDemo(FSEventManager.Object o)
        {
            string Path = o.param[0] as string;
            string packageName = o.param[2].ToString();
            bool Exist = (bool)o.param[1];

            AppListManager alm = new AppListManager();

            FSLogger.Debug(string.Format("FileCheck:{0}", Exist));
            if (Exist)
            {
                bool installed = ComponentInstaller.ExistComponentByPackageId(packageName);

                FSLogger.Debug(string.Format("packageName:{0} : {1}", packageName, installed));
                if (installed)
                {
                    if (!alm.CheckComponent(COMP_DEMO))
                    {
                        // A null previous places the demo tile at index 1, or after the matched
                        // tiles, as traced in InsertComponent.
                        InsertComponent(null, COMP_DEMO, false, null);
                    }
                }
                else
                {
                    // The package file is expected directly under the mount path, named after the
                    // package with a .tpk extension.
                    string fullpath = Path + "/" + packageName + ".tpk";
                    bool rt = ComponentInstaller.InstallTpkComponent(packageName, fullpath);

                    if (rt)
                    {
                        ToastPopup t = new ToastPopup("Start installing demo package");
                        t.Show();
                    }

                    if (eventHandler == null)
                    {
                        // The lambda captures this call's packageName. The handler stays attached
                        // until OnExit.
                        eventHandler = (object sender, PackageManagerEventArgs e) => PackageInstallEvent(sender, e, packageName);
                        PackageManager.InstallProgressChanged += eventHandler;
                    }
                }
            }
            else
            {
                if (alm.CheckComponent(COMP_DEMO))
                {
                    RemoveComponent(COMP_DEMO);
                }

                bool installed = ComponentInstaller.ExistComponentByPackageId(packageName);

                if (installed)
                {
                    ComponentInstaller.UninstallTpkComponent(packageName);
                }
            }
        }

        /// <summary>
        /// Reacts only to events for the demo package; either a Completed state or progress 100
        /// counts as finished.
        /// </summary>
        private void PackageInstallEvent(object sender, PackageManagerEventArgs e, string packageName)
        {
            FSLogger.Debug(string.Format("e.PackageId:{0}, e.State:{1}, e.Progress:{2}", e.PackageId, e.State, e.Progress));
            if (e.PackageId == packageName)
            {
                if (e.State == PackageEventState.Completed || e.Progress == 100)
                {
                    ToastPopup t = new ToastPopup("Demo package is installed");
                    t.Show();
                }
            }
        }

        /// <summary>
        /// First waits up to 10 seconds, then polls every 5 seconds until escape is set. Ticks are
        /// skipped while power is not On or while HIDDEN_FW_DOWNLOAD_ON cannot be read or is 0;
        /// every other tick sends one result to CbCheckDemo.
        /// </summary>
        private void m_CheckDemo()
        {
            FSThread.SetName("DemoThread");

            // Returns on timeout or on OnExit's Release; escape is checked afterwards to tell the
            // two apart.
            semCheckDemo.WaitOne(10000);
            if (escape)
            {
                FSLogger.Debug("escape DemoThread");
                return;
            }

            PowerManager pm = new PowerManager();
            FSLogger.Debug("->com.quavilor.tv.coba.demo.tpk");
            while (!escape)
            {
                semCheckDemo.WaitOne(5000);
                if (escape)
                {
                    FSLogger.Debug("escape DemoThread");
                    break;
                }
                if (pm.PowerState() != PowerManager.State.On)
                {
                    continue;
                }

                int hiddenMenu;
                if (!FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HIDDEN_FW_DOWNLOAD_ON, out hiddenMenu) || hiddenMenu == 0)
                {
                    continue;
                }

                string Path = "";

                // Only the first USB device is used.
                foreach (USBInfo usbInfo in USBInfo.GetUSBs())
                {
                    Path = usbInfo.MountPath;
                    FSLogger.Debug("USB MountPath : " + Path);
                    break;
                }

                bool Exist = false;

                // With no USB drive, Exist stays false, so CbCheckDemo removes the demo tile and
                // uninstalls the package.
                if (Path != "")
                {
                    FileInfo file = new FileInfo(Path + "/com.quavilor.tv.coba.demo.tpk");
                    Exist = file.Exists;
                }

                // The argument order must match the param indexes CbCheckDemo reads.
                FSEventManager.Send<FSEventManager.Object>(CbCheckDemo, new FSEventManager.Object(null, Path, Exist, "com.quavilor.tv.coba.demo"));
            }
            FSLogger.Debug("DemoThread Terminated");
        }
    }
}
