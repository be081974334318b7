namespace Tizen.TV.Service.IoT.Server
{
    /// <summary>
    /// This is a Interface class for serer.
    /// </summary>
    public interface IServer
    {
        /// <summary>
        /// This method is for getting a cloud channel instance.
        /// </summary>
        /// <returns>A cloud channel instance.</returns>
        IChannel Channel(string appName);

        /// <summary>
        /// Getter of Account.
        /// </summary>
        /// <returns>A local account instance.</returns>
        IAccount Account();
    }
}
