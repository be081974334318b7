/*
 * Checks through Cynara whether the current process holds one fixed platform privilege. The
 * constructor starts Cynara and records the process's Smack label and uid. PrivilegeChecker then
 * passes those values, an empty client session and the privilege to Cynara, and throws
 * MethodAccessException when access is not granted. The finalizer ends the Cynara session.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.ServiceElementData.Privilege
{
    internal class PrivilegeUtil
    {
        /// <summary>
        /// Cynara result code that means access is allowed; PrivilegeChecker treats any other
        /// result as a denial.
        /// </summary>
        private const int CynaraAccessAllowed = 2;

        private string smackLabel;
        private string uid;
        private string clientSession = "";
        private string privilege = "http://tizen.org/privilege/internal/default/platform";

        internal PrivilegeUtil()
        {
            if (Cynara.CynaraInitialize(false) != 0)
            {
                Log.Info("CoreAppServiceAPI", "Cynara Initialization Fail");
                throw new Exception("Cynara Initialization Fail");
            }
            // Reads the calling process's own Smack label from procfs.
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
        }

        ~PrivilegeUtil()
        {
            Cynara.CynaraFinish();
        }

        internal void PrivilegeChecker()
        {
            try
            {
                if(Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == CynaraAccessAllowed)
                {
                    Log.Info("CoreAppServiceAPI","CynaraCheck success");
                }
                else
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch(ObjectDisposedException E)
            {
                // An ObjectDisposedException from the check is rethrown with the same message as a
                // failed constructor.
                throw new Exception("Cynara Initialization Fail", E);
            }
        }
    }
}
