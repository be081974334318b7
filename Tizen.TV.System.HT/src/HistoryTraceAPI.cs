/*
 * Public entry point that returns the shared HistoryTrace as IHistoryTrace.
 */
namespace Tizen.TV.System.HT {
    public class HistoryTraceAPI {
        public static IHistoryTrace GetHistoryTraceAPI() {
            return HistoryTrace.Instance();
        }
    }
}
