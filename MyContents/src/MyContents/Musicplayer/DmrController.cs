/*
 * Connects the player to a DMR session. Initialize stores the pair id, attaches through SealDmr
 * and registers dmr_requests, which turns incoming Play, Pause, Stop and Seek requests into
 * EventMediator events. The update methods and sendStopReason work the other way, sending
 * duration, position, state and stop reason as JSON notifications tagged with the same pair id.
 * Initialize must run before any notification so that the pair id is set, and detachDMR uses that
 * id to end the session.
 */
using MyContents.Common;
using Tizen.TV.Service.Seal;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using LitJson;

namespace MyContents.Musicplayer
{
    public class DmrController
    {
        /// <summary>
        /// Pair id stored by Initialize. It is sent with every attach, detach and notify call, and
        /// it is compared against the pair id of incoming Stop requests.
        /// </summary>
        private string dmrInstanceId = "";
        private string NOTIFY_PLAYING_STATE = "NotifyPlayingState";
        private string NOTIFY_ITEM_DURATION = "NotifyItemDuration";
        private string NOTIFY_PLAYING_POSITION = "NotifyPlayingPosition";
        /// <summary>
        /// Codes sent as stoppedReason. sendStopReason maps inputs 0 to 3 to the matching code and
        /// any other input to STOPPED_REASON_UNKNOWN.
        /// </summary>
        private int STOPPED_REASON_END_OF_PLAYING = 0;
        private int STOPPED_REASON_USER_INTERRUPT = 1;
        private int STOPPED_REASON_ERROR = 2;
        private int STOPPED_REASON_EXTERNAL_REQUEST = 3;
        private int STOPPED_REASON_UNKNOWN = 4;
        public DmrController()
        {
            Logger.E("DmrController");
        }

        public void Initialize(string playerInstanceId)
        {
            Logger.E("[DmrController] Initialize");
            dmrInstanceId = playerInstanceId;
            // The service is initialized first, then Attach runs with the pair id, then the
            // request callback is registered. Attach success and failure are only logged.
            SealDmr.init();
            JsonData jsonData = new JsonData();
            jsonData["dmrPairId"] = playerInstanceId;
            Logger.E("[DMRController] Initialize param:" + jsonData);
            SealDmr.Attach(jsonData.ToJson(), attachSuccessCB, attachFailedCB);
            SealDmr.SetCallback(dmr_requests);
        }

        private void dmr_requests(JsonData callback_param)
        {
            Logger.E("[DmrController] dmr_requests IsonData: " + callback_param);
            string name = (string)callback_param["name"];
            string dmrPairId = (string)callback_param["dmrPairId"];
            Logger.E("dmr_requests callback_param name: " + name + "dmrPairId: " + dmrPairId + "CurrentInstanceId: " + dmrInstanceId);
            // Only the names Play, Stop, Pause and Seek are handled, and any other request name is
            // ignored.
            if (name == "Play")
            {
                Logger.E("[DmrController] dmr_requests : play called");
                resumeEventCB();
            }
            else if (name == "Stop")
            {
                Logger.E("[DmrController] dmr_requests : stop called");
                // Stop is the only request checked against the stored pair id, so a Stop carrying
                // another pair id leaves playback running. Play, Pause and Seek act whatever pair
                // id they carry.
                if (dmrPairId == dmrInstanceId)
                {
                    stopEventCB();
                }
            }
            else if (name == "Pause")
            {
                Logger.E("[DmrController] dmr_requests : pause called");
                pauseEventCB();
            }
            else if (name == "Seek")
            {
                Logger.E("[DmrController] dmr_requests : seek called");
                // timePosition is parsed from its text form, so it must hold an integer. After the
                // seek event is raised, the current player state is sent back to the DMR.
                int timePosition = int.Parse(callback_param["timePosition"].ToString());
                Logger.E("[DmrController] dmr_requests : seek timePos: " + timePosition);
                seekEventCB(timePosition);
                updatePlayState();
            }
        }

        private void pauseEventCB()
        {
            Logger.E("[DmrController] pauseEventCB");
            EventMediator.Trigger("DmrPause", null);
        }

        private void resumeEventCB()
        {
            Logger.E("[DmrController] resumeEventCB");
            EventMediator.Trigger("DmrResume", null);
        }

        private void stopEventCB()
        {
            Logger.E("[DmrController] stopEventCB");
            // Passes 3 with the file-done event, which is the value sendStopReason maps to
            // STOPPED_REASON_EXTERNAL_REQUEST.
            EventMediator.Trigger("DmrPlayerFiledone", 3);
        }

        private void seekEventCB(int param)
        {
            Logger.E("[DmrController] seekEventCB param: " + param);
            EventMediator.Trigger("DmrSeek", param);
        }

        private void attachSuccessCB(JsonData value)
        {
            Logger.E("[DmrController] attachSuccessCB");
        }

        private void attachFailedCB(JsonData value)
        {
            Logger.E("[DmrController] attachFailedCB");
        }

        public void detachDMR()
        {
            JsonData jsonData = new JsonData();
            jsonData["dmrPairId"] = dmrInstanceId;
            Logger.E("[DMRController] detachDMR param:" + jsonData);
            // Detaches with the same pair id that Initialize used to attach.
            SealDmr.Detach(jsonData.ToJson());
        }

        public void updateDuration(int totalTime)
        {
            Logger.E("[dmr-controller] updateDuration, totalTime" + totalTime);
            string name = NOTIFY_ITEM_DURATION;
            // totalTime is sent unchanged as itemDuration.
            string jsonObject = JsonHelper.Convert2Json<DmrNotifyDurParam>(new DmrNotifyDurParam()
            {
                dmrPairId = dmrInstanceId,
                name = name,
                itemDuration = totalTime
            });
            bool notifyRes = SealDmr.Notify(jsonObject);
            Logger.E("[dmr-controller] updateDuration, notifyRes: " + notifyRes + "dmrPairId: " + dmrInstanceId);
        }

        public void updatePlayState()
        {
            int playingState = SealPlayer.GetPlayerState();
            int dmrState = 1;
            string notifyName = NOTIFY_PLAYING_STATE;
            // Player states 0 and 1 send no notification.
            if (playingState == 0 || playingState == 1)
            {
                return;
            }
            else
            {
                // Maps the player state to a DMR state: 3 becomes 2, 4 becomes 3, and any other
                // state becomes itself minus one. For example, state 2 sends 1 and state 5 sends
                // 4.
                switch (playingState)
                {
                    case 3:
                        dmrState = 2;
                        break;
                    case 4:
                        dmrState = 3;
                        break;
                    default:
                        dmrState = playingState - 1;
                        break;
                }
                Logger.E("[dmr-controller] updatePlayState, playingState: " + playingState + " dmrState: " + dmrState);
                JsonData stateJson = new JsonData();
                stateJson["dmrPairId"] = dmrInstanceId;
                stateJson["name"] = notifyName;
                stateJson["playingState"] = dmrState;
                bool notifyRes = SealDmr.Notify(stateJson.ToJson());
                Logger.E("[dmr-controller] updatePlayState, notifyRes: " + notifyRes + " dmrPairId: " + dmrInstanceId);
            }
        }

        public void updateCurrentTime(int playingTime)
        {
            string name = NOTIFY_PLAYING_POSITION;
            // The position sent is read from SealPlayer at the moment of the call.
            int time = SealPlayer.GetPlayingTime();
            string jsonObject = JsonHelper.Convert2Json<DmrNotifyCurParam>(new DmrNotifyCurParam()
            {
                dmrPairId = dmrInstanceId,
                name = name,
                timePosition = time
            });
            bool notifyRes = SealDmr.Notify(jsonObject);
        }

        public void sendStopReason(int stopReason)
        {
            int reason = STOPPED_REASON_UNKNOWN;
            switch (stopReason)
            {
                case 0:
                    reason = STOPPED_REASON_END_OF_PLAYING;
                    break;
                case 1:
                    reason = STOPPED_REASON_USER_INTERRUPT;
                    break;
                case 2:
                    reason = STOPPED_REASON_ERROR;
                    break;
                case 3:
                    reason = STOPPED_REASON_EXTERNAL_REQUEST;
                    break;
                default:
                    reason = STOPPED_REASON_UNKNOWN;
                    break;
            }
            string notifyName = NOTIFY_PLAYING_STATE;
            string jsonObject = JsonHelper.Convert2Json<DmrNotifyStopParam>(new DmrNotifyStopParam()
            {
                dmrPairId = dmrInstanceId,
                name = notifyName,
                playingState = 0,
                stoppedReason = reason
            });
            bool notifyRes = SealDmr.Notify(jsonObject);
            Logger.E("[dmr-controller] sendStopReason, notifyRes: " + notifyRes + "dmrPairId: " + dmrInstanceId);
        }
    }
}
