/*
 * Checks through Cynara whether the running process holds one fixed platform privilege. A shared
 * static instance initializes Cynara and captures the process's Smack label and user id, and
 * IsAllowedStatic forwards to it.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.Hdmicec {
    internal class HdmicecPrivilegeCheckUtil {
        /// <summary>
        /// If the constructor throws, the type initializer fails, and every later use of this class
        /// throws TypeInitializationException.
        /// </summary>
        private static HdmicecPrivilegeCheckUtil privUtil = new HdmicecPrivilegeCheckUtil();
        private string smackLabel;
        private string uid;
        private string clientSession;
        private string privilege;

        internal HdmicecPrivilegeCheckUtil() {
            if (Cynara.CynaraInitialize(false) != (int)eCynaraReturnType.CYNARA_API_SUCCESS) {
                Log.Info("cs_cec", "Cynara Initialiaze Fail");
                throw new Exception("Cynara Initialization Fail");
            }
            Log.Info("cs_cec", "Initialiaze Success");
            // Reads the process's own Smack label, which IsAllowed passes to CynaraCheck as the
            // client identity.
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            clientSession = "";
            privilege = "http://tizen.org/privilege/internal/default/platform";
        }
        ~HdmicecPrivilegeCheckUtil() {
            Cynara.CynaraFinish();
        }

        public bool IsAllowed() {
            // Any response other than access-allowed, including error codes, counts as denied.
            if(Cynara.CynaraCheck(smackLabel, clientSession,
                                  uid, privilege) == (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED) {
                Log.Info("cs_cec", "Cynara Check Success");
                return true;
            } else {
                Log.Info("cs_cec", "Cynara Check Fail");
                return false;
            }
        }

        public static bool IsAllowedStatic() {
            return privUtil.IsAllowed();
        }
    }
}
