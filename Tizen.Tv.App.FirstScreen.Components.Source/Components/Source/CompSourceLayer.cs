using System;
using System.Linq;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    /// <summary>
    /// ComponentSourceLayer Component
    /// </summary>
    public class CompSourceLayer : Component, IChangeApp
    {
        /// <summary>
        /// Component Class ID of ComponentSource
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer";

        AppListManager alm = null;
        public SourceKeyEventHandler keyEventHandler = null;
        private bool activated = false;
        private string addedToHomeSourceID = null;
        private string addedToHomeRvuID = null;

        // keep object instance to prevent GB
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        /// <summary>
        /// Constructor of CompSource
        /// </summary>
        /// <param name="parent">ComponentSourceLayer Component</param>
        /// <param name="instanceId">instance id of CompSource Component</param>
        public CompSourceLayer(Component parent, string instanceId) :
            base(parent, CLASS_ID, instanceId)
        {
            using (new CheckTime("CompSourceLayer:Constructor"))
            {

                // This layer has exactly one element.
                Elements = new[]{
                    new CompSourceLayerElement(this) as Element
                };

                // The single layer element is made current straight away.
                CurrentElement = Elements[0];

                // Set as Control. Main Component should be Control.
                m_control = null;

                // Set a circular list of child components
                alm = new AppListManager(this);

                // Set handler to handle key event
                keyEventHandler = new SourceKeyEventHandler(this);

                // Set activation flag to enable component
                activated = true;

            }
        }

        /// <summary>
        /// Destructor of CompSource
        /// </summary>
        ~CompSourceLayer()
        {
            Logger.Debug("Finalize");
        }

        /// <summary>
        /// called when the component is exited
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            Logger.Info("OnExit");

            // Set activation flag to enable component
            activated = false;

            // remove subscribe event handler
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            // remove subscribe event handler
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;

            // handler to handle key event
            keyEventHandler = null;

            // alm has circular list of child components 
            alm = null;

            // release this component
            m_control = null;

            CurrentElement = null;
            Elements = null;
        }

        /// <summary>
        /// create new CompSource Component.<br/>
        /// This method will be used when alloc ComponentSource<br/>
        /// pseudo constructor of CompSource
        /// </summary>
        /// <param name="parent">Source Component</param>
        /// <param name="instanceId">instance ID of CompSource Component</param>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceLayer(parent, instanceId);
        }

        /// <summary>
        /// Event handler - CurrentSourceEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            Logger.Debug("OnCurrentSourceEvent : " + e.sourceID, "OnCurrentSourceEvent");
        }

        /// <summary>
        /// Event handler - SourceListChangedEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Modified, Removed, Added sourceList</param>
        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            Logger.Debug("CompSourceLayer - SourceListChanged", "OnSourceListChangedEvent");
            UpdateChildItems(e);

        }

        /// <summary>
        /// make list items belows to source component 
        /// </summary>
        /// <param name="args">Modified, removed, added sourceList</param>
        private void UpdateChildItems(SourceListChangedEventArgs args)
        {
            // After OnExit, late source-list events are dropped here. This keeps them from
            // rebuilding m_control on a component that is shutting down.
            if(!activated)
            {
                Logger.Error("CompSourceLayer is not activated!!!");
                return;
            }

            // Run passes null for the first load. In that case the MBR list is left unchanged and
            // ProcessRemovedList returns at once.
            if (args != null)
            {
                Logger.Debug(string.Format("Modified : {0}  Removed : {1}  Added : {2}  MbrChanged : {3}",
                    args.modifiedList.Count, args.removedList.Count, args.addedList.Count, args.mbrChangedList.Count));

                // Update MBR source information
                SourceData.GetInstance().MbrChangedList = args.mbrChangedList;
            }

            // refresh control if null
            if (m_control == null)
            {
                // The control is created lazily on the first update and kept across later events.
                // OnExit clears it, and the next update builds it again.
                m_control = new ComponentControl(this, new CompSourceLayerCache()); 
            }

            // update remoced source from home
            ProcessRemovedList(args);

            // Removals run before Load, so the reload no longer has to show sources that were
            // already taken off home.
            m_control.Load();
        }

        /// <summary>
        /// Update removed LiveTV sources from home
        /// </summary>
        /// <param name="args"></param>
        private void ProcessRemovedList(SourceListChangedEventArgs args)
        {
            // A null args means the first load, when there is nothing to remove.
            if(args == null) return;

            // remove items
            foreach (string removed in args.removedList)
            {
                // The lookup matches on InstanceID, while removal below uses comp.ID. A removed id
                // with no matching child is skipped, and so is every id while m_control or its
                // list is null.
                Component comp = m_control?.listComponent?.Find(item => item.InstanceID.Equals(removed));
                if (comp == null)
                {
                    Logger.Debug("removed item is not exitst : " + removed);
                    continue;
                }

                //Remove main source from home
                Logger.Debug("removed item : " + comp.ID);
                RemoveFromHome(comp.ID);

                //Remove LiveTV from home
                string id = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, comp.InstanceID);
                Logger.Debug("removed item [LiveTV] : " + id);
                RemoveFromHome(id);

                // check removing item is exit to autosource change or not
                keyEventHandler?.ResetAutoSourceChange(comp.ID);

            }
        }


        #region Handle Child Component
        /// <summary>
        /// Add new child component
        /// </summary>
        /// <param name="childID">source id : e.g.   source.hdmi.2</param>
        /// <param name="rvuID">the RVU tile whose menu asked, for the add's KPI</param>
        /// <returns></returns>
        public bool AddToHome(string childID, string rvuID = null)
        {
            if (alm == null)
            {
                Logger.Error($"[{childID}] ==> alm is null!!!");
                return false;
            }

            // Exceptions from AddComponent are logged and reported as a false result instead of
            // being thrown to the caller.
            try
            {
                if (alm.AddComponent(childID, true))
                {
                    // The id is stored so that OnMoveApp can match the later move callback for
                    // this add. Each new successful add overwrites it.
                    addedToHomeSourceID = childID;
                    addedToHomeRvuID = rvuID;
                    Logger.Debug($"   AddToHome requested - ID:{childID}");
                    return true;
                }

                Logger.Debug($"   AddToHome Failed - ID:{childID}");

                return false;
            }
            catch (Exception e)
            {
                Logger.Error($"[{childID}] ==> Exception: {e}");
            }
            return false;
        }

        /// <summary>
        /// Remove child component
        /// </summary>
        /// <param name="childID">source id : e.g.   s/source.hdmi.2</param>
        public void RemoveFromHome(string childID)
        {
            alm?.RemoveComponent(childID);
        }

        /// <summary>
        /// check whether the child component already exists
        /// </summary>
        /// <param name="childID">source id : e.g.   s/source.hdmi.2</param>
        /// <returns></returns>
        public bool IsDuplicatedChild(string childID)
        {
            // Once OnExit has cleared alm, every id is reported as not present.
            if (alm == null) return false;

            return alm.CheckComponent(childID);

        }

        /// <summary>
        /// get sorted child components to use as KPI
        /// </summary>
        /// <param name="sortedChildList"></param>
        public void GetSortedVisibleChildList(ref List<string> sortedChildList)
        {
            // An empty list adds nothing to sortedChildList. The caller owns sortedChildList, and
            // items are appended to it rather than replacing it.
            foreach (Component child in m_control?.listComponent)
            {
                if (child.IsVisible())
                {
                    sortedChildList.Add(child.ID);
                    Logger.Debug($"   sorted child list : {child.ID}");
                }
            }
        }

        /// <summary>
        /// Set auto source to selected child which want to change source<br/>
        /// Set by Press Number key <br/>
        /// Executed when source chaged by event<br/>
        /// During workflow is in processed remove auto source flag
        /// </summary>
        /// <param name="ID">Child ID of CompSource</param>
        public bool SetAutoSourceChange(string ID)
        {
            // This returns false once OnExit has cleared the handler.
            return keyEventHandler != null && keyEventHandler.SetAutoSourceChange(ID);
        }

        /// <summary>
        /// clear auto source
        /// </summary>
        /// <param name="ID"></param>
        public void ResetAutoSourceChange(string ID)
        {
            keyEventHandler?.ResetAutoSourceChange(ID);
        }

        /// <summary>
        /// when the item is added (e.g. by bixby voice)
        /// </summary>
        /// <param name="id"></param>
        public void OnAddApp(string id)
        {
            Logger.Debug("OnAddApp called!!!");
        }

        /// <summary>
        /// when the item is removed
        /// </summary>
        /// <param name="id"></param>
        public void OnRemoveApp(string id)
        {
            Logger.Debug("OnRemoveApp called!!!");
            if (m_control == null)
            {
                Logger.Debug($"m_control of {ID} is null");
                return;
            }
            Component comp = m_control.listComponent.Find(item => item.InstanceID.Equals(id));
            if (comp != null)
            {
                Logger.Debug("Need to update MENU");
            }
        }
        #endregion

        #region Component Lifecycle
        /// <summary>
        /// Called in ComponentManager. This function will be called when the component is created<br/>
        /// So do not call this function manually
        /// </summary>
        /// <param name="syncCount"></param>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // subscribe Event - must be subscribed in Main Source Component only
            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);

            // subscribe Event handler
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

            // load child items
            UpdateChildItems(null);
        }

        /// <summary>
        /// Called in CompSourceCommon.<br/>
        /// This function will be called when the item is added in Source</br>
        /// So do not call this function manually
        /// </summary>
        /// <param name="id"></param>
        public void OnMoveApp(string id)
        {
            // Calls that arrive after OnExit are ignored, because alm and m_control may already be
            // null.
            if (!activated)
            {
                Logger.Error("CompSourceLayer is not activated!!!");
                return;
            }

            Logger.Debug($"OnMoveApp - ID:[{id}]");

            //  addedItem should be "LiveTV" according to current logic
            if (addedToHomeSourceID != null && id.StartsWith(addedToHomeSourceID))
            {
                //Current LiveTV Source : need to insert TVPlus item on next of LiveTV 
                if (id == CompSourceTV.LIVETV_TV_ID)
                {
                    try
                    {
                        // check TVPlus item exist or not
                        CompSourceTV compSourceTV = m_control.listComponent.Find(item => (
                        item.ClassID == CompSourceTV.CLASS_ID)) as CompSourceTV;

                        if (compSourceTV == null)
                        {
                            // should refresh by update
                            throw (new Exception(
                                "TV is not created yet!!! Cannot find TV Source on CompSourceLayer"));
                        }

                        if (compSourceTV.Type() == CompSourceTV.ETVType.TVPlus &&
                            !IsDuplicatedChild(CompSourceTV.LIVETV_TVPLUS_ID))
                        {
                            // should be inserted after the LiveTV
                            List<string> sortedChildList = alm.Components();
                            // IndexOf yields -1 when the id is absent, so insertPosition becomes
                            // -2 and prevItem stays null. For a list [a, LiveTV, b], IndexOf gives
                            // 1 and prevItem becomes "a".
                            int insertPosition = sortedChildList.IndexOf(id) - 1;

                            string prevItem = (insertPosition >= 0)? sortedChildList[insertPosition]: null;
                            alm.InsertComponent(prevItem, CompSourceTV.LIVETV_TVPLUS_ID);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Debug($"Exception: {e}");
                    }
                }

                //send KPI
                SendAddToHomeKPI(id);
                // Cleared only after the KPI send, so one AddToHome reports at most one move. A
                // later move with the same prefix is not reported until AddToHome is called again.
                addedToHomeSourceID = null;
            }
        }

        /// <summary>
        /// function to send KPI
        /// </summary>
        /// <param name="id"></param>
        private void SendAddToHomeKPI(string id)
        {
            string originalComponentID = null;

            // Order matters because these are prefix checks. The TV and TVPlus LiveTV ids are
            // tested before the generic LiveTV class prefix, so they map to the TV source rather
            // than an input type.
            if (id.StartsWith(CompSourceTV.LIVETV_TV_ID) || id.StartsWith(CompSourceTV.LIVETV_TVPLUS_ID))
            {
                originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.TV);
            }
            else if (id.StartsWith(CompSourceRvu.LIVETV_RVU_ID))
            {
                // All RVU sources share one home id, so the tile whose menu asked is the one AddToHome kept.
                originalComponentID = addedToHomeRvuID;
            }
            else if (id.StartsWith(CompSourceTV.LIVETV_CLASSID))
            {
                string instanceID = CompSourceCommon.InstanceID(id);
                // These are substring checks taken in the order shown, so the first type name
                // found in the id wins. Reordering the branches can change which source type an id
                // maps to.
                if (id.Contains(ESourceType.AV.ToString()))
                {
                    originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.AV, instanceID);
                }
                else if (id.Contains(ESourceType.Component.ToString()))
                {
                    originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.Component, instanceID);
                }
                else if (id.Contains(ESourceType.PC.ToString()))
                {
                    originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.PC, instanceID);
                }
                else if (id.Contains(ESourceType.DVI.ToString()))
                {
                    originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.DVI, instanceID);
                }
                else if (id.Contains(ESourceType.HDMI.ToString()))
                {
                    originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.HDMI, instanceID);
                }
                else if (id.Contains(ESourceType.Composite.ToString()))
                {
                    originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.Composite, instanceID);
                }
                else if (id.Contains(ESourceType.DisplayPort.ToString()))
                {
                    originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.DisplayPort, instanceID);
                }
                else if (id.Contains(ESourceType.USB.ToString()))
                {
                    originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.USB, instanceID);
                }
                else if (id.Contains(ESourceType.SVideo.ToString()))
                {
                    originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.SVideo, instanceID);
                }
                else if (id.Contains(ESourceType.Scart.ToString()))
                {
                    originalComponentID = CompSourceCommon.GenerateComponentID(ESourceType.Scart, instanceID);
                }
            }

            else if (id.StartsWith(CLASS_ID))
            {
                originalComponentID = id;
            }

            // An id that matches none of the prefixes, or no listed type under the LiveTV prefix,
            // leaves this null. In that case nothing is reported.
            if (string.IsNullOrEmpty(originalComponentID))
            {
                Logger.Error($"Cannot get valid originalComponentID from [{id}]");
                return;
            }
            Logger.Debug($"Original Component ID: {originalComponentID}");


            // get source component
            var sourceComp = SourceComponent(originalComponentID);
            // get position of application
            var appArea = AppLayerComponent();
            // get position of launcher
            var launcher = LauncherComponent(id);
            // get count of system item which is not source componentID (e.g. photo playlist source)
            int systemCount = new AppListManager().VisibleChildCount(AppListManager.Type.System);
            // Launcher position
            int sourcePosition = systemCount + appArea.Position(launcher) + 1;

            Logger.Debug($"   System Count:{systemCount}   Launcher Position:{sourcePosition}");

            // send KPI
            KPIManager.SendAddToHome(sourceComp, sourcePosition);
        }

        /// <summary>
        /// Get source control component
        /// </summary>
        /// <param name="componentID">source component id</param>
        /// <returns></returns>
        private Component SourceComponent(string componentID)
        {
            // Child is used here to look up the source component that was mapped from the id in
            // the add-to-home flow.
            Component comp = Child(componentID);
            Logger.Debug($"  Found!!! Source Component : {comp.ID}");
            return comp;
        }

        /// <summary>
        /// get ComponentAppLayer
        /// </summary>
        private Component AppLayerComponent()
        {
            List<Component> layerList = new List<Component>();

            // add candidate source items which has same componentID
            alm.GetComponents(ComponentAppLayer.CLASS_ID, ref layerList);

            // Only an exact ID match is kept from the candidates that share the app-layer class
            // id.
            Component appLayerComponent = layerList.Where(comp => comp.ID == ComponentAppLayer.CLASS_ID)
                .FirstOrDefault();

            Logger.Debug($"  Found!!! App Layer Component : {appLayerComponent.ID}");
            return appLayerComponent;
        }

        /// <summary>
        /// Get sorted Component
        /// </summary>
        /// <param name="componentID">source component id</param>
        private Component LauncherComponent(string componentID)
        {
            List<string> sortedChildList = alm.Components();

            // get id of launcher e.g. "launcher.app.app/0/"
            string id = sortedChildList.Where(item => item.StartsWith(componentID)).FirstOrDefault();

            List<Component> sourceList = new List<Component>();

            // add candidate source items which has same componentID
            alm.GetComponents(id, ref sourceList);

            foreach (Component comp in sourceList)
            {
                Logger.Debug($"  Launcher Source Candidates : {comp.ID}");
            }

            // remained one source item which is on ComponentAppLayer
            Component launcherSource = sourceList.Where(
                comp => comp.Parent.ClassID == ComponentAppLayer.CLASS_ID
                ).FirstOrDefault();

            Logger.Debug($"  Found!!! Launcher Source Component : {launcherSource.ID}");
            return launcherSource;
        }
        #endregion

    }

    class CompSourceLayerElement : Element
    {
        public CompSourceLayerElement(Entity parent) :
            base(parent)
        {
        }

        public override void Update()
        {
            // The element's layout is rebuilt from the source preview layer resource each time
            // Update runs.
            UIJson = ResourceSource.SourcePreviewLayer();
        }
    }
}
