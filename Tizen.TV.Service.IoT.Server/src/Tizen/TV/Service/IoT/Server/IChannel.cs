using System;

namespace Tizen.TV.Service.IoT.Server
{
    /// <summary>
    /// This Interface is for sending data to and receiving data from cloud.
    /// </summary>
    public interface IChannel
    {
        /// <summary>
        /// This method is for sending data to cloud.
        /// </summary>
        /// <param name="data">The data to be sent to cloud.</param>
        void Send(String data);

        /// <summary>
        /// This method is for getting cloud connection status.
        /// </summary>
        /// <param name="is_connected">It is true when app is connected to cloud.</param>
        void GetCloudConnection(out bool is_connected);

        /// <summary>
        /// This is a listener for receiving data from cloud.
        /// </summary>
        event EventHandler<ReceivedDataEventArgs> OnReceived;

        /// <summary>
        /// This is a listener for monitering cloud connection.
        /// </summary>
        event EventHandler<ConnectionEventArgs> OnConnectionChanged;
    }
}
