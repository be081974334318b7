/*
 * Checks, through Cynara, that the calling process holds the internal platform privilege, and
 * throws if it does not; the service constructors call it, so a failed check stops their instances
 * from being created.
 */
using System.IO;
using Tizen;
using Tizen.TV.Broadcast.Hybridcast.Utility;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Broadcast.Hybridcast.Privileage
{
    class PrivileageUtil
    {
        internal static void IsAllowed()
        {

	    int ret = Cynara.CynaraInitialize(false);

            if (ret != 0)
            {
                Logger.Debug("Cynara Initialization Fail");
                throw new System.Exception("Cynara Initialization Fail");
            }
			
            // The process's own Smack label is read from procfs and passed as the client identity,
            // with an empty session string.
            string clientSmackLabel = File.ReadAllText("/proc/self/attr/current");
            string userId = Cynara.GetUid();
            string clientSession = "";
            try
            {
                int check = Cynara.CynaraCheck(clientSmackLabel, clientSession, userId, "http://tizen.org/privilege/internal/default/platform");
                // Any result other than 2 is treated as a denial.
                if (check != 2)
                {
                    throw new System.MethodAccessException("http://tizen.org/privilege/internal/default/platform");
                }
                else
                {
                    Logger.Debug("CynaraCheck success");
                }
            }
            catch (System.ObjectDisposedException e)
            {
                throw new System.Exception("Cynara Initialization Fail", e);
            }
            finally
            {
                Cynara.CynaraFinish();
            }
        }
    }
}
