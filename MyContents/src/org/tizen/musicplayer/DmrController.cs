/**
 * @file           DmrController.cs
 * @brief          DmrController provides Dmr related functions.
 */
using System;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using LitJson;
namespace org.tizen.musicplayer
{
	class DmrController
	{
		/// <summary>
		/// Pair id saved by Initialize and sent as dmrPairId in every attach, detach and notify
		/// message, so it stays empty until Initialize has run.
		/// </summary>
		String InstanceId = "";

		/// <summary>
		/// Used as the "name" field of the JSON sent through SealDmr.Notify.
		/// </summary>
		string NOTIFY_PLAYING_STATE = "NotifyPlayingState";
		string NOTIFY_ITEM_DURATION = "NotifyItemDuration";
		string NOTIFY_PLAYING_POSITION = "NotifyPlayingPosition";

		/// <summary>
		/// Stop reason codes sent to the renderer; sendStopReason maps each eStoppedReason case
		/// onto one of them.
		/// </summary>
		int STOPPED_REASON_END_OF_PLAYING = 0;
		int STOPPED_REASON_USER_INTERRUPT = 1;
		int STOPPED_REASON_ERROR = 2;
		int STOPPED_REASON_EXTERNAL_REQUEST = 3;
		int STOPPED_REASON_UNKNOWN = 4;

		public DmrController()
        {
			Logger.E("DmrController");
        }

		/// <summary>
		/// The order matters: SealDmr is initialised, then attached under the pair id, then given
		/// dmr_requests as its request callback. The attach outcome is only logged by the two
		/// callbacks.
		/// </summary>
		public void Initialize(string playerInstanceId)
        {
			Logger.E("[DmrController] Initialize");
			this.InstanceId = playerInstanceId;
			SealDmr.init();
			DmrTachParam param = new DmrTachParam();
			param.dmrPairId = playerInstanceId;
            string dmrTachParam = JsonHelper.Convert2Json<DmrTachParam>(param);
            Logger.E("DmrAttachParam param:" + dmrTachParam);
            SealDmr.Attach(dmrTachParam, attachSuccessCB, attachFailedCB);
			SealDmr.SetCallback(dmr_requests);
		}

		/// <summary>
		/// Reads the request name and pair id from the JSON and turns each known request into an
		/// EventMediator event. Names other than Play, Stop, Pause and Seek are ignored.
		/// </summary>
		private void dmr_requests(LitJson.JsonData callback_param)
        {
			Logger.E("[DmrController] dmr_requests IsonData: " + callback_param);

			string requestname = (string)callback_param["name"];
			string dmrPairId = (string)callback_param["dmrPairId"];
			Logger.E("dmr_requests callback_param name: " + requestname + "dmrPairId: " + dmrPairId);
			

			if (requestname == "Play")
			{
				Logger.E("[DmrController] dmr_requests : play called");
				resumeEventCB();
			}
			else if (requestname == "Stop")
			{
				Logger.E("[DmrController] dmr_requests : stop called");
				stopEventCB();
			}
			else if (requestname == "Pause")
			{
				Logger.E("[DmrController] dmr_requests : pause called");
				pauseEventCB();
			}
			else if (requestname == "Seek")
			{
				Logger.E("[DmrController] dmr_requests : seek called");
				// The position is parsed from the value's text, so a fractional or non-numeric
				// value makes int.Parse throw.
				int timePos = int.Parse(callback_param["timePosition"].ToString());
				Logger.E("[DmrController] dmr_requests : seek timePos: " + timePos);
				seekEventCB(timePos);
				// After the seek event, the current player state is reported back to the renderer.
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
			EventMediator.Trigger("DmrPlayerFiledone", 3);
		}

		private void seekEventCB(int param)
		{
			Logger.E("[DmrController] seekEventCB param: " + param);
			EventMediator.Trigger("DmrSeek", param);
		}

		private void attachSuccessCB(LitJson.JsonData value)
        {
			Logger.E("[DmrController] attachSuccessCB");
		} 

		private void attachFailedCB(LitJson.JsonData value)
		{
			Logger.E("[DmrController] attachFailedCB");
		}


		/// <summary>
		/// Sends the same pair id that Initialize stored, so it has to follow Initialize.
		/// </summary>
		public void detachDMR()
        {
			DmrTachParam param = new DmrTachParam();
			param.dmrPairId = InstanceId;
			string dmrTachParam = JsonHelper.Convert2Json<DmrTachParam>(param);
			Logger.E("detachDMR param:" + dmrTachParam);
			SealDmr.Detach(dmrTachParam);
        }

		// notify player’s total time(msec)
		public void updateDuration(int totalTime)
		{
			Logger.E("[dmr-controller] updateDuration, totalTime" + totalTime);
			// The duration is sent unchanged as itemDuration under the item-duration name.
			string noftyType = NOTIFY_ITEM_DURATION;
			DmrNotifyDurParam param = new DmrNotifyDurParam();
			param.dmrPairId = InstanceId;
			param.name = noftyType;
			param.itemDuration = totalTime;
			string dmrUpdateDurationParam = JsonHelper.Convert2Json<DmrNotifyDurParam>(param);
			var notifyRes = SealDmr.Notify(dmrUpdateDurationParam);
			Logger.E("[dmr-controller] updateDuration, notifyRes: " + notifyRes + "dmrPairId: " + InstanceId);
		}

		// Notify player’s play state
		public void updatePlayState()
		{
			// The SealPlayer state is read directly, not passed in. States 0 and 1 send nothing.
			// Otherwise it is mapped: 3 becomes 2, 4 becomes 3, and any other value is lowered by
			// one, so 2 becomes 1 and 5 becomes 4.
			int playState = SealPlayer.GetPlayerState();
			int dmrplaystate = 1;
			string notifytype = NOTIFY_PLAYING_STATE;
			if(playState == 1)
            {
				return;
            }
			else if(playState == 0)
            {
				return;
            }
			else
            {
				  switch (playState)
				  {
					  case 3:
						  dmrplaystate = 2;
						  break;
					  case 4:
						  dmrplaystate = 3;
						  break;
					  default:
						  dmrplaystate = playState - 1;
						  break;
                }
				Logger.E("[dmr-controller] updatePlayState, playingState: " + playState + " dmrState: " + dmrplaystate);
			DmrNotifyStateParam param = new DmrNotifyStateParam();
			param.dmrPairId = InstanceId;
			param.name = notifytype;
			param.playingState = dmrplaystate;
			string dmrUpdatePlayStateParam = JsonHelper.Convert2Json<DmrNotifyStateParam>(param);
			var notifyRes = SealDmr.Notify(dmrUpdatePlayStateParam);
			Logger.E("[dmr-controller] updatePlayState, notifyRes: " + notifyRes + " dmrPairId: " + InstanceId);
			}
		
		}

		// Notify player’s playing time
		public void updateCurrentTime(int playingTime)
		{
			string notifytype = NOTIFY_PLAYING_POSITION;
			// The position sent is read from SealPlayer.GetPlayingTime at the moment of the call.
			// The notify result is not checked or logged.
			int nplayingTime = SealPlayer.GetPlayingTime();
			DmrNotifyCurParam param = new DmrNotifyCurParam();
			param.dmrPairId = InstanceId;
			param.name = notifytype;
			param.timePosition = nplayingTime;
			string dmrUpdateCurrentTimeParam = JsonHelper.Convert2Json<DmrNotifyCurParam>(param);
			var notifyRes = SealDmr.Notify(dmrUpdateCurrentTimeParam);
		}

		// Notify when player State is stopped
		public void sendStopReason(int stopReason)
		{
			// Any stop reason outside the four eStoppedReason cases is sent as
			// STOPPED_REASON_UNKNOWN.
			int stopToDmrStopReason = STOPPED_REASON_UNKNOWN;
			switch (stopReason)
			{
				case (int)eStoppedReason.STOPPED_REASON_END_OF_PLAYING:
					stopToDmrStopReason = STOPPED_REASON_END_OF_PLAYING;
					break;
				case (int)eStoppedReason.STOPPED_REASON_USER_INTERRUPT:
					stopToDmrStopReason = STOPPED_REASON_USER_INTERRUPT;
					break;
				case (int)eStoppedReason.STOPPED_REASON_ERROR:
					stopToDmrStopReason = STOPPED_REASON_ERROR;
					break;
				case (int)eStoppedReason.STOPPED_REASON_EXTERNAL_REQUEST:
					stopToDmrStopReason = STOPPED_REASON_EXTERNAL_REQUEST;
					break;
				default:
					stopToDmrStopReason = STOPPED_REASON_UNKNOWN;
					break;
			}
			string notifytype = NOTIFY_PLAYING_STATE;
			DmrNotifyStopParam param = new DmrNotifyStopParam();
			param.dmrPairId = InstanceId;
			param.name = notifytype;
			// A stop is always reported as playing state 0, together with the mapped reason.
			param.playingState = 0;
			param.stoppedReason = stopToDmrStopReason;
			string dmrSendStopReasonParam = JsonHelper.Convert2Json<DmrNotifyStopParam>(param);
			var notifyRes = SealDmr.Notify(dmrSendStopReasonParam);
			Logger.E("[dmr-controller] sendStopReason, notifyRes: " + notifyRes + "dmrPairId: " + InstanceId);
		}
	}
}
