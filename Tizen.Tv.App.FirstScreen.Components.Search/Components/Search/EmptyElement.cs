/*
 * Chooses which placeholder layout the search area shows when it has nothing to list. With no
 * network connection it loads the network-disabled layout. Otherwise it picks a US or a non-US
 * layout from the configured country code. UIJson stays unset until Update is called.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    sealed class EmptyElement : Element
    {
        public EmptyElement(Entity parent) : base(parent, null)
        {
            Focusable = false;
        }

        public override void Update()
        {
            if (NetworkUtil.FlagNetworkConnected())
            {
                Logger.Debug("FlagNetworkConnected true", nameof(Update));
                string groupCode;

                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.CountryCode,out groupCode);

                // This is an exact, case-sensitive match. Any other value takes the other-country
                // layout, including one GetConfigStr leaves unset.
                if (groupCode == "US")
                {
                    UIJson = ResourceSearch.Data(ResourceSearch.EEmptyType.EmptyCountryUS);
                }
                else
                {
                    UIJson = ResourceSearch.Data(ResourceSearch.EEmptyType.EmptyCountryOther);
                }
            }
            else
            {
                Logger.Debug("FlagNetworkConnected false", nameof(Update));
                UIJson = ResourceSearch.Data(ResourceSearch.EEmptyType.NetworkDisable);
            }
        }
    }
}
