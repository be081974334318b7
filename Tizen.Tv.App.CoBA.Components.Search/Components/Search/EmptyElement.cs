/*
 * Placeholder shown when there are no search results, with a layout that depends on network state
 * and country. Update picks one of three UI descriptions from ResourceSearch: one when offline,
 * one for a fixed list of country codes, and one for any other country code.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Search
{
    internal sealed class EmptyElement : Element
    {
        public EmptyElement(Entity parent) : base(parent)
        {
            // Not focusable, so this placeholder cannot take focus.
            this.Focusable = false;
        }

        public override void Update()
        {
            if (FSNetworkUtil.FlagNetworkConnected() == true)
            {
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CountryCode, out string countryCode);
                FSLogger.Debug($"FlagNetworkConnected countryCode : {countryCode}");
                // For example, "KR" selects the channel-search layout, while "JP" or a null code
                // falls to default and gets the generic one.
                switch (countryCode)
                {
                    case "US":
                    case "GU":
                    case "KR":
                    case "ES":
                    case "FR":
                    case "GB":
                    case "IT":
                    case "DE":
                        {
                            this.UIJson = ResourceSearch.Data(ResourceSearch.EmptyType.EmptyCountrySupportChannelSearch);
                            break;
                        }
                    default:
                        {
                            this.UIJson = ResourceSearch.Data(ResourceSearch.EmptyType.EmptyCountryOther);
                            break;
                        }
                }
            }
            else
            {
                FSLogger.Debug($"FlagNetworkConnected false");
                this.UIJson = ResourceSearch.Data(ResourceSearch.EmptyType.NetworkDisable);
            }
        }
    }
}
