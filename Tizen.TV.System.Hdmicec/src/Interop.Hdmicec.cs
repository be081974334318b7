using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal static partial class Libraries
    {
        public const string Hdmicec = "libhdmicec.so";
    }

    /// <summary>
    /// The HDMI-CEC layer. Every call returns the native status unchanged; names and types read
    /// back are allocated for the caller and freed by the marshaller after the copy.
    /// </summary>
    internal static class Hdmicec
    {
        /// <summary>Called by the native side when a subscribed signal arrives.</summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void cec_signal_handler_cb(int signalId, IntPtr userData);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_subscribe_signal(int signal_id, cec_signal_handler_cb callback, IntPtr userData);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_unsubscribe_signal(int signal_id);

        [DllImport(Libraries.Hdmicec)]
        internal static extern void cec_init_proxy();

        [DllImport(Libraries.Hdmicec)]
        internal static extern void cec_close_proxy();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_check_status(int status);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_power_off_proc();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_send_key_to_hdmicec(int key);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_release_key_to_hdmicec(int key);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_release_key_to_other_module(int on_off);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_check_remocon_key(IntPtr key_name);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_device_count(int is_receiver_included, out int device_count);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_device_name(int device_index, out string device_name);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_device_port_num(int device_index, out int device_port_num);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_active_device_name(out string active_device_name);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_device_name_by_logical_address(int logical_address, out string device_name);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_device_type(int device_index, out string device_type);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_is_tuner_device();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_is_active_source(int device_index);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_has_active_source();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_set_active_source();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_is_only_receiver_connected(int hdmi_port);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_is_receiver_available();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_toggle_receiver();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_set_receiver_on();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_set_receiver_off();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_start_device_searching();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_start_depth_device_searching();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_stop_device_searching();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_process_media_play();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_is_volume_control_enable();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_send_routing_change(int from_source, int to_source);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_is_enable();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_set_enable(int is_enable);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_check_processing();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_set_virtual_enable(int is_enable);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_determine();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_receiver_power_status();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_set_sound_mode(int mode);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_is_receiver_same_vender();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_set_receiver_power_onoff(int onoff);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_factory_test_start();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_has_tuner();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_tuner_device_port();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_send_receiver_option_data(int param1, int param2, int param3, int param4, int param5, int size);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_device_info_by_hdmi_port(int hdmi_port, out string device_name, out int logical_address, out int vendor_para);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_give_osd_name();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_device_available_tv_remocon(int hdmi_port);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_activated_device_power_status();

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_get_device_power_status_by_hdmi_port(int hdmi_port);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_set_device_stream_path_by_hdmi_port(int hdmi_port);

        [DllImport(Libraries.Hdmicec)]
        internal static extern int cec_set_device_info_for_gtest();
    }
}
