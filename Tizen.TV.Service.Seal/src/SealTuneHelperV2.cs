/*
 * Tunes channels by building a TuneHelperV2 command, sending it synchronously over the websocket
 * connection and returning the raw response string. Each method fills a fresh CommandObject with a
 * function name and named parameters before sending.
 */
using LitJson;
using System;

namespace Tizen.TV.Service.Seal
{
    public class SealTuneHelperV2
    {
        public static string SetChannel(string channelNumber, string sourceId)
        {
            CommandObject c = new CommandObject();
            c.SetModule("TuneHelperV2");
            c.SetFunction("setChannel");
            c.AddParameters("channelNumber", channelNumber);
            c.AddParameters("sourceId", sourceId);
            // Blocks until SendSync returns; the response is logged and handed back unparsed, so
            // callers must interpret it.
            String rsp = WebsocketConnection.SendSync(c.GetCommand());
            SealLogger.D("SEAL_CS_TEST - SetChannel rsp : " + rsp);
            return rsp;
        }

        public static string SetTVPlusChannel(string linkType, string providerId, string serviceId, string programId)
        {
            CommandObject c = new CommandObject();
            c.SetModule("TuneHelperV2");
            c.SetFunction("setTVPlusChannel");
            // The four values are added as given, with no null or empty checks here.
            c.AddParameters("linkType", linkType);
            c.AddParameters("providerId", providerId);
            c.AddParameters("serviceId", serviceId);
            c.AddParameters("programId", programId);
            String rsp = WebsocketConnection.SendSync(c.GetCommand());
            SealLogger.D("SEAL_CS_TEST - SetChannel rsp : " + rsp);
            return rsp;
        }
    }
}
