/*
 * A settings menu item for network status, with a title from the network text resources and a
 * fixed voice command id. On selection it runs the base handling first, then asks NetworkCommon
 * whether the network menu is disabled. If a popup was shown it stops; otherwise it launches the
 * menu app with type set to networkstatus.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /**
    * @class NetworkStatusMenuItem
    * 네트워크 상태 메뉴
    */
    public sealed class NetworkStatusMenuItem : CompSettingMenuBase
    {
        /**
        * @fn NetworkStatusMenuItem
        * @brief 생성자
        * @param enable 활성화 했는지 여부
        */
        public NetworkStatusMenuItem(bool enable) { this.Enable = enable; }
        public override void Update()
        {
            // Title is set again on every Update, so it follows the current text resource.
            this.Title = ResourceNetwork.Text(ResourceNetwork.ETextType.NetworkStatus);
        }
        public override string VoiceMenuCommandSid()
        {
            return "COM_TV_SID_NETWORK_STATUS";
        }
        public override void OnSelected()
        {
            base.OnSelected();
            // A failed enable lookup also returns false here, so the status app still launches in
            // that case.
            if (NetworkCommon.ShowDisableInfomation() == true)
                return;
            else
            {
                Dictionary<string, string> Params_StatusCheck = new Dictionary<string, string>();
                Params_StatusCheck.Add("type", "networkstatus");
                AppLauncher.LaunchApp("org.tizen.menu", Params_StatusCheck, false);
            }
        }
    }

}
