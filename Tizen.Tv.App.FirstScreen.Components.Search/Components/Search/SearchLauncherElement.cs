using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    internal sealed class SearchLauncherElement : Element
    {
        public SearchLauncherElement(Entity parent) : base(parent) { }

        /// <summary>
        /// The launcher's unfocused icon depends on the high contrast setting, passed on unchanged.
        /// </summary>
        public override void Update()
        {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.HighContrast, out int keyStatus);
            UIJson = ResourceSearch.Data(ResourceSearch.EUIType.Launcher, keyStatus);
        }
    }
}
