// Stands in for the TV platform: the account sign-in (SSO); the signed-in user is device.json "sso" "loginUid".
using Tizen.StandIn;

namespace Tizen.TV.Service.Sso
{
    public static class Sso
    {
        /// <summary>The signed-in user's id, or "" when nobody is signed in.</summary>
        public static string GetLoginUid() => Device.GetString(Device.Section("sso"), "loginUid", "");

        public struct LoginInfo
        {
            public string LoginId;
        }

        /// <summary>The signed-in account (device.json "sso" "loginId"): 0 when someone is signed in, else -1.</summary>
        public static int GetLoginInfo(out LoginInfo info)
        {
            info = new LoginInfo { LoginId = Device.GetString(Device.Section("sso"), "loginId", "") };
            return string.IsNullOrEmpty(info.LoginId) ? -1 : 0;
        }
    }
}
