using System;
using Tizen.Applications;
using Tizen.TV.Application.Utility;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// This class is App Launcher, It can give a Downloadable App launch from portal App,
    /// You can continent extend lunch method for your portal app.
    /// It provide default launch method we called it normal launch,as new App, bring it to top
    /// or from background to foreground,keep its previous state.
    /// </summary>
    public class AppLaunch
    {
        private const string Tag = "DownloadableApplications";
        private readonly Bridge bridge;

        /// <summary>
        /// This enum provide app launch result, if launch fail, user can check
        /// this error code to known reason.
        /// </summary>
        public enum LaunchedErrCode
        {
            /// <summary>
            /// Launch timeout, usually caused by web app process can't be created.
            /// </summary>
            TiemOut = 401,
            /// <summary>
            /// Smarthub Updating, Please try later.
            /// </summary>
            SmarthubUpdating = 402,
            /// <summary>
            /// Network issue.
            /// </summary>
            NetWork = 403,
            /// <summary>
            /// Others
            /// </summary>
            Others = 404,
            /// <summary>
            /// Mls issue
            /// </summary>
            MLS = 405,
            /// <summary>
            /// App is updating, client app can restry latter
            /// </summary>
            Updating = 406,
            /// <summary>
            /// Not support , now only for RUNTitle
            /// </summary>
            NOTSupport = 407,
            /// <summary>
            /// Download app is need uninstall
            /// </summary>
            NeedUninstall = 408
        }

        /// <summary>
        /// This enum represent launch state
        /// </summary>
        public enum LanchedState
        {
            /// <summary>
            /// App is preparing to launch and send launch signal
            /// </summary>
            LaunchStart = 0,
            /// <summary>
            /// App is lanched
            /// </summary>
            Launched = 1,
            /// <summary>
            /// App is showed
            /// </summary>
            Showed = 2,
            /// <summary>
            /// App is resumed
            /// </summary>
            Resume = 3,
            /// <summary>
            /// App resume fail, maybe it is not idle now
            /// </summary>
            ResumeFail = 4,
            /// <summary>
            /// App launch fail due to some reason
            /// </summary>
            Fail = 5
        }

        /// <summary>
        /// This enum represent app current running state, running or suspend
        /// </summary>
        public enum AppRunningStatus : uint
        {
            /// <summary>
            /// Stopped or suspend state
            /// </summary>
            STOPPED = 0x0,
            /// <summary>
            /// Is running
            /// </summary>
            RUNNING = 0x000001
        }

        /// <summary>
        /// This class is used for app status changed callback
        /// </summary>
        public class LaunchStatusChangedEventArgs
        {
            /// <summary>
            /// Appid
            /// </summary>
            public string StoreId;
            /// <summary>
            /// Running status
            /// </summary>
            public LanchedState State;
            /// <summary>
            /// Launch error code
            /// </summary>
            public LaunchedErrCode Errorcode;
            /// <summary>
            /// User data
            /// </summary>
            public IntPtr UserData;
        }

        /// <summary>
        /// This defines the callback for launch status
        /// </summary>
        /// <param name="EventArgs"></param>
        public delegate void LaunchStatusChangedEventHandler(LaunchStatusChangedEventArgs EventArgs);

        /// <summary>
        /// Launch status change event, it can notify user app launch status change
        /// </summary>
        public static event LaunchStatusChangedEventHandler LaunchStatusChanged;

        /// <summary>
        /// Runs for every launch status change reported by the bridge and re-raises it to this
        /// class's static subscribers; the event is static, so subscribers hear about launches
        /// started from any AppLaunch instance.
        /// </summary>
        private static void LaunchEventNotify(LaunchStatusChangedEventArgs eventArgs)
        {
            LaunchStatusChangedEventArgs e = eventArgs;
            Log.Debug(Tag, String.Format("StoreId = {0} Result = {1}", e.StoreId, e.State));
            // The null-conditional call makes a status change with no subscribers a no-op rather
            // than a NullReferenceException.
            LaunchStatusChanged?.Invoke(eventArgs);  
        }

        /// <summary>
        /// Stays false until the constructor has checked the privilege, so no public method can
        /// reach the native layer before that check.
        /// </summary>
        bool AllowUse = false;

        /// <summary>
        /// Constructor for app launcher
        /// </summary>
        public AppLaunch()
        {
            bridge = Bridge.Instance;
            Log.Debug(Tag, "AppLaunch in");
            // The privilege is checked once, here; every public method tests this cached flag
            // first and throws before touching the native launcher when it is false.
            AllowUse = PrivilegeUtil.IsAllowedStatic("http://developer.quavilor.com/privilege/was.platform");
            // The handler is static, so any earlier registration is removed before it is added;
            // however many instances exist, each status change is forwarded to subscribers once.
            Bridge.LaunchStatusChanged -= LaunchEventNotify;
            Bridge.LaunchStatusChanged += LaunchEventNotify;
        }

        /// <summary>
        /// Destructor for app launcher
        /// </summary>
        ~AppLaunch()
        {
           // Only logs; the handler added to Bridge.LaunchStatusChanged is static and is not
           // removed here.
           Log.Debug(Tag, "~AppLaunch in");
        }

        /// <summary>
        /// This will send a downloadable app launch request with platform defined launch mode,
        /// new App come to top, or Back ground App to foreground keep it's previous state,
        /// reference AppControl.AppControlData.AppControlDataApplicationid.APPMOD enum for more mode.
        /// </summary>
        /// <param name="launchRequest">Launch request AppControl struct
        /// You need set StoreId and Mode at least.
        /// reference AppControl.AppControlData.AppControlDataApplicationid.STOREID enum
        /// reference AppControl.AppControlData.AppControlDataApplicationid.MODE enum
        /// You can continent extend lunch method for your portal app.
        /// </param>
        /// <exception cref="DownLoadableAppException">Send launch request fail</exception>
        public void SendLaunchRequest(AppControl launchRequest)
        {
            // The overload called below checks this flag too; this early check keeps the
            // ApplicationId from being logged for an unprivileged caller.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Debug(Tag, launchRequest.ApplicationId);
            // Passes IntPtr.Zero as userData, so subscribers see IntPtr.Zero in
            // LaunchStatusChangedEventArgs.UserData for launches started this way.
            SendLaunchRequest( launchRequest, IntPtr.Zero);
        }

        /// <summary>
        /// This will send a downloadable app launch request with platform defined launch mode,
        /// new App come to top, or Back ground App to foreground keep it's previous state,
        /// reference AppControl.AppControlData.AppControlDataApplicationid.APPMOD enum for more mode.
        /// </summary>
        /// <param name="launchRequest">Launch request AppControl struct
        /// You need set StoreId and Mode at least.
        /// reference AppControl.AppControlData.AppControlDataApplicationid.STOREID enum
        /// reference AppControl.AppControlData.AppControlDataApplicationid.MODE enum
        /// You can continent extend lunch method for your portal app.
        /// </param>
        /// <param name="userData">Some user pass point to launcher module,it can return notify to user,
        /// but will not save by launcher module, user manage it</param>
        /// <exception cref="DownLoadableAppException">Send launch request fail</exception>
        public void SendLaunchRequest(AppControl launchRequest, IntPtr userData)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Start each value as an empty string so that a read that is skipped or fails still
            // leaves a value that can be passed on.
            String callerId = String.Empty;
            String payload = String.Empty;
            String operation = String.Empty;
            try
            {
                // Each optional extra is read in its own try so a failure reading CallerId does
                // not stop PayLoad or Operation from being read; on failure the value is reset to
                // an empty string before it is passed on.
                launchRequest.ExtraData.TryGet("CallerId", out callerId);
            }
            catch
            {
                callerId = String.Empty;
                Log.Debug(Tag, "Get caller id exception");
            }
            try
            {
                launchRequest.ExtraData.TryGet("PayLoad", out payload);
            }
            catch
            {
                payload = String.Empty;
                Log.Debug(Tag, "Get PayLoad id exception");
            }

            // Unlike CallerId and PayLoad, this read is not guarded, so an exception here
            // propagates to the caller before any launch call is made.
            launchRequest.ExtraData.TryGet("Operation", out operation);
            Log.Debug(Tag, String.Format("ID = {0} CallerId = {1} PayLoad = {2} Operation = {3}",
                          launchRequest.ApplicationId,  callerId, payload, operation));

            int res;
            // The operation string is compared exactly and case-sensitively; any other value,
            // including a missing "Operation" entry, falls through to the normal launch below.
            if ("RunTitle" == operation)
            {
                // Every launch variant gets the same shared handler from the bridge and the
                // caller's userData, so status callbacks for all modes come back through
                // Bridge.LaunchStatusChanged and are forwarded by LaunchEventNotify.
                res = Interop.WASLauncherAPI.WASLaunchWebAppByRuntitle(launchRequest.ApplicationId, payload, callerId,
                                                        bridge.launchandler, userData);
                 Log.Debug(Tag, "LaunchWebAppByRuntitle");
            }
            else if ("ForceLaunch" == operation)
            {
                res = Interop.WASLauncherAPI.WASForceLaunchWebApp(launchRequest.ApplicationId, payload, callerId,
                                                        bridge.launchandler, userData);
                 Log.Debug(Tag, "ForceLaunchWebApp");
            }
            else if ("DeepLink" == operation)
            {
                res = Interop.WASLauncherAPI.WASLaunchWebAppForDeepLink(launchRequest.ApplicationId, payload, callerId,
                                                        bridge.launchandler, userData);
                Log.Debug(Tag, "LaunchWebAppForDeepLink");
            }
            else if ("PreLoad" == operation)
            {
                res = Interop.WASLauncherAPI.WASLaunchWebAppForPreload(launchRequest.ApplicationId, payload, callerId,
                                                        bridge.launchandler, userData);
                 Log.Debug(Tag, "LaunchWebAppForPreload");
            }
            else if ("BackGround" == operation)
            {
                res = Interop.WASLauncherAPI.WASBackGroundLaunchWebApp(launchRequest.ApplicationId, payload, callerId,
                                                        bridge.launchandler, userData);
                Log.Debug(Tag, "BackGroundLaunchWebApp");
            }
            else if ("BackgroundAndDeeplink" == operation)
            {
                res = Interop.WASLauncherAPI.WASBgDeeplinkLaunchWebApp(launchRequest.ApplicationId, payload, callerId,
                                                        bridge.launchandler, userData);
                Log.Debug(Tag, "BackgroundAndDeeplinkLaunchWebApp");
            }
            else
            {
                res = Interop.WASLauncherAPI.WASLaunchWebApp(launchRequest.ApplicationId, payload, callerId,
                                                         bridge.launchandler, userData);
                Log.Debug(Tag, "LaunchWebApp");
            }
            
            Log.Debug(Tag, res.ToString());
            // A non-zero result only means the request could not be handed to the launcher; a
            // request that is accepted can still fail later, and that outcome arrives through
            // LaunchStatusChanged rather than as an exception.
            if (0 != res) // fail
            {
                Log.Debug(Tag, String.Format("StoreId = {0} call launch fail, res = {1}", launchRequest.ApplicationId, res));
                throw new DownLoadableAppException("Send launch " + launchRequest.ApplicationId
                                                   + " request to webappservice module fail, res = " + res);

            }
            Log.Debug(Tag, String.Format("StoreId = {0} call launch ok", launchRequest.ApplicationId));
        }

        /// <summary>
        /// Terminate downloadable app with appid.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="id">Downloadable app store id</param>
        /// <exception cref="DownLoadableAppException">Send terminate request fail</exception>
        public void TerminateApp(String id)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Any non-zero result is reported as "not launched", whatever the actual cause; the
            // raw code is included in the message so it can be told apart.
            int res = Interop.WASLauncherAPI.WASTerminateApp(id);
            if (0 != res)
            {
                Log.Debug(Tag, String.Format("Id = {0} is not launched,so can not terminate, res = {1}", id, res));
                throw new DownLoadableAppException(id + " app is not launched,so can not terminate, res = " + res);
            }
            Log.Debug(Tag, String.Format("Id = {0} call teminated ok", id));
        }

        /// <summary>
        /// Terminate downloadable app with appid with preload
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="id">store id</param>
        /// <exception cref="DownLoadableAppException">Send terminate request fail</exception>
        public void TerminateAppWithPreload(String id)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Terminates only an app started through preload; a non-zero result is reported as the
            // app not being preloaded.
            int res = Interop.WASLauncherAPI.WASTerminateAppWithPreload(id);
            if (0 != res)
            {
                Log.Debug(Tag, String.Format("Id = {0} is not preload,so can not terminate with preload, res = {1}", id, res));
                throw new DownLoadableAppException(id + " app is not preload,so can not terminate, res = " + res);
            }
            Log.Debug(Tag, String.Format("Id = {0} call teminated with preload ok", id));
        }
	
        /// <summary>
        /// Terminate downloadable app with appid.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="runtitle">Downloadable app store id</param>
        /// <exception cref="DownLoadableAppException">Send terminate request fail</exception>
        public void TerminateAppByRuntitle(String runtitle)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Targets the app by its run title rather than its store id, matching apps launched
            // with the "RunTitle" operation.
            int res = Interop.WASLauncherAPI.WASTerminateAppByRuntitle(runtitle);
            if (0 != res)
            {
                Log.Debug(Tag, String.Format("runTitle = {0} is not launched,so can not terminate with preload, res = {1}", runtitle, res));
                throw new DownLoadableAppException(runtitle + " app is not launched,so can not terminate, res = " + res);
            }
            Log.Debug(Tag, String.Format("runTitle = {0} call teminated with preload ok", runtitle));
        }

        /// <summary>
        /// Get the app running status, can run or stop
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="id">Downloadable app store id</param>
        /// <param name="status">input is use, and this method will output it</param>
        /// <exception cref="DownLoadableAppException">Downloadable app is not installed</exception>
        public void GetAppStatus(String id, out AppRunningStatus status)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // The status is written by the native call even when it fails, but callers should only
            // trust it when no exception is thrown; any non-zero result is reported as the app not
            // being installed.
            int res = Interop.WASLauncherAPI.WASGetAppStatus(id, out status);
            if (0 != res)
            {
                Log.Debug(Tag, String.Format("id = {0} app is not installed, res = {1}", id, res));
                throw new DownLoadableAppException(id + " app is not installed, res = " + res);
            }
            Log.Debug(Tag, String.Format("id = {0} status {1}", id, status));
        }

        /// <summary>
        /// Get current running downloadable app>
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="storeid">input is use, and this method will output it</param>
        /// <exception cref="DownLoadableAppException">ask for Downloadable app send fail</exception>
        public void GetCurrentShowingApp(out String storeid)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // On failure the storeid returned by the native call is still put into the exception
            // message, so that message may show whatever partial value the native layer left
            // there.
            int res = Interop.WASLauncherAPI.WASGetCurrentShowingApp( out storeid);
            if (0 != res)
            {
                Log.Debug(Tag, String.Format("send request {0} to webappservice module fail, res {1}" ,storeid, res));
                throw new DownLoadableAppException("send request " + storeid + " to webappservice module fail, res = " + res);
            }
            Log.Debug(Tag, String.Format("storeid = {0} is running" , storeid));
        }
    }
}
