/*
 * Builds the data for the Music ID tile. The constructor resolves a resource folder under the
 * package path and fills in the icon paths and localized text. It then creates an extension
 * holding animation frame paths numbered from 1 up to the frame count.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public sealed class MusicIDIconData : CommonData
    {
        /// <summary>
        /// This field is static, so every construction overwrites it with the same path, and it
        /// stays empty until the first instance is built.
        /// </summary>
        public static string ResPrefix = "";
        public MusicIDIconData()
        {
            ResPrefix = CSFSResourceManager.GetInstance().GetResourcePkgPath() +"Resource/musicID/";
            Logger.Error("[MusicID] ResPrefix = " + ResPrefix);
            type = "MusicIDIcon";
            this.focused_icon = ResPrefix + "icon_music_id_normal.png";
            this.focused_bg_icon = ResPrefix + "eden_funtion_icon_bg_f.png";
            this.unfocused_icon = ResPrefix + "icon_music_id_normal.png";
            this.unfocused_bg_icon = ResPrefix + "eden_funtion_icon_bg_n.png";
            this.title = Resources.TV_SID_MUSIC_SHAZAM;
            this.subtitle = Resources.TV_SID_MUSIC_IDENTYFING_DOT;
            this.extension = new MusicIDIconExtention();
            this.extension.flag_animation = false;
            // The array length comes from focused_icon_animation_count, so the extension must
            // exist first; with the default of 29 the array holds 29 paths.
            this.extension.animation_images = new string[this.extension.focused_icon_animation_count];
            for (int i = 0; i < this.extension.focused_icon_animation_count; ++i)
            {
                // Adding 1 to i makes the file names one-based: i = 0 gives shazam_quavilor_1.png
                // and i = 28 gives shazam_quavilor_29.png.
                this.extension.animation_images[i] = ResPrefix + "eden_loading/shazam_quavilor_" + (i + 1).ToString() + ".png";
            }
        }

        public MusicIDIconExtention extension;
        public class MusicIDIconExtention
        {
            public bool flag_animation = false;
            public int focused_icon_animation_count = 29;
            public int focused_icon_animation_start_index = 1;
            public int focused_icon_animation_end_index = 29;
            public string[] animation_images = null;
        }
    }
}
