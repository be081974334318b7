using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Service.AdAgent
{
    /// <summary>
    /// AdAgent response callback
    /// </summary>
    public delegate bool AdAgentResponseCallback(IntPtr category, IntPtr response);

    /// <summary>
    /// AdAgent response callback
    /// </summary>
    public delegate void AdAgentRespCallback(string category, string response);

    /// <summary>
    /// Mesage Port response callback
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool MsgPortResponseCallback(IntPtr requestMsg, IntPtr response);

    /// <summary>
    /// Application Callback delegate method
    /// </summary>
    /// <param name="InValue">Application will give value</param>
    public delegate void AppCallbackDelegate(string InValue);

}
