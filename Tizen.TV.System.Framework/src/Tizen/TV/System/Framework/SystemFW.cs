using System.ComponentModel;

namespace Tizen.TV.System.Framework
{
    /// <summary>
    /// The SystemFW class provides the ways to access the Lwipc functionality.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SystemFW
    {
    }
}
