/*
 * Carries a session's user configuration together with internal session and global mutex IDs, and
 * turns them into text. ToString returns the full text, including credential values, while it logs
 * a copy that hides those values.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// This represents the session information that is used in Global mutex and shared memory
    /// </summary>
    public sealed class SessionInfo
    {
        /// <summary>
        /// UserConfigurationInfo
        /// </summary>
        public UserConfigurationInfo UserConfigurationInfo { get; set; } = null;
        internal string SessionID { get; set; } = null;
        internal string GlobalMutexID { get; set; } = null;

        /// <summary>
        /// overrides ObjectToString and dumps object having all datas.
        /// </summary>
        /// <returns>This object having all datas in string</returns>
        public override string ToString()
        {
            // UserConfigurationInfo must be non-null here, since its members are read directly and
            // a null value throws NullReferenceException.
            var buff = $"PN:[{UserConfigurationInfo.PackageName}] CPID:[{UserConfigurationInfo.ContentProviderID}] SID:[{SessionID}] GMID:[{GlobalMutexID}] ";
            var logBuff = buff;
            // Both buffers grow in step: the returned one keeps credential values, while the
            // logged one writes *** for each value, so credentials never reach the debug log.
            if(UserConfigurationInfo.UserCredentials != null)
            {
                buff += "\nUC:";
                logBuff += "\nUC:";
                foreach (var uc in UserConfigurationInfo.UserCredentials)
                {
                    buff += $"[{uc.Key}|{uc.Value}]";
                    logBuff += $"[{uc.Key}|***]";
                }
            }
            FSLogger.Debug($"SessinInfo - {logBuff}");
            return buff;
        }
    }
}
