/*
 * Network accelerator element holding a status item and a settings item; its UI JSON comes from
 * the status type and a dim flag that is the inverse of enable.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
  internal sealed class NetworkElement : SettingAcceleratorElementBase
  {
    private ResourceNetwork.EUIType uiType;
    private bool flagDim;

    public NetworkElement(Component parent, ResourceNetwork.EUIType type, bool enable) : base(parent)
    {
      flagDim = false;
      Menu = new List<MenuItem>
      {
        new NetworkStatusMenuItem(enable),
        new NetworkSettingsMenuItem(enable)
      };
      uiType = type;
      flagDim = !enable;

      Logger.Debug("EUIType: " + uiType);
    }

    public override void Update()
    {
      UIJson = ResourceNetwork.Data(uiType, flagDim);
    }

    /// <summary>
    /// Does nothing when the state is unchanged. Otherwise, e.g. with enable false while undimmed,
    /// both items are disabled and refreshed, and the UI JSON is rebuilt dimmed.
    /// </summary>
    public override void UpdateEnable(bool enable)
    {
      if (enable == !flagDim)
      {
        return;
      }

      if (Menu != null)
      {
        foreach (MenuItem element in Menu)
        {
          element.Enable = enable;
          element.Update();
        }
      }

      flagDim = !enable;
      UIJson = ResourceNetwork.Data(uiType, flagDim);
    }
  }
}
