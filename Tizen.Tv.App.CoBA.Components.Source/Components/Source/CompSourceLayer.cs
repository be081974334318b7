using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Component = Tizen.TV.Service.CoBA.Core.Component;

namespace Tizen.Tv.App.CoBA.Components.Source
{
  /// @ingroup   SourceTV
  /// @defgroup  SourceLayer Source_Layer
  /// @{
  /// @brief     The layer component of the source
  public class CompSourceLayer : Component, IChangeApp, IHandleService
  {
    ///
    public static readonly string CLASS_ID = "s/source.layer";

    //  External services
    private static readonly string SERVICE_CMD_MENU = "change_source_menu_visibility";
    private static readonly string SERVICE_CMD_MENU_ON = "On";
    private static readonly string SERVICE_CMD_MENU_OFF = "Off";
    private static readonly string SERVICE_CMD_DOXYGEN = 
        $"Key:[{SourceMenuCreator.MenuItemType.AddToHome}|{SourceMenuCreator.MenuItemType.AnynetPlus}|{SourceMenuCreator.MenuItemType.Edit}|{SourceMenuCreator.MenuItemType.SetUpTV}|{SourceMenuCreator.MenuItemType.UniversalRemote}|{SourceMenuCreator.MenuItemType.ViewInformation}], Value:[{SERVICE_CMD_MENU_ON}|{SERVICE_CMD_MENU_OFF}]";

    AppListManager alm = null;
    ///
    public SourceKeyEventHandler keyEventHandler = null;
    bool activated = false;
    private string addedToHomeSourceID = null;
    private string addedToHomeRvuID = null;
    // Use for tracking of Whole Source Change System (Source -> ViewType -> TV Model)
    private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
    private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

    private object serviceCommand = null;


    /// @fn      public CompSourceLayer(Component parent, string instanceId) 
    /// @brief   Create a CompSourceLayer Instance
    /// @param   [in]  parent         The Parent instance
    /// @param   [in]  instanceId     The instance id
    /// @return  Instance
    public CompSourceLayer(Component parent, string instanceId): base(parent, CLASS_ID, instanceId)
    {
      using (new CheckTime("CompSourceLayer:Constructor"))
      {
        //------------------------------------
        // INIT member variables
        //------------------------------------
        Elements = new Element[] { new CompSourceLayerElement(this) };
        CurrentElement = Elements[0];
        m_control = null;

        //------------------------------------
        // Create a AppListManager 
        //------------------------------------
        alm = new AppListManager(this);

        keyEventHandler = new SourceKeyEventHandler(this);    
        activated = true;
      }
    }
    
    ///
    ~CompSourceLayer()
    {
      FSLogger.Debug();
    }

    ///@fn  public virtual void OnExit()
    ///@brief OnExit override --> Deactivate    
    public override void OnExit()
    {
      base.OnExit();
      FSLogger.Info();

      //------------------------------------
      // UnRegister ServiceCommand
      //------------------------------------
      activated = false;
      

      // Null when Run was never called, so there is nothing to unregister.
      if (serviceCommand != null)
      {
        Singleton<ServiceManager>.GetInstance().UnregisterCommand(serviceCommand);
      }

      //------------------------------------
      // Unregister delegate
      //------------------------------------                                                         
      SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
      delegateSourceListChangedEvent = null;
      
      SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
      delegateCurrentSourceEvent = null;

      // UnRegister KeyEventHander
      keyEventHandler = null;

      alm = null;

      // Release
      m_control = null;
      CurrentElement = null;
      Elements = null;
    }
    
    ///@fn  public static Component Alloc(Component parent, string instanceId)
    ///@brief Alloc function    
    public static Component Alloc(Component parent, string instanceId)
    {
      return new CompSourceLayer(parent, instanceId);
    }

    /// @fn      private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
    /// @brief   OnCurrentSourceEvent function
    /// @param   [in]  sender  The Sender
    /// @param   [in]  e       The Event Args
    /// @return  None
    private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
    {
      FSLogger.Debug($"OnCurrentSourceEvent : {e.sourceID}");                        
    }
    
    /// @fn      private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
    /// @brief   OnSourceListChangedEvent function
    /// @param   [in]  sender  The Sender
    /// @param   [in]  e       The Event Args
    /// @return  None
    private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
    {
      //------------------------------------
      // Update Child Items
      //------------------------------------
      FSLogger.Debug("CompSourceLayer - SourceListChanged");
      UpdateChildItems(e);                  
    }
    
    /// @fn    private void UpdateChildItems(SourceListChangedEventArgs args)
    /// @brief UpdateChildItems function
    /// @param [in]  args  The Event Args
    /// @return  None
    private void UpdateChildItems(SourceListChangedEventArgs args)
    {
      // The flag is cleared in OnExit, so events that arrive late after exit do nothing.
      if (!activated)
      {
        FSLogger.Error("CompSourceLayer is not activated!!!");
        return;
      }

      //------------------------------------
      // INIT parameters
      //------------------------------------
      if (args != null)
      {
        FSLogger.Debug($"Modified : {args.modifiedList.Count}  Removed : {args.removedList.Count}  Added : {args.addedList.Count}  MbrChanged : {args.mbrChangedList.Count}");
        // Copy mbrChangedList
        SourceData.GetInstance().MbrChangedList = args.mbrChangedList;
      }


      //------------------------------------
      // Create The ComponentControl
      //------------------------------------      
      if (m_control == null)
      {
        // Created lazily on the first update and reused after that. It is released only in OnExit.
        m_control = new ComponentControl(this as Component, new CompSourceLayerCache());      
      }
      
      // Process Removed List
      ProcessRemovedList(args);
      
      // Load the component
      m_control.Load();      
    }

    /// @fn      private void ProcessRemovedList(SourceListChangedEventArgs args)
    /// @brief   Process Removed List
    /// @param   [in]  args  The Event Args
    /// @return  None
    private void ProcessRemovedList(SourceListChangedEventArgs args)
    {
      if (args == null) return;

      foreach (string id in args.removedList)
      {
        // Removed ids are matched against the child instance ids. Ids with no live child are
        // skipped.
        Component comp = m_control?.listComponent?.Find(item => item.InstanceID.Equals(id));
        if (comp == null)
        {
          FSLogger.Debug("removed item is not exitst : " + id);
          continue;
        }

        // TV+ - Source
        FSLogger.Debug("removed item : " + comp.ID);
        // Both tiles for the source are taken off the home bar: the source's own tile and its
        // LiveTV-class tile, whose id is built from the same instance id.
        RemoveFromHome(comp.ID);

        // TV+ - Public Info.
        string tvplusID = ComponentID(CompSourceTV.LIVETV_CLASSID, comp.InstanceID);
        FSLogger.Debug("removed item [LiveTV] : " + tvplusID);
        RemoveFromHome(tvplusID);

        // Init Auto Source Change Flag
        keyEventHandler?.ResetAutoSourceChange(comp.ID);        
      }
    }

    /// @fn      public bool AddToHome(string childID, string rvuID = null)
    /// @brief   AddToHome function
    /// @param   [in]  childID   The childID
    /// @param   [in]  rvuID     The RVU tile whose menu asked, for the add's KPI
    /// @return  boolean
    public bool AddToHome(string childID, string rvuID = null)
    {
      if (alm == null)
      {
        // Fails after OnExit, which releases alm.
        FSLogger.Error("[" + childID + "] ==> alm is null!!!");
        return false;              
      }
      
      //------------------------------------
      // Execute Add To Home
      //------------------------------------
      try
      {
        if (alm.AddComponent(childID, true))
        {
          // Save Source ID
          addedToHomeSourceID = childID;
          addedToHomeRvuID = rvuID;

          // Do Async
          FSLogger.Debug("   AddToHome requested - ID:" + childID);
          return true;
        }
        else
        {
          FSLogger.Debug("   AddToHome Failed - ID:" + childID);
          return false;
        }
      }
      catch (Exception e)
      {
        FSLogger.Error($"[{childID}] ==> Exception: {e}");
        return false;
      }     
    }

    /// @fn      public void RemoveFromHome(string childID)
    /// @brief   RemoveFromHome function
    /// @param   [in]  childID   The childID
    /// @return  None
    public void RemoveFromHome(string childID)
    {
      //------------------------------------
      // REMOVE a component
      //------------------------------------
      alm?.RemoveComponent(childID);
    }
    
    /// @fn      public bool IsDuplicatedChild(string childID)
    /// @brief   IsDuplicatedChild function
    /// @param   [in]  childID   The childID
    /// @return  boolean
    public bool IsDuplicatedChild(string childID)
    {
      // Returns false when the manager is already released.
      if (alm != null && alm.CheckComponent(childID))      
      {        
        return true;
      }
      return false;
    }

    public void GetSortedVisibleChildList(ref List<string> sortedChildList)
    {
      // Throws if m_control is null (before Run), because foreach over null fails. The caller's
      // list is only appended to and never cleared here.
      foreach (Component comp in m_control?.listComponent)
      {
        if (comp.IsVisible())
        {
          sortedChildList.Add(comp.ID);
          FSLogger.Debug("   sorted child list : " + comp.ID);
        }     
      }
    }

    /// @fn      public bool SetAutoSourceChange(string ID)
    /// @brief   SetAutoSourceChange function
    /// @param   [in]  ID   The ID
    /// @return  boolean
    public bool SetAutoSourceChange(string ID)
    {
      if (keyEventHandler != null)
      {
        return keyEventHandler.SetAutoSourceChange(ID);
      }

      return false;
    }

    /// @fn      public void ResetAutoSourceChange(string ID)
    /// @brief   ResetAutoSourceChange function
    /// @param   [in]  ID   The ID
    /// @return  None
    public void ResetAutoSourceChange(string ID)
    {
      keyEventHandler?.ResetAutoSourceChange(ID);
    }

    /// @fn      public void OnAddApp(string Id)
    /// @brief   OnAddApp function
    /// @param   [in]  Id   The Child Id
    /// @return  None
    public void OnAddApp(string id)
    {
      FSLogger.Debug("OnAddApp called!!!");
    }
    
    /// @fn      public void OnRemoveApp(string Id)
    /// @brief   OnRemoveApp function
    /// @param   [in]  Id   The Child Id
    /// @return  None
    public void OnRemoveApp(string id)
    {
      FSLogger.Debug("OnRemoveApp called!!!");
      if (m_control == null)
      {
        FSLogger.Debug("m_control of " + ID + " is null");
        return;
      }
      
      Component comp = m_control.listComponent.Find(item => item.InstanceID.Equals(id));
      if (comp != null)
      {
        FSLogger.Debug("Need to update MENU");
      }
    }

    /// @fn      public override void Run(int syncCount = 0)
    /// @brief   Run override function
    /// @param   [in]  syncCount  The Sync Count
    /// @return  None
    public override void Run(int syncCount = 0)
    {  
      base.Run(syncCount);

      // Register Event
      //      : Notify when current source is changed
      delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
      delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);            
      // Source list changes rebuild the children. The current-source event is only logged.
      SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
      SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

      //------------------------------------
      // Register ServiceCommand
      //------------------------------------
      serviceCommand = Singleton<ServiceManager>.GetInstance().RegisterCommand(
          SERVICE_CMD_MENU, SERVICE_CMD_DOXYGEN, this);

      //------------------------------------
      // Create child Components
      //------------------------------------
      UpdateChildItems(null);
      
    }
    
    public void OnMoveApp(string id)
    {
      if (!activated)
      {
        FSLogger.Error("CompSourceLayer is not activated!!!");
        return;
      }
      FSLogger.Debug("OnMoveApp - ID:[" + id + "]");

      //------------------------------------
      // Check whether or not it is requested by Component itself
      //------------------------------------
      if (addedToHomeSourceID != null)
      {
        // Prefix match, not equality: the home bar can report an id that extends the pinned source
        // id, and any such id counts as the pin this layer asked for. Ids that don't match are
        // moves made elsewhere and are left alone.
        if (id.StartsWith(addedToHomeSourceID))
        {
          //------------------------------------
          // Check whether or not TV Plus needs to be activate 
          //------------------------------------
          if (id == CompSourceTV.LIVETV_TV_ID)
          {
            //------------------------------------
            // Insert TVPLUS LIVETV Component / insert TV PLUS MENU at very-top of LiveTV Component.
            //------------------------------------
            try
            {
              CompSourceTV tv = m_control.listComponent.Find(item => item.ClassID == CompSourceTV.CLASS_ID) as CompSourceTV;
              if (tv == null)
              {
                throw new Exception("TV is not created yet!!! Cannot find TV Source on CompSourceLayer");
              }

              // TV Plus is added only for a TVPlus-type TV source and only when its tile is not
              // already on the home bar, so moving the TV tile again adds no second TV Plus tile.
              if (tv.Type() == CompSourceTV.TVType.TVPlus && !IsDuplicatedChild(CompSourceTV.LIVETV_TVPLUS_ID))                                                              
              {
                // Update MenuItem previous index for TV PLUS menu
                List<string> componentsList = alm.Components();
                if (componentsList != null)
                {
                  // Finds the tile just before the moved live TV tile, so the TV Plus tile is
                  // inserted straight after it. When the TV tile is first (IndexOf 0 gives -1),
                  // null is passed; IndexOf also gives -1 when the id is absent, so that case
                  // takes null too.
                  int preIndex = (componentsList.IndexOf(id) - 1);
                  string preComponentId = preIndex >= 0 ? componentsList[preIndex] : null;
                  alm.InsertComponent(preComponentId, CompSourceTV.LIVETV_TVPLUS_ID, false);

                  // Handle DB Async of TV Plus Service (Enable)
                  FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumOfVirtualService, out int isTVPlusEnable);
                  int activeVirtualServiceCount = 0;
                  Singleton<TVServiceManager>.GetInstance().GetVirtualServiceCount(ref activeVirtualServiceCount);
                  FSLogger.Debug($"virtual service count [vconf: {isTVPlusEnable}] [DB: {activeVirtualServiceCount}]");

                  // The virtual-channel service is switched on only when its config value reads 0
                  // and at least one virtual service exists. A config value of 0 with a count of 0
                  // is left as is.
                  if (isTVPlusEnable == 0 && activeVirtualServiceCount > 0)
                  {
                    ITVPlus tvPlus = HybridcastAPIFactory.GetTVPlusAPI();
                    if (tvPlus == null)
                    {
                      FSLogger.Error("HybridcastAPIFactory.GetTVPlusAPI() returned NULL");
                    }
                    else
                    {
                      bool result = tvPlus.SetTVPlusOnOff(true);
                      if (!result)
                      {
                        FSLogger.Error("Failed to SetTVPlusOnOff");                        
                      }
                    }
                  }
                }
              }
            }
            catch (Exception e)
            {
              // Any failure here, including a missing TV component, is only logged. The KPI send
              // and the reset of the pending id below still run.
              FSLogger.Debug($"Exception: {e}");
            }
          }
          else if (id == CompSourceTV.LIVETV_TVPLUS_ID)
          {            
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumOfVirtualService, out int isTVPlusEnable);
            int activeVirtualServiceCount = 0;
            Singleton<TVServiceManager>.GetInstance().GetVirtualServiceCount(ref activeVirtualServiceCount);
            FSLogger.Debug($"virtual service count [vconf: {isTVPlusEnable}] [DB: {activeVirtualServiceCount}]");
            if (isTVPlusEnable == 0 && activeVirtualServiceCount > 0)
            {
              ITVPlus tvPlus = HybridcastAPIFactory.GetTVPlusAPI();
              if (tvPlus == null)
              {
                FSLogger.Error("HybridcastAPIFactory.GetTVPlusAPI() returned NULL");
              }
              else
              {
                bool result = tvPlus.SetTVPlusOnOff(true);
                if (!result)
                {
                  FSLogger.Error("Failed to SetTVPlusOnOff");
                }
              }
            }
          }

          //------------------------------------
          // Send KPI - Add to HOME
          //------------------------------------
          SendAddToHomeKPI(id);

          // Init Value for ignore Add to HOME
          addedToHomeSourceID = null;
        }
      }
    }
    
    private void SendAddToHomeKPI(string id)
    {
      string originalComponentID = null;
      if (id.StartsWith(CompSourceTV.LIVETV_TV_ID) ||
          id.StartsWith(CompSourceTV.LIVETV_TVPLUS_ID))
      {
        // Both the TV and the TV Plus home tiles report usage under the plain TV source component
        // id.
        originalComponentID = CompSourceCommon.GenerateComponentID(SourceType.TV);
      }
      else if (id.StartsWith(CompSourceRvu.LIVETV_RVU_ID))
      {
        // All RVU sources share one home id, so the tile whose menu asked is the one AddToHome kept.
        originalComponentID = addedToHomeRvuID;
      }
      else if (id.StartsWith(CompSourceTV.LIVETV_CLASSID))
      {
        string instanceId = CompSourceCommon.InstanceID(id);
        // The live TV tile of a source carries that source's ID, whose type gives the source tile.
        originalComponentID = CompSourceCommon.GenerateComponentID(SourceManager.GetInstance().SourceType(instanceId), instanceId);
      }
      else if (id.StartsWith(CLASS_ID))
      {
        // An id that already starts with this layer's class id is used unchanged.
        originalComponentID = id;
      }

      // Ids that match no branch send no KPI.
      if (string.IsNullOrEmpty(originalComponentID))
      {
        FSLogger.Error("Cannot get valid originalComponentID from [" + id + "]");
        return;
      }
      FSLogger.Debug("Original Component ID: " + originalComponentID);

      var srcComp = SourceComponent(originalComponentID);
      var appLayerComp = AppLayerComponent();
      var launcherComp = LauncherComponent(id);
       
      // 1. Get a count of system tiles
      int systemCount = new AppListManager(null).VisibleChildCount(AppListManager.Type.System);

      // 2. Calculate the position based on the current position
      int position = systemCount + 
          appLayerComp.Position(launcherComp, checkVisible: false) + 1;
      FSLogger.Debug($"   System Count:{systemCount}   Launcher Position:{position}");

      // 3. Send Add to Home KPI - Component ID/Type/Position
      KPIManager.SendAddToHome(srcComp, position);
    }

    private Component SourceComponent(string componentID)
    {
      Component comp = Child(componentID);
      FSLogger.Debug("  Found!!! Source Component : " + comp?.ID);
      return comp;
    }

    private Component AppLayerComponent()
    {
      List<Component> launchers = new List<Component>();
      alm.GetComponents("s/app.layer", ref launchers);

      // Throws NullReferenceException when no app layer is found.
      Component appLayerComp = launchers.Where(comp => comp.ID == "s/app.layer").FirstOrDefault();
      FSLogger.Debug("  Found!!! App Layer Component : " + appLayerComp.ID);
      return appLayerComp;
    }

    private Component LauncherComponent(string componentID)
    {
      List<string> componsList = alm.Components();
      string launcherGroupId = componsList.Where(id => id.StartsWith(componentID)).FirstOrDefault();

      List<Component> list = new List<Component>();
      alm.GetComponents(launcherGroupId, ref list);

      foreach (var se in list)
      {
        FSLogger.Debug("  Launcher Source Candidates : " + se.ID);
      }

      Component launcherComp =
          list.Where(comp => comp.Parent.ClassID == "s/app.layer").FirstOrDefault();
      FSLogger.Debug("  Found!!! Launcher Source Component : " + launcherComp.ID);
      return launcherComp;
    }

    public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
    {
      // The command name is compared with case ignored.
      if (string.Compare(command, SERVICE_CMD_MENU, true) != 0)
      {
        FSLogger.Error("Invalid Command:[" + command + "]");
        return;
      }

      if (values == null || values.Count == 0)
      {
        FSLogger.Error("Wrong KVP!!!");
        return;
      }

      // Starts from the current flag, so items not named in this command keep their present
      // visibility.
      SourceMenuCreator.MenuItemType flag = SourceMenuCreator.VisibleOffFlag;
      foreach (KeyValuePair<string, string> item in values)
      {
        try
        {
          //------------------------------------
          // Service Command Key = MenuItemType || Value = on|off
          //------------------------------------
          if (string.Compare(item.Value, SERVICE_CMD_MENU_OFF, true) == 0)
          {
            // Keys are matched to MenuItemType names with case ignored. An "Off" value sets that
            // item's bit in the hidden-items flag. An unknown key makes Enum.Parse throw; that
            // pair is logged and skipped, and the remaining pairs are still applied.
            flag |= (SourceMenuCreator.MenuItemType)Enum.Parse(typeof(SourceMenuCreator.MenuItemType), item.Key, true);
            FSLogger.Debug($"OFF Menu Flag: {flag}");
          }
          else if (string.Compare(item.Value, SERVICE_CMD_MENU_ON, true) == 0)
          {
            // An "On" value clears the bit, so the item shows again. A value that is neither On
            // nor Off leaves the flag as it was.
            flag &= ~(SourceMenuCreator.MenuItemType)Enum.Parse(typeof(SourceMenuCreator.MenuItemType), item.Key, true);
            FSLogger.Debug($"ON Menu Flag: {flag}");
          }
        }
        catch (Exception e)
        {
          FSLogger.Error("Exception: " + e.Message);
        }
      }
      // Written back once, after every pair is handled, so the stored flag changes in one step.
      // Pairs are applied in dictionary enumeration order, and an Off and an On for the same item
      // cannot both appear because keys are unique.
      SourceMenuCreator.VisibleOffFlag = flag;
    }
  }
  /// @} 
  //---- @addtogroup SourceLayer
}
