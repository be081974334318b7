/*
 * Supplies a component control with its item IDs, copied one by one from the system layer cache's
 * app list; GetItems always reports success.
 */
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class CompSystemLayerCache : ComponentCache
    {
        private SystemLayerCache layerSystem = null;

        public  CompSystemLayerCache(SystemLayerCache cache)
        {
           layerSystem = cache;
        }

        public override bool GetItems(out string[] items)
        {
            // A null list from AppList would throw on Length.
            string[] lists = layerSystem.AppList();
            items = new string[lists.Length];
            int index = 0;
            foreach (string item in lists)
            {
                items[index] = item;
                index++;
            }
            return true;
        }
    }
}
