/*
 * Shared constants for the notification app: font names, window size and resource paths.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;


namespace Com.Quavilor.TV.NotificationApp
{
    public static class ComData
    {

        public const string FONT_ONSCREENUI_400 = "QuavilorOneUI_400";
        public const string FONT_ONSCREENUI_600 = "QuavilorOneUI_600";

        /// <summary>
        /// Read once when the class is first used, so later window resizes do not change W or H.
        /// </summary>
        public static readonly int W = Window.Instance.Size.Width;
        public static readonly int H = Window.Instance.Size.Height;

        //---------For Demo
        public static readonly string demoResource = ComDef.ResPath + "demo/";
        /// <summary>
        /// Lite mode picks the image under the lite folder; the choice is fixed at class
        /// initialization.
        /// </summary>
        public static string ITEM_DIVLINE_IMAGE_PATH { get; private set; } = (SystemConfig.IsLiteMode ?  ComDef.ResPath + "/lite/sn_devide_line01.png" : ComDef.ResPath   + "sn_devide_line01.png");

    }
}
