/*
 * Holds one colour-tone option's UI type and dimmed flag and rebuilds its UIJson from both on
 * Update. UpdateEnable only flips the flag, so the JSON shows the new state after the next Update.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	internal sealed class ColorToneElement : SettingAcceleratorElementBase
	{
		private ResourceColorTone.UIType uiType;
		private bool flagDim = false;

		public ColorToneElement(Component parent, ResourceColorTone.UIType type, bool enable) : base(parent)
		{
			FSLogger.Debug($"UIType: {type}, enable: {enable}");

			// initialize member variable
			uiType = type;
			flagDim = !enable;
		}

		public override void Update()
		{
			// Update JSON 
			UIJson = ResourceColorTone.Data(uiType, flagDim);
			FSLogger.Debug("UIJson: " + UIJson);
		}

		public override void UpdateEnable(bool enable)
		{
			flagDim = !enable;
		}
	}
}
