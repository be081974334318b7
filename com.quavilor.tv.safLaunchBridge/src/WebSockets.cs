/*
 * Declares P/Invoke bindings into the native framework library for a websocket client: load it,
 * connect with an app id and four callbacks (init, message, error, close), send a message and
 * close the client. Each function returns the native side's bool result.
 */
using System.Runtime.InteropServices;

internal static class Interop
{
    internal static class Libraries
    {
        public const string WebSockets = "libseal-app-fwk.so";
    }

    internal static class WebSockets
    {
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        internal delegate void WebCommandCallback(string strResult);

        [DllImport(Libraries.WebSockets, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool LoadWebsocketSO();

        [DllImport(Libraries.WebSockets, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool StartConnect(string strAppId, WebCommandCallback InitCallback, WebCommandCallback MessageCallback, WebCommandCallback ErrorCallback, WebCommandCallback CloseCallback);

        [DllImport(Libraries.WebSockets, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool SendMessage(string strMessage);

        [DllImport(Libraries.WebSockets, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool CloseClient();
    }
}
