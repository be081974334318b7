using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.TV.Broadcast.TVService.Types;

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

        public enum OPProfileType
        {
            OP_PROFILE_TYPE_1 = 1,
        }

        /// <summary>
        /// One installed operator profile: its type, the CA slot it sits in and the TV mode it serves.
        /// </summary>
        public class OperatorProfileData
        {
            public OPProfileType profileType;
            public byte slotId;
            public TvMode tvMode;
        }

        internal OperatorProfile()
        {
        }

        /// <summary>
        /// The operator profiles the CA module has installed; false when it cannot list them.
        /// </summary>
        public unsafe bool GetInstalledOperatorProfiles(out List<OperatorProfileData> profiles)
        {
            profiles = null;
            Interop.operator_profile_data* data;
            int count;
            if (!Interop.Internal.ca_op_profile_get_installed_operator_profiles_v2(out data, out count))
            {
                return false;
            }
            profiles = new List<OperatorProfileData>();
            for (int i = 0; i < count; i++)
            {
                profiles.Add(new OperatorProfileData
                {
                    profileType = (OPProfileType)data[i].profileType,
                    slotId = data[i].slotId,
                    tvMode = new TvMode { antennaMode = (AntennaMode)data[i].tvMode.antennaMode, serviceMode = (ServiceMode)data[i].tvMode.serviceMode },
                });
            }
            Interop.Internal.ca_op_profile_release_installed_operator_profiles_mem_v2(data, count);
            return true;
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
