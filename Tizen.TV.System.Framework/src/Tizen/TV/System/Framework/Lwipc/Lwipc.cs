using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.Framework.Lwipc
{
    /// <summary>
    /// The Lwipc class provides the ways to wait and done application event .
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public class Lwipc
    {
        /// <summary>
        /// Platform privilege
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// Maximum size of the event name
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int MaxEventName = 64;

        /// <summary>
        /// Checks platform privilege
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        /// <returns>true if the caller has a specific privilege, otherwise false</returns>
        private static bool CheckPrivilege(string privilegeName)
        {
            string smack;
            string client_session = "";
            bool hasPrivilege = false;
            int res;

            // Any Cynara initialization failure is reported as a missing privilege, so the public
            // callers turn it into MethodAccessException as well.
            res = Cynara.CynaraInitialize(false);
            if (res != (int)eCynaraReturnType.CYNARA_API_SUCCESS)
            {
                return false;
            }

            // The Smack label of this process is used as the client identity, so the check applies
            // to the calling process itself and not to any other peer.
            smack = File.ReadAllText("/proc/self/attr/current");
            string uid = Cynara.GetUid();

            try
            {
                // The client session is always passed as an empty string, so the decision depends
                // only on the label, the user and the privilege.
                res = Cynara.CynaraCheck(smack, client_session, uid, privilegeName);
                if (res == (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    hasPrivilege = true;
                }
                else
                {
                    hasPrivilege = false;
                    // A denial throws from here rather than returning false, so CynaraFinish is
                    // skipped on that path and the exception reaches the public caller directly.
                    throw new MethodAccessException(PlatformPrivilege);
                }

                // This is reached only after an Allow result, so Cynara is finished only when
                // access is granted.
                Cynara.CynaraFinish();
            }
            catch (ObjectDisposedException)
            {
                hasPrivilege = false;
            }

            return hasPrivilege;
        }

        /// <summary>
        /// Waits the event.
        /// </summary>
        /// <param name="name">The name of the event to wait.</param>
        /// <param name="timeOut">The timeout(Unit : millisecond).</param>
        /// <returns>The result of waiting the event.</returns>
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <exception cref="global::System.MethodAccessException">Thrown when failed because of permission.</exception>
        /// <since_tizen> 4 </since_tizen>
        public static int WaitEvent(string name, uint timeOut)
        {
            // Every public entry point performs a full Cynara initialize and check on each call
            // before touching the native library.
            if (!CheckPrivilege(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The native result passes through unchanged, so callers compare it against succeeded,
            // timeOut or done below.
            return Interop.Lwipc.WaitEvent(name, timeOut);
        }

        /// <summary>
        /// Raise the event.
        /// </summary>
        /// <param name="name">The name of the event to send result for waiting.</param>
        /// <returns>The result of raising the event.</returns>
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <exception cref="global::System.MethodAccessException">Thrown when failed because of permission.</exception>
        /// <since_tizen> 4 </since_tizen>
        public static int EventDone(string name)
        {
            if (!CheckPrivilege(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            return Interop.Lwipc.EventDone(name);
        }

        /// <summary>
        /// Reset the event.
        /// </summary>
        /// <param name="name">The name of the event to reset.</param>
        /// <returns>The result of resetting the event.</returns>
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <exception cref="global::System.MethodAccessException">Thrown when failed because of permission.</exception>
        /// <since_tizen> 4 </since_tizen>
        public static int ResetEvent(string name)
        {
            if (!CheckPrivilege(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            return Interop.Lwipc.ResetEvent(name);
        }

        /// <summary>
        /// Checks whether event is done.
        /// </summary>
        /// <param name="name">The name of the event to check.</param>
        /// <returns>If done, the value is positive value, otherwise zero value.</returns>
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <exception cref="global::System.MethodAccessException">Thrown when failed because of permission.</exception>
        /// <since_tizen> 4 </since_tizen>
        public static int IsDone(string name)
        {
            if (!CheckPrivilege(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // Any positive value means done, so compare with zero rather than with the done
            // constant.
            return Interop.Lwipc.IsDone(name);
        }

        /// <summary>
        /// Represent the results for the request.
        /// The request is done.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int succeeded = 0;

        /// <summary>
        /// Represent the results for the request.
        /// Waiting timed out.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int timeOut = 0x102;

        /// <summary>
        /// Represent the results for the request.
        /// Specific event is already there(already done).
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public const int done = 0x001;
    }
}
