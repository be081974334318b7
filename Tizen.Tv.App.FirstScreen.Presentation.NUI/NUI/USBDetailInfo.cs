/*
 * Field-only classes that describe a USB device: a title, label-value entries, a space entry with
 * total and used sizes, and two icon names.
 */
using Newtonsoft.Json;
#pragma warning disable 0169

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class Info
    {
        public string label;
        public string value;
    }

    internal class Space
    {
        public string label;
        public string total_size;
        public string used_size;
    }

    internal class Icons
    {
        public string usb_icon;
        public string bg_icon;
    }

    /// <summary>
    /// The field names are snake_case, and Newtonsoft.Json binds fields by these names.
    /// </summary>
    internal class USBDetailInfo
    {
        public string title;
        public Info device_type;
        public Info name;
        public Info picture_mode;
        public Space space;
        public Icons icons;
    }
}
