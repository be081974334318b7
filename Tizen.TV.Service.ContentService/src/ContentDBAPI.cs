using System;
using static Interop.ContentDBAPI;

namespace Tizen.TV.Service.ContentService
{
    /// <summary>
    /// The ContentDBAPI class contains methods for setting / getting preview metadata managed by the contents-db framework.
    /// </summary>

    public class ContentDBAPI
    {
        /// <summary>
        /// LOGTAG to be used in error logging
        /// </summary>
        public static readonly string LOGTAG = "ContentDBAPI";
        /// <summary>
        /// Built once when the class is first used. If the constructor throws, the first call
        /// surfaces it as TypeInitializationException, and the class stays unusable for the rest of
        /// the process.
        /// </summary>
        private static Tizen.TV.Service.ContentService.Privileage.PrivileageUtil privTest = new Tizen.TV.Service.ContentService.Privileage.PrivileageUtil();

        /// <summary>
        /// Get preview content metadata for specific application.
        /// This returns content metadata for all section & tiles.
        /// </summary>
        /// <param name="packageName">application package name.</param>
        /// <returns>string of metadata content.</returns>
        /// <exception cref="ArgumentNullException">Thrown when parameter is NULL</exception>
        /// <exception cref="Exception">Thrown when Access Deneid</exception>
        /// <feature>http://tizen.org/feature/appfw.service</feature>
        /// <privilege>http://tizen.org/privilege/appmanager.launch</privilege>
        public static string GetPreviewMetadata(string packageName)
        {
            try
            {
                // The access check runs before argument checks, so a caller without access gets
                // the access error even when packageName is null or empty.
                privTest.PrivilegeChecker("http://tizen.org/privilege/appmanager.launch");
                Log.Info(LOGTAG, "packageName : " + packageName);
                if (String.IsNullOrEmpty(packageName))
                {
                    // Empty strings are rejected with this exception as well as null ones.
                    throw new ArgumentNullException("packageName is Null");
                }
                IntPtr ptr = IntPtr.Zero;
                ptr = global::Interop.ContentDBAPI.GetPreviewMetadata(packageName);
                // The text is copied into managed memory here, so the native buffer can be
                // released on the next line. Releasing it first would leave a dangling pointer.
                string retValue = ContentDBAPIUtils.PtrToStringUtf8(ptr);
                FinalizeNativeJson(ptr);
                return retValue;
            }
            catch (MethodAccessException e)
            {
                // Only the access failure is wrapped. ArgumentNullException and native errors pass
                // through unchanged.
                throw new Exception("Access Deneied", e);
            }
        }

        /// <summary>
        /// Insert / Update preview content metadata for specific application.
        /// </summary>
        /// <param name="jsonStr">input JSON string.</param>
        /// <param name="packageName">application package name.</param>
        /// <returns>bool value if it successed setting you can get true</returns>
        /// <exception cref="ArgumentNullException">Thrown when parameter is NULL</exception>
        /// <exception cref="Exception">Thrown when Access Deneid</exception>
        /// <feature>http://tizen.org/feature/appfw.service</feature>
        /// <privilege>http://tizen.org/privilege/appmanager.launch</privilege>
        public static bool SetPreviewMetadata(string jsonStr, string packageName)
        {
            try
            {
                privTest.PrivilegeChecker("http://tizen.org/privilege/appmanager.launch");
                Log.Info(LOGTAG, "jsonStr : " + jsonStr);
                Log.Info(LOGTAG, "packageName : " + packageName);
                if (String.IsNullOrEmpty(jsonStr))
                {
                    throw new ArgumentNullException("jsonStr is Null");
                }
                if (String.IsNullOrEmpty(packageName))
                {
                    throw new ArgumentNullException("packageName is Null");
                }
                // A false result is returned to the caller as is; no exception is thrown for it.
                bool retValue = global::Interop.ContentDBAPI.SetPreviewMetadata(jsonStr, packageName);
                Log.Info(LOGTAG, "retValue : " + retValue);
                return retValue;
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }
    }
}
namespace Interop
{
    using System;
    using System.Runtime.InteropServices;

    static internal class ContentDBAPI
    {
        /// <summary>
        /// The result is an IntPtr rather than string so the marshaller does not free the native
        /// buffer itself. The caller must pass it to FinalizeNativeJson exactly once.
        /// </summary>
        [DllImport(Libraries.ContentDBAPI, EntryPoint = "get_preview_metadata", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        internal static extern IntPtr GetPreviewMetadata(string packageName);
        
        /// <summary>
        /// No calling convention is given, so the DllImport default applies. The bool result uses
        /// the default 4-byte BOOL marshalling.
        /// </summary>
        [DllImport(Libraries.ContentDBAPI, EntryPoint = "finalize_json_bytes")]
        internal static extern bool FinalizeNativeJson(IntPtr jsonPtr);
        
        [DllImport(Libraries.ContentDBAPI, EntryPoint = "set_preview_metadata", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        internal static extern bool SetPreviewMetadata(string jsonStr, string packageName);
    }

    static internal class Libraries
    {
        /// <summary>
        /// Loaded by this soname at the first native call.
        /// </summary>
        public const string ContentDBAPI = "libcontent-db-api.so.0";
    }
}
