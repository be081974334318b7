using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;


namespace Tizen.Tv.App.CoBA.Components.Internet
{
    /**
     *
     * @brief CompInternetRecentLayerList
     */
    public class CompInternetRecentLayerList : ComponentCache
    {

        /**
        * @brief GetItems
        * @param items the list of component ID
        * @return you can find records returns true
        */
        public override bool GetItems(out string[] items)
        {
            // Only null counts as failure here; an empty array still returns true. The recommend
            // list treats empty as false.
            items = InternetRecentManager.Instance.GetInternetRecentID();
            return (items != null);
        }
    }
}
