/*
 * Checks through Cynara that the current process holds the internal platform privilege. It throws
 * if Cynara fails to initialize or the check is denied. The request is built from the process's
 * own SMACK label, the user id that Cynara reports, and an empty session. Initialization failure
 * throws before the try, so CynaraFinish runs after any check outcome only once initialization has
 * succeeded.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.HT.Privileage {
    internal class PrivileageChecker {
        internal static void IsAllowed() {
            int returnValue = Cynara.CynaraInitialize(false);
            if (returnValue != 0) {
                Log.Info("CSHistoryTrace", "Cynara Initialization Fail");
                throw new Exception("Cynara Initialization Fail");
            }

            string smackLabel = File.ReadAllText("/proc/self/attr/current");
            string uid = Cynara.GetUid();
            string session = "";

            try {
                returnValue = Cynara.CynaraCheck(smackLabel, session, uid, "http://tizen.org/privilege/internal/default/platform");
                if (returnValue == (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED) {
                    Log.Info("CSHistoryTrace", "CynaraCheck success");
                } else {
                    throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
                }
            } catch (ObjectDisposedException e) {
                throw new Exception("Cynara Initialization Fail", e);
            } finally {
                Cynara.CynaraFinish();
            }
        }
    }
}
