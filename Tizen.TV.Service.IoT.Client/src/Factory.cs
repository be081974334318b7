using System;
using System.Diagnostics;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.IoT.Client
{
    /// <summary>
    /// Represents an iot client factory.
    /// </summary>
    /// 
    public class ClientFactory
    {
        /// <summary>
        /// Create iot client
        /// </summary>
        /// <exception cref="MethodAccessException">Thrown when iot client does not have required privilege.</exception>
        ///
        public static IClient Create()
        {
            // The stopwatch only feeds the timing log lines for each start-up step.
            Stopwatch watch = Stopwatch.StartNew();
            string privilege = "http://tizen.org/privilege/internal/default/platform";

            // The result of Cynara initialisation is not acted on; the check below decides access.
            if (Cynara.CynaraInitialize(Cache: false) != 0)
            { }
            Log.Info("IOT_CLIENT3", "1. Privilege check : " + watch.ElapsedMilliseconds);

            // The process security label names this client to Cynara.
            var client = File.ReadAllText("/proc/self/attr/current");
            var user = Cynara.GetUid();

            try
            {
                // Only an explicit allow result creates a client; any other result throws
                // MethodAccessException naming the privilege.
                if (Cynara.CynaraCheck(client, "", user, privilege) == (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    Log.Info("IOT_CLIENT3", "2. Cynara check : " + watch.ElapsedMilliseconds);

                    IoTClient client_inst = new IoTClient();
                    Log.Info("IOT_CLIENT3", "3. new IoTClient: " + watch.ElapsedMilliseconds);

                    // Init must run before the client is returned, so callers get a ready
                    // instance.
                    client_inst.Init();
                    Log.Info("IOT_CLIENT3", "4. init() : " + watch.ElapsedMilliseconds);

                    watch.Stop();
                    return client_inst;
                }
                throw new MethodAccessException(privilege);
            }
            catch (ObjectDisposedException)
            { }
            // Reached only when Cynara throws ObjectDisposedException; callers must handle a null
            // client.
            return null;    // whenever above cynara exception happens, return null object 
        }
        /// <summary>
        /// Destroy iot client
        /// </summary>
        /// <remarks>
        /// After destory the instance, to operate with API, make a new object by using Create methd.
        /// </remarks>
        /// <description>
        /// Release the instance that are related with iot client.
        /// </description>
        ///
        public static void Destroy(IClient iclient)
        {
            // Only clients built by Create are deinitialised; other IClient implementations are
            // ignored.
            if (iclient is IoTClient client_inst)
            {
                client_inst.Deinit();
            }
        }
    }

    /// <summary>
    /// Represents a condition parameter to control an ideal device.
    /// </summary>
    public class Condition
    {
        /// <summary> The uri value for a property.</summary>
        public string uri { get; set; }
        /// <summary> 
        /// The property value to control an ideal device in a resource.
        /// </summary>
        public string property { get; set; }
        /// <summary> 
        /// The condition value to control an ideal device in a resource. 
        /// </summary>
        public string value { get; set; }

        /// <summary>
        /// Creates an instance of Condition.
        /// </summary>
        public Condition(string _uri, string _property, string _value)
        {
            uri = _uri;
            property = _property;
            value = _value;
        }
    }
}
