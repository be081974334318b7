/*
 * Exception Channel throws when a native data-channel call returns nonzero; message-taking
 * constructors log on creation.
 */
using System;

namespace Tizen.TV.Service.IoT.Server
{
    class ServerException : Exception
    {
        internal ServerException() : base()
        {
        }

        public ServerException(string message) : base(message)
        {
            Log.Error("IOT_CLIENT", "Exception: " + message);
        }

        public ServerException(string message, Exception inner) : base(message, inner)
        {
            // inner must be non-null, because its ToString is called here.
            Log.Error("IOT_CLIENT", "Exception: " + message + "inner: " + inner.ToString());
        }
    }
}
