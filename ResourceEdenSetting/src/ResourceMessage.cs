/*
 * Maps a message TextType to its localized text. The single member returns the
 * function-not-available string, and any other value cast to the enum is logged and yields an
 * empty string.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceMessage
    {
        #region text type define
        public enum TextType
        {
            FunctionNotAvailable,
        };
        #endregion

        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.FunctionNotAvailable:
                    return ResourceSettingHelper.Text("COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE");
                default:
                    FSLogger.Debug(string.Format("Wrong type !!! : {0}", type));
                    return "";
            }
        }
    }
}
