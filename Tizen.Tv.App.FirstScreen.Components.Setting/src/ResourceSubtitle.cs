/*
 * Builds the localized strings and JSON previews that the quick-settings subtitle item shows. Text
 * maps a text type to its resource string, and the two Data overloads each serialize a
 * ResourcePreview with Newtonsoft.Json for the UI types they accept. The Off state needs only the
 * dim flag, while the multi-language state also needs an InputData and goes through
 * MultiLanguageData. Any type an overload does not handle is logged and yields an empty string
 * instead of JSON.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;

using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceSubtitle
    {

        public enum ETextType
        {
            SubtitleSetup,
            Subtitle,
            FunctionNotAvailable,
            Ok,
        }

        public enum EUIType
        {
            Off,
            MultiLanguage,
        }

        /// <summary>
        /// The subtitle modes of a stream, numbered as the service element data gives them (normal 0, hard of hearing 1).
        /// </summary>
        public enum ESubtitleMode
        {
            Normal,
            HearingImpaired,
        }

        public class InputData
        {
           public string subtitleName { get; set; }
           public bool subtitleHohMode { get; set; }
        }

        /// <summary>
        /// Returns a localized resource string for the given text type, or an empty string after a
        /// debug log when the value has no case.
        /// </summary>
        static public string Text(ETextType type)
        {
            switch (type)
            {
                case ETextType.SubtitleSetup:
                    return Resources.UID_ACCESSIBILITY_SHORTCUTS;
                case ETextType.Subtitle:
                    return Resources.COM_SID_SUBTITLE;
                case ETextType.FunctionNotAvailable:
                    return Resources.COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE;
                case ETextType.Ok:
                    return Resources.UID_OK;
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// Handles only EUIType.Off; passing MultiLanguage here logs and returns an empty string,
        /// since that state must go through the overload that takes an InputData.
        /// </summary>
        static public string Data(EUIType type, bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            data.title = Resources.COM_SID_SUBTITLE;
            data.extension.dim = flagDim;

            switch (type)
            {
                case EUIType.Off:
                    data.subtitle = Resources.COM_SID_SECURITY_OFF_NEUTRALID;
                    data.focused_icon = "Resource/settings/Quick Settings Sequence/Caption/Off CAPTION/Off CAPTION_0.png";
                    data.unfocused_icon = "Resource/settings/Quick Settings icons/Subtitle/subtitle_off.png";
                    break;
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }

            return JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// Handles only EUIType.MultiLanguage; passing Off here also returns an empty string, so
        /// each UI type has exactly one overload that serializes it.
        /// </summary>
        static public string Data(EUIType type, InputData inputData, bool flagDim)
        {
            switch (type)
            {
                case EUIType.MultiLanguage:
				    return MultiLanguageData(inputData, flagDim);
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// inputData must not be null, because its subtitleName is read at once; the title and dim
        /// flag are set the same way as in the Off preview.
        /// </summary>
        static private string MultiLanguageData(InputData inputData, bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            data.title = Resources.COM_SID_SUBTITLE;
            data.subtitle = inputData.subtitleName;
            data.extension.dim = flagDim;

            // The hearing-impaired flag picks both icon paths and whether a suffix is appended to
            // the subtitle name.
            if (inputData.subtitleHohMode)
            {
                data.focused_icon = "Resource/settings/Quick Settings Sequence/Subtitle/Subtitle Hearing Impaired/Hearing Impaired_SUBTITLE_0.png";
                data.unfocused_icon = "Resource/settings/Quick Settings icons/Subtitle/subtitle_HearingImpaired.png";
                // No space is inserted, so a name of "English" becomes "English" followed directly
                // by the parenthesized hearing-impaired text.
                data.subtitle += string.Format("({0})", Resources.COM_SID_HEARING_IMPAIRED);
            }
            else
            {
                data.focused_icon = "Resource/settings/Quick Settings Sequence/Caption/On CAPTION/On_CAPTION_0.png";
                data.unfocused_icon = "Resource/settings/Quick Settings icons/Caption/On_CAPTION_n.png";
            }
            return JsonConvert.SerializeObject(data);
        }
    }
}
