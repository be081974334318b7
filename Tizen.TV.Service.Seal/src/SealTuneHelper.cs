namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// Tuning by kind of channel (module "TuneHelper"): antenna, MBR, MVPD, RVU.
    /// </summary>
    public class SealTuneHelper
    {
        private const string Module = "TuneHelper";

        public static string SetAntenna(string type, int major, int minor, int serviceId)
        {
            return SealCall.Sync(Module, "setAntenna", "type", type, "major", major, "minor", minor, "serviceId", serviceId);
        }

        public static string SetAntennaUsingPrgSrcId(string type, int major, int minor, string programSourceId)
        {
            return SealCall.Sync(Module, "setAntennaUsingPrgSrcId", "type", type, "major", major, "minor", minor, "programSourceId", programSourceId);
        }

        public static string SetMBR(string type, int major, int minor, int source)
        {
            return SealCall.Sync(Module, "setMBR", "type", type, "major", major, "minor", minor, "source", source);
        }

        public static string SetMVPD(string type, string url)
        {
            return SealCall.Sync(Module, "setMVPD", "type", type, "url", url);
        }

        public static string SetRVU(string type, string channel)
        {
            return SealCall.Sync(Module, "setRVU", "type", type, "channel", channel);
        }
    }
}
