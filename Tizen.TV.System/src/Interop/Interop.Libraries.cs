/// <summary>
/// The native calls of Tizen.TV.System. Public only because SystemSettings.SetChangedCb takes the
/// system_settings_changed_cb delegate declared here; the native functions stay internal.
/// </summary>
public static partial class Interop
{
    internal static partial class Libraries
    {
        public const string Vconf = "libvconf.so.0";
        public const string SystemInfo = "libcapi-system-info.so.0";
        public const string SystemSettings = "libcapi-system-system-settings.so.0";
        public const string RuntimeInfo = "libcapi-system-runtime-info.so.0";
        public const string UsbDevice = "libusb-device.so";
        public const string InternalStorage = "libinternal-storage.so";
        /// <summary>The library the DisplayRotator class wraps.</summary>
        public const string Rotator = "librotator.so";
        public const string Avoc = "libavoc.so";
        public const string AvocBd = "libavoc-bd.so";
        /// <summary>The library the Feedback class wraps: sound feedback of the remote-control keys.</summary>
        public const string Feedback = "libfeedback.so.0";
    }
}
