/*
 * Asks Cynara whether the current process holds a named privilege. It initializes Cynara, reads
 * the process's Smack label and user id, runs one check, and finishes Cynara. Any result other
 * than allowed is logged and returned as false.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Network.WiFiDirect
{
    /// <summary>
    /// Privileges to get WifiDirect services. 
    /// </summary>
    internal class WiFiDirectPrivilege
    {
        private const string LogTag = "Tizen.TV.Network.WiFiDirect";
        private const int CynaraApiAccessAllowed = 2;

        /// <summary>
        /// Check if delegate is allowed for the given privilege name. 
        /// </summary>
        internal static bool IsAllowed(string privilegeName)
        {
            // A non-zero result from initialization throws before any check is made.
            if (Cynara.CynaraInitialize(false) != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }
            string smackLabel = File.ReadAllText("/proc/self/attr/current");
            string uid = Cynara.GetUid();
            string session = "";

            
            int checkResult = Cynara.CynaraCheck(smackLabel, session, uid, privilegeName);

            Cynara.CynaraFinish();

            // Only the exact value CynaraApiAccessAllowed counts as granted; any other check
            // result is denied.
            if (checkResult == CynaraApiAccessAllowed)
            {
                return true;
            }
            else
            {
                Log.Error(LogTag, "CynaraCheck denied (return value:"+checkResult+" /smakeLabel:"+smackLabel+" /privilege name:"+privilegeName+")");
                return false;
            }
        }
    }

}
