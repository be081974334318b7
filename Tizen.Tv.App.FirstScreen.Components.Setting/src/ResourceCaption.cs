/*
 * Supplies localized texts for the caption quick setting and builds its JSON preview. Text maps an
 * ETextType to a Resources string. Data fills a ResourcePreview with a fixed caption title, the
 * dim flag and an on or off subtitle and icon pair, then serializes it with Json.NET.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceCaption
    {
        #region Enumeration
        public enum ETextType
        {
            CaptionOption,
            Caption,
            FunctionNotAvailable,
            Ok,
        }
        /// <summary>
        /// Off is 0 and On is 1 by declaration order, and Data has a case for each.
        /// </summary>
        public enum EUIType
        {
            Off,
            On,
        }
        #endregion

        #region Text
        /// <summary>
        /// Any value outside the four members is logged and gets an empty string.
        /// </summary>
        static public string Text(ETextType type)
        {
            switch (type)
            {
                case ETextType.CaptionOption:
                    return Resources.UID_ACCESSIBILITY_SHORTCUTS;
                case ETextType.Caption:
                    return Resources.SID_CAPTION;
                case ETextType.FunctionNotAvailable :
                    return Resources.COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE;
                case ETextType.Ok :
                    return Resources.UID_OK;
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }
        #endregion

        #region Data
        /// <summary>
        /// The title and dim flag are set before the switch. An undefined type value makes the
        /// method return an empty string instead of JSON, so callers need to check for an empty
        /// result before parsing it.
        /// </summary>
        static public string Data(EUIType type, bool flagDim)
        {
            var infoPreview = new ResourcePreview();

            infoPreview.title = Resources.SID_CAPTION;
            infoPreview.extension.dim = flagDim;

            switch (type)
            {
                case EUIType.Off:
                    infoPreview.subtitle = Resources.SID_OFF_KR_VOICE;
                    infoPreview.focused_icon = "Resource/settings/Quick Settings Sequence/Caption/Off CAPTION/Off CAPTION_0.png";
                    infoPreview.unfocused_icon = "Resource/settings/Quick Settings icons/Caption/Off_CAPTION_n.png";
                    break;
                case EUIType.On:
                    infoPreview.subtitle = Resources.SID_ON_KR_VOICE;
                    infoPreview.focused_icon = "Resource/settings/Quick Settings Sequence/Caption/On CAPTION/On_CAPTION_0.png";
                    infoPreview.unfocused_icon = "Resource/settings/Quick Settings icons/Caption/On_CAPTION_n.png";
                    break;
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }

            return JsonConvert.SerializeObject(infoPreview);
        }
        #endregion
    }
}
