/*
 * Builds localized strings and JSON preview descriptors for the digital output audio format
 * setting. Text maps each TextType to a string looked up through ResourceSettingHelper.Text. Data
 * fills a ResourcePreview with a fixed title, the dim flag, an animation frame range and a
 * per-format icon and subtitle, then serializes it with Json.NET. Both methods are static and keep
 * no state, so calls may come in any order.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceAudioFormat
    {
        public enum TextType
        {
           AudioFormat = 0,
           DolbyDigalPlusConfirm,
           Ok
        }

        public enum UIType
        {
            Pcm = 0,
            DolbyDigital,
            DolbyDigitalPlus
        }

        public static string Text(ResourceAudioFormat.TextType type)
        {
            switch (type)
            {
                case ResourceAudioFormat.TextType.AudioFormat: return ResourceSettingHelper.Text("TV_SID_SOUND_DIGITAL_OUTPUT_AUDIO_FORMAT");
                case ResourceAudioFormat.TextType.DolbyDigalPlusConfirm: return ResourceSettingHelper.Text("TV_SID_SOUNDOUT_17_DOLBYDIGITAL_PLUS_ARC_FORMAT");
                case ResourceAudioFormat.TextType.Ok: return ResourceSettingHelper.Text("COM_SID_OK");

                default:
                    // Reached only by values outside the three named members, such as (TextType)5
                    // from a cast; the caller gets an empty string rather than an exception.
                    FSLogger.Debug(string.Format("Wrong type !!! : {0}", type));
                    return "";
            }
        }

        public static string Data(ResourceAudioFormat.UIType type, bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            data.title = ResourceSettingHelper.Text("TV_SID_SOUND_DIGITAL_OUTPUT_AUDIO_FORMAT");
            data.extension.dim = flagDim;
            data.extension.unfocused_icon_index = 0;
            // The focused animation runs from frame 1 to frame 60 inclusive, which is exactly the
            // 60 frames given as its count.
            data.extension.focused_icon_animation_count = 60;
            data.extension.focused_icon_animation_start_index = 1;
            data.extension.focused_icon_animation_end_index = 60;
            // Both icon fields start as the resource root, and each case below appends its
            // relative file name to that root.
            data.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            data.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            switch (type)
            {
                case ResourceAudioFormat.UIType.Pcm:
                    data.focused_icon += "Resource/Eden QuickSetting/65_digital output_pcm.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/65_digital output_pcm.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_PCM");
                    break;

                case ResourceAudioFormat.UIType.DolbyDigital:
                    data.focused_icon += "Resource/Eden QuickSetting/66_digital output_dolby digital.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/66_digital output_dolby digital.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_DOLBY_DIGITAL");
                    break;

                case ResourceAudioFormat.UIType.DolbyDigitalPlus:
                    // Dolby Digital Plus reuses the Dolby Digital animation file, so the two
                    // options differ on screen only by subtitle.
                    data.focused_icon += "Resource/Eden QuickSetting/66_digital output_dolby digital.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/66_digital output_dolby digital.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_DOLBY_DIGITALPLUS");
                    break;

                default:
                    FSLogger.Debug(string.Format("Wrong type !!! : {0}", type));
                    // An empty string, not a JSON object, is returned here and serialization is
                    // skipped.
                    return "";
            }

            return JsonConvert.SerializeObject(data);
        }
    }
}
