using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Security.CA
{
    public static partial class API
    {
        public static OperatorProfile GetOperatorProfile()
        {
            return new OperatorProfile();
        }
    }

    /// <summary>
    /// The operator profile the CA module holds: the operator's logos and name.
    /// </summary>
    public class OperatorProfile
    {
        public enum OPLogoType
        {
            Type_source,
            Type_guide,
        }

        internal OperatorProfile()
        {
        }

        /// <summary>
        /// Reads the logo of the given type: its file path and the operator's name. Returns what
        /// the CA module answers; the native buffers it filled are released here.
        /// </summary>
        public unsafe bool GetOperatorLogo(OPLogoType type, out string logoPath, out string name)
        {
            char* pathBuff;
            char* nameBuff;
            bool ret = Interop.Internal.ca_op_profile_get_logo((int)type, out pathBuff, out nameBuff);
            logoPath = ret ? Marshal.PtrToStringAnsi((IntPtr)pathBuff) : null;
            name = ret ? Marshal.PtrToStringAnsi((IntPtr)nameBuff) : null;
            if (ret)
            {
                Interop.Internal.ca_op_profile_release_logo_mem(pathBuff, nameBuff);
            }
            return ret;
        }
    }
}
