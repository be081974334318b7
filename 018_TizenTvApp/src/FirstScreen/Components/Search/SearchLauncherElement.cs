using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    internal sealed class SearchLauncherElement : Element
    {
        public SearchLauncherElement(Entity parent) : base(parent) { }

        /// <summary>
        /// The UI data depends on whether a search key is assigned; keyStatus is passed on
        /// unchanged.
        /// </summary>
        public override void Update()
        {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SEARCH_KEY_ASSIGNED, out int keyStatus);
            UIJson = ResourceSearch.Data(ResourceSearch.EUIType.SEARCH, keyStatus);
        }
    }
}
