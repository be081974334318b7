/*
 * A settings-layer component with one element, shown only while the config integer
 * LocalsetRetailMode is nonzero. Selecting the element launches org.tizen.menu with app-control
 * data type=tools. The constructor subscribes to changes of two config keys and OnExit
 * unsubscribes, and each change recomputes visibility and refreshes the item. The component asks
 * to keep its last focus only when the caller is org.tizen.menu and the caller's app-control JSON
 * carries the same type=tools pair sent on selection.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CompSettingStoreDemo : CompSettingAcceleratorBase, IConfigIntListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.storedemo";

        public CompSettingStoreDemo(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] { new StoreDemoElement(this) };
            CurrentElement = Elements[0];

            // refresh visible..
            Visible = IsStoreMode();

            // This registration is undone only in OnExit, so OnExit must run for the component to
            // stop receiving OnChange calls.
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

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingStoreDemo(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "TV_SID_OOBE_RETAIL_MODE";
        }

        public override bool WantToMaintainLastFocus()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug("CallerAppId: " + callerAppId);
            if (callerAppId != "org.tizen.menu")
            {
                return false;
            }

            string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            Logger.Debug("AppControlData: " + appControlData);
            // A missing or empty payload ends the check here, before the JSON parse below is
            // reached.
            if (appControlData == null || appControlData == "")
            {
                return false;
            }

            Dictionary<string, string> controlData;
            // The payload is read as a flat object of string values: {"type":"tools"} returns
            // true, while {"type":"x"} or an object without "type" returns false.
            controlData = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);

            if (controlData.ContainsKey("type") && controlData["type"] == "tools")
            {
                return true;
            }

            return false;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            Dictionary<string, string> appControlData = new Dictionary<string, string>();
            appControlData.Add("type", "tools");
            AppLauncher.LaunchApp("org.tizen.menu", appControlData, false);
        }

        private void RegisterUpdateHandler()
        {
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.LocalsetRetailMode, this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.DontShowStartDemo, this);
        }

        private void UnregisterUpdateHandler()
        {
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.DontShowStartDemo, this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.LocalsetRetailMode, this);
        }

        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue.ToString());

            // Both registered keys lead here, but only LocalsetRetailMode affects visibility; a
            // DontShowStartDemo change just re-reads the same value and calls UpdateItem.
            Visible = IsStoreMode();
            UpdateItem();
        }

        private bool IsStoreMode()
        {
            int storeMode;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.LocalsetRetailMode, out storeMode);
            Logger.Debug("storeMode: " + storeMode.ToString());
            // Any nonzero value counts as store mode: 1 or 2 gives true, and 0 gives false.
            return storeMode != 0;
        }
    }
}
