// Stands in for the TV platform: the UI toolkit's pending-exception holder of its native calls. With no native
// layer behind the stand-in, nothing is ever pending.
using System;

namespace Tizen.NUI
{
    internal static class NDalicPINVOKE
    {
        internal static class SWIGPendingException
        {
            [ThreadStatic]
            static Exception pending;

            public static bool Pending => pending != null;

            public static Exception Retrieve()
            {
                var e = pending;
                pending = null;
                return e;
            }
        }

        internal static void delete_BaseHandle(System.Runtime.InteropServices.HandleRef jarg1)
        {
        }
    }
}
