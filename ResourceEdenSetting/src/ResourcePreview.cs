/*
 * Defines the preview object that each Resource Data method fills and then serializes. The
 * constructor creates the extension, turns animation support off on Tizen Lite, and sets the type
 * and the two background icons. Json.NET writes the public fields under their own names, with
 * extension as a nested object.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourcePreview : ResourceCommon
    {
        public PreviewExtention extension;
        public ResourcePreview()
        {
            extension = new PreviewExtention();
            if(FSSystemProperty.IsTizenLite == true)
            {
                extension.animation_support = false;
            }
            type = "SettingPreview";
            focused_bg_icon = ResourceSettingHelper.RESOURCE_PATH + "Resource/settings/eden_funtion_icon_bg_f.png";
            unfocused_bg_icon = ResourceSettingHelper.RESOURCE_PATH + "Resource/settings/icon_circle_bg.png";
        }
        public sealed class PreviewExtention
        {
            public bool dim = false;
            public bool animation_support = true;

            public int focused_icon_animation_count = 30;
            public int focused_icon_animation_start_index = 0;
            public int focused_icon_animation_end_index = 29;
            public int unfocused_icon_index = 0;

            /// <summary>
            /// None of the shown Data methods set the loading fields, so by default loading_icon is
            /// serialized as null.
            /// </summary>
            public bool flag_loading = false;
            public string loading_icon = null;
            public int loading_icon_animation_count = 36;
        }
    }
}
