/*
 * A single shared object reports whether the platform Settings service is ready and asks it
 * whether a menu item is visible or enabled. WaitSettingServiceReady starts a background poll that
 * checks readiness once a second and raises SettingsServiceReadyDoneEvent once the service is
 * ready. FlagMenuVisible and FlagMenuEnable return false without querying when the service is not
 * ready, so callers should wait for that event or check IsReady before relying on them. The public
 * string constants are menu ids for passing to these queries.
 */
using System;
using System.Threading.Tasks;
using Tizen.TV.Service.Settings;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CompSettingEnableChecker
    {
        public delegate void SettingsServiceReadyDone();

        /// <summary>
        /// Raised once per started wait loop, after the service reports ready; handlers added after
        /// it fires are not called for that loop.
        /// </summary>
        public event SettingsServiceReadyDone SettingsServiceReadyDoneEvent = null;

        /// <summary>
        /// Created when the type is initialized and returned by GetInstance, so every caller shares
        /// the same event subscribers.
        /// </summary>
        private static readonly CompSettingEnableChecker instance =
            new CompSettingEnableChecker();
        
        public static readonly string PICTURE_EXPERT_SETTING = "expert-settings";
        public static readonly string PICTURE_MODE_MENU_ID = "picturemode";
        public static readonly string SOUND_MODE_MENU_ID = "sound-mode";
        public static readonly string EXTERNAL_SOUND_MODE_MENU_ID = "external-sound-mode";
        public static readonly string CAPTION_MENU_ID = "caption";
        public static readonly string SUBTITLE_MENU_ID = "subtitle";
        public static readonly string PIP_MENU_ID = "pip";
        public static readonly string NETWORK_MENU_ID = "network";
        public static readonly string AUDIO_LANGUAGE_DVB_MENU_ID = "audio-language-dvb-entry";
        public static readonly string AUDIO_LANGUAGE_ISDB_MENU_ID = "audio-language-isdb";
        public static readonly string GAME_MODE = "game-mode";
        public static readonly string GAME_MODE_AUTO = "game-mode-auto";
        public static readonly string GAME_MODE_SETTING = "game-mode-setting";
         
        /// <summary>
        /// In milliseconds; passing it only triggers error logs and does not stop the wait.
        /// </summary>
        private static readonly int SERVICE_READY_TIME_OUT = 30000;

        public static CompSettingEnableChecker GetInstance()
        {
            return instance;
        }

        public bool IsReady()
        {
            return Settings.FlagServiceReady();
        }

        /// <summary>
        /// Returns at once without awaiting the loop; each call starts its own loop and raises the
        /// event again.
        /// </summary>
        public void WaitSettingServiceReady()
        {
            WaitSettingServiceReadyAsync();
        }
        
        /// <summary>
        /// Being async void, it catches its own exceptions, since a caller has no task to observe
        /// them on.
        /// </summary>
        private async void WaitSettingServiceReadyAsync()
        {
            try
            {
                var waitTime = 0;
                var isServiceReady = false;
                
                // The first check runs after one second, even if the service is already ready. The
                // error log first appears at the check made at 31000 ms, because the test is
                // strictly greater than 30000, and it repeats each second after that until ready.
                while (!isServiceReady)
                {
                    await Task.Delay(1000);
                    waitTime += 1000;
                    isServiceReady = Settings.FlagServiceReady();
                    Logger.Debug(string.Format("Waiting Setting Service Ready: {0}", waitTime));

                    if (waitTime > SERVICE_READY_TIME_OUT)
                    {
                        Logger.Error("Settings Service Ready WaitTime too long!");
                    }
                }
                
                SettingsServiceReadyDoneEvent?.Invoke();              
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// The return value says whether the query succeeded and menuVisible holds the answer. When
        /// the service is not ready or the Settings call fails, it returns false and menuVisible
        /// stays true.
        /// </summary>
        public bool FlagMenuVisible(string menuId, out bool menuVisible)
        {
            using (var deadLockCheck = new CheckDeadlock(string.Format("FlagMenuVisible ID: {0}", menuId)))
            {
                Logger.Debug("menuId : " + menuId);
                menuVisible = true;
                
                if (!IsReady())
                {
                    Logger.Debug("Settings Service is not ready");
                    return false;
                }

                // Asked only after the readiness check, so it never runs while the service is not
                // ready.
                var getBoolResult = Settings.GetItemVisible(menuId, out var isMenuVisibleResult);
                
                if (!getBoolResult)
                {
                    Logger.Debug("Settings.GetItemPathVisible return false");
                    return false;
                }
                
                Logger.Debug("menuId : " + menuId + " /enable : " + isMenuVisibleResult);
                menuVisible = isMenuVisibleResult;
                
                return true;
            }
        }

        /// <summary>
        /// Works like FlagMenuVisible but asks GetItemPathEnable, and on failure returns false with
        /// menuEnable left at true.
        /// </summary>
        public bool FlagMenuEnable(string menuId, out bool menuEnable)
        {
            using (var deadLockCheck = new CheckDeadlock(string.Format("FlagMenuEnable ID: {0}", menuId)))
            {
                Logger.Debug("menuId : " + menuId);
                menuEnable = true;
                
                if (!IsReady())
                {
                    Logger.Debug("Settings Service is not ready");
                    return false;
                }

                var getBoolResult = Settings.GetItemPathEnable(menuId, out var isMenuEnableResult);

                if (!getBoolResult)
                {
                    Logger.Debug("Settings.GetItemPathVisible return false");
                    return false;
                }
                
                Logger.Debug("menuId : " + menuId + " /enable : " + isMenuEnableResult);
                menuEnable = isMenuEnableResult;
                return true;
            }
        }
    }
}
