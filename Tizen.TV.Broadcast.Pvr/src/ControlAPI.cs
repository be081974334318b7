/*
 * Exposes PVR playback and recording controls through one lazily created instance. Its methods
 * forward their arguments straight to the native calls in PvrServiceCTypeAPI and return the native
 * int status unchanged. The handle-getting methods fill in an int that the per-handle play,
 * record, progress and duration methods then take, and ReleaseHandle gives it back. Yes-or-no
 * queries receive a native uint and turn it into a bool, where only the value 1 means true.
 * Building the instance runs the platform privilege check, so GetInstance can throw
 * MethodAccessException.
 */
using System;
using System.Text;
using Tizen.TV.Broadcast.Pvr.Types;
using Tizen.TV.Broadcast.Pvr;
namespace Tizen.TV.Broadcast.Pvr
{
    public class ControlAPI
    {
        /// <summary>
        /// Stays null until the first GetInstance call whose privilege check passes; a failed check
        /// throws from the constructor and leaves it null, so the next call tries again.
        /// </summary>
        private static ControlAPI instance = null;
        /// <summary>
        /// Serves only to serialize the first creation of the instance.
        /// </summary>
        private static object looker = new object();

        /// <summary>
        /// Private, so instances come only from GetInstance, and the privilege is checked once,
        /// when the single instance is built.
        /// </summary>
        private ControlAPI()
        {
            if (!PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }

        /// <summary>
        /// Double-checked creation: the unlocked test skips the lock once the instance exists, and
        /// the second test inside the lock stops two threads that both saw null from building two
        /// instances.
        /// </summary>
        public static ControlAPI GetInstance()
        {
            if (instance == null)
            {
                lock (looker)
                {
                    if (instance == null)
                    {
                        instance = new ControlAPI();
                        return instance;
                    }
                }
            }
            return instance;
        }

        public int ReserveHandle(ref int handle)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_handle(ref handle);
        }

        /// <summary>
        /// Passes the array's length as its capacity and receives through count the number of
        /// handles reported; a null array throws NullReferenceException before any native call.
        /// </summary>
        public int GetHandleForRecord(int[] handleList, ref int count)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_handle_for_record(handleList, handleList.Length, ref count);
        }

        public int GetHandleForPlayback(ref int handle)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_handle_for_playback(ref handle);
        }

        public int ReleaseHandle(int handle)
        {
            return PvrServiceCTypeAPI.svc_pvr_release_handle(handle);
        }

        public int PlayPause(int handle)
        {
            return PvrServiceCTypeAPI.svc_pvr_play_pause(handle);
        }

        public int PlayStepFrame(int handle)
        {
            return PvrServiceCTypeAPI.svc_pvr_step_frame(handle);
        }

        public int PlayResume(int handle)
        {
            return PvrServiceCTypeAPI.svc_pvr_play_resume(handle);
        }

        public int PlayForward(int handle, PsPlayForwardType forwardType)
        {
            return PvrServiceCTypeAPI.svc_pvr_play_forward(handle, forwardType);
        }

        public int PlayRewind(int handle, PsPlayRewindType rewindType)
        {
            return PvrServiceCTypeAPI.svc_pvr_play_rewind(handle, rewindType);
        }

        public int PlaySkip(int handle, PsPlaySkipType skipType, int skipPos, int rate)
        {
            return PvrServiceCTypeAPI.svc_pvr_play_skip(handle, skipType,
                                                        skipPos, rate);
        }

        public int PlayStart(int handle, string uri, int startPos)
        {
            return PvrServiceCTypeAPI.svc_pvr_play_start(handle, uri, startPos);
        }

        public int PlayStop(int handle)
        {
            return PvrServiceCTypeAPI.svc_pvr_play_stop(handle);
        }

        public int RecordStart(int handle, UInt64 serviceId, PsRecordType recordType)
        {
            return PvrServiceCTypeAPI.svc_pvr_record_start(handle, serviceId, recordType);
        }

        public int RecordStop(int handle)
        {
            return PvrServiceCTypeAPI.svc_pvr_record_stop(handle);
        }

        public int SwitchToRecord(int handle, PsSwitchType switchType)
        {
            return PvrServiceCTypeAPI.svc_pvr_switch_to_record(handle, switchType);
        }

        public int StopPvr(int handle)
        {
            return PvrServiceCTypeAPI.svc_pvr_stop_pvr(handle);
        }

        public int GetProgress(int handle, ref PsResult result, ref long time, ref long duration)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_progress(handle, ref result, ref time, ref duration);
        }

        public int SetRecordingMaxDuration(int handle, int duration)
        {
            return PvrServiceCTypeAPI.svc_pvr_set_recording_duration(handle, duration);
        }

        public int GetRecordingMaxDuration(int handle, ref int duration)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_recording_duration(handle, ref duration);
        }

        /// <summary>
        /// temp starts at 0, so if the native call leaves it unwritten the result is false; 1 gives
        /// true and any other value, such as 2, gives false. result is set even when the returned
        /// code reports failure.
        /// </summary>
        public int IsChChangeAvailableOnRecording(UInt64 serviceId, ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_ch_change_available_on_recording(serviceId, ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        public int GetRecordingUri(int handle , StringBuilder uri)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_recording_uri(handle, uri);
        }

        /// <summary>
        /// Fetches the recording URI into uri, then swaps every ".srf" in it for ".inf", so
        /// "rec/a.srf" becomes "rec/a.inf"; the swap and the log line run whatever the native call
        /// returned, and a URI without ".srf" comes back unchanged.
        /// </summary>
        public int GetInfUri(int handle,  StringBuilder uri)
        {
            int ret = PvrServiceCTypeAPI.svc_pvr_get_recording_uri(handle, uri);
            uri.Replace(".srf",".inf");
            string tempLog = string.Format("recordinguri = {0}",uri.ToString());
            Interop.Logger.Fatal(tempLog);
            return ret;
        }

        public int IsRecordingAvailable(UInt64 serviceId, PsRecordType isTimeshift, ref PsResult result)
        {
            return PvrServiceCTypeAPI.svc_pvr_precheck_recording_available(serviceId, isTimeshift, ref result);
        }
        /// <summary>
        /// Uses the same 1-to-true conversion as IsChChangeAvailableOnRecording, and so does every
        /// bool query below.
        /// </summary>
        public int IsTimeshifting(UInt64 serviceId, ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_timeshifting(serviceId, ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        public int IsRecording(UInt64 serviceId, ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_recording(serviceId, ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        public int IsTimerRecording(UInt64 serviceId, ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_timer_recording(serviceId, ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        public int IsRecordingNow(ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_recording_now(ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        /// <summary>
        /// Takes no handle or service id; the answer comes from the native multimedia-playing
        /// query.
        /// </summary>
        public int IsPlayingNow(ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_playing_multimedia(ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        public int GetMaxRecordableTime(ref int time)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_max_recordable_time(ref time);
        }

        public int IsTimeshiftingNow(ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_timeshifting_now(ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        public int IsSourceChangeAvailableOnRecording(int sourceType, ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_source_change_available_on_recording(sourceType, ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }
    }
}
