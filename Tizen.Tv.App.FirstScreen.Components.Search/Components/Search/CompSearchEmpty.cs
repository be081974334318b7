/*
 * Shows the search layer's empty state and keeps it in step with network status. The component
 * holds a single EmptyElement. Run subscribes one callback to the connection and Wi-Fi change
 * events, and each of those events calls UpdateAll to redraw, as OnShow does. OnExit removes the
 * same subscriptions, so Run and OnExit pair up on one instance.
 */
using System;
using Tizen.Network.Connection;
using Tizen.Network.WiFi;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class CompSearchEmpty : Component
    {
        public static readonly string CLASS_ID="s/search.layer.empty";

        /// <summary>
        /// The array holds exactly one element, and that element starts as the current one.
        /// </summary>
        public CompSearchEmpty(Component parent,string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Init Element
            Elements=new Element[1];
            Elements[0] = new EmptyElement(this);
            CurrentElement = Elements[0];
        }

        ~CompSearchEmpty()
        {
            Logger.Debug("CompSearchEmpty Destructor", nameof(Finalize));
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // Each Run adds one more subscription per event, so each Run should be matched by one
            // OnExit; otherwise every event triggers extra updates.
            RegisterUpdateHandler();
        }

        public override void OnShow()
        {
            Logger.Debug("CompSearchEmpty OnShow", nameof(OnShow));
            base.OnShow();
            // Redraws from the current network state each time the component is shown.
            UpdateAll();
        }

        public override void OnExit()
        {
            Logger.Debug("CompSearchEmpty OnExit", nameof(OnExit));
            base.OnExit();
            // Removing a handler that was never added does nothing for C# events, so this also
            // works when Run never subscribed.
            UnregisterUpdateHandler();
        }

        /// <summary>
        /// Matches the DelegateFork signature, and Factory registers it under CLASS_ID.
        /// </summary>
        public static Component Alloc(Component parent,string instanceId)
        {
            return new CompSearchEmpty(parent,instanceId);
        }

        private void RegisterUpdateHandler()
        {
            // All seven subscriptions share one try block, so an exception from one skips the ones
            // after it. A NotSupportedException, raised where the device lacks the network
            // feature, is logged only at debug level.
            try
            {
                ConnectionManager.ConnectionTypeChanged+= OnConnectionChangedCallback;
                ConnectionManager.EthernetCableStateChanged += OnConnectionChangedCallback;
                ConnectionManager.IPAddressChanged += OnConnectionChangedCallback;
                ConnectionManager.ProxyAddressChanged += OnConnectionChangedCallback;

                WiFiManager.ConnectionStateChanged += OnConnectionChangedCallback;
                WiFiManager.DeviceStateChanged += OnConnectionChangedCallback;
                WiFiManager.RssiLevelChanged += OnConnectionChangedCallback;
            }
            catch (NotSupportedException e)
            {
                Logger.Debug($"System Not Supported: {e.Message}", nameof(RegisterUpdateHandler));
            }
            catch(Exception e)
            {
                Logger.Exception(e,nameof(RegisterUpdateHandler));
            }
        }

        private void UnregisterUpdateHandler()
        {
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
                Logger.Debug($"System Not Supported: {e.Message}", nameof(UnregisterUpdateHandler));
            }
            catch (Exception e)
            {
                Logger.Exception(e, nameof(UnregisterUpdateHandler));
            }
        }

        /// <summary>
        /// Every connection or Wi-Fi event, including signal-strength changes, triggers a full
        /// UpdateAll. The sender and event arguments are ignored.
        /// </summary>
        private void OnConnectionChangedCallback(object sender, EventArgs e)
        {
            Logger.Debug("OnConnectionChangedCallback start", nameof(OnConnectionChangedCallback));

            UpdateAll();
        }
    }
}
