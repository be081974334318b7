/*
 * Decides whether the motion smoothing tile is unavailable; if it is, this shows the shared
 * disabled message and returns true.
 */
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class AutoMotionCommon
    {
        public static bool ShowDisableInfomation()
        {
            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.AUTO_MOTION, out bool isServiceEnable))
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            int motionValue = -1;
            GetInstance().GetConfigInt(IntKey.MOTION_PLUS_RATE_MIN, out motionValue);
            // Available only when the service flag is on and MOTION_PLUS_RATE_MIN reads 0; for
            // example, 1 shows the message.
            if (isServiceEnable && (motionValue == 0))
                return false;

            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
}
