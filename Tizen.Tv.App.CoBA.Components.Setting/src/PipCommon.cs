/*
 * Decides whether a PIP action may go ahead: when the enable checker reports PIP unavailable, it
 * shows a dimmed message box with a single OK button and returns true so callers stop. A false
 * return lets callers continue.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class PipCommon
    {
		public static bool ShowDisableInfomation()
		{
			bool enable;
			// If the checker cannot give a flag, this only logs and returns false, so callers go
			// on as if PIP were enabled.
			if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.PIP_MENU_ID, out enable)) {
				FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
				return false;
			}

			if (enable)
				return false;

			var buttons = new List<MessageBox.Button>()
			{
				new MessageBox.Button(ResourcePip.Text(ResourcePip.TextType.Ok), null),
			};

			string title = ResourcePip.Text(ResourcePip.TextType.Pip);
			string desc = ResourcePip.Text(ResourcePip.TextType.PipIsNotAvaliable);

			var msgBox = new MessageBox(title, desc, buttons, 0, DimType.Dim);

			msgBox.Show();

			return true;
		}
    }
}
