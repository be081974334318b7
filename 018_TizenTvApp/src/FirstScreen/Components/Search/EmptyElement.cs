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

                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.MCP_COUNTRY_ISO_3166,out groupCode);

                if (groupCode == "US")
                {
                    UIJson = ResourceSearch.Data(ResourceSearch.EEmptyType.MICPOPUP);
                }
                else
                {
                    UIJson = ResourceSearch.Data(ResourceSearch.EEmptyType.CONTENTINQUIRY);
                }
            }
            else
            {
                Logger.Debug("FlagNetworkConnected false", nameof(Update));
                UIJson = ResourceSearch.Data(ResourceSearch.EEmptyType.OOBE);
            }
        }
    }
}
