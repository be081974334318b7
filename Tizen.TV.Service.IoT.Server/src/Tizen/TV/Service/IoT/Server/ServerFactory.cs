using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.IoT.Server
{
    /// <summary>
    /// This is a factory class for Server.
    /// </summary>

    public class ServerFactory
    {
        /// <summary>
        /// Create a IServer instance after privilege check.
        /// </summary>
        /// <returns>To control this device as IoT Server</returns>

        public static IServer Create()
        {
            String currentPid;
            String uid;
            IServer s = null;
            const string priv = "http://tizen.org/privilege/internal/default/platform";
            // CynaraCheck returns 2 when access is allowed; any other value is treated as denial.
            const int accessAllowed = 2;

            // Cynara must be initialized before GetUid and CynaraCheck are called.
            Cynara.CynaraInitialize(false);

            // The process security label read here is passed to the check as the client
            // identifier.
            currentPid = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();

            try
            {
                int result = Cynara.CynaraCheck(currentPid, "", uid, priv);
                if (result == accessAllowed)
                {
                    IoTServer server = new IoTServer();
                    return server;
                }
                // Denial throws instead of returning null; only an ObjectDisposedException leads
                // to a null return.
                throw new MethodAccessException(priv);
            }
            catch (ObjectDisposedException)
            {
            }

            // Reached only through the caught ObjectDisposedException, so callers must handle
            // null.
            return s;
        }
    }
}
