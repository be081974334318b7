using Tizen.TV.Application.Utility;

namespace  Tizen.TV.DownloadableApplications
{
    public class WASUtil
    {
        private const string Tag = "DownloadableApplications";

        /// <summary>
        /// Call this api to get the memory used by app.
        /// </summary>
        /// <param name="usedMemory">The memory used by app currently.</param>
        /// <exception cref="DownLoadableAppException">
        /// Failed because the app lacks the platform privilege or the request failed.
        /// </exception>
        public void GetUsedMemory (out string usedMemory)
        {
            // The privilege check runs before the native call, so an app without the privilege
            // never reaches the web app service and gets an exception instead.
            bool rtn = PrivilegeUtil.IsAllowedStatic("http://developer.quavilor.com/privilege/was.platform");
            if (!rtn)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            else
            {
                // Any nonzero native return counts as failure; the out value set by the native
                // call is discarded because the exception replaces the return.
                if (Interop.WASUtil.WASGetUsedMemory(out usedMemory) != 0)
                {
                    Log.Debug(Tag, $"Call get usedMemeoy api fail ");
                    throw new DownLoadableAppException($"Send get used memory to Webappservice module fail");
                }
                else
                {
                    Log.Debug(Tag, $"Call get usedMemeoy api ok ");
                    // Logs the value at info level only after a zero return.
                    Log.Info(Tag, $"UsedMemeoy {usedMemory}");
                }
            }
        }

        /// <summary>
        /// Call this api to get the network speed
        /// </summary>
        /// <param name="netWorkSpeed">The network speed.</param>
        /// <exception cref="DownLoadableAppException">
        /// Failed because the app lacks the platform privilege or the request failed.
        /// </exception>
        public void GetNetWorkSpeed (out string netWorkSpeed)
        {
            // Same privilege gate as the memory query; both methods check it on every call, with
            // no caching.
            bool rtn = PrivilegeUtil.IsAllowedStatic("http://developer.quavilor.com/privilege/was.platform");
            if (!rtn)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            else
            {
                // A nonzero return is turned into an exception, so callers read netWorkSpeed only
                // after a zero return.
                if (Interop.WASUtil.WASGetNetWorkSpeed(out netWorkSpeed) != 0)
                {
                    Log.Debug(Tag, $"Call get network speed api fail ");
                    throw new DownLoadableAppException($"Send get network speed rquest to Webappservice module fail");
                }
                else
                {
                    Log.Debug(Tag, $"Call get network speed api ok ");
                    Log.Info(Tag, $"NetWorkSpeed {netWorkSpeed}");
                }
            }
        }
    }
}
