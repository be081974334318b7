/*
 * Checks whether the network menu is disabled and, if so, shows a one-button message box saying
 * the function is not available. ShowDisableInfomation returns true only when it has shown that
 * box, so callers can stop their own handling. If the enable lookup itself fails, it logs an error
 * and returns false, so callers go on as if the menu were enabled.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /**
    * @class NetworkCommon
    * 네트워크 기능 메뉴 관련 기능
    */
    public sealed class NetworkCommon
    {
        /**
        * @fn ShowDisableInfomation
        * @brief 네트워크 메뉴를 사용할 수 없으면 알려주는 팝업을 보여준다.
        * @return bool 팝업을 보여줬으면 true, 아니면 false
        */
        public static bool ShowDisableInfomation()
        {
            bool flag;
            // The return value only reports whether the lookup succeeded; the menu's enabled state
            // comes back through flag.
            if (CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.NETWORK_MENU_ID, out flag) == false)
            {
                Logger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }
            // An enabled menu needs no popup, so the caller is told to continue.
            if (flag == true)
                return false;

            List<Presentation.MessageBox.Button> pButton = new List<Presentation.MessageBox.Button>() { new Presentation.MessageBox.Button(ResourceNetwork.Text(ResourceNetwork.ETextType.Ok), null)};
            string title = ResourceNetwork.Text(ResourceNetwork.ETextType.NetworkSetting);
            string body = ResourceNetwork.Text(ResourceNetwork.ETextType.FunctionNotAvailable);

            Tizen.Tv.App.FirstScreen.Presentation.MessageBox msgbox = new Tizen.Tv.App.FirstScreen.Presentation.MessageBox(title, body, pButton, 0, MessageBox.DimType.Dim);
            msgbox.Show();
            // True tells the caller the popup is up and its own action should be skipped.
            return true;

        }
    }
}
