// Stands in for the TV platform: the account sign-in (SSO); the signed-in user is device.json "sso" "loginUid".
using Tizen.StandIn;

namespace Tizen.TV.Service.Sso
{
    public static class Sso
    {
        /// <summary>The signed-in user's id, or "" when nobody is signed in.</summary>
        public static string GetLoginUid() => Device.GetString(Device.Section("sso"), "loginUid", "");
    }
}
