// Stands in for the TV platform: the Tizen.Security namespace, which 077 imports; none of its members is called.
namespace Tizen.Security
{
    public static class PrivacyPrivilegeManager
    {
    }
}
