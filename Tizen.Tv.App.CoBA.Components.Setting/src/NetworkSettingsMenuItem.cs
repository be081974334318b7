/*
 * Menu item that opens the network settings app. Update sets its title from ResourceNetwork text.
 * OnSelected records the selection through KPIManager, then launches
 * org.tizen.NetworkSetting-Tizen with a caller_id entry set to DB.PACKAGE_NAME unless the menu is
 * disabled.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class NetworkSettingsMenuItem : CompSettingMenuBase
    {
        private Element parent;

        public NetworkSettingsMenuItem(Element parent, bool enable)
        {
            this.parent = parent;

            ID = "NetworkSetting";
            Enable = enable;
        }

        public override void Update()
        {
            Title = ResourceNetwork.Text(ResourceNetwork.TextType.NetworkSetting);
        }

        public override string VoiceMenuCommandSid() => "COM_TV_SID_NETWORK_SETTINGS";

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            // The KPI is sent before this check, so a blocked selection is still recorded.
            if (NetworkCommon.ShowDisableInfomation()) {return;}

            Dictionary<string, string> extraData = new Dictionary<string, string>();
            extraData.Add("caller_id", DB.PACKAGE_NAME);
            AppLauncher.LaunchApp("org.tizen.NetworkSetting-Tizen", extraData, false);
        }
    }
}
