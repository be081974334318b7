using System;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// Exception of cs api 
    /// </summary>
    public class DownLoadableAppException : Exception
    {
        /// <summary>
        /// Error messages
        /// </summary>
        public string ErrorMessage { get; }

        /// <summary>
        /// Exception construct
        /// </summary>
        public DownLoadableAppException(string message): base(message)
        {
            // Keeps the message in its own property as well as in Exception.Message.
            ErrorMessage = message;
        }
    }
}
