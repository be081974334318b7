namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// The tile types the live TV resources write into a tile's UI JSON "type"; the names are those the
    /// back end's launcher and accelerator bridges read.
    /// </summary>
    public static class UIJsonType
    {
        public const string IconTitleLauncher = "IconTitleLauncher";
        public const string SourceLauncherIcon = "SourceLauncherIcon";
        public const string SourceLauncherMovable = "SourceLauncherMovable";
        public const string Layer = "Layer";
        public const string ImagePreview = "ImagePreview";
        public const string LiveTVRecommendedChPreview = "LiveTVRecommendedChPreview";
    }
}
