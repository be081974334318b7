namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The TV's network (module "Network").
    /// </summary>
    public class SealNetwork
    {
        public static bool CheckNetworkStatus()
        {
            return SealCall.SyncBool("Network", "checkNetworkStatus");
        }
    }
}
