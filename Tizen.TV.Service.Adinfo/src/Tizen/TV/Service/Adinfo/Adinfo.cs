/*
 * Gives applications an advertising identifier (TIFA), the limit-ad-tracking flag and a
 * per-application UUID. GetTIFA and IsLATEnabled first check the calling process's privilege
 * through Cynara, using a shared static PrivilegeUtil, and then call the native adinfo library.
 * GetTIFA and GetUuid report a usage event through WebAppIssueLogger, which describes the current
 * application. UuidManager keeps the UUID in a file so that later calls return the same value.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Tizen.Applications;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.Adinfo
{
    /// <summary>
    /// Security errors that can happen from API invokations.
    /// </summary>
    public enum AdInfoError
    {
        /// <summary>
        /// Success
        /// </summary>
        Success = 0x0,

        /// <summary>
        /// Not agreed SyncPlus option
        /// </summary>
        NotAgreedSyncPlus,

        /// <summary>
        /// Invalid state error
        /// </summary>
        InvalidStateError = 2,

        /// <summary>
        /// Security error. It does not have privilege "http://developer.quavilor.com/privilege/adinfo"
        /// </summary>
        SecurityError = 18
    }

    /// <summary>
    /// Exposes the information about Ad Infomation.
    /// Only apps which have privilege "http://developer.quavilor.com/privilege/adinfo" can access TIFA. 
    /// </summary>
    public class Adinfo
    {
        private static string AdinfoPrivilege = "http://developer.quavilor.com/privilege/adinfo";

        /// <summary>
        /// The constructor reads the process's Smack label from /proc/self/attr/current and the uid
        /// from Cynara, and uses an empty client session. Every check then reuses these values, and
        /// the finalizer calls CynaraFinish.
        /// </summary>
        internal class PrivilegeUtil
        {
            private string smackLabel;
            private string uid;
            private string clientSession;

            // throws [IOException]
            internal PrivilegeUtil()
            {
                // Cynara must be initialized before GetUid and CynaraCheck run. Because the
                // instance is built by a static field initializer, an exception here surfaces as
                // TypeInitializationException, and the class stays unusable afterwards.
                if (Cynara.CynaraInitialize(false) != 0)
                    throw new IOException("Cynara initialization failed");
                // throws [IOException]
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                clientSession = "";
            }

            ~PrivilegeUtil()
            {
                Cynara.CynaraFinish();
            }

            public bool IsAllowed(string privilegeName)
            {
                int result = Cynara.CynaraCheck(this.smackLabel, this.clientSession, this.uid, privilegeName);
                // Only a Cynara result of 2 counts as allowed; every other result, including error
                // codes, is treated as denied.
                return result == 2 ? true : false;
            }

            /// <summary>
            /// A single instance serves all checks. It is created when the class is first used.
            /// </summary>
            static PrivilegeUtil privUtil = new PrivilegeUtil();

            public static bool IsAllowedStatic(string privilegeName)
            {
                return privUtil.IsAllowed(privilegeName);
            }
        }

        internal class WebAppIssueLogger
        {
            internal string pkgid = "empty";
            internal string appid = "empty";
            internal string appversion = "empty";
            internal string type = "CSAP";
            internal static string description;

            /// <summary>
            /// A single instance, created on first use, so the application information is read
            /// once.
            /// </summary>
            static WebAppIssueLogger webappIssue = new WebAppIssueLogger();

            /// <summary>
            /// Reads the app id, package id and package version of the running application. With no
            /// current application, the fields keep "empty".
            /// </summary>
            internal WebAppIssueLogger()
            {
                Tizen.Applications.Application app = Tizen.Applications.Application.Current;
                if (app != null)
                {
                    ApplicationInfo ai = app.ApplicationInfo;
                    this.appid = ai.ApplicationId;
                    this.pkgid = ai.PackageId;
                    this.appversion = Applications.PackageManager.GetPackage(this.appid).Version;
                }
            }

            ~WebAppIssueLogger()
            {
            }

            private static void webappIssueCallback(int errorCode, IntPtr userData)
            {
                Log.Info("ADINFO_CSAP", "webappIssue log errorCode: " + errorCode);
            }

            /// <summary>
            /// Holding the delegate in a static field keeps it reachable while the native logger
            /// may still call it after AddEventLogAsync returns.
            /// </summary>
            private static Interop.NativeCallback webappIssueCallbackDelegate = webappIssueCallback;

            private void SendLog(string serviceName, string category)
            {
                // The static description is overwritten on every send. With no current application
                // it is "{pkgid=empty;appid=empty;appversion=empty;type=CSAP}".
                description = "{pkgid=" + pkgid + ";appid=" + appid + ";appversion=" + appversion + ";type=" + type + "}";
                Log.Info("ADINFO_CSAP", "description: " + description);
                // The fixed string goes in the service-name slot, and the caller's serviceName
                // goes in as the event name. The native result is only written to the log by the
                // callback.
                Interop.Logger.AddEventLogAsync("19_web_app_issue", serviceName, category, description, webappIssueCallbackDelegate, IntPtr.Zero);
            }

            public static void Send(string serviceName, string category)
            {
                webappIssue.SendLog(serviceName, category);
            }
        }

        internal class UuidManager
        {
            /// <summary>
            /// This relative default is used only when no application is current. Otherwise the
            /// path is the shared trusted path with "uuid" appended.
            /// </summary>
            internal string path = "tmp/dummy.uuid";

            internal UuidManager()
            {
                Tizen.Applications.Application app = Tizen.Applications.Application.Current;
                if (app != null)
                {
                    ApplicationInfo ai = app.ApplicationInfo;
                    path = ai.SharedTrustedPath + "uuid";
                }
            }

            ~UuidManager()
            {
            }

            private string GetUuid()
            {
                // 37 bytes is a 36-character "D"-format GUID plus the one-byte newline that
                // WriteLine writes on Linux. A file of any other length is treated as missing and
                // overwritten with a new UUID.
                if (File.Exists(path) && 37L == (new FileInfo(path)).Length)
                {
                    Log.Error("ADINFO_CSAP", "Path information is [" + path + "]");
                    using (FileStream file = new FileStream(this.path, FileMode.Open))
                    {
                        using (StreamReader sr = new StreamReader(file))
                        {
                            // ReadLine drops the newline, so callers get the 36-character string.
                            return sr.ReadLine();
                        }
                    }
                }

                Log.Error("ADINFO_CSAP", "Path information is [" + path + "]");
                // A new random GUID, hex digits in 8-4-4-4-12 groups separated by hyphens,
                // replaces any existing file contents.
                string uuid = (Guid.NewGuid()).ToString("D") ?? "";
                using (StreamWriter sw = new StreamWriter(this.path))
                {
                    sw.WriteLine(uuid);
                }
                return uuid;
            }

            /// <summary>
            /// A shared instance; its path is fixed when the class is first used.
            /// </summary>
            static UuidManager uuidManager = new UuidManager();

            public static string Get()
            {
                return uuidManager.GetUuid();
            }
        }

        /// <summary>
        /// Gets TIFA.
        /// </summary>
        /// <remarks>
        /// It has privilege "http://developer.quavilor.com/privilege/adinfo"
        /// </remarks>
        /// <returns>Returns TIFA value</returns>
        /// <exception cref="Exception">Thrown when failed because of permission denied.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when PSID is empty or has wrong length.</exception>
        public static string GetTIFA()
        {
            // The privilege check comes before the native call. A denial throws a plain Exception.
            if (!PrivilegeUtil.IsAllowedStatic(AdinfoPrivilege))
            {
                Log.Error("ADINFO_CSAP", "Only allowed for apps who have requested [" + AdinfoPrivilege + "]");
                throw new Exception("Only allowed for apps who have requested [" + AdinfoPrivilege + "]");
            }
            string tifa = "";
            int ret = Interop.Adinfo.GetTIFA(ref tifa);
            // Only the invalid-state code 2 throws. Any other return value falls through, and tifa
            // stays "" if the native call produced no buffer.
            if (ret == (int)AdInfoError.InvalidStateError)
            {
                Log.Error("ADINFO_CSAP", "PSID is empty or has wrong length");
                throw new InvalidOperationException("PSID is empty or has wrong length");
            }
            else
            {
                Log.Info("ADINFO_CSAP", "[" + tifa + "]");
                // Each non-throwing call logs a "TIFA" usage event with category "EV004".
                WebAppIssueLogger.Send("TIFA", "EV004");
                return tifa;
            }
        }

        /// <summary>
        /// Gets the Limit Ad Tracking flag
        /// </summary>
        /// <returns>Returns if Limit Ad Tracking(LAT) is enabled or not.\n
        /// True - Enabled.\n
        /// False - Disabled.</returns>
        /// <exception cref="Exception">Thrown when failed because of permission denied.</exception>
        public static bool IsLATEnabled()
        {
            if (!PrivilegeUtil.IsAllowedStatic(AdinfoPrivilege))
            {
                Log.Error("ADINFO_CSAP", "Only allowed for apps who have requested [" + AdinfoPrivilege + "]");
                throw new Exception("Only allowed for apps who have requested [" + AdinfoPrivilege + "]");
            }
            // Once the privilege check passes, the native flag is returned unchanged.
            bool ret = Interop.Adinfo.IsLATEnabled();
            return ret;
        }

        /// <summary>
        /// Gets UUID.
        /// </summary>
        /// <returns>Returns UUID value</returns>
        public static string GetUuid()
        {
            // Unlike the other two methods, this one makes no privilege check. Each call reads or
            // creates the file, then logs a "UUID" event with category "EV005".
            string uuid = UuidManager.Get();
            WebAppIssueLogger.Send("UUID", "EV005");
            return uuid;
        }
    }
}
