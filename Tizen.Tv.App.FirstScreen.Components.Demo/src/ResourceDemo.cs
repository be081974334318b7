/*
 * Builds JSON text that describes demo UI items for a launcher entry, a demo layer and previews.
 * Each public Data overload picks a private builder by EUIType. The builder fills a fresh UIData,
 * and Json.NET serializes it. Property names are kept exactly as declared, so the lowercase,
 * underscored names become the JSON keys. Under default settings, properties left unset are
 * written as null. Any type an overload does not handle is logged and gives an empty string
 * instead of JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Demo
{
    public class ResourceDemo
    {
        /// <summary>
        /// Its property names are the JSON keys, so renaming one changes the output format that
        /// consumers read.
        /// </summary>
        private class UIData
        {
            public string title { get; set; }
            public string subtitle { get; set; }
            public string focused_icon { get; set; }
            public string unfocused_icon { get; set; }
            public string type { get; set; }
            /// <summary>
            /// Holds free-form extra JSON nested inside the item; in this class only the video
            /// preview sets it.
            /// </summary>
            public JObject extension { get; set; }
        }

        public enum EUIType
        {
            LAUNCHER,
            DEMO_LAYER,
            PREVIEW
        }

        /// <summary>
        /// Handles only LAUNCHER and DEMO_LAYER. PREVIEW needs an id, so passing it here falls to
        /// default and returns an empty string.
        /// </summary>
        public string Data(EUIType type)
        {
            switch( type )
            {
                case EUIType.LAUNCHER :
                    return LauncherData();
                case EUIType.DEMO_LAYER :
                    return DemoLayerData();
                default :
                    Logger.Debug("Wrong type !!! : " + type);
                    break;
            }
            return "";
        }

        /// <summary>
        /// Handles only PREVIEW; any other type is logged and gives an empty string.
        /// </summary>
        public string Data(EUIType type, string previewId)
        {
            switch( type )
            {
                case EUIType.PREVIEW :
                    return PreviewData(previewId);
                default :
                    Logger.Debug("Wrong type !!! : " + type);
                    break;
            }
            return "";
        }

        private string LauncherData()
        {
            UIData val = new UIData();
            val.type = "DemoLauncher";
            val.title = "Demo Test";
            val.focused_icon = "Resource/demo/demo.png";
            val.unfocused_icon = "Resource/demo/demo.png";

            return JsonConvert.SerializeObject(val);
        }

        private string DemoLayerData()
        {
            UIData val = new UIData();
            val.type = "Layer";
            val.title = "Demo";

            return JsonConvert.SerializeObject(val);
        }

        /// <summary>
        /// This builder sits outside the Data dispatch. Callers pass time and date text that is
        /// already formatted, and it goes unchanged into title and subtitle.
        /// </summary>
        public string ClockPreviewData(string time, string date)
        {
            UIData val = new UIData();
            val.type = "DemoPreview";
            val.title = time;
            val.subtitle = date;
            val.focused_icon = "Resource/demo/clock_focus.png";
            val.unfocused_icon = "Resource/demo/clock_unfocus.png";

            return JsonConvert.SerializeObject(val);
        }

        /// <summary>
        /// type starts as DemoPreview, and only the video case overrides it. Unknown ids reach
        /// default, which uses the id itself as the title. For example, "weather" gives title
        /// "weather" with the default icon. A null id also reaches default, which leaves title
        /// null.
        /// </summary>
        private string PreviewData(string previewId)
        {
            UIData val = new UIData();
            val.type = "DemoPreview";

            switch (previewId)
            {
                case "iot-dashboard":
                    val.title = "IoT-Dashboard";
                    val.focused_icon = "Resource/demo/iot.png";
                    break;
                case "video":
                    // Only unfocused_icon is set here, so title and focused_icon are written as
                    // null in the JSON.
                    val.type = "AdsPreview";
                    val.unfocused_icon = "Resource/images/lau6.jpg";
                    val.extension = new JObject();
                    val.extension.Add("videoUrl", "http://download.blender.org/peach/bigbuckbunny_movies/BigBuckBunny_320x180.mp4");
                    break;
                case "left":
                    // An empty string, not null, so the title key is written as "" rather than
                    // null.
                    val.title = "";
                    val.focused_icon = "Resource/demo/left.png";
                    break;
                case "ratio":
                    val.title = "ratio";
                    val.focused_icon = "Resource/demo/ratio.png";
                    break;
                case "right":
                    val.title = "";
                    val.focused_icon = "Resource/demo/right.png";
                    break;
                case "GUI_SELECT_TIZEN30":
                    val.title = "Tizen 3.0";
                    val.focused_icon = "Resource/demo/demoGUI_tizen30.jpg";
                    break;
                case "GUI_SELECT_TIZEN-LITE":
                    val.title = "Tizen Lite";
                    val.focused_icon = "Resource/demo/demoGUI_tizen-lite.jpg";
                    break;
                case "GUI_GC":
                    val.title = "Garbage Collect";
                    val.focused_icon = "Resource/demo/garbageCollect.jpg";
                    break;
                case "test1":
                    val.title = "InsertComponent";
                    val.focused_icon = "Resource/demo/test.jpg";
                    break;
                case "update":
                    val.title = "UpdateAll";
                    val.focused_icon = "Resource/demo/update.png";
                    break;
                default:
                    val.title = previewId;
                    val.focused_icon = "Resource/demo/demoDefault.jpg";
                    break;
            }
            return JsonConvert.SerializeObject(val);
        }
    }
}
