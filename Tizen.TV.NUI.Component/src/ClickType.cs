namespace Tizen.TV.NUI
{
    /// <summary>
    /// Type of click.
    /// </summary>
    internal enum ClickType
    {
        /// <summary>
        /// Click by touch
        /// </summary>
        Touch,
        /// <summary>
        /// Click by key
        /// </summary>
        Key
    }
}
