// Stands in for the TV platform: the system tracer (ttrace); a traced value is written to the log.
namespace Tizen
{
    public static class Tracer
    {
        public static void TraceValue(int value, string name)
        {
            Log.Debug("Tracer", name + " = " + value);
        }
    }
}
