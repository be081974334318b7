namespace Tizen.TV.Service.CoBA.Common
{
    /**
    * @brief log category for HW layer
    *
    * Logs in this categort will pass into the tracer
    * to see what's going on with HW
    *
    */
    internal class HWLogger : FSLogger.ILogger
    {
        public HWLogger()
        {
        }

        public void Print(LogLevel level, string tag, string message, string memberName, string sourceFilePath, int sourceLineNumber, int threadId, long time)
        {
            // Only timing marks reach the tracer; all other levels are ignored here.
            if (level == LogLevel.CKT)
            {
                Tracer.TraceValue(0, $"{tag}/{message}");
            }
        }
    }
}
