/*
 * Represents one web application as a launcher component, keyed by its store ID, which is the
 * component's instance ID. SetID builds the preview cache, control, element and menu option, then
 * queues LoadExternalData on the low-priority event queue to fetch the native and application IDs
 * and register for content-status updates. Run later queues OnUpdatePreview, which creates the
 * focus helper and refreshes the preview data. The nested cache returns child component IDs:
 * either a single setup layer, or one layer per preview section, with sections that name an
 * additional controller expanded into that controller's items. WantToFocus, WantToPreload and
 * PreloadTimer set focus priority and background prelaunch from power state, config values, app
 * type and app metadata, while the install, setup-preview and update callbacks re-read the package
 * name and reload the cache.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using DownloadApp = Tizen.TV.DownloadableApplications.DownloadableApp;
using DownloadDB = Tizen.TV.DownloadableApplications.AppDB;

namespace Tizen.TV.Service.CoBA.Core
{
  /// <summary>
  /// WebApplications for Quavilor Web/Tizen Web/Custom Web Apps to work in CoBA
  /// </summary>
  internal class CompWebApp : Component, IContentStatusListener, IEdenMobile, IChangeApp, IAppSync, IChangedWebAppListener
  {
    /// <summary>
    /// Class part of this component's ID; the base constructor combines it with the instance ID.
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
    /// Delay in milliseconds handed to the platform timer by PreloadTimer: 90 * 1000 = 90000.
    /// </summary>
    private static readonly uint DELAY_PRELOAD = 90 * 1000; // 90 seconds

    /// <summary>
    /// Filled by LoadExternalData, or from the save file in WantToFocus while still empty;
    /// WantToFocus and OnSelected use it to test whether the app is in the foreground.
    /// </summary>
    public string nativeID = "";
    /// <summary>
    /// Used by WantToFocus for the foreground test only when nativeID is empty.
    /// </summary>
    private string applicationId = "";

    /// <summary>
    /// Per-component preview manager, used to register the content-status listener, to read and
    /// write per-ID preview values and to refresh a package's preview. The nested cache calls the
    /// shared PreviewManager.GetInstance() instead.
    /// </summary>
    private PreviewManager pm = new PreviewManager();
    /// <summary>
    /// Copied from InstanceID in SetID and null before that; most store-facing calls use it.
    /// </summary>
    private string storeId = null;

    private PreloadTimer preloadTimer = null;

    /// <summary>
    /// Setup-preview result from the last OnFocused call; a change in that result triggers a
    /// reload, so the first focus that needs setup reloads because this starts false.
    /// </summary>
    private bool flagSetup = false;

    /// <summary>
    /// Metadata key read by CheckMenu to choose the submenu option.
    /// </summary>
    private static string MENU_KEY = "http://developer.quavilor.com/tizen/metadata/menu";

    /// <summary>
    /// Created in OnUpdatePreview; until then WantToFocus skips the helper and goes straight to its
    /// own checks.
    /// </summary>
    private ComponentHelper helperWantToFocus = null;

    private PowerManager powerManager = new PowerManager();

    /// <summary>
    /// Cache for ZigZag Components (Web Application)
    /// </summary>
    public class ComponentCacheWebApp : ComponentCache
    {
      /// <summary>
      /// Filled by GetPackageName2 in SetID and OnInstallcomplete; it keys the preview children and
      /// the content-status listener, and stays empty when no package name is found.
      /// </summary>
      public string packageName = "";

      public ComponentCacheWebApp() : base()
      {
      }

      /// <summary>
      /// Stores the instance ID used for the setup-preview lookup and for the setup layer's
      /// component ID.
      /// </summary>
      public ComponentCacheWebApp(CompWebApp comp, string instanceId) : base(comp)
      {
        this.InstanceID = instanceId;
      }

      public string InstanceID { get; set; }

      /// <summary>
      /// Returns true with child component IDs, or false only when the preview has no child list
      /// for packageName. Example: children "a" and "b", where a's data contains
      /// additional_section_id and b's does not, give a's controller's cached IDs followed by the
      /// layer ID built from "b".
      /// </summary>
      public override bool GetItems(out string[] items)
      {
        bool setupPreview = Singleton<WebAppSetup>.GetInstance().NeedToShowSetupPreviewByInstanceId(InstanceID);
        FSLogger.Debug(string.Format(" instanceID:{0}, {1}  setupPreview:{2}", InstanceID, packageName, setupPreview), "GetItems");
        // A pending setup preview takes over the whole list: only the setup layer is returned and
        // the preview sections are not read.
        if (setupPreview)
        {
          items = new string[1];
          items[0] = Component.ComponentID("s/setup.layer", InstanceID);
          return (true);
        }
        else
        {
          items = PreviewManager.GetInstance().Childs(packageName);
          if (items == null)
          {
            return (false);
          }
          else
          {
            List<string> result = new List<string>();
            FSLogger.Debug("Count : " + items.Length, "GetItems");
            for (int i = 0; i < items.Length; i++)
            {
              string sectionData = PreviewManager.GetInstance().Data(items[i]);
              // Children with no data are logged and dropped, so the result can be shorter than
              // the child list.
              if (string.IsNullOrEmpty(sectionData))
              {
                FSLogger.Exception(new global::System.Exception("sectionData cannot be null. item:" + items[i]), "GetItems");
              }
              else if (sectionData.Contains("additional_section_id"))
              {
                // The test is a substring match on the raw JSON text, so any section whose data
                // contains that name is sent to the expansion path.
                AddAdditionalSectionList(sectionData, ref result);
              }
              else
              {
                string componentID = Component.ComponentID(CompWebAppLayer.CLASS_ID, items[i]);
                result.Add(componentID);
                FSLogger.Debug("item: " + componentID, "GetItems");
              }
            }
            // An empty result still returns true, unlike the null child list above.
            items = result.ToArray();
            return (true);
          }
        }
      }

      /// <summary>
      /// Parses the section JSON for its additional_section_id, takes the first component
      /// AppListManager reports for that ID, or creates one under the parent of m_component, and
      /// appends its cached IDs in order. Any exception, such as bad JSON or a missing extra
      /// object, is logged, and IDs added before the failure stay in the list.
      /// </summary>
      private void AddAdditionalSectionList(string section, ref List<string> itemList)
      {
        try
        {
          SectionData data = JsonConvert.DeserializeObject<SectionData>(section);
          string additionalControllerID = data.extra.additional_section_id;
          Component additionalController = null;
          var components = new List<Component>();
          AppListManager.GetInstance().GetComponents(additionalControllerID, ref components);
          additionalController = components.FirstOrDefault();
          if (additionalController == null)
          {
            additionalController = Singleton<ComponentManager>.GetInstance().Instance(additionalControllerID, m_component.Parent);
          }
          // 1. additional section's controller
          FSLogger.Debug("---Target---- [" + additionalController.ID + "]", "AddAdditionalSectionList");
          foreach (string componentID in additionalController.CacheList())
          {
            itemList.Add(componentID);
            FSLogger.Debug("  Additional Section : [" + additionalControllerID + "] ==>> [" + componentID + "]", "AddAdditionalSectionList");
          }
        }
        catch (Exception e)
        {
          FSLogger.Error(string.Format("Exception: {0}", e), "AddAdditionalSectionList");
        }
      }
      /// <summary>
      /// Shape Json.NET fills from a section: an "extra" object holding "additional_section_id";
      /// other JSON fields are ignored.
      /// </summary>
      private class SectionData
      {
        public Extra extra;
        public class Extra
        {
          public string additional_section_id = null;
        }
      }
    }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="instanceId"></param>
    public CompWebApp(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
    {
      using (new CheckTime("CompWebApp:" + ID, ".ctor"))
      {
        SetID(instanceId);
        // Listener registration and AppListManager creation are queued at low priority, so they
        // run only after construction returns; until then alm stays null and no store or sync
        // callbacks are registered.
        FSEventManager.Send<FSEventManager.Object>(o =>
        {
          Singleton<WebAppCommon>.GetInstance().RegisterListenerByStoreId(instanceId, this);
          Singleton<AppSyncManager>.GetInstance().RegisterAppSyncListener(instanceId, this);
          alm = new AppListManager(this);
        }, null, FSEventManager.Priority.Low);
      }
    }

    ~CompWebApp()
    {
      FSLogger.Debug("Destructor CompWebApp:" + ID, "Finalize");
    }

    /// <summary>
    /// Undoes the registrations made by the constructor and LoadExternalData; the content-status
    /// listener is removed under the package name current at exit.
    /// </summary>
    public override void OnExit()
    {
      FSLogger.Debug("OnExit:" + InstanceID, "OnExit");
      base.OnExit();
      pm.UnregisterContentStatusListener(this, cache.packageName);
      Singleton<AppSyncManager>.GetInstance().UnregisterAppSyncListener(InstanceID, this);
      Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(InstanceID, this);
      preloadTimer = null;
    }

    /// <summary>
    ///   Cache for ZigZag Components (Web Application)
    /// </summary>
    private ComponentCacheWebApp cache = null;
    /// <summary>
    /// Memo for WantToPreload; Unknown means no decision has been stored yet, so the next call
    /// computes it again.
    /// </summary>
    private Preloading cachePreloading = Preloading.Unknown;

    /// <summary>
    /// Asks WebAppSetup, by store ID, whether setup is still required; OnFocused compares the
    /// answer with flagSetup.
    /// </summary>
    private bool NeedToShowSetupPreview()
    {
      using(new CheckTime("NeedToShowSetupPreview:" + InstanceID, "NeedToShowSetupPreview"))
      {
        bool setupPreview = Singleton<WebAppSetup>.GetInstance().WebAppSetupByInstanceID(InstanceID, WebAppSetup.WebAppType.StoreId);
        return setupPreview;
      }
    }

    /// <summary>
    /// Sets MenuOption from the installed app's menu metadata. When the app is not found, or the
    /// lookup throws InvalidOperationException, only instance 3201710015067 is set to None and
    /// pinned with fixed_position; other instances keep their option, as they also do when the key
    /// is absent.
    /// </summary>
    private void CheckMenu()
    {
      using (CheckTime profile = new CheckTime("CheckMenu/" + InstanceID, "CheckMenu"))
      {
        ApplicationInfo applicationInfo = null;
        try
        {
          applicationInfo = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(InstanceID);
        }
        catch (InvalidOperationException e)
        {
          FSLogger.Error("InstanceID:" + InstanceID + ", ERROR:" + e.Message, "CheckMenu");
        }
        profile.Check();
        if (applicationInfo == null)
        {
          if (InstanceID == "3201710015067")
          {
            MenuOption = SubMenu.None;
            pm.Set(InstanceID, "fixed_position", "true",false); //Please refer to snapshot policy document
          }
        }
        else
        {
          if (applicationInfo.Metadata.ContainsKey(MENU_KEY))
          {
            string value = applicationInfo.Metadata[MENU_KEY];
            FSLogger.Debug("value:" + value, "CheckMenu");
            // "move" gives Move and "remove" gives Remove; "none" shares the default branch, so
            // any unrecognised value also gives None and pins the position.
            switch (value)
            {
              case "move":
                MenuOption = SubMenu.Move;
                break;
              case "none":
              default:
                MenuOption = SubMenu.None;
                pm.Set(InstanceID, "fixed_position", "true",false); //Please refer to snapshot policy document
                break;
              case "remove":
                MenuOption = SubMenu.Remove;
                break;
            }
            FSLogger.Debug("==============> " + value, "CheckMenu");
          }
        }
      }
    }

    /// <summary>
    /// Runs from the event queue and needs SetID to have created cache. It registers for content
    /// status under the current package name, fills nativeID and applicationId by reference, and
    /// loads the external view for this instance.
    /// </summary>
    public void LoadExternalData(FSEventManager.Object obj)
    {
      FSLogger.Debug("A", "LoadExternalData");
      pm.RegisterContentStatusListener(this, cache.packageName);
      FSLogger.Debug("A", "LoadExternalData");
      Singleton<WebAppCommon>.GetInstance().GetNativeId(InstanceID, ref nativeID);
      FSLogger.Debug("nativeId:" + nativeID, "LoadExternalData");

      // Get the application Id of installed app
      Singleton<WebAppCommon>.GetInstance().GetApplicationId(InstanceID, ref applicationId);
      FSLogger.Debug("applicationId:" + applicationId, "LoadExternalData");

      Singleton<ExternalViewHelper>.GetInstance().Load(InstanceID);
      FSLogger.Debug(string.Format("Info:flagSetup:{0}, nativeID:{1}, applicationID:{2}, instanceID:{3}",
            flagSetup, nativeID, applicationId, InstanceID), "LoadExternalData");
    }

    /// <summary>
    /// Order matters: the base ID is set first, then a new cache and control replace any previous
    /// ones, so the package lookup below writes into the new cache. External data loads only when a
    /// package name is found; the menu and element are always built.
    /// </summary>
    public override void SetID(string instanceID)
    {
      base.SetID(instanceID);
      cache = new ComponentCacheWebApp(this, instanceID);
      m_control = new ComponentControl(this, cache);
      if (Singleton<WebAppCommon>.GetInstance().GetPackageName2(instanceID, ref cache.packageName))
      {
        //Preload External App
        if (instanceID == "3201710015067")
        {
          // For this instance the external view is loaded synchronously here and again later by
          // the queued LoadExternalData.
          using (new CheckTime("External:" + InstanceID, "SetID"))
          {
            Singleton<ExternalViewHelper>.GetInstance().Load(InstanceID);
          }
        }
        FSEventManager.Send(LoadExternalData, new FSEventManager.Object(this), FSEventManager.Priority.Low);
      }

      CheckMenu();

      FSLogger.Debug("ID:" + ID, "SetID");
      // storeId must be set before the preview type is written and the element is built, because
      // both use it.
      storeId = InstanceID;
      pm.Set(storeId, "type", "WebAppLauncher", true);
      string data = pm.Data(instanceID);
      FSLogger.Debug("data:" + data, "SetID");
      Elements = new Element[] { new WebAppElement(this, data, storeId) };
      CurrentElement = Elements[0];

      string url_focusedIcon = "";
      // With no focused_icon preview value the component is hidden; otherwise Visible is left as
      // it is.
      if (!pm.Get(instanceID, "focused_icon", ref url_focusedIcon))
      {
        Visible = false;
        FSLogger.Debug("visible false", "SetID");
      }
    }

    /// <summary>
    /// Reacts only to this component's store ID or package name, since either can arrive here;
    /// matching IDs reload the cache through the control.
    /// </summary>
    public void OnUpdate(string id)
    {
      FSLogger.Debug("OnUpdate " + id + " vs " + InstanceID + " / " + cache.packageName, "OnUpdate");
      if(id!=InstanceID && id!=cache.packageName) return;
      using(CheckTime profile = new CheckTime("OnUpdate : "+id+", InstanceID:"+InstanceID,"OnUpdate"))
      {
        profile.Check();
        m_control.Load(0);
      }
    }

    /// <summary>
    /// Checks run in order and the first match wins: the preview helper's own priority; this app
    /// found running or boot-resumed, giving 11; the special rules for instance 3201710015067; then
    /// the base decision.
    /// </summary>
    public override bool WantToFocus(ref int priority)
    {

      FSLogger.Debug("storeId:" + storeId, "WantToFocus");

      if (helperWantToFocus != null)
      {
        FSLogger.Debug(".", "WantToFocus");
        if (helperWantToFocus.IsComponent)
        {
          int helper_priority = 0;
          if (helperWantToFocus.WantToFocus(ref helper_priority) == true)
          {
            priority = helper_priority;

            FSLogger.Debug(string.Format("storeId:{0}, priority:{1}",
              storeId, priority), "WantToFocus");

            return true;
          }
        }
      }

      FSLogger.Debug("nativeID:" + nativeID + " applicationId:" + applicationId, "WantToFocus");

      // The save-file fallbacks write through ref into the fields, so a loaded value is kept for
      // later calls.
      if (string.IsNullOrEmpty(nativeID))
      {
        Singleton<WebAppCommon>.GetInstance().GetNativeIdFromSavefile(storeId, ref nativeID);
      }
      if (string.IsNullOrEmpty(applicationId))
      {
        Singleton<WebAppCommon>.GetInstance().GetApplicationIdFromSavefile(storeId, ref applicationId);
      }

      FSLogger.Debug("==> nativeID:" + nativeID + " applicationId:" + applicationId, "WantToFocus");

      string foregroundApp = "";
      // The native ID is preferred; for example, an empty nativeID with applicationId "x" makes
      // "x" the app tested.
      if (!string.IsNullOrEmpty(nativeID))
      {
        foregroundApp = nativeID;
      }
      else if (!string.IsNullOrEmpty(applicationId))
      {
        foregroundApp = applicationId;
      }

      if (!string.IsNullOrEmpty(foregroundApp))
      {
        FSLogger.Debug("==> foregroundApp:" + foregroundApp, "WantToFocus");
        if (powerManager == null)
        {
          throw new Exception("powerManager should not be null");
        }

        // In standby the foreground test is not used; the app counts only if config shows an app
        // boot (AppBooting 1) from "app-source" whose last booted app equals foregroundApp.
        if (powerManager.PowerState() == PowerManager.State.Standby)
        {
          int appBooting;
          FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AppBooting, out appBooting);
          string lastService;
          FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LastService, out lastService);
          string lastServiceAppBooting;
          FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LastServiceAppBooting, out lastServiceAppBooting);
          FSLogger.Debug(string.Format("appBooting:{0}, lastService:{1}, lastServiceAppBooting:{2}", appBooting, lastService, lastServiceAppBooting), "WantToFocus");
          if (appBooting == 1 && lastService == "app-source" && lastServiceAppBooting == foregroundApp)
          {
            priority = 11;
            FSLogger.Debug(string.Format("storeId:{0}, priority:{1}",
              storeId, priority), "WantToFocus");
            return (true);
          }
        }
        else
        {
          bool isExist = CommonApp.IsForeground(foregroundApp);
          FSLogger.Debug(string.Format("foregroundApp : {0} / isExist : {1}",
                foregroundApp, isExist), "WantToFocus");

          if (isExist)
          {
            priority = 11;
            FSLogger.Debug(string.Format("storeId:{0}, priority:{1}",
              storeId, priority), "WantToFocus");
            return (true);
          }
        }
      }

      /* Code for V1.0 */
      if (InstanceID == "3201710015067")
      {
        // For this instance the rules test one fixed app ID instead of its own: priority 0 when
        // standby boot config names it, and 200 when the device is awake and that app is not in
        // the foreground.
        if (powerManager.PowerState() == PowerManager.State.Standby)
        {
          int appBooting;
          FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AppBooting, out appBooting);
          string lastService;
          FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LastService, out lastService);
          string lastServiceAppBooting;
          FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LastServiceAppBooting, out lastServiceAppBooting);
          FSLogger.Debug(string.Format("appBooting:{0}, lastService:{1}, lastServiceAppBooting:{2}", appBooting, lastService, lastServiceAppBooting), "WantToFocus");
          if (appBooting == 1 && lastService == "app-source"
            && lastServiceAppBooting == "org.tizen.netflix-app")
          {
            priority = 0;
            FSLogger.Debug(string.Format("storeId:{0}, priority:{1}",
              storeId, priority), "WantToFocus");
            return (true);
          }
        }
        else
        {
          bool isExist = CommonApp.IsForeground("org.tizen.netflix-app");
          if (!isExist)
          {
            priority = 200;
            FSLogger.Debug(string.Format("storeId:{0}, priority:{1}",
              storeId, priority), "WantToFocus");
            return (true);
          }
        }
      }
      FSLogger.Debug(string.Format("storeId:{0}, priority:{1}",
              storeId, priority), "WantToFocus");
      // Reached when no rule matched; priority is passed to the base still unchanged by the rules
      // above.
      return base.WantToFocus(ref priority);
    }

    /// <summary>
    /// Factory that builds a CompWebApp for the given parent and instance ID.
    /// </summary>
    public static Component Alloc(Component parent, string instanceId)
    {
      return new CompWebApp(parent, instanceId);
    }

    #region Input Event

    /// <summary>
    /// Adapter so UpdateAll can be queued on the event manager.
    /// </summary>
    private void CbUpdateAll(FSEventManager.Object obj)
    {
      UpdateAll();
    }
    /// <summary>
    /// Example: flagSetup is false and setup becomes required; the flag turns true, the cache
    /// reloads at once through OnUpdate and now yields the setup layer, and a full update is queued
    /// at low priority.
    /// </summary>
    public override void OnFocused(Element element)
    {
      base.OnFocused(element);
      bool currentFlag = NeedToShowSetupPreview();
      FSLogger.Debug(string.Format("{0} prevflagSetup:{1} / currentFlag:{2}",
            InstanceID, flagSetup, currentFlag), "OnFocused");
      if (currentFlag != flagSetup)
      {
        flagSetup = currentFlag;

        FSLogger.Debug("Update FSWebApp InstanceID:" + InstanceID, "OnFocused");

        OnUpdate(InstanceID);
        FSEventManager.Send(CbUpdateAll, new FSEventManager.Object(this), FSEventManager.Priority.Low);
      }
    }

    /// <summary>
    /// Order of outcomes: a Valsalin popup or an uninstall prompt ends the selection; otherwise a
    /// KPI is sent, then a missing app opens the store's detail page, a running app pauses BPI, and
    /// an installed but stopped app is launched.
    /// </summary>
    public override void OnSelected(Element element)
    {
      using (CheckTime profile = new CheckTime("id:" + ID + ", stored_id:" + storeId, "OnSelected"))
      {
        base.OnSelected(element);
        profile.Check();
        if (Util.Valsalin.ShowPopup())
        {
          return;
        }
        profile.Check();
        if (Util.Message.ShowNeedToUninstallMessage(storeId, OnUnInstallHandler))
        {
          return;
        }
        profile.Check();
        // Runs on the thread pool, so the launch steps below do not wait for the KPI send.
        Task.Run(() => { KPIManager.SendSelect(this);});
        profile.Check();
        if (!FSWebApp.CheckExistApp(storeId))
        {
            // Store launch bundle: detail submenu for this store ID, with this package as the
            // caller.
            Dictionary<string, string> bundle = new Dictionary<string, string>();
            bundle.Add("Sub_Menu", "detail");
            bundle.Add("widget_id", storeId);
            bundle.Add("caller_id", DB.PACKAGE_NAME);
            bundle.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            profile.Check();
            AppLauncher.LaunchApp("com.quavilor.tv.store", bundle, false);
        } else
        {
          profile.Check();
          if (CommonApp.IsForeground(nativeID))
          {
            //If app is already running, pause bpi
            profile.Check();
            BPIFactory.GetInstance().Pause();
          }
          else
          {
            profile.Check();
            AppLauncher.LaunchDownloadApps(storeId);
          }

        }
      }
    }
    #endregion

    #region BIEvent

    /// <summary>
    /// Returns "title,storeId", for example "Title,123"; the cast needs CurrentElement to be the
    /// WebAppElement set in SetID.
    /// </summary>
    public override String ContentInfo()
    {
      return ((WebAppElement)CurrentElement).WebAppTitle() + "," + storeId;
    }

    public override String ContentType()
    {
      return "app";
    }

    #endregion

    #region DataChanged etc.

    /// <summary>
    /// Callback of the uninstall prompt: uninstalls by store ID, detaches this component from its
    /// parent, then removes its node from BPI.
    /// </summary>
    private void OnUnInstallHandler()
    {
      FSLogger.Debug("OnUnInstallHandler","OnUnInstallHandler");
      FSWebApp.Uninstall(storeId);
      Parent.RemoveChild(this);
      BPIFactory.GetInstance().RemoveItem(Node);
    }

    /// <summary>
    ///  called after publishing to Layer
    /// </summary>
    /// <param name="syncCount"></param>
    public override void Run(int syncCount = 0)
    {
      // Runs the base publish first, then queues the preview refresh at low priority.
      base.Run(syncCount);

      FSEventManager.Send(OnUpdatePreview, new FSEventManager.Object(), FSEventManager.Priority.Low);
    }

    /// <summary>
    /// Builds a fresh focus helper on every call, replacing the old one; the preview refresh is
    /// skipped while no package name is known.
    /// </summary>
    public void OnUpdatePreview(FSEventManager.Object obj)
    {
      helperWantToFocus = new ComponentHelper(InstanceID);

      FSLogger.Debug("CompWebApp::OnUpdatePreview : " + InstanceID, "OnUpdatePreview");
      if(!string.IsNullOrEmpty(cache.packageName))
      {
        pm.Update(cache.packageName);
      }

    }
    #endregion

    #region Voice Control

    /// <summary>
    /// Voice name is the same element title that ContentInfo uses.
    /// </summary>
    public override string VoiceName()
    {
      return ((WebAppElement)CurrentElement).WebAppTitle();
    }

    #endregion

    #region EdenMobile Implement

    /// <summary>
    /// Delegates to EdenMobile and returns whatever it writes into the out value.
    /// </summary>
    public EdenMobileLaunchers EdenMobileAllData()
    {
      EdenMobileLaunchers result;

      EdenMobile.EdenMobileLauncher(InstanceID, out result);

      return (result);
    }

    #endregion

    /// <summary>
    /// App Preloading Callback
    /// </summary>
    private class PreloadTimer : ITimer
    {
      /// <summary>
      /// Stays null on Tizen Lite, where no timer is created.
      /// </summary>
      public CSTimer timer = null;
      private CompWebApp parent = null;

      /// <summary>
      /// On non-Lite systems, creates a timer for DELAY_PRELOAD with this object as its handler and
      /// starts it right away.
      /// </summary>
      public PreloadTimer(CompWebApp _parent) : base()
      {
        parent = _parent;
        if (FSSystemProperty.IsTizenLite == true)
        {
        }
        else
        {
          timer = BPIFactory.GetInstance().GetLibrary().GetTimer(DELAY_PRELOAD);
          timer.SetHandler(this);
          timer.Start();
        }
      }

      ~PreloadTimer()
      {
      }

      /// <summary>
      /// Preloads only if each gate passes in turn: memory profiling is off, the system is not
      /// Tizen Lite, APP_PRELOADING marks this instance "true", the app is installed and it has a
      /// native ID. Every path returns false.
      /// </summary>
      public bool OnTimer()
      {
        if (parent == null)
        {
          FSLogger.Error(new global::System.Exception("parent is not null"), "OnTimer");
          return false;
        }

        bool amazon_lowmemory = false;
        FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.APP_MEMORY_PROFILING, out amazon_lowmemory);
        if (amazon_lowmemory)
        {
          FSLogger.Debug("failed preloading : " + parent.ID + " / Out of RAM memory", "OnTimer");
          return false;
        }

        if (FSSystemProperty.IsTizenLite == true)
        {
          FSLogger.Debug("In tizen lite, amazon app is not preloaded.", "OnTimer");
          return false;
        }

        string preloading_apps = "";
        FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.APP_PRELOADING, out preloading_apps);
        // The config is "id;flag" pairs joined by '|'. Example "A;true|B;false" selects instance A
        // only; entries without ';', including an empty config, are skipped, and a duplicate ID is
        // selected if any of its entries is "true".
        string[] tokens = preloading_apps.Split('|');
        bool is_selected_app = false;

        foreach(string st_one in tokens)
        {
          string[] two = st_one.Split(';');
          if (two.Length < 2)
          {
            continue;
          }

          FSLogger.Debug(" -> '" + two[0] + "," + two[1] + "'", "OnTimer");

          /* If the item is me, */
          if(two[0] == parent.InstanceID)
          {
            FSLogger.Debug("Preloading value : " + two[1], "OnTimer");
            if(two[1] == "true")
            {
              is_selected_app = true;
            }
          }
        }

        if(! is_selected_app)
        {
          FSLogger.Debug("failed preloading : " + parent.ID, "OnTimer");
          return false;
        }

        if (Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(parent.InstanceID) == null)
        {
          FSLogger.Error(parent?.InstanceID + " is not installed yet.", "OnTimer");
          return false;
        }

        string app_id = "";
        Singleton<WebAppCommon>.GetInstance().GetNativeId(parent.InstanceID, ref app_id);
        FSLogger.Debug("PreloadApp App:" + parent.InstanceID + ", app_id:" + app_id, "OnTimer");

        if(!string.IsNullOrEmpty(app_id))
        {
          /* Preloading option */

          Dictionary<string, string> launch_bundle = new Dictionary<string, string>()
          {
            { "preloading", "true" },
            { "noRaiseXWindow", "true" },
            { "__K_BG_LAUNCH", "enable" }
          };

          // Background launch: preloading on, no window raise, background launch enabled.
          AppLauncher.LaunchApp(app_id, launch_bundle, true);
        }


        return false;
      }
    }

    /// <summary>
    /// Returns the memoised decision when one exists. Otherwise it reads the app type from the
    /// download DB, forces three instance IDs to BGA, and chooses by type: an unknown type gives
    /// No; LINK gives No except for instance 3201710015067; BGA is decided per ID; HOSTED gives
    /// Selected unless metadata says "false".
    /// </summary>
    public override Component.Preloading WantToPreload()
    {
      using(new CheckTime("WantToPreload:" + InstanceID, "WantToPreload"))
      {
        if(cachePreloading != Preloading.Unknown)
        {
          return cachePreloading;
        }

        int valsalinSupport = 0;
        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VALSALIN_SUPPORT, out valsalinSupport);

        // ushort.MaxValue marks "type unknown"; a failed lookup leaves it set, which gives No
        // below unless the instance is overridden next.
        DownloadApp.AppsType appType = (DownloadApp.AppsType)ushort.MaxValue;
        try
        {
          var downloadDB = new DownloadDB();
          var downloadApp = downloadDB.GetDownloadableApp(InstanceID);
          appType = downloadApp.AppType;
          FSLogger.Debug(string.Format("{0} => {1}", InstanceID, downloadApp.AppType), "WantToPreload");
        }
        catch (Exception e)
        {
          FSLogger.Error(e, "WantToPreload");
        }

        //Prepreloading for pre-downloaded apps
        switch (InstanceID)
        {
          // These IDs become BGA whatever the DB said, so a failed lookup does not turn them into
          // No.
          case "3201512006785":
          case "11101200001":
          case "111299001912":
            appType = DownloadApp.AppsType.BGA;
            break;
        }

        string prelaunch_support = "";
        switch (appType)
        {
          case (DownloadApp.AppsType)ushort.MaxValue:
            {
              cachePreloading = Preloading.No;
              return cachePreloading;
            }
          case DownloadApp.AppsType.LINK:
            {
              // 3201710015067 is external view webapplication
              if (InstanceID == "3201710015067")
              {
                // Metadata "false" gives No, any other value gives Always, and missing metadata
                // gives No.
                if (GetPrelaunchSupport(ref prelaunch_support))
                {
                  if (prelaunch_support == "false")
                  {
                    cachePreloading = Preloading.No;
                  }
                  else
                  {
                    cachePreloading = Preloading.Always;
                  }
                }
                else
                {
                  cachePreloading = Preloading.No;
                }
              }
              else
              {
                cachePreloading = Preloading.No;
              }
              return cachePreloading;
            }
          case DownloadApp.AppsType.BGA:
            {
              switch (InstanceID)
              {
                case "3201512006785":
                  {
                    cachePreloading = Preloading.Selected;
                  }
                  break;
                case "11101200001":
                  {
                      cachePreloading = Preloading.Always;
                  }
                  break;
                case "111299001912":
                  {
                    // With valsalinSupport at 0 or below, cachePreloading stays Unknown, so this
                    // decision is made again on every call.
                    if (valsalinSupport > 0)
                    {
                      cachePreloading = Preloading.Always;
                    }
                  }
                  break;
                default:
                  {
                    cachePreloading = Preloading.No;
                  }
                  break;
              }
            }
            break;
          case DownloadApp.AppsType.HOSTED:
            {
              // Unlike LINK, missing metadata gives Selected here; only an explicit "false" gives
              // No.
              if (GetPrelaunchSupport(ref prelaunch_support))
              {
                if (prelaunch_support == "false")
                {
                  cachePreloading = Preloading.No;
                }
                else
                {
                  cachePreloading = Preloading.Selected;
                }
              }
              else
              {
                cachePreloading = Preloading.Selected;
              }
            }
            break;
          // Other types leave cachePreloading Unknown, so these apps are looked up again on each
          // call.
          default:
            break;
        }

        return cachePreloading;
      }
    }

    /// <summary>
    /// Returns true and sets value only when the installed app has the prelaunch-support metadata
    /// key; otherwise value is left untouched. InvalidOperationException returns false at once,
    /// while other exceptions are logged and also end in false because appInfo stays null.
    /// </summary>
    private bool GetPrelaunchSupport(ref string value)
    {
      ApplicationInfo appInfo = null;
      try
      {
        appInfo = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(InstanceID);
      }
      catch (InvalidOperationException e)
      {
        FSLogger.Error("InstanceID:" + InstanceID + ", ERROR:" + e.Message, "GetPrelaunchSupport");
        return false;
      }
      catch (Exception e)
      {
        FSLogger.Exception(e, "GetPrelaunchSupport");
      }
      string support = "";

      if (appInfo != null)
      {
        foreach (var metadata in appInfo.Metadata)
        {
          FSLogger.Debug(InstanceID + " KEY:" + metadata.Key + ", Value:" + metadata.Value, "GetPrelaunchSupport");
        }

        FSLogger.Debug(string.Format("Info:{0}", appInfo.GetType()), "GetPrelaunchSupport");
        if (appInfo.Metadata.ContainsKey("http://quavilor.com/tv/metadata/prelaunch.support"))
        {
          support = appInfo.Metadata["http://quavilor.com/tv/metadata/prelaunch.support"];
          // return support value if metadata exist.
          value = support;
          return (true);
        }
        else
        {
          return (false);
        }
      }
      return (false);
    }

    #region AppListManager

    /// <summary>
    /// Created by the event the constructor queues, and null until that event runs.
    /// </summary>
    private AppListManager alm = null;

    public void OnAddApp(string id)
    {
    }

    public void OnMoveApp(string id)
    {
    }

    /// <summary>
    /// Splits the removed component ID into class and instance parts and unloads the external view
    /// for that instance part.
    /// </summary>
    public void OnRemoveApp(string id)
    {
      string classID;
      string instanceID;
      SeperateComponentID(id, out classID, out instanceID);
      FSLogger.Debug("id:" + id + " classID:" + classID + " instanceID:" + instanceID, "OnRemoveApp");
      if (instanceID.Equals(instanceID))
      {
        bool ret = false;
        ret = Singleton<ExternalViewHelper>.GetInstance().Unload(instanceID);
        FSLogger.Debug(string.Format("Unload result:{0}", ret), "OnRemoveApp");
      }
    }
    #endregion

    #region Implement IAppSyncListener

    public void OnProgress(bool dim, int percent, string progress_img)
    {
    }

    /// <summary>
    /// Drops the listener registered under the old package name (possibly empty), then re-reads the
    /// name. On success it queues LoadExternalData, which re-registers under the new name and
    /// refreshes the IDs, and queues a preview refresh.
    /// </summary>
    public void OnInstallcomplete()
    {
      FSLogger.Debug("Install Complete:" + storeId, "OnInstallcomplete");
      pm.UnregisterContentStatusListener(this, cache.packageName);

      if (Singleton<WebAppCommon>.GetInstance().GetPackageName2(storeId, ref this.cache.packageName))
      {
        FSLogger.Debug(".", "OnInstallcomplete");
        FSEventManager.Send(LoadExternalData, new FSEventManager.Object(this), FSEventManager.Priority.Low);
        FSEventManager.Send(OnUpdatePreview, new FSEventManager.Object(), FSEventManager.Priority.Low);
      }

      FSLogger.Debug(".", "OnInstallcomplete");
    }

    #endregion

    #region Implement IChangedWebAppListener
    public void OnChangedUSBApp(string storedId, bool isExist)
    {
    }

    public void OnChangedLockApp(string storedId, bool islocked)
    {
    }

    /// <summary>
    /// Here the parameter storeId is the changed app's ID, not the field; only a match with this
    /// instance runs a full update.
    /// </summary>
    public void OnChangedSetupPreview(string storeId)
    {
      FSLogger.Debug("InstanceID:" + this.InstanceID + " / storeId:" + storeId, "OnChangedSetupPreview");

      if (InstanceID != storeId)
      {
        return;
      }

      FSLogger.Debug("OnChangedSetupPreview : " + storeId, "OnChangedSetupPreview");
      UpdateAll();

    }

    public void OnWASIconUpdated()
    {
    }
    #endregion
  }
}
