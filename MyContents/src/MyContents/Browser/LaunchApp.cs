/*
 * Starts the video or photo player in the background ahead of use when a vconf key asks for it,
 * and terminates apps by id. Each method returns whether the launch or terminate call reported
 * success.
 */
using LitJson;
using MyContents.Common;
using Tizen.Applications;
using Tizen.TV.Service.Seal;
using Tizen.TV.System;

namespace MyContents.Browser
{
    public static class LaunchApp
    {
        public static bool PreloadingVideoPlayer()
        {
            bool reStatus = false;
            int preload = 0;
            // Only a value of exactly 1 triggers a launch. Any other value makes the method return
            // false without launching.
            Vconf.GetInt("memory/video-player/player_need_preloading", out preload);
            Logger.E("PreloadingVideoPlayer preload: " + preload);

            if (preload == 1)
            {
                JsonData dataObj = new JsonData();
                dataObj["init"] = "background";
                reStatus = SealAul.LaunchApp("org.tizen.mycontent-video-player-tv", dataObj);
            }
            return reStatus;
        }
        /// <summary>
        /// Follows the same flow as PreloadingVideoPlayer, using the photo player's vconf key and
        /// app id.
        /// </summary>
        public static bool PreloadingPhotoPlayer()
        {
            bool reStatus = false;
            int preload = 0;
            Vconf.GetInt("memory/photo-player/player_need_preloading", out preload);
            Logger.E("PreloadingPhotoPlayer preload: " + preload);

            if (preload == 1)
            {
                JsonData dataObj = new JsonData();
                dataObj["init"] = "background";
                reStatus = SealAul.LaunchApp("org.tizen.mycontent-photo-player-tv", dataObj);
            }
            return reStatus;
        }

        public static bool TerminateApp(string appId)
        {
            bool reStatus = false;
            Logger.E("TerminateApp appId: " + appId);
            reStatus = SealAul.TerminateApp(appId);
            return reStatus;
        }
    }
}
