namespace Tizen.TV.NUI
{
    /// <summary>
    /// The key combinations the native key-combination handler reports. The values are the native
    /// side's; it passes them to KeyCombinationDelegate as they are.
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    public enum KeyCombinations
    {
    }
}
