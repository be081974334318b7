namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The universal guide's helper of the service (module "UBHelper").
    /// </summary>
    public class SealUBHelper
    {
        /// <summary>
        /// The MVPD channels as JSON text.
        /// </summary>
        public static string GetMVPDChannelList()
        {
            return SealCall.Sync("UBHelper", "getMVPDChannelList");
        }
    }
}
