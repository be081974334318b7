namespace Tizen.TV.Service.AdAgent
{
    /// <summary>
    /// A collection of common utility methods.
    /// </summary>
    internal class Common
    {
        /// <summary>
        /// Converts a unmanaged string to UTF-8 string by using strlen.
        /// if the native-string isn't null terminated, the result is not expected.
        /// Resource of the native-string will be freed after returning the result.
        /// </summary>
        /// <param name="ptr">Unmanaged string pointer to convert</param>
        /// <returns>Converted string object</returns>
        public static string PtrToStringUtf8(System.IntPtr ptr)
        {
            // A null pointer owns nothing to free, so it maps straight to an empty string without
            // calling the native free.
            if (ptr == System.IntPtr.Zero)
            {
                return "";
            }
            int length = 0;
            // Scans byte by byte for the terminating zero; the count excludes it, so "abc\0" gives
            // length 3.
            while (System.Runtime.InteropServices.Marshal.ReadByte(ptr, length) != 0)
            {
                length++;
            }
            // An empty native string still owns memory and must be freed before returning.
            if (length == 0)
            {
                Interop.Common.free_native_data(ptr);
                return "";
            }

            byte[] buffer = new byte[length];
            // The bytes are copied out before freeing, because the pointer is invalid once the
            // native side releases it.
            System.Runtime.InteropServices.Marshal.Copy(ptr, buffer, 0, length);
            // Every non-null pointer passed in is freed here, so callers must not free or reuse it
            // afterwards.
            Interop.Common.free_native_data(ptr);
            // Decodes as UTF-8 rather than the platform ANSI encoding used when strings are passed
            // into the native library.
            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// Param for requesting to append device id
        /// </summary>
        public static readonly string param_reqs_adid = "param_reqs_adid";

        /// <summary>
        /// Param for requesting to execute
        /// </summary>
        public static readonly string param_exec_type = "param_exec_type";

        /// <summary>
        /// Param for requesting 3P Ad 
        /// </summary>
        public static readonly string param_reqs_appid = "param_reqs_appid";

        /// <summary>
        /// Param for requesting to collect metric enricher data
        /// </summary>
        public static readonly string param_reqs_cat = "param_reqs_cat";

        /// <summary>
        /// Request key for Adagent Daemon's Status
        /// </summary>
        public static readonly string AD_Daemon_Status_Request_Key = "param_reqs_daemon_status";

        /// <summary>
        /// Request content for Adagent Daemon's Status
        /// </summary>
        public static readonly string AD_Daemon_Status_Request_Content = "{\"param_reqs_daemon_status\":5}";

        /// <summary>
        /// Response key for Adagent Daemon's Status
        /// </summary>
        public static readonly string AD_Daemon_Status_Res_Key = "status";

        /// <summary>
        /// Response sucess for Adagent Daemon's Status
        /// </summary>
        public static readonly string AD_Daemon_Status_Res_Sucess = "success";

        /// <summary>
        /// Response failed for Adagent Daemon's Status
        /// </summary>
        public static readonly string AD_Daemon_Status_Res_Failed = "failed";
    }
}
