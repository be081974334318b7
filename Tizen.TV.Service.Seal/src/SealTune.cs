namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// Tuning the TV and its picture (module "Tune"); each tune answers the service's result.
    /// </summary>
    public class SealTune
    {
        private const string Module = "Tune";

        public static string SetChannel(int major, int minor)
        {
            return SealCall.Sync(Module, "setChannel", "major", major, "minor", minor);
        }

        public static string SetChannelNumberInfo(int major, int minor, int source)
        {
            return SealCall.Sync(Module, "setChannelNumberInfo", "major", major, "minor", minor, "source", source);
        }

        public static string SetMVPDChannel(string url)
        {
            return SealCall.Sync(Module, "setMVPDChannel", "url", url);
        }

        public static string SetRVUChannel(string channel)
        {
            return SealCall.Sync(Module, "setRVUChannel", "channel", channel);
        }

        public static string SetPictureNormal()
        {
            return SealCall.Sync(Module, "setPictureNormal");
        }

        public static string SetPictureOff()
        {
            return SealCall.Sync(Module, "setPictureOff");
        }
    }
}
