using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Broadcast.TVService.Core
{
    /// <summary>
    /// Checks through Cynara that the process holds the TV service privilege.
    /// </summary>
    internal class Privilege
    {
        private const string TVServicePrivilege = "http://tizen.org/privilege/tv.tvservice";

        /// <summary>
        /// Throws UnauthorizedAccessException when Cynara cannot start or denies the privilege.
        /// </summary>
        internal void Check()
        {
            if (Cynara.CynaraInitialize(false) != (int)eCynaraReturnType.CYNARA_API_SUCCESS)
            {
                throw new UnauthorizedAccessException("Cynara Initialization Fail");
            }

            try
            {
                string smackLabel = File.ReadAllText("/proc/self/attr/current");
                if (Cynara.CynaraCheck(smackLabel, "", Cynara.GetUid(), TVServicePrivilege) != (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    throw new UnauthorizedAccessException(TVServicePrivilege);
                }
            }
            finally
            {
                Cynara.CynaraFinish();
            }
        }
    }
}
