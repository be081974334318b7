/*
 * Supplies the launcher element's UI JSON. Each Update reads the HighContrast config integer and
 * passes it as the UI type to ResourceApps.Data.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    class AppsLauncherElement : Element
    {
        public AppsLauncherElement(Entity parent) : base(parent)
        {

        }

        public override void Update()
        {
            UIJson = UIData();
        }

        private string UIData()
        {
            // The HighContrast value becomes the uiType argument, so a config change shows on the
            // next Update.
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.HighContrast, out int uiType);
            return ResourceApps.Data(ResourceApps.EUIType.LAUNCHER, uiType);
        }
    }
}
