/*
 * Holds the public fields shared by preview records. They start as null or false, and Json.NET
 * still writes the null ones into the JSON.
 */
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public class ResourceCommon
    {
        public string title = null;
        public string subtitle = null;
        public string focused_icon = null;
        public string unfocused_icon = null;
        public string focused_bg_icon = null;
        public string unfocused_bg_icon = null;
        public string type = null;
        public bool item_separator = false;
    }
}
