/*
 * Decides whether the calling process holds a named privilege by asking Cynara. It initializes
 * Cynara, reads the process's own security label from /proc/self/attr/current, gets the user id,
 * runs one check with an empty session, and then finishes Cynara. A failed initialization throws,
 * while a denial or an ObjectDisposedException during the check returns false.
 */
using System;
using Tizen.TV.Security.Privilege;
using System.IO;

namespace Tizen.TV.Device.Terms
{
    internal class PrivilegeChecker
    {
        private const string LogTag = "device-terms";
        static internal bool IsAllowed(string privilegeName)
        {
            if (Tizen.TV.Security.Privilege.Cynara.CynaraInitialize(false) != 0)
            {
                Log.Info(LogTag, "Cynara Initialization Fail");
                throw new Exception("Cynara Initialization Fail");
            }

            string smackLabel, uid;
            string session = "";

            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();

            Log.Info(LogTag, "Cynara initialized");
            try
            {
                int ret = Cynara.CynaraCheck(smackLabel, session, uid, privilegeName);
          
                // Finish runs before the result is inspected, so Cynara is released on both the
                // allowed and the denied path.
                Cynara.CynaraFinish();

                if (ret == (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    return true;
                }
                else
                {
                    Log.Info(LogTag, "CynaraCheck denied (return value:" + ret + " /smakeLabel:" + smackLabel + " /privilege name:" + privilegeName + ")");
                    return false;
                }
            }
            catch (ObjectDisposedException e)
            {
                Log.Info(LogTag, " error case : " + e.ToString());
                return false;
            }
        }
    }
}
