using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Sso;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    /// <summary>
    /// @brief SsoInfo<para></para>
    /// This class provides Sso Login Uid Inforation.
    /// </summary>
    public sealed class SsoInfo : Singleton<SsoInfo>
    {
        private string userLoginUid = "";

        /// <summary>
        /// Gets the SSO Login Uid of User.
        /// </summary>
        /// <returns>Return the SSO Login Uid, or an empty string when it cannot be read.</returns>
        public string SsoLoginUidInfo()
        {
            // Always returns a string and never null from this method; any exception becomes an
            // empty string.
            string loginUid = "";

            try
            {
                loginUid = Tizen.TV.Service.Sso.Sso.GetLoginUid();
            }
            catch (InvalidOperationException e)
            {
                FSLogger.Debug("MESSAGE :" + e);
                loginUid = "";
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                loginUid = "";
            }

            FSLogger.Debug("loginUid : " + loginUid);

            return loginUid;
        }
    }
}
