namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Message broker testing class
    /// </summary>
    internal class MessageBrokerTest : IMessageBroker
    {
        /// <summary>
        /// send message to bixby library
        /// </summary>
        /// <param name="message">message as a string</param>
        /// <returns>true on success</returns>
        public bool Send(string message)
        {
            // Logs the message with the same prefix as the native broker and always reports
            // success. No IPC is opened, and nothing is received.
            Log.Info(Configuration.LogTag, "[ES->EM] " + message);
            return true;
        }

        /// <summary>
        /// unimplemented method
        /// </summary>
        public void Dispose() { }
    }
}
