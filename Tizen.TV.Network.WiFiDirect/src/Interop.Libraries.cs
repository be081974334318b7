internal static partial class Interop
{
    internal static partial class Libraries
    {
        /// <summary>
        /// Native library from which every DllImport in WiFiDirectExt loads its entry points.
        /// </summary>
        public const string wfdFilePath = "libwifi-direct.so";
    }
}
