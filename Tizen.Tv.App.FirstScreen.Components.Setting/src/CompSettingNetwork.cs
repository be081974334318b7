/*
 * Drives the network accelerator tile in the settings layer. It maps the current network status to
 * one of sixteen UI types and rebuilds a single NetworkElement whenever the status may have
 * changed. Run subscribes to connection, Wi-Fi, config and GUI events, and OnExit removes them
 * again, so the two calls must pair. Each change event goes through
 * UpdateCurrentItemWithRecheckOnlineState, which redraws with the cached flagOnline. When a link
 * exists but that flag says offline, it also listens for the online-state result. OnGetOnlineState
 * stores that result and redraws only when the state differs.
 */
using System;
using System.Collections.Generic;
using Tizen.Network.Connection;
using Tizen.Network.WiFi;
using Tizen.TV.Network.TVConnection;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
  public sealed class CompSettingNetwork : CompSettingAcceleratorBase, IConfigIntListener, OnBPIListener
  {
    public static readonly string CLASS_ID = "s/setting.layer.network";

    /// <summary>
    /// Status-to-UI lookup filled once in the constructor; a status missing from it falls back to
    /// the Checking UI in UpdateCurrentItemInformation.
    /// </summary>
    private Dictionary<NetworkUtil.EStatus, ResourceNetwork.EUIType> networkUiData = new Dictionary<NetworkUtil.EStatus, ResourceNetwork.EUIType>();

    /// <summary>
    /// Last known online state, starting as true; it feeds NetworkUtil.CurrentNetworkStatus, and
    /// only OnGetOnlineState changes it.
    /// </summary>
    private bool flagOnline = true;

    public CompSettingNetwork(Component parent, string instanceId)
      : base(parent, CLASS_ID, instanceId)
    {
      // The table must be filled before the first update, because UpdateCurrentItemInformation
      // looks the status up in it.
      InitializeNetworkUiData();
      UpdateCurrentItemInformation();
    }

    ~CompSettingNetwork()
    {
      Logger.Debug("CompSearchLayer Destructor");
    }

    public override void OnExit()
    {
      Logger.Debug("CompSettingNetwork OnExit");
      base.OnExit();
      // Undoes what Run registered; the online-state handler is removed as well because OnBPIEvent
      // or a recheck may have added it.
      UnregisterUpdateHandler();
      BPI.GetInstance().UnregisterEvent(this);
      NetworkAPIs.IsOnlineAsyncStateEventArgs -= OnGetOnlineState;
    }

    public void OnBPIEvent(BPIEvent e)
    {
      // Only ShowFinished is acted on; removing before adding keeps at most one subscription of
      // OnGetOnlineState however often the GUI finishes showing.
      if (BPIEvent.ShowFinished == e)
      {
        Logger.Debug("GUI ShowFinished");
        NetworkAPIs.IsOnlineAsyncStateEventArgs -= OnGetOnlineState;
        NetworkAPIs.IsOnlineAsyncStateEventArgs += OnGetOnlineState;
      }
    }

    public override void Run(int syncCount = 0)
    {
      base.Run(syncCount);
      // Event hookup happens here rather than in the constructor, and OnExit reverses it.
      RegisterUpdateHandler();
      BPI.GetInstance().RegisterEvent(this);
    }


    public override void UpdateByOnShow()
    {
      Logger.Debug("UpdateByOnShow");
      base.UpdateByOnShow();
      // Rebuilds the element so the status and enable state are current each time the layer is
      // shown.
      UpdateCurrentItemInformation();
    }

    private void OnGetOnlineState(object sender, IsOnlineAsyncStateChangedEventArgs e)
    {
      // A Result of 0 means online; any other value is treated as offline.
      bool isOnline = e.Result == 0;
      Logger.Debug("OnGetOnlinState: " + e.Result + ", 0 is online");
      // Redraws only on a real transition: with flagOnline true, a Result of 0 does nothing, while
      // a nonzero Result sets the flag false and rebuilds the element.
      if (isOnline != flagOnline)
      {
        flagOnline = isOnline;
        UpdateCurrentItemInformation();
      }
    }

    public static Component Alloc(Component parent, string instanceId)
    {
      return new CompSettingNetwork(parent, instanceId);
    }

    /// <summary>
    /// Keeps the last focus for a network status launch. From the menu caller this holds only if
    /// the app-control JSON has type "networkstatus". From the network settings app it holds only
    /// when the data is null, empty or "{}". For example, the menu caller with
    /// {"type":"networkstatus"} gives true, the same caller with empty data gives false, and any
    /// other caller gives false.
    /// </summary>
    public override bool WantToMaintainLastFocus()
    {
      string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
      Logger.Debug("CallerAppId: " + callerAppId);
      string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
      Logger.Debug("AppControlData: " + appControlData);

      if (callerAppId == "org.tizen.menu")
      {
        if (appControlData == null || appControlData == "")
        {
          return false;
        }

        // The data is read as a flat JSON object of string values; a missing "type" key falls
        // through to false.
        var dic = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);
        if (dic.ContainsKey("type") && dic["type"] == "networkstatus")
        {
          return true;
        }
      }
      else if (callerAppId == "org.tizen.NetworkSetting-Tizen")
      {
        if (appControlData == null || appControlData == "" || appControlData == "{}")
        {
          return true;
        }
      }
      return false;
    }

    public override string VoiceSelectCommandSid()
    {
      return "COM_SID_NETWORK";
    }

    public override void OnSelected(Element element)
    {
      base.OnSelected(element);
      // When ShowDisableInfomation returns true, the select KPI is not sent.
      if (NetworkCommon.ShowDisableInfomation())
      {
        return;
      }
      KPIManager.SendSelect(this);
    }

    public override string AcceleratorInfo()
    {
      // The reported tag depends only on whether a network link is up, not on flagOnline.
      if (NetworkUtil.FlagNetworkConnected())
      {
        return "NW_Connected";
      }
      return "NW_Disconnected";
    }

    /// <summary>
    /// Must run once per instance, since Dictionary.Add throws on a key already present. Wi-Fi
    /// statuses map by signal strength and access, e.g. WifiWeakNoAccess to DisconnectedWifiWeak.
    /// </summary>
    private void InitializeNetworkUiData()
    {
      networkUiData.Add(NetworkUtil.EStatus.Checking, ResourceNetwork.EUIType.Checking);
      networkUiData.Add(NetworkUtil.EStatus.WireConnected, ResourceNetwork.EUIType.ConnectedWire);
      networkUiData.Add(NetworkUtil.EStatus.WireConnectedNoAccess, ResourceNetwork.EUIType.ConnectedNoAccessWire);
      networkUiData.Add(NetworkUtil.EStatus.CellularConnected, ResourceNetwork.EUIType.ConnectedCellular);
      networkUiData.Add(NetworkUtil.EStatus.Disconnected, ResourceNetwork.EUIType.DisconnectedNormal);
      networkUiData.Add(NetworkUtil.EStatus.WifiVeryWeakConnected, ResourceNetwork.EUIType.ConnectedWifiVeryWeak);
      networkUiData.Add(NetworkUtil.EStatus.WifiWeakConnected, ResourceNetwork.EUIType.ConnectedWifiWeak);
      networkUiData.Add(NetworkUtil.EStatus.WifiMediumConnected, ResourceNetwork.EUIType.ConnectedWifiMidium);
      networkUiData.Add(NetworkUtil.EStatus.WifiStrongConnected, ResourceNetwork.EUIType.ConnectedWifiStrong);
      networkUiData.Add(NetworkUtil.EStatus.WifiVeryStrongConnected, ResourceNetwork.EUIType.ConnectedWifiVeryStrong);
      networkUiData.Add(NetworkUtil.EStatus.WifiNoSignal, ResourceNetwork.EUIType.DisconnectedWifiNoSignal);
      networkUiData.Add(NetworkUtil.EStatus.WifiVeryWeakNoAccess, ResourceNetwork.EUIType.DisconnectedWifiVeryWeak);
      networkUiData.Add(NetworkUtil.EStatus.WifiWeakNoAccess, ResourceNetwork.EUIType.DisconnectedWifiWeak);
      networkUiData.Add(NetworkUtil.EStatus.WifiMediumNoAccess, ResourceNetwork.EUIType.DisconnectedWifiMidium);
      networkUiData.Add(NetworkUtil.EStatus.WifiStrongNoAccess, ResourceNetwork.EUIType.DisconnectedWifiStrong);
      networkUiData.Add(NetworkUtil.EStatus.WifiVeryStrongNoAccess, ResourceNetwork.EUIType.DisconnectedWifiVeryStrong);
    }

    private void UpdateCurrentItemInformation()
    {
      Logger.Debug("UpdateCurrentItemInformation start");
      // In standby the current element is left unchanged until a later call runs outside standby.
      if (IsStandByMode() == true)
      {
        Logger.Debug("Skip update stand by powerstate");
        return;
      }

      // Runs before settingEnable is read below, so the new element carries the refreshed enable
      // state.
      UpdateEnableStatus();
      // The status depends on the cached flagOnline as well as on the link state.
      NetworkUtil.EStatus type = NetworkUtil.CurrentNetworkStatus(flagOnline);

      Elements = null;

      Logger.Debug("UpdateCurrentItemInformation" + type.ToString());
      if (networkUiData.ContainsKey(type))
      {
        Elements = new Element[] { new NetworkElement(this, networkUiData[type], settingEnable) };
      }
      else
      {
        Logger.Debug("Wrong Network Mode: " + type.ToString());
        // Unknown statuses still get an element, so the tile never ends up with an empty list.
        Elements = new Element[] { new NetworkElement(this, ResourceNetwork.EUIType.Checking, settingEnable) };
      }

      // Both branches build a one-element array, so index 0 always exists.
      CurrentElement = Elements[0];
      UpdateAll();
    }

    private void RegisterUpdateHandler()
    {
      Logger.Debug("RegisterUpdateHandler start");
      // Subscription is guarded because these network APIs can throw NotSupportedException where
      // the feature is absent; if one line throws, the subscriptions after it in the block are
      // skipped.
      try
      {
        ConnectionManager.ConnectionTypeChanged += OnConnectionChangedCallback;
        ConnectionManager.EthernetCableStateChanged += OnConnectionChangedCallback;
        ConnectionManager.IPAddressChanged += OnConnectionChangedCallback;
        ConnectionManager.ProxyAddressChanged += OnConnectionChangedCallback;

        WiFiManager.ConnectionStateChanged += OnConnectionChangedCallback;
        WiFiManager.DeviceStateChanged += OnConnectionChangedCallback;
        WiFiManager.RssiLevelChanged += OnConnectionChangedCallback;
      }
      catch (NotSupportedException e)
      {
        Logger.Debug("System Not Supported: " + e.Message);
      }
      catch (Exception e)
      {
        Logger.Exception(e);
      }

      // Kept outside the try so the online config listener is registered even when the network
      // events are unsupported.
      ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.NetworkOnline, this);
      Logger.Debug("RegisterUpdateHandler end");
    }

    private void UnregisterUpdateHandler()
    {
      Logger.Debug("UnregisterUpdateHandler start");
      try
      {
        ConnectionManager.ConnectionTypeChanged -= OnConnectionChangedCallback;
        ConnectionManager.EthernetCableStateChanged -= OnConnectionChangedCallback;
        ConnectionManager.IPAddressChanged -= OnConnectionChangedCallback;
        ConnectionManager.ProxyAddressChanged -= OnConnectionChangedCallback;

        WiFiManager.ConnectionStateChanged -= OnConnectionChangedCallback;
        WiFiManager.DeviceStateChanged -= OnConnectionChangedCallback;
        WiFiManager.RssiLevelChanged -= OnConnectionChangedCallback;
      }
      catch (NotSupportedException e)
      {
        Logger.Debug("System Not Supported: " + e.Message);
      }
      catch (Exception e)
      {
        Logger.Exception(e);
      }

      // Also outside the try, so the config listener is removed even if an event removal throws.
      ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.NetworkOnline, this);
      Logger.Debug("UnregisterUpdateHandler end");
    }

    /// <summary>
    /// Registered only for NetworkOnline; the key and value are just logged, and any change
    /// triggers a recheck.
    /// </summary>
    public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
    {
      Logger.Debug("OnCommonConfigChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());
      UpdateCurrentItemWithRecheckOnlineState();
    }

    private void OnConnectionChangedCallback(object sender, EventArgs e)
    {
      Logger.Debug("OnConnectionChangedCallback start");
      UpdateCurrentItemWithRecheckOnlineState();
    }

    /// <summary>
    /// Redraws first with the cached flag. If a link is up but flagOnline is false, it subscribes
    /// again for the online-state result. For example, after a cable is plugged in while offline, a
    /// later Result of 0 sets flagOnline true and OnGetOnlineState redraws.
    /// </summary>
    private void UpdateCurrentItemWithRecheckOnlineState()
    {
      Logger.Debug("UpdateCurrentItemWithRecheckOnlineState flagOnline: " + flagOnline);
      UpdateCurrentItemInformation();

      if (NetworkUtil.FlagNetworkConnected() && flagOnline == false)
      {
        NetworkAPIs.IsOnlineAsyncStateEventArgs -= OnGetOnlineState;
        NetworkAPIs.IsOnlineAsyncStateEventArgs += OnGetOnlineState;
      }
    }

    /// <summary>
    /// With flagByOnShow true, the check is deferred and false is returned, because UpdateByOnShow
    /// rebuilds the element and calls this again without the flag.
    /// </summary>
    public override bool UpdateEnableStatus(bool flagByOnShow = false)
    {
      if (flagByOnShow)
      {
        Logger.Debug("Will be update by current compoent OnShow Event");
        return false;
      }
      return UpdateEnableStatus(CompSettingEnableChecker.NETWORK_MENU_ID);
    }
  }
}
