/*
 * Drives the network tile of the settings accelerator by mapping the current network status to one
 * NetworkElement, whose UI type reflects connectivity and whose enable state comes from the enable
 * checker. The constructor builds the status map and the first element. Run subscribes to
 * connection, Wi-Fi, hidden-mode config and enable-checker events, and OnExit removes those
 * subscriptions. Connection and config events go to UpdateCurrentItemWithRecheckOnlineState, which
 * rebuilds the element and, while a network is connected but flagOnline is false, resubscribes to
 * the asynchronous online-state result. That result updates flagOnline, which feeds
 * FSNetworkUtil.CurrentNetworkStatus on the next rebuild.
 */
using System;
using System.Collections.Generic;

using Tizen.Network.Connection;
using Tizen.Network.WiFi;

using Tizen.TV.Network.TVConnection;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

using FSLogger = Tizen.TV.Service.CoBA.Common.FSLogger;
using Newtonsoft.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingNetwork : CompSettingAcceleratorBase,
        IConfigIntListener, OnBPIListener, IEnableListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.network";
        /// <summary>
        /// Lookup from network status to the tile's UI type, filled once in the constructor and
        /// read by UpdateCurrentItemInformation on every rebuild.
        /// </summary>
        private Dictionary<FSNetworkUtil.Status, ResourceNetwork.UIType> networkUiData
            = new Dictionary<FSNetworkUtil.Status, ResourceNetwork.UIType>();
        /// <summary>
        /// Last internet reachability reported by OnGetOnlineState. Because it starts at true,
        /// status is computed as online until a result with a nonzero code arrives.
        /// </summary>
        private bool flagOnline = true;

        public CompSettingNetwork(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // The map must be filled before the first rebuild, which looks statuses up in it.
            InitializeNetworkUiData();
            UpdateCurrentItemInformation();
        }

        ~CompSettingNetwork()
        {
            FSLogger.Debug("CompSearchLayer Destructor");
        }

        public override void OnExit()
        {
            FSLogger.Debug("CompSettingNetwork OnExit");
            base.OnExit();

            // Mirrors the subscriptions made in Run and RegisterUpdateHandler, so connection and
            // config events stop rebuilding this component after exit.
            UnregisterUpdateHandler();
            BPIFactory.GetInstance().UnregisterEvent(this);
            // The online-state handler is added in OnBPIEvent or
            // UpdateCurrentItemWithRecheckOnlineState rather than in Run, so it is removed
            // separately here.
            NetworkAPIs.IsOnlineAsyncStateEventArgs -= OnGetOnlineState;
        }

        public void OnBPIEvent(BPIEvent e)
        {
            if (e == BPIEvent.ShowFinished)
            {
                FSLogger.Debug("GUI ShowFinished");

                // Removing before adding keeps the handler subscribed once, however many times
                // ShowFinished fires.
                NetworkAPIs.IsOnlineAsyncStateEventArgs -= OnGetOnlineState;
                NetworkAPIs.IsOnlineAsyncStateEventArgs += OnGetOnlineState;
            }
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            RegisterUpdateHandler();
            BPIFactory.GetInstance().RegisterEvent(this);
        }

        public override void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");

            base.UpdateByOnShow();
            UpdateCurrentItemInformation();
        }

        private void OnGetOnlineState(object sender, IsOnlineAsyncStateChangedEventArgs e)
        {
            // A Result of 0 means online; any other value is treated as offline.
            bool flag = e.Result == 0;
            FSLogger.Debug($"OnGetOnlinState: {e.Result}, 0 is online");

            // Rebuilds only on a change. With flagOnline true, a Result of 0 does nothing, while a
            // nonzero Result such as 1 sets flagOnline to false and redraws the tile.
            if (flagOnline != flag)
            {
                flagOnline = flag;
                UpdateCurrentItemInformation();
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingNetwork(parent, instanceId);
        }

        /// <summary>
        /// Returns true in two cases. The first is caller org.tizen.menu with app-control JSON
        /// whose type is networkstatus, for example {"type":"networkstatus"}. The second is caller
        /// org.tizen.NetworkSetting-Tizen with null, empty or {} data. Every other caller gives
        /// false, as does org.tizen.menu with empty data or another type.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + callerAppId);
            string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            FSLogger.Debug("AppControlData: " + appControlData);

            if (callerAppId == "org.tizen.menu")
            {
                if (appControlData == null || appControlData == "")
                {
                    return false;
                }
                else
                {
                    // The JSON is read as a flat string-to-string object; keys other than type are
                    // ignored.
                    Dictionary<string, string> extraData = JsonConvert
                        .DeserializeObject<Dictionary<string, string>>(appControlData);
                    if (extraData.ContainsKey("type") && extraData["type"] == "networkstatus")
                    {
                        return true;
                    }
                }
            }
            else if (callerAppId == "org.tizen.NetworkSetting-Tizen")
            {
                // Non-empty data from the settings app, such as {"caller_id":"x"}, falls through
                // to false.
                if (appControlData == null || appControlData == "" || appControlData == "{}")
                {
                    return true;
                }
            }

            return false;
        }

        public override string VoiceSelectCommandSid() => "COM_SID_NETWORK";

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // When ShowDisableInfomation returns true, the disable message has been shown and the
            // selection stops here, before any KPI is sent.
            if (NetworkCommon.ShowDisableInfomation()) { return; }

            KPIManager.SendSelect(this);
            // Only when FSSystemProperty.IsTheWall is set does selecting the tile itself open the
            // status page. The data it sends matches what WantToMaintainLastFocus checks for from
            // an org.tizen.menu caller.
            if (FSSystemProperty.IsTheWall)
            {
                Dictionary<string, string> extraData = new Dictionary<string, string>();
                extraData.Add("type", "networkstatus");
                AppLauncher.LaunchApp("org.tizen.menu", extraData, false);
            }
        }

        public override string AcceleratorInfo()
        {
            // Uses FSNetworkUtil.FlagNetworkConnected only and does not consult flagOnline.
            if (FSNetworkUtil.FlagNetworkConnected())
            {
                return "NW_Connected";
            }
            else
            {
                return "NW_Disconnected";
            }
        }

        /// <summary>
        /// Each status must appear only once, because Dictionary.Add throws on a duplicate key. A
        /// status missing from this map is shown with the disconnected look.
        /// </summary>
        private void InitializeNetworkUiData()
        {
            networkUiData.Add(FSNetworkUtil.Status.Checking, ResourceNetwork.UIType.Checking);
            networkUiData.Add(FSNetworkUtil.Status.WireConnected, ResourceNetwork.UIType.ConnectedWire);
            networkUiData.Add(FSNetworkUtil.Status.WireConnectedNoAccess, ResourceNetwork.UIType.ConnectedNoAccessWire);
            networkUiData.Add(FSNetworkUtil.Status.CellularConnected, ResourceNetwork.UIType.ConnectedCellular);
            networkUiData.Add(FSNetworkUtil.Status.Disconnected, ResourceNetwork.UIType.DisconnectedNormal);
            networkUiData.Add(FSNetworkUtil.Status.WifiVeryWeakConnected, ResourceNetwork.UIType.ConnectedWifiVeryWeak);
            networkUiData.Add(FSNetworkUtil.Status.WifiWeakConnected, ResourceNetwork.UIType.ConnectedWifiWeak);
            networkUiData.Add(FSNetworkUtil.Status.WifiMediumConnected, ResourceNetwork.UIType.ConnectedWifiMidium);
            networkUiData.Add(FSNetworkUtil.Status.WifiStrongConnected, ResourceNetwork.UIType.ConnectedWifiStrong);
            networkUiData.Add(FSNetworkUtil.Status.WifiVeryStrongConnected, ResourceNetwork.UIType.ConnectedWifiVeryStrong);
            networkUiData.Add(FSNetworkUtil.Status.WifiNoSignal, ResourceNetwork.UIType.DisconnectedWifiNoSignal);
            // Wi-Fi no-access statuses map to Disconnected UI types by signal strength, so they
            // are drawn as disconnected, while a wired link without access keeps its own
            // ConnectedNoAccessWire type.
            networkUiData.Add(FSNetworkUtil.Status.WifiVeryWeakNoAccess, ResourceNetwork.UIType.DisconnectedWifiVeryWeak);
            networkUiData.Add(FSNetworkUtil.Status.WifiWeakNoAccess, ResourceNetwork.UIType.DisconnectedWifiWeak);
            networkUiData.Add(FSNetworkUtil.Status.WifiMediumNoAccess, ResourceNetwork.UIType.DisconnectedWifiMidium);
            networkUiData.Add(FSNetworkUtil.Status.WifiStrongNoAccess, ResourceNetwork.UIType.DisconnectedWifiStrong);
            networkUiData.Add(FSNetworkUtil.Status.WifiVeryStrongNoAccess, ResourceNetwork.UIType.DisconnectedWifiVeryStrong);
        }

        private void UpdateCurrentItemInformation()
        {
            FSLogger.Debug("UpdateCurrentItemInformation start");

            // In standby the existing Elements are left untouched, so the tile keeps its last
            // state until a later rebuild.
            if (IsStandByMode())
            {
                FSLogger.Debug("Skip update stand by powerstate");
                return;
            }

            // The status depends on the cached flagOnline as well as the live connection.
            FSNetworkUtil.Status currentNetworkStatus = FSNetworkUtil.CurrentNetworkStatus(flagOnline);
            // Elements is cleared first, and exactly one element is created in either branch
            // below, so Elements[0] is valid afterwards.
            Elements = null;
            FSLogger.Debug("UpdateCurrentItemInformation" + currentNetworkStatus.ToString());

            if (networkUiData.ContainsKey(currentNetworkStatus))
            {
                Elements = new Element[] { new NetworkElement(this, networkUiData[currentNetworkStatus], settingEnable) };
            }
            else
            {
                FSLogger.Debug("Wrong Network Mode: " + currentNetworkStatus.ToString());
                // Falls back to the plain disconnected look so the tile still has an element for
                // an unmapped status.
                Elements = new Element[] { new NetworkElement(this, ResourceNetwork.UIType.DisconnectedNormal, settingEnable) };
            }

            // The single element becomes current, then UpdateEnable refreshes the enable state
            // from the checker.
            CurrentElement = Elements[0];
            UpdateEnable();
        }

        private void RegisterUpdateHandler()
        {
            FSLogger.Debug("RegisterUpdateHandler start");

            // All seven events share one handler. An exception on any subscription skips the
            // remaining ones in this block, but the config and enable registrations below still
            // run.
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
            catch (NotSupportedException ex)
            {
                FSLogger.Debug("System Not Supported: " + ex.Message);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }

            // Hidden-mode changes arrive through OnChange(IntKey, int); enable changes arrive
            // through OnChange(string, bool).
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.HIDDEN_MODE, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.NETWORK_MENU_ID, this);
            UpdateEnable();

            FSLogger.Debug("RegisterUpdateHandler end");
        }

        private void UnregisterUpdateHandler()
        {
            FSLogger.Debug("UnregisterUpdateHandler start");
            // Mirrors RegisterUpdateHandler subscription for subscription, with the same exception
            // handling.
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
            catch (NotSupportedException ex)
            {
                FSLogger.Debug("System Not Supported: " + ex.Message);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.HIDDEN_MODE, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.NETWORK_MENU_ID, this);

            FSLogger.Debug("UnregisterUpdateHandler end");
        }

        /// <summary>
        /// Config listener callback. Only HIDDEN_MODE is registered, and any change rebuilds the
        /// tile and may resubscribe to the online-state result.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("OnCommonConfigChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());

            //this handles hidden mode
            UpdateCurrentItemWithRecheckOnlineState();
        }

        /// <summary>
        /// Shared handler for all seven connection and Wi-Fi events. The event arguments are
        /// ignored and the status is recomputed from scratch.
        /// </summary>
        private void OnConnectionChangedCallback(object sender, EventArgs e)
        {
            FSLogger.Debug("OnConnectionChangedCallback start");

            // Connection network
            UpdateCurrentItemWithRecheckOnlineState();
        }

        /// <summary>
        ///  OnConnectionChanged is already rechecking when the network status is changed.
        ///  This is for rechecking the change of Internet after the network is connected.
        /// </summary>
        private void UpdateCurrentItemWithRecheckOnlineState()
        {
            FSLogger.Debug($"UpdateCurrentItemWithRecheckOnlineState flagOnline: {flagOnline}");

            UpdateCurrentItemInformation();
            // The rebuild above used the current flagOnline. If a network is connected while
            // flagOnline is false, resubscribing lets the next online-state result set flagOnline
            // back to true, and OnGetOnlineState then rebuilds again.
            if (FSNetworkUtil.FlagNetworkConnected() && !flagOnline)
            {
                NetworkAPIs.IsOnlineAsyncStateEventArgs -= OnGetOnlineState;
                NetworkAPIs.IsOnlineAsyncStateEventArgs += OnGetOnlineState;
            }
        }

        /// <summary>
        /// Asks the checker to recompute the network menu's enable state, then reads the result
        /// from its cache. The local settingEnable below is a separate variable from the
        /// settingEnable passed to NetworkElement in UpdateCurrentItemInformation.
        /// </summary>
        public override void UpdateEnable()
        {
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.NETWORK_MENU_ID);

            bool settingEnable;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.NETWORK_MENU_ID, out settingEnable);
            SetEnableStatus(settingEnable);
        }

        /// <summary>
        /// Enable-checker callback. It applies the pushed value directly, without reading the cache
        /// that UpdateEnable uses.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug($"key: {key}, changedValue: {changedValue}");
            SetEnableStatus(changedValue);
        }

    }
}
