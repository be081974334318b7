/*
 * Declares two data holders with no logic: UIDataLauncher, which has public fields, and the
 * assembly-internal SourceExtension, which has auto-properties.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class UIDataLauncher
    {
        public bool is_moveable = false;
        public string title = null;
        public string subtitle = null;
        public string source = null;
        public string focused_icon = null;
        public string source_category = null;
    }

    class SourceExtension
    {
        public bool icon_downscale { get; set; }
        public bool current_source { get; set; }
        public int power_state { get; set; }
        public string check_icon { get; set; }
        public string power_off_icon { get; set; }
    }
}
