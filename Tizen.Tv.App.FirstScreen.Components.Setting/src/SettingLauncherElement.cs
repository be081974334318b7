/*
 * Builds the UI description for the settings launcher tile from the configured menu position, and
 * rebuilds it on each Update call.
 */
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// SettingLauncherElement class
    /// </summary>
    internal sealed class SettingLauncherElement : Element
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent.</param>
        public SettingLauncherElement(Entity parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Update data
        /// </summary>
        public override void Update()
        {
            int menuPosition;
            // The MenuPosition integer read here is the only input ResourceSettingLauncher.Data
            // gets when it builds UIJson.
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.MenuPosition, out menuPosition);

            // Get resource
            UIJson = ResourceSettingLauncher.Data(menuPosition);
        }
    }
}
