/*
 * Provides the trace entry object: a lazily created single HistoryTrace whose construction first
 * passes the privilege check. ContextInfo captures the calling file, line and member into a new
 * HTraceContext.
 */
using System.Runtime.CompilerServices;
using Tizen.TV.System.HT.Privileage;

namespace Tizen.TV.System.HT {
    internal class HistoryTrace : IHistoryTrace {
        private static HistoryTrace _instance;
        public HistoryTrace() {
            PrivileageChecker.IsAllowed();
        }

        public static HistoryTrace Instance() {
            // If the privilege check throws, _instance stays null, and the next call to Instance
            // tries again.
            if (_instance == null) {
                _instance = new HistoryTrace();
            }
            return _instance;
        }
        //==========================================================
        //+ HistoryTrace I/F
        //==========================================================
        public HTraceContext ContextInfo([CallerFilePath] string fileName = "",
                                    [CallerLineNumber] int lineNumber = 0,
                                    [CallerMemberName] string memberName = "") {

            return new HTraceContext(fileName, lineNumber, memberName);
        }
    }
}
