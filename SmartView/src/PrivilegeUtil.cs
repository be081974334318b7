/*
 * Asks the Cynara access-control service whether the current process holds one fixed platform
 * privilege. The constructor starts Cynara synchronously and reads the process's security label
 * and uid; each PrivilegeChecker call passes them to CynaraCheck, and callers turn the
 * MethodAccessException it throws into an Access Denied error.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace SmartView
{
    internal class PrivilegeUtil
    {
        private const string LogTag = "smartviewsdk-api";
        private string smackLabel;
        private string uid;
        private string clientSession = "";

        internal PrivilegeUtil()
        {
            if(global::Tizen.TV.Security.Privilege.Cynara.CynaraInitialize(false) != 0) //async == false
            {
                Tizen.Log.Info(LogTag, "Cynara Initialization Fail");
                throw new Exception("Cynara Initialization Fail");
            }
            this.smackLabel = File.ReadAllText("/proc/self/attr/current");
            this.uid = Cynara.GetUid();
        }

        /// <summary>
        /// Cynara is released when this object is finalized.
        /// </summary>
        ~PrivilegeUtil()
        {
            Cynara.CynaraFinish();
        }
        internal void PrivilegeChecker()
        {
            try
            {
                // Only a result of 2 counts as granted; any other value throws.
                if (Cynara.CynaraCheck(smackLabel, clientSession, uid, "http://tizen.org/privilege/internal/default/platform")
                    == 2)
                {
                    Tizen.Log.Info(LogTag, "Cynara check success");
                }
                else
                {
                    throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
                }
            }
            catch (ObjectDisposedException ode)
            {
                throw new Exception("Cynara Initialization Fail", ode);
            }
        }
    }
}
