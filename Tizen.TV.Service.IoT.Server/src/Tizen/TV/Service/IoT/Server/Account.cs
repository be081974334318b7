/*
 * Local account whose Uid is never set, so it stays null.
 */
namespace Tizen.TV.Service.IoT.Server
{
    //Local Account for Tizen.TV.service.IoT.server
    internal class Account : IAccount
    {
        public string Uid { get; }

        public Account()
        {
        }
    }
}
