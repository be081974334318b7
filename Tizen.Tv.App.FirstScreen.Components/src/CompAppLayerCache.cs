/*
 * Adapts an AppLayerCache to the ComponentCache interface: GetItems copies the cache's app id list
 * into a new array and reports success.
 */
using Tizen.Applications;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class CompAppLayerCache : ComponentCache
    {
        protected AppLayerCache layerApp = null;

        public CompAppLayerCache(AppLayerCache cache)
        {
            layerApp = cache;
        }

        override public bool GetItems(out string[] items)
        {
            string[] ids = layerApp.AppList();

            // The copy keeps the order and length of ids, so an empty app list gives an empty
            // array and still returns true.
            items = new string[ids.Length];
            int i = 0;
            foreach (string id in ids)
            {
                items[i] = id;
                i++;
            }

            return true;
        }
    }
}
