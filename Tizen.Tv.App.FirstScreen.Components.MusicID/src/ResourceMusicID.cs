/*
 * Produces JSON strings describing MusicID UI elements. Data picks a builder by EUIType, and each
 * builder fills a fresh data object and serializes it with Json.NET.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Text;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public sealed class ResourceMusicID
    {
        public enum EUIType
        {
            MusicIDLayer,
            MusicIDIcon,
            MusicIDItem
        }

        public static string Data(EUIType type, int highContrast = 0)
        {
            switch (type)
            {
                case EUIType.MusicIDLayer:
                    return MusicIDLayerData();
                case EUIType.MusicIDIcon:
                    return MusicIDIcon();
                case EUIType.MusicIDItem:
                    return MusicIDItem();
            }

            // Reached only when the value matches no case, such as an integer cast to EUIType
            // outside its members; callers then get an empty string instead of JSON.
            Logger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }

        public static string MusicIDLayerData()
        {
            CommonData r = new CommonData();
            r.type = "Layer";
            r.title = Resources.TV_SID_MUSIC_DISCOVER_MUSIC;

            // Json.NET writes the public fields of CommonData as they are named, so the type and
            // title values appear under those keys.
            return JsonConvert.SerializeObject(r);
        }

        public static string MusicIDIcon()
        {
            MusicIDIconData r = new MusicIDIconData();

            return JsonConvert.SerializeObject(r);
        }

        public static string MusicIDItem()
        {
            // Constructing the item also resets the static ResPrefix and writes a log entry on
            // every call.
            MusicIDItemData r = new MusicIDItemData();

            return JsonConvert.SerializeObject(r);
        }
    }
}
