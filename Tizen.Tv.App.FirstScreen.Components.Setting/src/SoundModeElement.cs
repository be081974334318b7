/*
 * A setting element holding exactly one SoundModeMenuItem. Its UI JSON comes from the UI type and
 * a dim flag that is always the inverse of enabled. UpdateEnable pushes the new state to each menu
 * item and rebuilds UIJson only when the dim state actually changes.
 */
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// Local setting element for Sound Mode.
    /// </summary>
    internal sealed class SoundModeElement : SettingAcceleratorElementBase
    {
        private ResourceSoundMode.EUIType uiType;
        private bool flagDim = false;

        public SoundModeElement(Component parent, ResourceSoundMode.EUIType type, bool enable)
            : base(parent)
        {
            Menu = new System.Collections.Generic.List<MenuItem>();
            Menu.Add(new SoundModeMenuItem(enable));
            uiType = type;
            // The element starts dimmed when it is created disabled.
            flagDim = (!enable);
        }

        public override void Update()
        {
            UIJson = ResourceSoundMode.Data(uiType, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            // Update Menu Enable.
            if (Menu != null)
            {
                foreach (MenuItem menuItem in Menu)
                {
                    menuItem.Enable = enable;
                    menuItem.Update();
                }
            }

            // Update dim state.
            if (enable == (!flagDim))
            {
                // The dim state already matches, so the UIJson rebuild is skipped. Menu items were
                // still updated above.
                return;
            }
            flagDim = (!enable);
            UIJson = ResourceSoundMode.Data(uiType, flagDim);
        }
    }
}
