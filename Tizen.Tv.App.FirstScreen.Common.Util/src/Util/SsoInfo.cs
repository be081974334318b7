/*
 * Fetches the single sign-on login uid from the Sso service and returns an empty string when the
 * call throws.
 */
#pragma warning disable 1591

using Tizen.TV.Service.Sso;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public sealed class SsoInfo : Singleton<SsoInfo>
    {
        private string userLoginUid = "";

        public string SsoLoginUidInfo()
        {
                string loginUid = "";
                try
                {
                    loginUid = Sso.GetLoginUid();
                }
                catch (System.InvalidOperationException e)
                {
                    Logger.Debug("MESSAGE :" + e);
                    loginUid = "";
                }
                catch (System.Exception e)
                {
                    Logger.Exception(e);
                    loginUid = "";
                }

                Logger.Debug($"loginUid : {loginUid}");

                return loginUid;
        }
    }
}
