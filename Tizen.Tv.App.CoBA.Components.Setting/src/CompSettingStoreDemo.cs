/*
 * Setting component with a single store demo element, shown only while the store mode config
 * integer is nonzero. The constructor computes the first visibility and subscribes to two config
 * keys. OnExit removes both subscriptions, so each constructed instance should reach OnExit. Any
 * change on either key makes OnChange recompute visibility from store mode alone and refresh the
 * item. Selecting the element launches the menu app with "type" set to "tools".
 * WantToMaintainLastFocus returns true only when the caller is that same app and its app-control
 * data carries that same "type" value.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingStoreDemo : CompSettingAcceleratorBase, IConfigIntListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.storedemo";

        public CompSettingStoreDemo(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] { new StoreDemoElement(this) };
            CurrentElement = Elements[0];
            Visible = IsStoreMode();
            // The listener added here stays registered until OnExit calls UnregisterUpdateHandler.
            RegisterUpdateHandler();
        }

        ~CompSettingStoreDemo()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();
        }

        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            return new CompSettingStoreDemo(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "TV_SID_OOBE_RETAIL_MODE";
        }

        public override bool WantToMaintainLastFocus()
        {
            string second = Singleton<Tizen.TV.Service.CoBA.Core.Vdb>.GetInstance().Data(Tizen.TV.Service.CoBA.Core.Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + second);
            // Both checks must pass: the caller must be exactly "org.tizen.menu", and its
            // app-control data must be non-empty.
            if(second != "org.tizen.menu")
            {
                return false;
            }

            string appControlDataStr = Singleton<Tizen.TV.Service.CoBA.Core.Vdb>.GetInstance().Data(Tizen.TV.Service.CoBA.Core.Vdb.StringKey.AppControlData);
            FSLogger.Debug("AppControlData: " + appControlDataStr);
            if(appControlDataStr == null || appControlDataStr == "")
            {
                return false;
            }

            // The data is expected to be a flat JSON object with string values. The key "type" and
            // the value "tools" are compared exactly, including case.
            Dictionary<string, string> appControlData = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlDataStr);
            if(appControlData.ContainsKey("type") && appControlData["type"] == "tools")
            {
                return true;
            }
            return false;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            KPIManager.SendSelect(this);
            var args = new Dictionary<string, string>();
            args.Add("type", "tools");
            AppLauncher.LaunchApp("org.tizen.menu", args);
        }

        public override string AcceleratorInfo()
        {
            return "SD";
        }

        private void RegisterUpdateHandler()
        {
            // Both keys report to the same OnChange. A PIP activation change only re-reads store
            // mode, because visibility depends on nothing else.
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SECCFGIP_SVC_STORE_MODE, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.MCHBASE_PIP_ACTIVATE, this);
        }

        private void UnregisterUpdateHandler()
        {
            // Removes the subscriptions in the reverse order of RegisterUpdateHandler.
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.MCHBASE_PIP_ACTIVATE, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SECCFGIP_SVC_STORE_MODE, this);
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("key: " + key + " /changedValue: " + changedValue);
            // The key and value received here are only logged. Visibility is always re-read from
            // the store mode key, so a PIP change can still toggle it.
            Visible = IsStoreMode();
            UpdateItem();
        }

        private bool IsStoreMode()
        {
            int storeMode;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SECCFGIP_SVC_STORE_MODE, out storeMode);
            FSLogger.Debug("storeMode: " + storeMode);
            // Any nonzero value counts as store mode: 1 or 2 gives true, and only 0 gives false.
            return storeMode == 0 ? false : true;
        }
    }
}
