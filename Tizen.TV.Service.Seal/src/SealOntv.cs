namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The TV's on-TV content service (module "Ontv"): each call takes and answers JSON text.
    /// </summary>
    public class SealOntv
    {
        private const string Module = "Ontv";

        public static string GetFreesiaVersion()
        {
            return SealCall.Sync(Module, "getFreesiaVersion");
        }

        public static string GetRemoteContentConfig(string input)
        {
            return SealCall.Sync(Module, "getRemoteContentConfig", "input", input);
        }

        public static string GetServiceIdFromOnTVProviderAndService(string input)
        {
            return SealCall.Sync(Module, "getServiceIdFromOnTVProviderAndService", "input", input);
        }

        public static string GetTunableChannelList(string input)
        {
            return SealCall.Sync(Module, "getTunableChannelList", "input", input);
        }

        public static string GetFullChannelList(string input)
        {
            return SealCall.Sync(Module, "getFullChannelList", "input", input);
        }

        public static string GetTCServiceIdByProgramSourceID(string input)
        {
            return SealCall.Sync(Module, "getTCServiceIdByProgramSourceID", "input", input);
        }

        public static string SetDeepLink(string input)
        {
            return SealCall.Sync(Module, "setDeepLink", "input", input);
        }
    }
}
