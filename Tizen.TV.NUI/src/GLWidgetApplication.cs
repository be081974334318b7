namespace Tizen.TV.NUI
{
    /// <summary>
    /// This is an event handler for the AddKeyCombination callback.
    /// </summary>
    /// <param name="combination">The key combination type</param>
    /// <since_tizen> 9 </since_tizen>
    public delegate void KeyCombinationDelegate(KeyCombinations combination);
}
