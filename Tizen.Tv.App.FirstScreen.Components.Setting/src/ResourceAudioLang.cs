/*
 * Turns audio-related setting values into display text and into the JSON preview record for the
 * audio-language quick setting. Text maps an ETextType value to a localized Resources string or a
 * fixed literal, and logs and returns an empty string for any value it has no case for. Data
 * builds a ResourcePreview from an InputData. It sets the title, the subtitle, the dim flag and an
 * icon pair chosen by languageIndex, then serializes the result with Json.NET. The two methods
 * share no state, and each call builds its result from its arguments alone.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceAudioLang
    {
        #region Enumeration
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so inserting a member anywhere
        /// but the end renumbers every later one. Only AudioOption through Ok have a case in Text;
        /// the AL_ members and Tv reach its default branch.
        /// </summary>
        public enum ETextType
        {
            AudioOption,
            AC3,
            MPEG2,
            AAC,
            HE_AAC,
            EnhancedAC3,
            AC3_5_1,
            EnhancedAC3_5_1,
            MPEG4_AAC,
            DTS,
            HE_AAC5_1,
            DRA,
            DTSHD_LBR,
            DTSHD,
            HE_AAC_V2,
            HE_AAC_V2_5_1,
            DRA_1_0,
            DRA_2_0,
            DRA_2_1,
            DRA_3_0,
            DRA_3_1,
            DRA_4_0,
            DRA_4_1,
            DRA_5_0,
            DRA_5_1,
            Unknown,
            AudioLanguage,
            FunctionNotAvailable,
            Ok,
            AL_AC4,
            AL_ADPCM,
            AL_AIF,
            AL_BS_AAC,
            AL_BS_AC3,
            AL_DTSE,
            AL_DTSX,
            AL_LPCM_BLUERAY,
            AL_LPCM_DVD,
            AL_MLP,
            AL_MP3,
            AL_MPEGH,
            AL_OGG,
            AL_PCM,
            AL_WMA,
            AL_WMAPRO,
            Tv,
        }

        #endregion

        #region Text
        /// <summary>
        /// Returns a Resources string for most values. MPEG4_AAC, DTS, DRA, DTSHD_LBR and DTSHD
        /// return fixed literals instead, so those labels read the same in every UI language.
        /// </summary>
        static public string Text(ETextType type)
        {
            switch (type)
            {
                case ETextType.AudioOption :
                    return Resources.TV_SID_EDEN_GO_TO_AUDIO_OPTIONS;
                case ETextType.AC3 :
                    return Resources.SID_DOLBY_DIGITAL_20;
                case ETextType.MPEG2 :
                    return Resources.SID_MPEG;
                case ETextType.AAC :
                    return Resources.SID_AAC;
                case ETextType.HE_AAC :
                    return Resources.TV_SID_HE_AAC_V_1_2_0;
                case ETextType.EnhancedAC3 :
                    return Resources.SID_DOLBY_DIGITAL_PLUS;
                case ETextType.AC3_5_1 :
                    return Resources.SID_DOLBY_DIGITAL_51;
                case ETextType.EnhancedAC3_5_1 :
                    return Resources.SID_DOLBY_DIGITAL_PLUS_51;
                case ETextType.MPEG4_AAC :
                    return "MPEG4 AAC";
                case ETextType.DTS :
                    return "DTS";
                case ETextType.HE_AAC5_1 :
                    return Resources.TV_SID_HE_AAC_V_1_5_1;
                case ETextType.DRA :
                    return "DRA";
                case ETextType.DTSHD_LBR :
                    return "DTSHD LBR";
                case ETextType.DTSHD :
                    return "DTSHD";
                case ETextType.HE_AAC_V2 :
                    return Resources.TV_SID_HE_AAC_V_2_2_0;
                case ETextType.HE_AAC_V2_5_1 :
                    return Resources.TV_SID_HE_AAC_V_2_5_1;
                case ETextType.DRA_1_0 :
                    return Resources.TV_SID_DRA_MONO;
                case ETextType.DRA_2_0 :
                    return Resources.TV_SID_DRA_STEREO;
                case ETextType.DRA_2_1 :
                    return Resources.TV_SID_DRA_2_1;
                case ETextType.DRA_3_0 :
                    return Resources.TV_SID_DRA_3_0;
                case ETextType.DRA_3_1 :
                    return Resources.TV_SID_DRA_3_1;
                case ETextType.DRA_4_0 :
                    return Resources.TV_SID_DRA_4_0;
                case ETextType.DRA_4_1 :
                    return Resources.TV_SID_DRA_4_1;
                case ETextType.DRA_5_0 :
                    return Resources.TV_SID_DRA_5_0;
                case ETextType.DRA_5_1 :
                    return Resources.TV_SID_DRA_5_1;
                case ETextType.Unknown :
                    return Resources.SID_UNKNOWN;
                case ETextType.AudioLanguage :
                    return Resources.COM_SID_AUDIO_LANGUAGE;
                case ETextType.FunctionNotAvailable :
                    return Resources.COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE;
                case ETextType.Ok :
                    return Resources.UID_OK;
                // Reached by the AL_ members, by Tv and by any integer cast outside the enum. The
                // caller gets an empty string, not null, so concatenating the result still works
                // but shows nothing.
                default :
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }
        #endregion

        #region Data
        /// <summary>
        /// Carries the current audio track into Data: languageName becomes the subtitle, formatName
        /// an optional suffix, and languageIndex picks the icon pair.
        /// </summary>
        public sealed class InputData
        {
            public string languageName { get; set; }
            public string formatName { get; set; }
            public int languageIndex { get; set; }
        }

        /// <summary>
        /// Builds the preview and serializes its public fields to a JSON string. inputData must not
        /// be null, because its properties are read without a check. flagDim is copied into
        /// extension.dim unchanged.
        /// </summary>
        static public string Data(InputData inputData, bool flagDim)
        {
            var infoPreview = new ResourcePreview();
            infoPreview.title = Resources.COM_SID_AUDIO_LANGUAGE;
            infoPreview.subtitle = inputData.languageName;
            // Appends the format in parentheses only when it has text. For example, "English" with
            // "AC3" gives "English (AC3)", while a null or empty formatName leaves "English". A
            // null languageName with format "AC3" gives " (AC3)", because C# treats a null operand
            // in string concatenation as empty.
            if(inputData.formatName != null && inputData.formatName != "")
            {
                infoPreview.subtitle += " (" + inputData.formatName + ")";
            }
            infoPreview.extension.dim = flagDim;
            // Indexes 0, 1 and 2 each select their own focused and unfocused icon. Any other
            // value, including a negative one, falls back to the index 0 pair.
            switch (inputData.languageIndex)
            {
                case 0:
                    infoPreview.focused_icon = "Resource/settings/Quick Settings Sequence/Audio Launguage/Primary AUDIO LANGUAGE/Primary AUDIO LANGUAGE_0.png";
                    infoPreview.unfocused_icon = "Resource/settings/Quick Settings icons/Audio Launguage/primary_AUDIO LANGUAGE_n.png";
                    break;
                case 1:
                    infoPreview.focused_icon = "Resource/settings/Quick Settings Sequence/Audio Launguage/Secondary1 AUDIO LANGUAGE/Secondary AUDIO LANGUAGE1_0.png";
                    infoPreview.unfocused_icon = "Resource/settings/Quick Settings icons/Audio Launguage/Secondary1_AUDIO LANGUAGE_n.png";
                    break;
                case 2 :
                    infoPreview.focused_icon = "Resource/settings/Quick Settings Sequence/Audio Launguage/Sencondary2 AUIDOLANGUAGE/Secondary AUDIO LANGUAGE2_0.png";
                    infoPreview.unfocused_icon = "Resource/settings/Quick Settings icons/Audio Launguage/Secondary2_AUDIO LANGUAGE_n.png";
                    break;
                default:
                    infoPreview.focused_icon = "Resource/settings/Quick Settings Sequence/Audio Launguage/Primary AUDIO LANGUAGE/Primary AUDIO LANGUAGE_0.png";
                    infoPreview.unfocused_icon = "Resource/settings/Quick Settings icons/Audio Launguage/primary_AUDIO LANGUAGE_n.png";
                    break;
            }

            // The JSON also carries the inherited ResourceCommon fields and the nested extension
            // object, so the type, background icons and animation defaults set by the
            // ResourcePreview constructor are included.
            return JsonConvert.SerializeObject(infoPreview);
        }
        #endregion
    }
}
