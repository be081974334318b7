/*
 * Produces localized codec labels and the JSON preview descriptor for the audio language setting.
 * Text turns a TextType into display text, either through ResourceSettingHelper.Text lookups or as
 * fixed literals that are not localized. Data takes caller-supplied language details, builds a
 * subtitle from them, chooses an icon by track position and serializes the resulting
 * ResourcePreview with Json.NET. InputData is the only input Data reads, and nothing is kept
 * between calls.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceAudioLang
    {
        /// <summary>
        /// Plain carrier for one audio track's display details; Data reads all four properties and
        /// never changes them.
        /// </summary>
        public sealed class InputData
        {
            /// <summary>
            /// Starts the subtitle; if it is null, C# string concatenation treats it as empty, so a
            /// descriptor alone gives " - AD".
            /// </summary>
            public string languageName { get; set; }
            public string descriptor { get; set; }
            public string formatName { get; set; }
            /// <summary>
            /// Chooses the icon: 0 is the primary file, 1 and 2 are the secondary files, and any
            /// other value falls back to primary.
            /// </summary>
            public int languageIndex { get; set; }
        }

        public enum TextType
        {
            AudioOption = 0,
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
            MPEGH,
            TRUEHD,
            HE_ACC_INDICATOR_ACC,
            AC4,
            Unknown,
            // Encodings the audio-language tile names that no text of the tree is: they read as "".
            MP3,
            PCM,
            LPCM,
            WMA,
            HE_AAC4,
            AAC4,
            DTS_MASTER_AUDIO,
            DTS_EXPRESS,
            G711_A2,
            G711_A1,
            DOLBY_MS12,
            OPUS,
            VORBIS,
            AMR,
            DDPLUS,
        }

        public static string Text(ResourceAudioLang.TextType type)
        {
            switch (type)
            {
                case ResourceAudioLang.TextType.AudioOption: return ResourceSettingHelper.Text("TV_SID_EDEN_GO_TO_AUDIO_OPTIONS");
                case ResourceAudioLang.TextType.AC3: return ResourceSettingHelper.Text("SID_DOLBY_DIGITAL_20");
                case ResourceAudioLang.TextType.MPEG2: return ResourceSettingHelper.Text("SID_MPEG");
                case ResourceAudioLang.TextType.AAC: return ResourceSettingHelper.Text("SID_AAC");
                case ResourceAudioLang.TextType.HE_AAC: return ResourceSettingHelper.Text("TV_SID_HE_AAC_V_1_2_0");
                case ResourceAudioLang.TextType.EnhancedAC3: return ResourceSettingHelper.Text("SID_DOLBY_DIGITAL_PLUS");
                case ResourceAudioLang.TextType.AC3_5_1: return ResourceSettingHelper.Text("SID_DOLBY_DIGITAL_51");
                case ResourceAudioLang.TextType.EnhancedAC3_5_1: return ResourceSettingHelper.Text("SID_DOLBY_DIGITAL_PLUS_51");
                // MPEG4 AAC and the other literal labels below are returned as written and do not
                // change with the display language, unlike the lookups.
                case ResourceAudioLang.TextType.MPEG4_AAC: return "MPEG4 AAC";
                case ResourceAudioLang.TextType.DTS: return "DTS";
                case ResourceAudioLang.TextType.HE_AAC5_1: return ResourceSettingHelper.Text("TV_SID_HE_AAC_V_1_5_1");
                case ResourceAudioLang.TextType.DRA: return "DRA";
                case ResourceAudioLang.TextType.DTSHD_LBR: return "DTSHD LBR";
                case ResourceAudioLang.TextType.DTSHD: return "DTSHD";
                case ResourceAudioLang.TextType.HE_AAC_V2: return ResourceSettingHelper.Text("TV_SID_HE_AAC_V_2_2_0");
                case ResourceAudioLang.TextType.HE_AAC_V2_5_1: return ResourceSettingHelper.Text("TV_SID_HE_AAC_V_2_5_1");
                case ResourceAudioLang.TextType.DRA_1_0: return ResourceSettingHelper.Text("TV_SID_DRA_MONO");
                case ResourceAudioLang.TextType.DRA_2_0: return ResourceSettingHelper.Text("TV_SID_DRA_STEREO");
                case ResourceAudioLang.TextType.DRA_2_1: return ResourceSettingHelper.Text("TV_SID_DRA_2_1");
                case ResourceAudioLang.TextType.DRA_3_0: return ResourceSettingHelper.Text("TV_SID_DRA_3_0");
                case ResourceAudioLang.TextType.DRA_3_1: return ResourceSettingHelper.Text("TV_SID_DRA_3_1");
                case ResourceAudioLang.TextType.DRA_4_0: return ResourceSettingHelper.Text("TV_SID_DRA_4_0");
                case ResourceAudioLang.TextType.DRA_4_1: return ResourceSettingHelper.Text("TV_SID_DRA_4_1");
                case ResourceAudioLang.TextType.DRA_5_0: return ResourceSettingHelper.Text("TV_SID_DRA_5_0");
                case ResourceAudioLang.TextType.DRA_5_1: return ResourceSettingHelper.Text("TV_SID_DRA_5_1");
                case ResourceAudioLang.TextType.MPEGH: return "MPEGH";
                case ResourceAudioLang.TextType.TRUEHD: return "TrueHD";
                // Shares the AAC lookup key, so this value and AAC show the same text.
                case ResourceAudioLang.TextType.HE_ACC_INDICATOR_ACC: return ResourceSettingHelper.Text("SID_AAC");
                case ResourceAudioLang.TextType.AC4: return ResourceSettingHelper.Text("TV_SID_NON_DOLBY_AUDIO_AC_4_ABBR");
                case ResourceAudioLang.TextType.Unknown: return ResourceSettingHelper.Text("SID_UNKNOWN");
                // Covers MP3 through DDPLUS and any cast value outside the enum; each is logged at
                // debug level and shown as an empty string.
                default:
                    FSLogger.Debug("Wrong type !!! : " + type);
                    return "";
            }
        }

        /// <summary>
        /// inputData must not be null, since its properties are read without a check; unlike
        /// ResourceAudioFormat.Data, every path here ends in serialization, so a JSON string is
        /// always returned.
        /// </summary>
        public static string Data(ResourceAudioLang.InputData inputData, bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            data.title = ResourceSettingHelper.Text("COM_SID_AUDIO_LANGUAGE");
            data.subtitle = inputData.languageName;
            // Subtitle trace: languageName "English", descriptor "AD" and formatName "AAC" give
            // "English - AD (AAC)"; with both extras null or empty it stays "English".
            if (!string.IsNullOrEmpty(inputData.descriptor))
            {
                data.subtitle = data.subtitle + " - " + inputData.descriptor;
            }

            // The format is appended after any descriptor, so with no descriptor the example
            // becomes "English (AAC)".
            if (!string.IsNullOrEmpty(inputData.formatName))
            {
                data.subtitle = data.subtitle + " (" + inputData.formatName + ")";
            }

            data.extension.dim = flagDim;
            data.extension.unfocused_icon_index = 0;
            // Frames 1 through 60 inclusive make up the 60 frames set as the count.
            data.extension.focused_icon_animation_count = 60;
            data.extension.focused_icon_animation_start_index = 1;
            data.extension.focused_icon_animation_end_index = 60;
            data.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            data.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            // Only the icon depends on the index, because title and subtitle are already set; a
            // value such as 3 or -1 takes the default branch and gets the primary icon.
            switch (inputData.languageIndex)
            {
                case 0:
                    data.focused_icon += "Resource/Eden QuickSetting/47_audio language_Primary.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/47_audio language_Primary.json";
                    break;

                case 1:
                    data.focused_icon += "Resource/Eden QuickSetting/45_audio language_Secondary1.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/45_audio language_Secondary1.json";
                    break;

                case 2:
                    data.focused_icon += "Resource/Eden QuickSetting/46_audio language_Secondary2.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/46_audio language_Secondary2.json";
                    break;

                // Same file as case 0, so an out-of-range index never leaves the icon path as only
                // the resource root.
                default:
                    data.focused_icon += "Resource/Eden QuickSetting/47_audio language_Primary.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/47_audio language_Primary.json";
                    break;
            }

            return JsonConvert.SerializeObject(data);
        }
    }
}
