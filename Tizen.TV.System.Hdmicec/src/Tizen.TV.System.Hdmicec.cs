/*
 * Exposes native HDMI-CEC functions from the Interop.Hdmicec binding as public static methods on
 * HdmiCec. Every static method follows the same path: it writes an Info log entry under the
 * "cs_cec" tag, calls HdmicecPrivilegeCheckUtil.IsAllowedStatic, throws
 * UnauthorizedAccessException when that returns false, and otherwise forwards its arguments to the
 * matching native function and hands back the native int result, if any, unchanged. Only
 * CecSetEnable checks its argument before the native call. The only shared state is a static
 * signal-callback delegate that CecSubscribeSignal passes to native code.
 */
using System;
using System.Runtime.InteropServices;
namespace Tizen.TV.System.Hdmicec
{
    public class HdmiCec
    {
        /// <summary>
        /// Delegate handed to native code as the signal handler on every subscribe call. Because it
        /// is a static field, whatever delegate it refers to stays reachable for the life of the
        /// process, which native callbacks need so the delegate is not collected while native code
        /// can still call it.
        /// </summary>
        private static global::Interop.Hdmicec.cec_signal_handler_cb _cec_signal_handler_cb;
        /// <summary>
        /// The constructor does only the privilege check, so an instance can only be created when
        /// the check passes. Every member is static, so this gate never runs for the actual calls;
        /// that is why each static method repeats the same check itself.
        /// </summary>
        public HdmiCec()
        {
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
        }
        /// <summary>
        /// Registers interest in a native signal identified by signal_id and returns the native
        /// status code unchanged. The handler passed along is the shared static delegate, and
        /// IntPtr.Zero is sent as the user-data pointer, so no per-call context reaches the
        /// callback.
        /// </summary>
        public static int CecSubscribeSignal(int signal_id)
        {
            // Logging comes before the privilege check here and in every other static method, so a
            // denied call still leaves a log line before the exception is thrown.
            Log.Info("cs_cec", "CecSubscribeSignal Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            // Any registration the native side keeps for signal_id stays until
            // CecUnsubscribeSignal is called with the same id.
            return global::Interop.Hdmicec.cec_subscribe_signal(signal_id, _cec_signal_handler_cb, IntPtr.Zero);
        }

        /// <summary>
        /// Counterpart to CecSubscribeSignal; only the id is passed, with no handler, and the
        /// native status code is returned unchanged.
        /// </summary>
        public static int CecUnsubscribeSignal(int signal_id)
        {
            Log.Info("cs_cec", "CecUnsubscribeSignal Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_unsubscribe_signal(signal_id);
        }

        /// <summary>
        /// Returns void, so any outcome of the native proxy setup is not reported to the caller;
        /// only the privilege check can make this method fail visibly.
        /// </summary>
        public static void CecInitProxy()
        {
            Log.Info("cs_cec", "CecInitProxy Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            global::Interop.Hdmicec.cec_init_proxy();
        }

        /// <summary>
        /// Like CecInitProxy, this gives no return value, so the caller cannot tell from here
        /// whether the native close took effect.
        /// </summary>
        public static void CecCloseProxy()
        {
            Log.Info("cs_cec", "CecCloseProxy Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            global::Interop.Hdmicec.cec_close_proxy();
        }

        /// <summary>
        /// The status value is written into the log before the privilege check and then passed to
        /// the native function without being checked here.
        /// </summary>
        public static int CecCheckStatus(int status)
        {
            Log.Info("cs_cec", "CecCheckStatus Called!!!, status:" + status);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_check_status(status);
        }

        /// <summary>
        /// Takes no input; the int returned is whatever the native power-off routine reports.
        /// </summary>
        public static int CecPowerOffProc()
        {
            Log.Info("cs_cec", "CecPowerOffProc Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_power_off_proc();
        }

        /// <summary>
        /// The key code is forwarded as is with no range check in this layer, so which values are
        /// accepted is decided by the native function.
        /// </summary>
        public static int CecSendKeyToHDMICEC(int key)
        {
            Log.Info("cs_cec", "CecSendKeyToHDMICEC Called!!!, key: " + key);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_send_key_to_hdmicec(key);
        }

        /// <summary>
        /// Uses the same key-code convention as CecSendKeyToHDMICEC, and the native result is
        /// returned unchanged.
        /// </summary>
        public static int CecReleaseKeyToHDMICEC(int key)
        {
            Log.Info("cs_cec", "CecReleaseKeyToHDMICEC Called!!!, key : " + key);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_release_key_to_hdmicec(key);
        }

        /// <summary>
        /// The on_off argument is not limited to two values here; any int, including negatives,
        /// reaches the native call.
        /// </summary>
        public static int CecReleaseKeyToOtherModule(int on_off)
        {
            Log.Info("cs_cec", "CecReleaseKeyToOtherModule Called!!!, on_off:" + on_off);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_release_key_to_other_module(on_off);
        }

        /// <summary>
        /// key_name is a raw pointer owned by the caller; it must point to a null-terminated ANSI
        /// string that stays valid until the native call returns, because it is read twice: once
        /// for the log and once by native code.
        /// </summary>
        public static int CecCheckRemoconKey(IntPtr key_name)
        {
            // Marshal.PtrToStringAnsi copies the text up to the first null byte only for logging;
            // with IntPtr.Zero it yields null, which the string concatenation turns into an empty
            // suffix. This read happens even when the privilege check then fails.
            Log.Info("cs_cec", "CecCheckRemoconKey Called!!!, key_name:" + Marshal.PtrToStringAnsi(key_name));
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_check_remocon_key(key_name);
        }

        /// <summary>
        /// is_receiver_included is an int flag passed straight through, and device_count is written
        /// by the native call. The method's own int result is the native status code, separate from
        /// the count.
        /// </summary>
        public static int CecGetDeviceCount(int is_receiver_included, out int device_count)
        {
            Log.Info("cs_cec", "CecGetDeviceCount Called!!!, is_receiver_included" + is_receiver_included);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_device_count(is_receiver_included, out device_count);
        }

        /// <summary>
        /// Reads the name of the device at device_index. The string is produced by the binding's
        /// out marshalling, and the native status is returned as the method result.
        /// </summary>
        public static int CecGetDeviceName(int device_index, out string device_name)
        {
            Log.Info("cs_cec", "CecGetDeviceCount Called!!!, device_index:" + device_index);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_device_name(device_index, out device_name);
        }

        /// <summary>
        /// Same indexing scheme as CecGetDeviceName, but the out value is the port number of that
        /// device.
        /// </summary>
        public static int CecGetDevicePortNum(int device_index, out int device_port_num)
        {
            Log.Info("cs_cec", "CecGetDevicePortNum Called!!!, device_index:" + device_index);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_device_port_num(device_index, out device_port_num);
        }

        /// <summary>
        /// Takes no index; the native side picks the currently active device and fills
        /// active_device_name.
        /// </summary>
        public static int CecGetActiveDeviceName(out string active_device_name)
        {
            Log.Info("cs_cec", "CecGetActiveDeviceName Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_active_device_name(out active_device_name);
        }

        /// <summary>
        /// Looks up a name by logical address rather than by list index; the address is forwarded
        /// without a range check.
        /// </summary>
        public static int CecGetDeviceNameByLogicalAddress(int logical_address, out string device_name)
        {
            Log.Info("cs_cec", "CecGetDeviceNameByLogicalAddress Called!!!, logical_address:" + logical_address);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_device_name_by_logical_address(logical_address, out device_name);
        }

        /// <summary>
        /// The device type comes back as a string through the out parameter, not as a numeric code.
        /// </summary>
        public static int CecGetDeviceType(int device_index, out string device_type)
        {
            Log.Info("cs_cec", "CecGetDeviceType Called!!!, device_index:" + device_index);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_device_type(device_index, out device_type);
        }

        /// <summary>
        /// The int returned is passed through as is; this layer does not turn it into a bool, so
        /// callers must follow the native value convention.
        /// </summary>
        public static int CecIsTunerDevice()
        {
            Log.Info("cs_cec", "CecIsTunerDevice Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_is_tuner_device();
        }

        /// <summary>
        /// Unlike most methods that take an argument, the log line here does not include
        /// device_index.
        /// </summary>
        public static int CecIsActiveSource(int device_index)
        {
            Log.Info("cs_cec", "CecIsActiveSource Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_is_active_source(device_index);
        }

        /// <summary>
        /// Takes no device argument, in contrast to CecIsActiveSource which asks about one index.
        /// </summary>
        public static int CecHasActiveSource()
        {
            Log.Info("cs_cec", "CecHasActiveSource Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_has_active_source();
        }

        public static int CecSetActiveSource()
        {
            Log.Info("cs_cec", "CecSetActiveSource Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_set_active_source();
        }

        /// <summary>
        /// The port number is logged and forwarded; no bounds check is done here.
        /// </summary>
        public static int CecIsOnlyReceiverConnected(int hdmi_port)
        {
            Log.Info("cs_cec", "CecIsOnlyReceiverConnected Called!!!, hdmi_port:" + hdmi_port);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_is_only_receiver_connected(hdmi_port);
        }

        public static int CecIsReceiverAvailable()
        {
            Log.Info("cs_cec", "CecIsReceiverAvailable Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_is_receiver_available();
        }

        /// <summary>
        /// CecToggleReceiver, CecSetReceiverOn and CecSetReceiverOff each map to their own native
        /// function, so a toggle's effect depends on native state rather than on anything tracked
        /// in this class.
        /// </summary>
        public static int CecToggleReceiver()
        {
            Log.Info("cs_cec", "CecToggleReceiver Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_toggle_receiver();
        }

        public static int CecSetReceiverOn()
        {
            Log.Info("cs_cec", "CecSetReceiverOn Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_set_receiver_on();
        }

        public static int CecSetReceiverOff()
        {
            Log.Info("cs_cec", "CecSetReceiverOff Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_set_receiver_off();
        }

        /// <summary>
        /// Starts a search and returns at once with the native status; this class keeps no flag
        /// saying a search is running, so pairing with CecStopDeviceSearching is left to the
        /// caller.
        /// </summary>
        public static int CecStartDeviceSearching()
        {
            Log.Info("cs_cec", "CecStartDeviceSearching Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_start_device_searching();
        }

        /// <summary>
        /// A separate native entry point from CecStartDeviceSearching; both are stopped through the
        /// same CecStopDeviceSearching call as far as this class is concerned.
        /// </summary>
        public static int CecStartDepthDeviceSearching()
        {
            Log.Info("cs_cec", "CecStartDepthDeviceSearching Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_start_depth_device_searching();
        }

        public static int CecStopDeviceSearching()
        {
            Log.Info("cs_cec", "CecStopDeviceSearching Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_stop_device_searching();
        }

        public static int CecProcessMediaPlay()
        {
            Log.Info("cs_cec", "CecProcessMediaPlay Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_process_media_play();
        }

        public static int CecIsVolumeControlEnable()
        {
            Log.Info("cs_cec", "CecIsVolumeControlEnable Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_is_volume_control_enable();
        }

        /// <summary>
        /// Both source values are logged and then forwarded in the same order, from_source first.
        /// </summary>
        public static int CecSendRoutingChange(int from_source, int to_source)
        {
            Log.Info("cs_cec", "CecSendRoutingChange Called!!!, from_source:" + from_source + " to_source:" + to_source);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_send_routing_change(from_source, to_source);
        }

        public static int CecIsEnable()
        {
            Log.Info("cs_cec", "CecIsEnable Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_is_enable();
        }

        /// <summary>
        /// The only method that validates input before calling native code: is_enable must equal
        /// one of the two HdmicecEnable values.
        /// </summary>
        public static int CecSetEnable(int is_enable)
        {
            Log.Info("cs_cec", "CecSetEnable Called with param is_enable: " +is_enable);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }

            // For example, passing (int)HdmicecEnable.Enable reaches the native call, while any
            // other int that matches neither enum value is logged and rejected before native code
            // sees it.
            if (!(is_enable == (int)HdmicecEnable.Disable || is_enable == (int)HdmicecEnable.Enable))
            {
                Log.Info("cs_cec", "wrong parameter!!! is_enable: " + is_enable);
                // An ArgumentException is thrown rather than a native error code being returned,
                // so callers see two failure shapes: exceptions for privilege or argument problems
                // and int codes for native results.
                throw new ArgumentException("Wrong parameter passed");
            }
            return global::Interop.Hdmicec.cec_set_enable(is_enable);
        }

        public static int CecCheckProcessing()
        {
            Log.Info("cs_cec", "CecCheckProcessing Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_check_processing();
        }

        /// <summary>
        /// Unlike CecSetEnable, is_enable here is not checked against HdmicecEnable; any int goes
        /// straight to the native function.
        /// </summary>
        public static int CecSetVirtualEnable(int is_enable)
        {
            Log.Info("cs_cec", "CecSetVirtualEnable Called!!!, is_enable" + is_enable);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_set_virtual_enable(is_enable);
        }

        public static int CecDetermine()
        {
            Log.Info("cs_cec", "CecDetermine Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_determine();
        }

        public static int CecGetReceiverPowerStatus()
        {
            Log.Info("cs_cec", "CecGetReceiverPowerStatus Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_receiver_power_status();
        }

        /// <summary>
        /// The sound mode number is forwarded without validation.
        /// </summary>
        public static int CecSetSoundMode(int mode)
        {
            Log.Info("cs_cec", "CecSetSoundMode Called!!!, mode:" + mode);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_set_sound_mode(mode);
        }

        public static int CecIsReceiverSameVender()
        {
            Log.Info("cs_cec", "CecIsReceiverSameVender Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_is_receiver_same_vender();
        }

        /// <summary>
        /// onoff is passed through unchecked, in the same way as the on_off argument of
        /// CecReleaseKeyToOtherModule.
        /// </summary>
        public static int CecSetReceiverPowerOnoff(int onoff)
        {
            Log.Info("cs_cec", "CecSetReceiverPowerOnoff Called!!!, onoff:" + onoff);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_set_receiver_power_onoff(onoff);
        }

        public static int CecFactoryTestStart()
        {
            Log.Info("cs_cec", "CecFactoryTestStart Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_factory_test_start();
        }

        public static int CecHasTuner()
        {
            Log.Info("cs_cec", "CecHasTuner Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_has_tuner();
        }

        public static int CecGetTunerDevicePort()
        {
            Log.Info("cs_cec", "CecGetTunerDevicePort Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_tuner_device_port();
        }

        /// <summary>
        /// All six ints are forwarded in the same order they are received; size is not compared
        /// with the number of parameters here.
        /// </summary>
        public static int CecSendReceiverOptionData(int param1, int param2, int param3, int param4, int param5, int size)
        {
            Log.Info("cs_cec", "CecSendReceiverOptionData Called!!!,  param1:" + param1 + " param2:" + param2 + " param3:" + param3 + " param4" + param4 + " param5" + param5 + " size:" + size);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_send_receiver_option_data(param1, param2, param3, param4, param5, size);
        }

        /// <summary>
        /// Fills three out values from a single native call: the name, the logical address and the
        /// vendor value for the device on hdmi_port.
        /// </summary>
        public static int CecGetDeviceInfoByHDMIPort(int hdmi_port, out string device_name, out int logical_address, out int vendor_para)
        {
            Log.Info("cs_cec", "CecGetDeviceInfoByHDMIPort Called!!!, hdmi_port:" + hdmi_port);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            // The out arguments are passed straight through, so their values on a failing native
            // status are whatever the binding leaves in them.
            return global::Interop.Hdmicec.cec_get_device_info_by_hdmi_port(hdmi_port, out device_name, out logical_address, out vendor_para);
        }

        public static int CecGiveOsdName()
        {
            Log.Info("cs_cec", "CecGiveOsdName Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_give_osd_name();
        }

        /// <summary>
        /// Per-port query; the result int is the native answer, not converted here.
        /// </summary>
        public static int CecGetDeviceAvailableTvRemocon(int hdmi_port)
        {
            Log.Info("cs_cec", "CecGetDeviceAvailableTvRemocon Called!!!, hdmi_port" + hdmi_port);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_device_available_tv_remocon(hdmi_port);
        }

        public static int CecGetActivatedDevicePowerStatus()
        {
            Log.Info("cs_cec", "CecGetActivatedDevicePowerStatus Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_activated_device_power_status();
        }

        /// <summary>
        /// Port-based variant of the power status query, unlike CecGetActivatedDevicePowerStatus,
        /// which takes no port.
        /// </summary>
        public static int CecGetDevicePowerStatusByHdmiPort(int hdmi_port)
        {
            Log.Info("cs_cec", "CecGetDevicePowerStatusByHdmiPort Called!!!, hdmi_port: " + hdmi_port);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_get_device_power_status_by_hdmi_port(hdmi_port);
        }

        /// <summary>
        /// Uses hdmi_port as the only input and forwards it as is.
        /// </summary>
        public static int CecSetDeviceStreamPathByHdmiPort(int hdmi_port)
        {
            Log.Info("cs_cec", "CecSetDeviceStreamPathByHdmiPort Called!!!, hdmi_port:" + hdmi_port);
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_set_device_stream_path_by_hdmi_port(hdmi_port);
        }

        /// <summary>
        /// Takes no arguments and still requires the same privilege as every other method.
        /// </summary>
        public static int CecSetDeviceInfoForGtest()
        {
            Log.Info("cs_cec", "CecSetDeviceInfoForGtest Called!!!");
            if (!HdmicecPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new global::System.UnauthorizedAccessException("Required permission was not declared");
            }
            return global::Interop.Hdmicec.cec_set_device_info_for_gtest();
        }
    }
}
