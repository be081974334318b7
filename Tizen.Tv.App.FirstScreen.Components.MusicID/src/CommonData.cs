/*
 * Holds the display fields for one tile: title, subtitle, focused and unfocused icon and
 * background paths, a type tag and a separator flag.
 */
namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public class CommonData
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
