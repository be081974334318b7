/*
 * Implements Json.NET's trace writer by appending each trace message, plus the exception message
 * when there is one, to a log file in the local application data folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Default JSON trace writer to Tizen log
    /// </summary>
    internal class JsonTraceWriter : ITraceWriter
    {
        public TraceLevel LevelFilter
        {
            get
            {
                // Verbose lets every trace level through, so Json.NET passes all of its messages
                // to Trace.
                return TraceLevel.Verbose; // debug is fully traced
            }
        }

        /// <summary>
        /// Opened once per process, on first use of the type; FileMode.Create truncates any earlier
        /// log.
        /// </summary>
        private static StreamWriter logWriter = new StreamWriter(new FileStream(GetLogPath(), FileMode.Create));

        private static string GetLogPath()
        {
            // The Create option makes the folder if it is missing, so opening the file does not
            // fail for that reason.
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            return Path.Combine(dir, "bixby_parser.log");
        }
        public void Trace(TraceLevel level, string message, Exception ex)
        {
            logWriter.WriteLine(message);

            if (ex != null)
            {
                logWriter.WriteLine("exception : " + ex.Message);
            }
            // Flushing after each message writes it to the file at once instead of waiting for the
            // buffer to fill.
            logWriter.Flush();
        }
    }
}
