/*
 * Provides the single menu entry of the picture mode element. Selecting it records the selection
 * and then either opens the settings app at the backlight page or shows the not-available message.
 * UpdateEnable refreshes Enable from the expert-setting flag and reports whether it changed.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    //##MenuItem.Declaration
    public sealed class PictureModeMenuItem : CompSettingMenuBase
    {
        private Element parent;

        //##MenuItem.Constructor
        public PictureModeMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            ID = "PictureModeSetting";
            // Starts enabled; the element's UpdateEnable or this class's UpdateEnable sets the
            // actual state later.
            Enable = true;
        }

        //##MenuItem.TestEnableDisable
        public bool UpdateEnable()
        {
            bool previousEnable = Enable;
            if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.PICTURE_EXPERT_SETTING, out bool flagMenuEnable))
            {
                FSLogger.Debug($"PICTURE_EXPERT_SETTING Enable: {Enable}");
                Enable = flagMenuEnable;
            }
            else
            {
                // If the flag cannot be read, the item stays enabled rather than being turned off.
                Enable = true;
            }

            FSLogger.Debug($"previousEnable: {previousEnable}, currentEnable: {Enable}");
            // Returns true only when Enable differs from its value before this call.
            if (Enable == previousEnable)
            {
                // No change
                return false;
            }

            // Change
            return true;
        }

        //##MenuItem.UpdateResource
        public override void Update()
        {
            Title = ResourcePictureMode.Text(ResourcePictureMode.TextType.PictureMode);
        }

        //##MenuItem.GetVoiceMenuText.Begin
        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_PICTURE_SETUP";
        }
        //##MenuItem.GetVoiceMenuText.End

        //##MenuItem.OnSelected
        public override void OnSelected()
        {
            base.OnSelected();

            KPIManager.SendMenuSelect(this, parent);

            if (Enable)
            {
                CompSettingCommon.LaunchSettingApp("backlight", CompSettingCommon.RelocateType.Below);
            }
            else
            {
                // A disabled item passes a forced message, so ShowDisableInfomation skips the
                // picture mode check and always shows the not-available text.
                string forceMessage = ResourcePictureMode.Text(ResourcePictureMode.TextType.FunctionNotAvailable);
                PictureModeCommon.ShowDisableInfomation(forceMessage);
            }
        }
        //##MenuItem.OnSelected
    }
}
