/*
 * Builds the JSON preview for the contrast enhancer quick setting. Data fills a new
 * ResourcePreview with a title, the dim flag and a 60-frame animated icon, then picks the icon
 * file and subtitle from the UIType and serializes the whole object with Json.NET. A value outside
 * the three declared members is logged and turns into an empty string instead of JSON.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceContrastEnhancer
    {
        #region enum
        public enum UIType
        {
            Off,
            Low,
            High,
        };
        #endregion

        #region public static method
        public static string Data(UIType type, bool flagDim)
        {
            ResourcePreview result = new ResourcePreview();
            result.title = ResourceSettingHelper.Text("TV_SID_CONTRAST_ENHANCER");
            result.extension.dim = flagDim;

            result.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            result.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;
            result.extension.unfocused_icon_index = 0;

            // Frames 1 to 60 with a count of 60 replace the PreviewExtention defaults of 30 frames
            // numbered 0 to 29, so the focused animation starts one frame after
            // unfocused_icon_index 0.
            result.extension.focused_icon_animation_count = 60;
            result.extension.focused_icon_animation_start_index = 1;
            result.extension.focused_icon_animation_end_index = 60;
    
            //default : focused icon
            result.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            result.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            switch (type)
            {

                case UIType.Off:
                    result.focused_icon += "Resource/Eden QuickSetting/79_contrast enhancer_off.json";
                    result.unfocused_icon += "Resource/Eden QuickSetting/79_contrast enhancer_off.json";
                    string Stylelocale;
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SYS_REGION_FORMAT, out Stylelocale);
                    // C# string == is an exact, case-sensitive comparison. Only the region format
                    // sk_SK.utf8 gets the Eden off label, and any other value, including a
                    // differently cased one, gets the security off label.
                    if (Stylelocale == "sk_SK.utf8")
                    {
                        result.subtitle = ResourceSettingHelper.Text("TV_SID_EDEN_STATUS_OFF");
                    }
                    else 
                    {
                        result.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_OFF");
                    }
                    break;

                case UIType.Low:
                    result.focused_icon += "Resource/Eden QuickSetting/80_contrast enhancer_low.json";
                    result.unfocused_icon += "Resource/Eden QuickSetting/80_contrast enhancer_low.json";
                    result.subtitle = ResourceSettingHelper.Text("SID_LOW");
                    break;

                case UIType.High:
                    result.focused_icon += "Resource/Eden QuickSetting/81_contrast enhancer_high.json";
                    result.unfocused_icon += "Resource/Eden QuickSetting/81_contrast enhancer_high.json";
                    result.subtitle = ResourceSettingHelper.Text("SID_HIGH");
                    break;

                default:
                    FSLogger.Debug(string.Format("Wrong type !!! : {0}", type));
                    return "";
            }

            return JsonConvert.SerializeObject(result);
        }
        #endregion
    }
}
