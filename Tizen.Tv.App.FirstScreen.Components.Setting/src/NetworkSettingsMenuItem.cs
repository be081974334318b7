/*
 * Menu entry that launches the network settings app, passing this package name as caller_id,
 * unless NetworkCommon.ShowDisableInfomation returns true.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
  public sealed class NetworkSettingsMenuItem : CompSettingMenuBase
  {
    public NetworkSettingsMenuItem(bool enable)
    {
      Enable = enable;
    }

    public override void Update()
    {
      // Only the title is refreshed here; Enable changes arrive through
      // NetworkElement.UpdateEnable.
      Title = ResourceNetwork.Text(ResourceNetwork.ETextType.Network);
    }

    public override string VoiceMenuCommandSid()
    {
      return "COM_TV_SID_NETWORK_SETTINGS";
    }

    public override void OnSelected()
    {
      base.OnSelected();
      if (NetworkCommon.ShowDisableInfomation())
      {
        return;
      }

      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      dictionary.Add("caller_id", DB.PACKAGE_NAME);
      AppLauncher.LaunchApp("org.tizen.NetworkSetting-Tizen", dictionary, false);
    }
  }
}
