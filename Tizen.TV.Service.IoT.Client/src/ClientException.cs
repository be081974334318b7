using System;


namespace Tizen.TV.Service.IoT.Client
{

    /// <summary>
    ///  Represents errors that occur during IoT Client operation.
    /// </summary>
    public class ClientException : Exception
    {
        /// <summary>
        /// Unlike the public constructors, this one logs nothing.
        /// </summary>
        internal ClientException() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientException"/> class 
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param> 
        /// 
        public ClientException(string message) : base(message)
        {
            // Every construction is logged, so wrapping one ClientException in another logs the
            // message again.
            Log.Error("IOT_CLIENT", "Exception: " + message);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientException"/> class 
        /// with a specified error message and a reference to the inner exception
        /// that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the
        /// current exception, or a null reference
        /// if no inner exception is specified.</param> 
        public ClientException(string message, Exception inner) : base(message, inner)
        {
            // The inner exception may be null; the null-conditional keeps the log line from
            // throwing.
            Log.Error("IOT_CLIENT", "Exception: " + message + "inner: " + inner?.ToString());
        }
    }
}
