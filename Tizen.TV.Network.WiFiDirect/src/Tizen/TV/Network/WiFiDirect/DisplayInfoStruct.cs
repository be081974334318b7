using System.Runtime.InteropServices;


namespace Tizen.TV.Network.WiFiDirect
{
    /// <summary>
    /// Struct for wifi_direct_display_info_s
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DisplayInfoStruct
    {
        /// <summary>
        /// wifi_direct_display_type_e.
        /// </summary>
        [MarshalAs(UnmanagedType.SysInt)]
        internal int _type;
        /// <summary>
        /// wifi_direct_display_availability_e
        /// </summary>
        [MarshalAs(UnmanagedType.SysInt)]
        internal int _availability;
        /// <summary>
        /// wifi_direct_display_hdcp_support_e
        /// </summary>
        [MarshalAs(UnmanagedType.SysInt)]
        internal int _hdcpSupport;
        /// <summary>
        /// Port num
        /// </summary>
        [MarshalAs(UnmanagedType.SysInt)]
        internal int _ctrlPort;
        /// <summary>
        /// Maximum throughput
        /// </summary>
        [MarshalAs(UnmanagedType.SysInt)]
        internal int _maxTput;

    };
}
