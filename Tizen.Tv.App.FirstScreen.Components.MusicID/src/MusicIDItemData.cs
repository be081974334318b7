/*
 * Builds the default data for a MusicID item. The constructor sets a type tag, focused and
 * unfocused icon paths and a nested extension flag, so that ResourceMusicID can serialize the
 * object to JSON as it stands.
 */
namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public sealed class MusicIDItemData
    {
        /// <summary>
        /// Static and overwritten by every constructor call, so all instances share the path
        /// computed by the most recent one.
        /// </summary>
        public static string ResPrefix;

        public MusicIDItemExtention extension;
        public string title = null;

        public string focused_icon = null;
        public string unfocused_icon = null;

        public string type = null;

        public MusicIDItemData()
        {
            ResPrefix = Common.CSFSResourceManager.GetInstance().GetResourcePkgPath() + "Resource/musicID/";

            Common.Logger.Error("[MusicID] item, ResPrefix = " + ResPrefix);

            type = "MusicIDItem";
            focused_icon = ResPrefix + "enhanced_default_icon_music_1.png";
            unfocused_icon = ResPrefix + "enhanced_default_icon_music_1.png";

            extension = new MusicIDItemExtention();
            // Stored as the string "false" rather than a bool, so the serialized JSON carries a
            // quoted value.
            extension.contain_data = "false";
        }

        public class MusicIDItemExtention
        {
            public string contain_data;
        }
    }
}
