/*
 * Asks Cynara whether the current process may use a privilege, identifying the process by the
 * security label read from /proc/self/attr/current and by the uid Cynara reports, and ends the
 * Cynara session in a finally block once the check has started.
 */
using System;
using Tizen.TV.Security.Privilege;
using System.IO;

namespace Tizen.TV.Multimedia
{
    internal class PrivilegeChecker
    {
        //Platform level privilege
        internal const string platformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        internal static ResultOfPrivilegeCheck IsAllowdPrivilege(string privilege = platformPrivilege)
        {
            string expectedCurrentLabel;
            string uid;
            string userName;
            int result;
            result = Cynara.CynaraInitialize(false);
            if(result != 0) {
            }
            expectedCurrentLabel = File.ReadAllText("/proc/self/attr/current");
                
            userName = "";
            uid = Cynara.GetUid();
            ResultOfPrivilegeCheck resultOfPrivilegeCheck =
                ResultOfPrivilegeCheck.NotDecidedYet;

            try
            {
                int allowed = Cynara.CynaraCheck(expectedCurrentLabel, userName, uid, privilege);
                // Only a check result of 2 counts as Allowed; any other value is Denied.
                if (allowed != 2)
                {
                    resultOfPrivilegeCheck =  ResultOfPrivilegeCheck.Denied;
                    Log.Error("KEY", "Platform level privilege error");
                }
                else
                {
                    resultOfPrivilegeCheck = ResultOfPrivilegeCheck.Allowed;
                    Log.Debug("KEY", "Platform level privilege Allowed");
                }
            }
            catch (ObjectDisposedException e)
            {
                // If the Cynara object is disposed, the result stays NotDecidedYet, so the caller
                // neither allows nor denies and the check runs again on the next call.
                Log.Debug("KEY", string.Format(
                                            "Cynara object is disposed. ex : {0}" ,e.Message));
            }
            finally
            {
                Cynara.CynaraFinish();
            }
            return resultOfPrivilegeCheck;
        }
    }
}
