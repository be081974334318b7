/*
 * Base of all outgoing commands, serialised as version, command, requestId and content in that
 * order. It times each send from OnBeforeSend to OnAfterSend and logs the elapsed time.
 */
using Newtonsoft.Json;
using System.Diagnostics;

namespace Tizen.Uix.Bixby
{
    public abstract class CommandBase
    {
        /// <summary>
        /// The Order values fix the JSON field order regardless of declaration order.
        /// </summary>
        [JsonProperty(Order = 1, PropertyName = "version")]
        internal string Version { get; set; }

        [JsonProperty(Order = 2, PropertyName = "command")]
        internal string Command { get; set; }

        [JsonProperty(Order = 3, PropertyName = "requestId")]
        internal string RequestId { get; set; }

        [JsonProperty(Order = 4, PropertyName = "content")]
        internal object Content { get; set; }

        Stopwatch stopWatch;

        internal CommandBase()
        {
            Version = "1.0";
        }

        internal virtual bool OnBeforeSend()
        {
            stopWatch = new Stopwatch();
            stopWatch.Start();
            return true;
        }

        /// <summary>
        /// Must follow OnBeforeSend, which creates the stopwatch this method stops.
        /// </summary>
        internal virtual void OnAfterSend()
        {
            stopWatch.Stop();
            Log.Info(Configuration.LogTag, "[ExecutionTime][" + Command + "] " + stopWatch.ElapsedMilliseconds + " msec");
        }

        public string GetCommand()
        {
            return Command;
        }
    }
}
