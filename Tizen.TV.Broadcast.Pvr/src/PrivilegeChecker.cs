/*
 * Asks the Cynara access-control service whether the current process holds a named privilege; each
 * of the five API classes calls it from its constructor and throws MethodAccessException when it
 * returns false.
 */
using System;
using System.IO;
using Tizen;

using Tizen.TV.Security;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Broadcast.Pvr
{
    internal class PrivilegeChecker
    {
        internal static bool IsAllowed(string privilegeName)
        {
            // A failure to start Cynara throws instead of returning false, so the calling
            // constructor fails with this Exception rather than MethodAccessException.
            if (Cynara.CynaraInitialize(false) != 0)
            {
                Interop.Logger.Fatal("Cynara Initialization Fail");
                throw new Exception("Cynara Initialization Fail");
            }

            string secLab, sid;
            string cookie = "";
            // The process's own security label, read from procfs, and the user id form the client
            // and user of the check; the cookie is left empty.
            secLab = File.ReadAllText("/proc/self/attr/current");
            sid = Cynara.GetUid();
            Interop.Logger.Fatal("Cynara initialized");
            try
            {

                int cynaraCheckRes;
                cynaraCheckRes = Cynara.CynaraCheck(secLab, cookie, sid, privilegeName);
                Cynara.CynaraFinish();
                // Only a check result of 2 counts as allowed; every other value is logged with the
                // label and privilege and treated as a denial.
                if (cynaraCheckRes == 2)
                {
                    return true;
                }
                else
                {
                    Interop.Logger.Fatal("CynaraCheck denied "
                                                + "(return value:" + cynaraCheckRes
                                                + " /smakeLabel:" + secLab
                                                + " /privilege name:" + privilegeName + ")");
                    return false;
                }

            }
            catch (System.ObjectDisposedException objectDisposedException)
            {
                // A disposed Cynara object during the check is treated as a denial.
                Interop.Logger.Fatal(" error case : " + objectDisposedException.ToString());
                return false;
            }
        }
    }
}
