using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Broadcast.Reminder
{
    /// <summary>
    /// Checks through Cynara that the process holds the platform privilege the reminder API needs.
    /// </summary>
    internal class Privilege
    {
        private const string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// Throws MethodAccessException when Cynara cannot start or denies the privilege.
        /// </summary>
        internal void Check()
        {
            if (Cynara.CynaraInitialize(false) != (int)eCynaraReturnType.CYNARA_API_SUCCESS)
            {
                throw new MethodAccessException("Cynara Initialization Fail");
            }

            try
            {
                string smackLabel = File.ReadAllText("/proc/self/attr/current");
                if (Cynara.CynaraCheck(smackLabel, "", Cynara.GetUid(), PlatformPrivilege) != (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    throw new MethodAccessException(PlatformPrivilege);
                }
            }
            finally
            {
                Cynara.CynaraFinish();
            }
        }
    }
}
