/*
 * Starts the video or photo player app in the background when its vconf preload flag is 1, and
 * stops an app by id, all through SealAul. Each preload method returns the launch result, or false
 * when the flag holds anything other than 1.
 */
using Tizen.Applications;
using Tizen.TV.Service.Seal;
using Tizen.TV.System;
using LitJson;
namespace org.tizen.mycontents
{
    public static class LaunchApp
    {
        public static bool PreloadingVideoPlayer()
        {
            bool res = false;
            int preload = 0;
            Vconf.GetInt("memory/video-player/player_need_preloading", out preload);
            Logger.E("PreloadingVideoPlayer preload: " + preload);
            if (preload == 1)
            {
                var sealData = new JsonData();
                // The only launch parameter is init=background, so the player is started without
                // being brought to the front.
                sealData["init"] = "background";
                res = SealAul.LaunchApp("org.tizen.mycontent-video-player-tv", sealData);
            }
            return res;
        }
        public static bool PreloadingPhotoPlayer()
        {
            bool res = false;
            int preload = 0;
            Vconf.GetInt("memory/photo-player/player_need_preloading", out preload);
            Logger.E("PreloadingPhotoPlayer preload: " + preload);
            if (preload == 1)
            {
                var sealData = new JsonData();
                sealData["init"] = "background";
                res = SealAul.LaunchApp("org.tizen.mycontent-photo-player-tv", sealData);
            }
            return res;
        }
        public static bool TerminateApp(string appId)
        {
            bool res = false;
            Logger.E("TerminateApp appId: " + appId);
            res = SealAul.TerminateApp(appId);
            return res;
        }
    }
}
