/*
 * Sets up SealPlayer and forwards its callbacks as EventMediator events, keeping the AppStatus
 * flags in step with the player's progress. sealInitPlayerAsync starts preparing a URL after
 * converting it with HttpChangeToDlna. When no player UI exists, the prepare and error callbacks
 * record their outcome in AppStatus instead of raising events. Initialize must run before
 * sealInitPlayerAsync so that these callbacks are registered.
 */
using LitJson;
using Tizen.TV.Service.Seal;
using MyContents.Common;
using Tizen.TV.Service.SAF;
using MyContents.Musicplayer;

namespace MyContents.Musicplayer
{
    class SealApi
    {
        public void Initialize()
        {
            Logger.E("[Musicplayer] SealApi initial seal player");
            SealPlayer.init();
            SealPlayer.SetCBOnprepare_complete(sealplayerPrepareCB);
            SealPlayer.SetCBOncurrent_time(sealcurrentPlayTimeCB);
            SealPlayer.SetCBOnplay_complete(sealstreamCompletedCB);
            SealPlayer.SetCBOnseek_complete(sealseekCompleteCB);
            SealPlayer.SetCBOnerror_event(sealerrorCB);
            SealPlayer.SetCBOnResource_Conflict(sealresourceConflict);
        }

        public void sealInitPlayerAsync(string url)
        {
            // IsPlayerPrepareComplete stays false until sealplayerPrepareCB sets it, which happens
            // only in the no-UI branch. IsPlayerSetUrl is set even when InitPlayerAsync returns
            // false.
            Tizen.Tracer.TraceValue(0, "MYCONTENTS:sealInitPlayerAsync"); MyContents.Common.AppStatus.GetInstance().IsPlayerPrepareComplete = false;
            bool ret = SealPlayer.InitPlayerAsync(MyContentsUtility.GetInstance().HttpChangeToDlna(url));
            AppStatus.GetInstance().IsPlayerSetUrl = true;
            Logger.E("[SealApi] sealInitPlayerAsync Result:  " + ret);
        }
        /// <summary>
        /// Only resets the four AppStatus flags and makes no SealPlayer call.
        /// </summary>
        public void CancelDecodeMusic()
        {
            Logger.E("[SealApi] CancelDecodeMusic");
            AppStatus.GetInstance().IsPlayerPrepareComplete = false;
            AppStatus.GetInstance().IsPlayerSetUrl = false;
            AppStatus.GetInstance().IsPreDecodeError = false;
            AppStatus.GetInstance().isErrorMusic = false;
        }

        private void sealplayerPrepareCB(JsonData RetValue)
        {
            Tizen.Tracer.TraceValue(0, "MYCONTENTS:playerPrepareCB");
            Logger.E("[SealApi] sealplayerPrepareCB  isErrorMusic : " + AppStatus.GetInstance().isErrorMusic);
            // The prepare result goes to the UI when a content music player exists or when the
            // calling app is the browser or the USB launcher. Otherwise the flags record that
            // preparation finished and no URL is pending.
            if (AppStatus.GetInstance().IsContentMusicPlayerExist || MusicPlayerUtility.Instance.GetCalledAppName() == "org.tizen.browser"
                    || MusicPlayerUtility.Instance.GetCalledAppName() == "org.tizen.usb-launcher-tv")
            {
                Logger.E("[SealApi] sealplayerPrepareCB  RetValue : " + RetValue);
                // Once sealerrorCB has set isErrorMusic, later prepare results are dropped until
                // CancelDecodeMusic clears the flag.
                if (!AppStatus.GetInstance().isErrorMusic)
                {
                    EventMediator.Trigger("prepareCB", RetValue);
                }
            }
 else
            {
                Logger.E("[SealApi] sealplayerPrepareCB no player UI!  ");
                AppStatus.GetInstance().IsPlayerPrepareComplete = true;
                AppStatus.GetInstance().IsPlayerSetUrl = false;
            }
        }

        private void sealstreamCompletedCB(JsonData RetValue)
        {
            Logger.E("[SealApi] StreamCompletedCB");
            EventMediator.Trigger("streamcompleteCB", null);
        }

        private void sealcurrentPlayTimeCB(JsonData RetValue)
        {
            Logger.E("[SealApi] sealcurrentPlayTimeCB");
            if (RetValue != null)
            {
                // Only the rsp field is forwarded, as a string.
                string rsp = (string)RetValue["rsp"];
                Logger.E("[SealApi] sealcurrentPlayTimeCB rsp = " + rsp);
                EventMediator.Trigger("currenttimeCB", rsp);
            }
        }

        private void sealseekCompleteCB(JsonData RetValue)
        {
            Logger.E("[SealApi] sealseekCompleteCB");
            EventMediator.Trigger("seekcompleteCB", null);
        }

        private void sealerrorCB(JsonData RetValue)
        {
            Logger.E("[SealApi] sealerrorCB");
            // This check differs from the prepare callback's: it uses IsMusicPlayerAppExist
            // instead of the calling app's name. Without a UI, the error is kept in
            // IsPreDecodeError.
            if (AppStatus.GetInstance().IsContentMusicPlayerExist || AppStatus.GetInstance().IsMusicPlayerAppExist)
            {
                AppStatus.GetInstance().isErrorMusic = true;
                string rsp = (string)RetValue["rsp"];
                EventMediator.Trigger("errorCB", rsp);
            } else
            {
                Logger.E("[SealApi] sealerrorCB no player UI!  ");
                AppStatus.GetInstance().IsPlayerSetUrl = false;
                AppStatus.GetInstance().IsPreDecodeError = true;
            }
        }

        private void sealresourceConflict(JsonData RetValue)
        {
            Logger.E("[SealApi] resourceConflict");
            EventMediator.Trigger("resourceconflict", RetValue);
        }
    }
}
