namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// The kinds of result tiles (DataBridge makes a view of each kind; a model's Type holds one). AppsModel sets 1,
    /// ChannelModel 3; 0 is no kind (an item without data).
    /// </summary>
    public static class ThumbViewConst
    {
        public enum ItemType
        {
            APPS = 1,
            TVSHOW = 2,
            CHANNEL = 3,
            MOVIE = 4,
            WEB = 5,
            VCCHANNEL = 6,
            SPORTS = 7,
            COUNT = 8,
        }
    }

    /// <summary>
    /// The result domains of the models that set their Type from it, each the tile kind that shows it.
    /// </summary>
    public static class ModelUtil
    {
        public enum Domain
        {
            TV = ThumbViewConst.ItemType.TVSHOW,
            VIDEO = ThumbViewConst.ItemType.MOVIE,
            WEB = ThumbViewConst.ItemType.WEB,
            VC = ThumbViewConst.ItemType.VCCHANNEL,
            Sports = ThumbViewConst.ItemType.SPORTS,
        }
    }
}

namespace Tizen.TV.Service.CommonSearch
{
    internal static partial class CommonDefine
    {
        /// <summary>
        /// TV settings' values as TVStatusGetter reads them.
        /// </summary>
        public static class TVStatus
        {
            public enum HighContrast
            {
                Off = 0,
                High = 1,
            }
        }
    }
}
