using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components.Setting;
using Tizen.Tv.App.FirstScreen.Hotel.Components.Setting;

namespace Tizen.Tv.App.FirstScreen.Hotel.Common
{
    /// <summary>
    /// The hotel's quick-settings list: the list the quick-settings editor saved, kept in the launcher's data folder
    /// (DEF.HOTEL_SETTING_LAYER_CACHE, the file the clone restore copies back), else the default list.
    /// </summary>
    public static class SettingUtil
    {
        private static string CachePath { get { return DB.PATH_DATA + DEF.HOTEL_SETTING_LAYER_CACHE; } }

        /// <summary>
        /// The default list: the hotel's language setting, then the region's quick settings of the base layer.
        /// </summary>
        public static bool GetDefaultSettingItems(out string[] items)
        {
            List<string> list = new List<string>() { CompHotelSettingLanguage.CLASS_ID };
            if (new CompSettingLayerList().GetItems(out string[] baseItems))
            {
                list.AddRange(baseItems);
            }
            items = list.ToArray();
            return true;
        }

        public static bool GetCurrentSettingItems(out string[] items)
        {
            if (Util.ReadCacheFile(CachePath, out items) && items.Length > 0)
            {
                return true;
            }
            return GetDefaultSettingItems(out items);
        }

        /// <summary>
        /// Saves the editor's list, a JSON array of setting ids; false when it is not one.
        /// </summary>
        public static bool SaveCurrentSettingItems(string extraData)
        {
            string[] items;
            try
            {
                items = JsonConvert.DeserializeObject<string[]>(extraData ?? "");
            }
            catch (JsonException e)
            {
                Logger.Error("SaveCurrentSettingItems: " + e.Message);
                return false;
            }
            return items != null && Util.WriteCacheFile(CachePath, items);
        }
    }
}
