/*
 * Checks through Cynara whether the current process holds a given privilege. The process is
 * identified by its SMACK label, read from /proc/self/attr/current, and by the uid that Cynara
 * reports.
 */
using System;

namespace Tizen.TV.Service.ContentService.Privileage
{
    public class PrivileageUtil
    {
        private string smackLabel;
        private string uid;
        private string clientSession;

        public PrivileageUtil()
        {
            // Any non-zero result stops construction. ContentDBAPI creates this object in a static
            // field initializer, so the failure shows up when that class is first used.
            if (Tizen.TV.Security.Privilege.Cynara.CynaraInitialize(false) != 0)
            {
                Log.Info(ContentDBAPI.LOGTAG, "Cynara Initialization Fail");

                throw new Exception("Cynara Initialization Fail");
            }

            smackLabel = System.IO.File.ReadAllText("/proc/self/attr/current");
            uid = Tizen.TV.Security.Privilege.Cynara.GetUid();
            clientSession = "";
        }

        ~PrivileageUtil()
        {
            Tizen.TV.Security.Privilege.Cynara.CynaraFinish();
        }

        public void PrivilegeChecker(string privilege)
        {
            try
            {
                // Only a result of 2 passes. Every other result throws a MethodAccessException
                // carrying the privilege, which ContentDBAPI rethrows as an access error.
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel
                      , clientSession, uid, privilege) == 2)
                {
                    Log.Info(ContentDBAPI.LOGTAG, "CynaraCheck success");
                }
                else
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch(ObjectDisposedException e)
            {
                throw new Exception("Cynara Initialization Fail", e);
            }
        }
    }
}
