using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Checks that the calling application holds the platform privilege before the toolkit's
    /// platform-level classes are used. Once allowed, the answer is kept for the process.
    /// </summary>
    internal static class SecurityUtil
    {
        private const string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";
        private static readonly object locker = new object();
        private static bool allowed = false;

        /// <summary>
        /// Throws MethodAccessException naming the privilege when Cynara does not allow it, and
        /// when Cynara cannot be initialized.
        /// </summary>
        internal static void CheckPlatFormPrivileges()
        {
            lock (locker)
            {
                if (allowed)
                {
                    return;
                }

                if (Cynara.CynaraInitialize(false) != (int)eCynaraReturnType.CYNARA_API_SUCCESS)
                {
                    Tizen.Log.Error("TV.NUI", "Cynara Initialization Fail");
                    throw new MethodAccessException(PlatformPrivilege);
                }

                try
                {
                    int result = Cynara.CynaraCheck(ReadSmackLabel(), "", Cynara.GetUid(), PlatformPrivilege);
                    if (result != (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                    {
                        throw new MethodAccessException(PlatformPrivilege);
                    }
                    allowed = true;
                }
                finally
                {
                    Cynara.CynaraFinish();
                }
            }
        }

        /// <summary>
        /// The process's own label is the client identity; a kernel without labels gives none, and
        /// then the label is empty.
        /// </summary>
        private static string ReadSmackLabel()
        {
            try
            {
                return File.ReadAllText("/proc/self/attr/current");
            }
            catch (IOException)
            {
                return "";
            }
        }
    }
}
