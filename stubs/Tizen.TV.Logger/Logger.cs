// Stands in for the TV platform: the TV usage-event log (KPI); an event is written to the log.
using System;

namespace Tizen.TV.Logger
{
    public static class Logger
    {
        public static void AddEventLogSync(string serviceName, string eventName, string category, string description)
        {
            Tizen.Log.Info("EventLog", $"{serviceName} {eventName} {category} {description}");
        }
    }

    public class LoggerException : Exception
    {
        public LoggerException(string message) : base(message)
        {
        }
    }
}
