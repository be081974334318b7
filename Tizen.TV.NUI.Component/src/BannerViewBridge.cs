using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The data adapter of a Banner: groups of data objects with the calls of a LinearBridge, the
    /// text of an item, and the removal of a run of items, which the banner is told in one event
    /// (param: group, first item, count).
    /// </summary>
    public class BannerViewBridge : LinearBridge
    {
        public BannerViewBridge() : base()
        {
        }

        public BannerViewBridge(List<List<object>> objects) : base(objects)
        {
        }

        public BannerViewBridge(List<object> objects) : base(objects)
        {
        }

        /// <summary>
        /// The text the banner reads out for the item.
        /// </summary>
        public virtual string GetTextString(int groupIndex, int itemIndex)
        {
            return null;
        }

        /// <summary>
        /// Removes count items of the group from fromItemIndex on.
        /// </summary>
        public void RemoveItems(int fromItemIndex, int count, int groupIndex = 0)
        {
            for (int i = 0; i < count; i++)
            {
                Remove(fromItemIndex, groupIndex, false, false);
            }
            Notify(DataChangeEventType.Remove, groupIndex, fromItemIndex, count, 0);
        }
    }
}
