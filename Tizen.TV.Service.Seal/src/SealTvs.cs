namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The TV service's sources and services (module "Tvs").
    /// </summary>
    public class SealTvs
    {
        private const string Module = "Tvs";

        /// <summary>
        /// The current source of the window (1 the main one).
        /// </summary>
        public static int GetCurrentSourceInfo(int windowId)
        {
            return SealCall.SyncInt(Module, "getCurrentSourceInfo", "windowId", windowId);
        }

        public static bool SetSource(string appId, int source)
        {
            return SealCall.SyncBool(Module, "setSource", "appId", appId, "source", source);
        }

        public static string FindService(string input)
        {
            return SealCall.Sync(Module, "findService", "input", input);
        }

        public static bool SetService(string serviceId)
        {
            return SealCall.SyncBool(Module, "setService", "serviceId", serviceId);
        }
    }
}
