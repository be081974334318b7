using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Security.CA
{
    public static partial class API
    {
        public static OperatorApplications GetOperatorApplications()
        {
            return new OperatorApplications();
        }
    }

    /// <summary>
    /// The operator's applications the CA module knows: where each one is and its launch.
    /// </summary>
    public class OperatorApplications
    {
        public enum OperatorAppType
        {
            Type_guide,
            Type_home,
            Type_tvkey,
            Type_setting,
            Type_channel_list,
        }

        public class Info
        {
            public string applicationURL;
        }

        internal OperatorApplications()
        {
        }

        /// <summary>
        /// Asks the CA module for the application of the given type; the native info is released
        /// once read.
        /// </summary>
        public unsafe Info GetApplicationInfo(OperatorAppType type)
        {
            Interop.OperatorApplicationsInfo info;
            Interop.Internal.ca_op_app_get_info((int)type, out info);
            var ret = new Info { applicationURL = Marshal.PtrToStringAnsi((IntPtr)info.applicationURL) };
            Interop.Internal.ca_op_app_release_info_mem(info);
            return ret;
        }

        public void TryLaunchOperatorApplication(OperatorAppType type)
        {
            Interop.Internal.ca_op_app_try_launch((int)type);
        }
    }
}
