internal static partial class Interop
{
    /// <summary>
    /// The web app service client library, through which every call reaches the webappservice
    /// module.
    /// </summary>
    internal static partial class Libraries
    {
        public const string WebAppService = "libwebappservice-api.so";
    }
}
