/*
 * Defines the preview record that the setting Data methods fill and serialize. It adds an
 * extension object, with dim, animation and loading settings, to the ResourceCommon fields.
 */
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourcePreview : ResourceCommon
    {
        public PreviewExtention extension;
        public sealed class PreviewExtention
        {
            public bool dim = false;

            //Animation
            public bool animation_support = true; // support animation icon
            public int focused_icon_animation_count = 30;  // frame
            public int focused_icon_animation_start_index = 0;
            /// <summary>
            /// The end index is the count minus one: 30 frames run from index 0 to 29. Changing the
            /// count therefore needs the end index changed with it.
            /// </summary>
            public int focused_icon_animation_end_index = 29;

            // Loading data
            public bool flag_loading = false;
            public string loading_icon = null; // resource of loading image
            public int loading_icon_animation_count = 36;  // frame
        }

        public ResourcePreview()
        {
            extension = new PreviewExtention();

            // On Tizen Lite the constructor turns icon animation off; every other default is set
            // the same way on all systems.
            if (SystemProperty.IsTizenLite)
            {
                extension.animation_support = false;
            }

            type = "SettingPreview";
            focused_bg_icon = "Resource/settings/eden_funtion_icon_bg_f.png";
            unfocused_bg_icon = "Resource/settings/icon_circle_bg.png";
        }
    }
}
