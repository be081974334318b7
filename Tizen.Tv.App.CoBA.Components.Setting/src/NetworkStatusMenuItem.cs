/*
 * Menu item that opens the network status page. Update sets its title from ResourceNetwork text.
 * OnSelected records the selection, then launches org.tizen.menu with type networkstatus, the same
 * payload CompSettingNetwork sends when IsTheWall is set.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class NetworkStatusMenuItem : CompSettingMenuBase
    {
        private Element parent;

        public NetworkStatusMenuItem(Element parent, bool enable)
        {
            this.parent = parent;

            ID = "NetworkStatus";
            Enable = enable;
        }

        public override void Update()
        {
            Title = ResourceNetwork.Text(ResourceNetwork.TextType.NetworkStatus);
        }

        public override string VoiceMenuCommandSid() => "COM_TV_SID_NETWORK_STATUS";

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            // As in the settings item, the KPI is already sent when a disabled menu stops here.
            if (NetworkCommon.ShowDisableInfomation()) { return; }

            Dictionary<string, string> extraData = new Dictionary<string, string>();
            extraData.Add("type", "networkstatus");
            AppLauncher.LaunchApp("org.tizen.menu", extraData, false);
        }
    }
}
