/*
 * Preview database key strings for live TV sources. Every key except the last begins with the
 * shared prefix, and the set-top prefix extends that shared prefix further.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public static class PDBKey
    {
        public const string PREVIEW_DB_KEY_PREFIX = "livetv_";
        public const string PREVIEW_DB_KEY_STB_PREFIX = "livetv_mbr_";
        public const string PREVIEW_DB_KEY_RF = "livetv_antenna";
        public const string PREVIEW_DB_KEY_TVKEY = "livetv_tvkey";
        public const string PREVIEW_DB_KEY_MVPD_DIRECTV = "livetv_directv";
        public const string PREVIEW_DB_KEY_MVPD_DISH = "livetv_dish";
        public const string PREVIEW_DB_KEY_MVPD_TWC = "livetv_twc";
        public const string PREVIEW_DB_KEY_RVU = "livetv_rvu";
        public const string PREVIEW_DB_KEY_TVPLUS = "tvplus";
    }
}
