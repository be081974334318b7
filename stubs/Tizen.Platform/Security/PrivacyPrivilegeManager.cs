// Stands in for the TV platform: the Tizen.Security namespace, which 077 imports; none of its members is called.
namespace Tizen.Security
{
    /// <summary>Marks the namespace, which callers import.</summary>
    internal static class SecurityNamespace
    {
    }
}
