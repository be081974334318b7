using System.Runtime.InteropServices;

/// <summary>
/// P/Invoke bindings to the native websocket client of the service layer.
/// </summary>
internal static class Interop
{
    internal static class Libraries
    {
        public const string WebSockets = "libseal-app-fwk.so";
    }

    internal static class WebSockets
    {
        /// <summary>
        /// Each callback receives one result string. Callers keep the delegates referenced while
        /// the library can call them.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        internal delegate void WebCommandCallback(string strResult);

        [DllImport(Libraries.WebSockets, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool LoadWebsocketSO();

        /// <summary>
        /// The callbacks are init, message, error and close, in that order.
        /// </summary>
        [DllImport(Libraries.WebSockets, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool StartConnect(string strAppId, WebCommandCallback InitCallback, WebCommandCallback MessageCallback, WebCommandCallback ErrorCallback, WebCommandCallback CloseCallback);

        [DllImport(Libraries.WebSockets, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GetWebsocketConnectStatus();

        [DllImport(Libraries.WebSockets, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool SendMessage(string strMessage);

        [DllImport(Libraries.WebSockets, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool CloseClient();
    }
}
