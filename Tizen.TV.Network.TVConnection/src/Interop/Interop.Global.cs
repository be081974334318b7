namespace Interop
{
    internal static class Global
    {
        /// <summary>
        /// The log tag of this assembly, the one its other classes write with.
        /// </summary>
        internal const string LOG_TAG = "Tizen.TV.Network.TVConnection";
    }
}
