using System;
using System.Runtime.InteropServices;
using System.Text;
using Tizen.TV.Broadcast.Pvr.Types;

namespace Tizen.TV.Broadcast.Pvr
{
    /// <summary>
    /// The native PVR service calls. Each returns the native status code.
    /// </summary>
    internal static class PvrServiceCTypeAPI
    {
        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_service_init();

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_service_destroy();

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_handle(ref int handle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_handle_for_record([Out] int[] handleList, int size, ref int count);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_handle_for_playback(ref int handle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_release_handle(int handle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_play_pause(int handle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_step_frame(int handle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_play_resume(int handle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_play_forward(int handle, PsPlayForwardType forwardType);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_play_rewind(int handle, PsPlayRewindType rewindType);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_play_skip(int handle, PsPlaySkipType skipType, int skipPos, int rate);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_play_start(int handle, string uri, int startPos);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_play_stop(int handle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_record_start(int handle, ulong serviceId, PsRecordType recordType);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_record_stop(int handle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_switch_to_record(int handle, PsSwitchType switchType);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_stop_pvr(int handle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_progress(int handle, ref PsResult result, ref long time, ref long duration);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_set_recording_duration(int handle, int duration);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_recording_duration(int handle, ref int duration);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_ch_change_available_on_recording(ulong serviceId, ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_recording_uri(int handle, StringBuilder uri);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_precheck_recording_available(ulong serviceId, PsRecordType recordType, ref PsResult result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_timeshifting(ulong serviceId, ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_recording(ulong serviceId, ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_timer_recording(ulong serviceId, ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_recording_now(ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_playing_multimedia(ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_max_recordable_time(ref int time);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_timeshifting_now(ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_source_change_available_on_recording(int sourceType, ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_need_performance_test(ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_start_performance_test(int devHandle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_performance_test_result(int devHandle, ref PsResult result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_set_default_rec_device(int devHandle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_default_rec_device(ref int devHandle);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_device_list([Out] int[] deviceHandleList, int size, ref int numOfItem);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_device_info(int devHandle, ref PsDeviceInfo devInfo);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_available(ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_pvr_file_info(string filePath, ref PvrFileInfo pvrInfo);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_delete_record_file(string filePath, ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_file_recorded_local(string filePath, ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_recording_file(string filePath, ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_support_pvr(ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_get_system_record_num(ref int count);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_this_whole_file_exceeded_retention_limit(string fileName, ref uint result);

        [DllImport(Interop.Libraries.PvrService)]
        internal static extern int svc_pvr_is_thumbnail_valid(string fileName, int position, ref uint result);

        /// <summary>
        /// Callback registration; the function pointers come from delegates RegisterAPI keeps.
        /// </summary>
        internal static class Internal
        {
            [DllImport(Interop.Libraries.PvrService)]
            internal static extern int svc_pvr_register_signal_cb(IntPtr func, IntPtr userData);

            [DllImport(Interop.Libraries.PvrService)]
            internal static extern int svc_pvr_unregister_signal_cb(IntPtr func);

            [DllImport(Interop.Libraries.PvrService)]
            internal static extern int svc_pvr_register_result_pvr_cb(IntPtr func, IntPtr userData);

            [DllImport(Interop.Libraries.PvrService)]
            internal static extern int svc_pvr_unregister_result_pvr_cb(IntPtr func);
        }
    }
}
