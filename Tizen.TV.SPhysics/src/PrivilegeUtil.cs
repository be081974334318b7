/*
 * Answers privilege checks against Cynara for the current process through one lazily built
 * instance. The first IsAccessAllowed call builds it: Cynara is initialized, and the process's
 * SMACK label and uid are read once and reused by every later check. The finalizer calls
 * CynaraFinish.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.SPhysics{
    public sealed class PrivilegeUtil
    {
        private const string LogTag = "Tizen.TV.SPhysics";
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance only once, even when the first
        /// accesses happen concurrently.
        /// </summary>
        private static readonly Lazy<PrivilegeUtil> lazy = new Lazy<PrivilegeUtil>(() => new PrivilegeUtil());
        public static PrivilegeUtil Instance
        {
            get
            {
                return lazy.Value;
            }
        }
        private string smackLabel;
        private string uid;
        private string clientSession; // Empty is specific condition string.
        private PrivilegeUtil()
        {
            // A nonzero result is only logged; construction goes on, and later checks still call
            // Cynara.
            int ret = Cynara.CynaraInitialize(false);
            if(ret != 0)
                Log.Error(LogTag, "CynaraInitialize() Failed!!!\n");
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            clientSession = ""; // Empty is specific condition string.
        }
        ~PrivilegeUtil()
        {
            Cynara.CynaraFinish();
        }
        private bool IsAccessAllowedHelper(string privilegeName)
        {
            int checkRet = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);
            // Only a result of 2 counts as allowed; every other value is logged and returns false.
            if(checkRet != 2)
            {
                Log.Error(LogTag, "CynaraCheck denied (return value:" + checkRet + " /smakeLabel:" + smackLabel + " /privilege name:" + privilegeName + ")\n");
                return false;
            }
            return true;
        }
        public static bool IsAccessAllowed(string privilegeName)
        {
            try
            {
                return PrivilegeUtil.Instance.IsAccessAllowedHelper(privilegeName);
            }
            catch(ObjectDisposedException e)
            {
                Log.Error(LogTag, "CynaraInitialize() Failed : " + e.Message + "\n");
                throw;
            }
        }
    }
}
