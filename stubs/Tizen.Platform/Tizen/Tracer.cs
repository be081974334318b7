// Stands in for the TV platform: the system tracer (ttrace); a traced value is written to the log.
namespace Tizen
{
    public static class Tracer
    {
        public static void TraceValue(int value, string name)
        {
            Log.Debug("Tracer", name + " = " + value);
        }

        /// <summary>The kind of a traced mark.</summary>
        public enum TraceValueType
        {
            API,
        }

        public static void TraceValue(TraceValueType type, string name)
        {
            Log.Debug("Tracer", type + " " + name);
        }
    }
}
