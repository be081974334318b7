/*
 * Lists the recommend layer's children using IDs from InternetRecommendManager and logs each
 * request; GetItems returns false when the manager returns null.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class CompInternetRecommendLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            Logger.Debug("[Internet] GetItems");
            items = InternetRecommendManager.GetInstance().GetInternetRecommendID();
            return items != null;
        }
    }
}
