/*
 * Feeds the settings layer with the current hotel setting items, passing on the helper's success
 * flag.
 */
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Hotel.Common;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Setting
{
    public sealed class CompHotelSettingLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            return SettingUtil.GetCurrentSettingItems(out items);
        }
    }
}
