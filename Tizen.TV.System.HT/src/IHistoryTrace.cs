/*
 * Public contract whose caller-info defaults let a plain ContextInfo() call capture the calling
 * file, line and member.
 */
using System.Runtime.CompilerServices;

namespace Tizen.TV.System.HT {
    public interface IHistoryTrace {
        HTraceContext ContextInfo([CallerFilePath] string fileName = "",
                                    [CallerLineNumber] int lineNumber = 0,
                                    [CallerMemberName] string memberName = "");
    }
}
