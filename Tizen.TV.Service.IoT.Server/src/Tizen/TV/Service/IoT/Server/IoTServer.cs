namespace Tizen.TV.Service.IoT.Server
{
    /// <summary>
    /// Holds no state; each call makes a new Account or Channel.
    /// </summary>
    internal class IoTServer : IServer
    {
        public IoTServer()
        {
        }

        ~IoTServer()
        {
        }

        /// <summary>
        /// This method is for getting a local account instance.
        /// </summary>
        public IAccount Account()
        {
            Account a;

            a = new Account();
            return a;
        }

        /// <summary>
        /// This method is for getting a cloud channel instance.
        /// </summary>
        /// <param name="appName">The unique app name of your project.</param>
        /// <returns>A cloud channel instance.</returns>
        public IChannel Channel(string appName)
        {
            Channel ch;

            // Every call registers appName again with the native channel, and the constructor
            // throws ServerException if registration fails.
            ch = new Channel(appName);
            return ch;
        }
    }
}
