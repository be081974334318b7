/*
 * Forwards only CKT-level messages to Tizen.Tracer as a value trace named Logger.TAG + "/" +
 * message; every other level is dropped.
 */
using Tizen;

namespace Tizen.Tv.App.FirstScreen.Common
{
    internal class HWLogger : ILogger
    {
        public HWLogger()
        {
        }
        public void Print(LogLevel level, string message, string memberName, string sourceFilePath, int sourceLineNumber, int threadId, long time)
        {
            switch(level)
            {
            case LogLevel.CKT:
                Tizen.Tracer.TraceValue(0, Logger.TAG + "/" + message);
                break;
            }
        }
    }
}
