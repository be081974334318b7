namespace Tizen.TV.Broadcast.TVService
{
    /// <summary>
    /// The log of the TV service API, written through the platform log under the ITVS tag.
    /// </summary>
    internal static class Logger
    {
        private const string Tag = "ITVS";

        public static void Debug(string message) => global::Tizen.Log.Debug(Tag, message);

        public static void Info(string message) => global::Tizen.Log.Info(Tag, message);

        public static void Info(string name, string message) => global::Tizen.Log.Info(Tag, name + ": " + message);

        public static void Error(string message) => global::Tizen.Log.Error(Tag, message);

        public static void Fatal(string message) => global::Tizen.Log.Fatal(Tag, message);
    }
}
