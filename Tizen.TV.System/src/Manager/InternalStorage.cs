/*
 * Exposes one native storage cleanup call, guarded by a platform-privilege check. The public
 * method first runs ThrowIfPrivilegeMissing, which asks Cynara whether the current process holds
 * the platform privilege. The process is identified by its SMACK label and user id. Only after
 * that check passes is the native cleanup called, and its integer result is returned unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// The InternalStorage class
    /// </summary>
    public class InternalStorage
    {        
        static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";
        /// <summary>
        /// Converts a false from CheckPrivilege into a MethodAccessException whose message is the
        /// privilege string.
        /// </summary>
        internal static void ThrowIfPrivilegeMissing()
        {
            if (!CheckPrivilege(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
        }
        private static bool CheckPrivilege(string privilegeName)
        {
            string client_smack_label, client_session, client_uid;
            client_session = "";
            bool status = false;

            // Cynara is initialized again on every check. If that fails, the method returns false,
            // so the caller sees a MethodAccessException rather than the initialization error.
            if (Cynara.CynaraInitialize(false) != (int)eCynaraReturnType.CYNARA_API_SUCCESS)
            {
                return status;
            }

            // The process's own SMACK label comes from procfs. Together with the uid and an empty
            // session string, it identifies the client to Cynara.
            client_smack_label = File.ReadAllText("/proc/self/attr/current");
            client_uid = Cynara.GetUid();

            try
            {
                if ((eCynaraCheckResponseType)Cynara.CynaraCheck(client_smack_label, client_session, client_uid, privilegeName) == eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    status = true;
                }
                else
                {
                    status = false;
                }
                Cynara.CynaraFinish();
            }
            catch (ObjectDisposedException) {
                // An ObjectDisposedException thrown while checking or finishing is treated as a
                // denial.
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Function to remove the list of intenal storage files
        /// </summary>
        /// <returns>Error, whether result is success or not</returns>
        public static int InternalStorageCleanupUnnecessaryFiles()
        {
            ThrowIfPrivilegeMissing();
            return Interop.InternalStorage.internal_storage_clean_up_unnecessary_files_0();
        }
    }
}
