/*
 * Lists the recent layer's children using IDs from InternetRecentManager; GetItems returns false
 * when the manager returns null.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Newtonsoft.Json.Linq;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class CompInternetRecentLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            items = InternetRecentManager.Instance.GetInternetRecentID();
            return items != null;
        }
    }
}
