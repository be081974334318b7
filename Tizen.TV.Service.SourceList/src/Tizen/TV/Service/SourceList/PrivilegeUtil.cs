/*
 * Checks whether the running process holds the internal platform privilege, using the Cynara
 * client. The constructor initializes Cynara and reads this process's SMACK label and uid once.
 * Each PrivilegeChecker call reuses them, and the finalizer calls CynaraFinish.
 */
using System;
using System.IO;
using CynaraClient = Tizen.TV.Security.Privilege.Cynara;
namespace Tizen.TV.Service.SourceList
{
    internal class PrivilegeUtil
    {
        private const string logTag = "dotnet-sourcelist";
        private const string platformPrivilege = "http://tizen.org/privilege/internal/default/platform";
        private const int cynaraErrorNone = 0;
        /// <summary>
        /// Only this result counts as allowed; any other check result throws MethodAccessException,
        /// which SourceList rewraps as an Exception.
        /// </summary>
        private const int cynaraCheckAllowed = 2;
        private string clientSession = "";

        private string smackLabel;
        private string uid;

        internal PrivilegeUtil()
        {
            if (CynaraClient.CynaraInitialize(false) != cynaraErrorNone)
            {
                Log.Info(logTag, "Cynara Initialization Fail");
                throw new Exception("Cynara Initialization Fail");
            }
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = CynaraClient.GetUid();
        }

        ~PrivilegeUtil()
        {
            CynaraClient.CynaraFinish();
        }

        internal void PrivilegeChecker()
        {
            try
            {
                if (CynaraClient.CynaraCheck(smackLabel, clientSession, uid, platformPrivilege) == cynaraCheckAllowed)
                {
                    Log.Info(logTag, "Cynara check success");
                }
                else
                {
                    throw new MethodAccessException(platformPrivilege);
                }
            }
            catch (ObjectDisposedException e)
            {
                // A disposed Cynara handle is reported as an initialization failure.
                throw new Exception("Cynara Initialization Fail", e);
            }
        }
    }
}
