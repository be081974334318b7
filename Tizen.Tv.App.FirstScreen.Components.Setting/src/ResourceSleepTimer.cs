/*
 * Produces the JSON for the sleep-timer tile and its setup text. Data(EUIType) builds a
 * ResourcePreview for a preset duration or for off, and Data(int) builds one for a running
 * countdown. Both share the title and the end index of 59, and both set the animation count to
 * minutes plus one. A preset and a countdown of the same length therefore start on the same frame
 * and run the same number of frames: 30 minutes gives frame 30 and a count of 31 either way.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceSleepTimer
    {
        public enum ETextType
        {
            SetupSleepTimer,
        }

        public enum EUIType
        {
            Timer30,
            Timer60,
            Timer120,
            Timer180,
            TimerOff,
        }

        public static string Text(ETextType type)
        {
            switch (type)
            {
                case ETextType.SetupSleepTimer:
                    // The full namespace is needed because inside this class the bare name Text
                    // refers to this method, not to the Text.Resources class.
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EDEN_SETUP_OFF_TIMER;
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        public static string Data(EUIType type)
        {
            ResourcePreview resource = new ResourcePreview();
            resource.title = Tizen.Tv.App.FirstScreen.Text.Resources.SID_SLEEP_TIMER;
            // Frames are numbered 0 to 59, matching the minute remainder that Data(int) uses to
            // choose a frame.
            resource.extension.focused_icon_animation_end_index = 59;

            switch (type)
            {
                // The 30-minute preset starts on frame 30, while 60, 120 and 180 start on frame 0,
                // since each is its minute count modulo 60.
                case EUIType.Timer30:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_30_MIN;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sleep Timer/On SLEEP TIMER/SLEEP TIMER_30.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sleep Timer/sleeptimer_30.png";
                    resource.extension.focused_icon_animation_count = 31;
                    break;
                case EUIType.Timer60:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_60_MIN;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sleep Timer/On SLEEP TIMER/SLEEP TIMER_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sleep Timer/sleeptimer_0.png";
                    resource.extension.focused_icon_animation_count = 61;
                    break;
                case EUIType.Timer120:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_120_MIN;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sleep Timer/On SLEEP TIMER/SLEEP TIMER_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sleep Timer/sleeptimer_0.png";
                    resource.extension.focused_icon_animation_count = 121;
                    break;
                case EUIType.Timer180:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_180_MIN;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sleep Timer/On SLEEP TIMER/SLEEP TIMER_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sleep Timer/sleeptimer_0.png";
                    resource.extension.focused_icon_animation_count = 181;
                    break;
                // Off uses its own icon set and sets no animation count.
                case EUIType.TimerOff:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.SID_OFF_KR_VOICE;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sleep Timer/Off SLEEP TIMER/Off SLEEP TIMER_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sleep Timer/sleeptimer_off.png";
                    break;
                // Reached only by values cast to EUIType that match no member; the caller gets an
                // empty string instead of JSON.
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }

            return JsonConvert.SerializeObject(resource);
        }

        public static string Data(int remainTime)
        {
            ResourcePreview resource = new ResourcePreview();
            resource.title = Tizen.Tv.App.FirstScreen.Text.Resources.SID_SLEEP_TIMER;
            // The subtitle shows the full minute count, such as 95, while the icon only reflects
            // the part past whole hours.
            resource.subtitle = string.Format(Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_MIX_MIN_REMANING, remainTime.ToString());
            // Maps the remaining minutes onto the 60-frame dial. For 95 minutes the frame is 95 %
            // 60 = 35, which gives icons ending in _35.png, and the count becomes 96.
            int remainTimeExceptHour = remainTime % 60;
            resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sleep Timer/On SLEEP TIMER/SLEEP TIMER_" + remainTimeExceptHour.ToString() + ".png";
            resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sleep Timer/sleeptimer_" + remainTimeExceptHour.ToString() + ".png";
            resource.extension.focused_icon_animation_end_index = 59;
            resource.extension.focused_icon_animation_count = remainTime + 1;

            return JsonConvert.SerializeObject(resource);
        }
    }
}
