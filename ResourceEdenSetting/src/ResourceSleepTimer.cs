/*
 * Builds the sleep timer tile's JSON preview: title, subtitle, animation file and the frame
 * numbers that drive it. Data(UIType) covers the fixed timer choices and the off state, Data(int)
 * covers a running countdown, and both fill a ResourcePreview whose icon paths start from
 * ResourceSettingHelper.RESOURCE_PATH before a file name is appended. Text returns the single
 * setup prompt. Every text comes from ResourceSettingHelper.Text, which throws when a string is
 * missing.
 */
using System;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

/// @brief The namespace for Setting
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// @brief Resource helper for Sleep Timer
    public sealed class ResourceSleepTimer
    {
        /// @brief The ui type
        public enum UIType
        {
            Timer30,
            Timer60,
            Timer120,
            Timer180,
            TimerOff
        };

        /// @brief The text type
        public enum TextType
        {
            SetupSleepTimer,
        };

        /// @brief Get the Text type
        public static string Text(TextType type)
        {
            // TextType has one member and it has a case, so only an out-of-range cast reaches the
            // default and returns an empty string.
            switch (type)
            {
                case TextType.SetupSleepTimer:
                    return ResourceSettingHelper.Text("TV_SID_EDEN_SETUP_OFF_TIMER");
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    break;
            }
            return "";
        }

        /// @brief Get the Data for UIType
        /// @param[in] type UIType
        /// @return The data
        public static string Data(UIType type)
        {
            ResourcePreview resourcePreview = new ResourcePreview();
            // The title lookup runs before the switch, so even an out-of-range type pays for it
            // and can throw if the string is missing.
            resourcePreview.title = ResourceSettingHelper.Text("SID_SLEEP_TIMER");
            resourcePreview.extension.focused_icon_animation_end_index = 59;

            resourcePreview.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            resourcePreview.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            // Frames 60 to 119 are the focused animation range for every running timer; TimerOff
            // replaces them with 1 to 60 along with the off animation file.
            resourcePreview.extension.focused_icon_animation_start_index = 60;
            resourcePreview.extension.focused_icon_animation_end_index = 119;

            switch (type)
            {
                // Animation count is the minute value plus one (31, 61, 121, 181) and the
                // unfocused frame is that value modulo 60 (30, 0, 0, 0), the same numbers
                // Data(int) derives for a remaining time of 30, 60, 120 or 180.
                case UIType.Timer30:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("TV_SID_30_MIN");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/54_sleeptimer_On.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/54_sleeptimer_On.json";
                    resourcePreview.extension.unfocused_icon_index = 30;
                    resourcePreview.extension.focused_icon_animation_count = 31;
                    break;
                case UIType.Timer60:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("TV_SID_60_MIN");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/54_sleeptimer_On.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/54_sleeptimer_On.json";
                    resourcePreview.extension.unfocused_icon_index = 0;
                    resourcePreview.extension.focused_icon_animation_count = 61;
                    break;
                case UIType.Timer120:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("TV_SID_120_MIN");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/54_sleeptimer_On.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/54_sleeptimer_On.json";
                    resourcePreview.extension.unfocused_icon_index = 0;
                    resourcePreview.extension.focused_icon_animation_count = 121;
                    break;
                case UIType.Timer180:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("TV_SID_180_MIN");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/54_sleeptimer_On.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/54_sleeptimer_On.json";
                    resourcePreview.extension.unfocused_icon_index = 0;
                    resourcePreview.extension.focused_icon_animation_count = 181;
                    break;
                case UIType.TimerOff:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("SID_OFF_KR_VOICE");
                    resourcePreview.extension.unfocused_icon_index = 0;
                    resourcePreview.extension.focused_icon_animation_start_index = 1;
                    resourcePreview.extension.focused_icon_animation_end_index = 60;
                    resourcePreview.extension.focused_icon_animation_count = 60;
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/55_sleeptimer_Off.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/55_sleeptimer_Off.json";
                    break;
                // Reached only by a value cast outside the enum; it returns an empty string
                // without serializing.
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
            return JsonConvert.SerializeObject(resourcePreview);
        }

        /// @brief Get the Data for remainTime
        /// @param[in] remainTime remaine time to be sleep
        /// @return The data
        public static string Data(int remainTime)
        {
            ResourcePreview resourcePreview = new ResourcePreview();
            resourcePreview.title = ResourceSettingHelper.Text("SID_SLEEP_TIMER");
            // The remaining minutes are inserted into the localized format text; if that text has
            // no {0} placeholder the number is left out.
            resourcePreview.subtitle = String.Format(ResourceSettingHelper.Text("TV_SID_MIX_MIN_REMANING"),remainTime.ToString());

            resourcePreview.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            resourcePreview.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            // The unfocused frame is the remainder in a 60-frame cycle: 45 gives frame 45, 90
            // gives 30, 120 gives 0.
            int timer = remainTime % 60;

            resourcePreview.extension.unfocused_icon_index = timer;
            resourcePreview.extension.focused_icon_animation_start_index = 60;
            resourcePreview.extension.focused_icon_animation_end_index = 119;
            resourcePreview.focused_icon += "Resource/Eden QuickSetting/54_sleeptimer_On.json";
            resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/54_sleeptimer_On.json";
            // One more than the minutes, as in the fixed timer cases: 90 minutes gives a count of
            // 91.
            resourcePreview.extension.focused_icon_animation_count = remainTime + 1;
            return JsonConvert.SerializeObject(resourcePreview);
        }
    }
}
