namespace Tizen.TV.ContextAware
{
    /// <summary>
    /// Enumeration for event types.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public enum ContextAwareEventType
    {
        /// <summary>
        /// The values must match the integers that the native library sends with each callback.
        /// </summary>
        ChannelListChanged = 0, /**< The channel list change event */
        ChannelRemoved, /**< The channel removed event */
        STBChannelChanged, /**< The STB channel changed event */
        OCRStatusChanged, /**< The Auto-Tuning finish event */
        AddChnDone, /**< The channel add finish event */
        None = -1, /**< No event (a refresh of its own) */
    }

    /// <summary>
    /// Enumeration for model types.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public enum ContextAwareModelType
    {
        /// <summary>
        /// The numeric values are passed straight to the native layer, so their order must stay
        /// fixed.
        /// </summary>
        ModelMru = 0, /**< Most recently used model */
        ModelMfu, /**< Most frequently used model */
        ModelSmart, /**< Smart */
        ModelProvider, /**< The provider's channel list */
    }

    /// <summary>
    /// Enumeration for source extension types.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public enum ContextAwareSrcExtType
    {
        /// <summary>
        /// The native call receives this value as an integer, so reordering or inserting members
        /// would change which source is removed.
        /// </summary>
        SrcExtTypeAir = 0, /**< Source which is air */
        SrcExtTypeCable, /**< Source which is cable */
        SrcExtTypeSatellite, /**< Source which is satellite */
        SrcExtTypeHdmi1, /**< Source which is HDMI1 */
        SrcExtTypeHdmi2, /**< Source which is HDMI2 */
        SrcExtTypeHdmi3, /**< Source which is HDMI3 */
        SrcExtTypeHdmi4, /**< Source which is HDMI4 */
    }

    /// <summary>
    /// Enumeration for source types.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public enum ContextAwareSrcType
    {
        /// <summary>
        /// The values are shared with the native library through CS_SetSourceAndModel, so they must
        /// not change.
        /// </summary>
        SrcTypeRF = 0, /**< RF type */
        SrcTypeSTB, /**< STB type */
        SrcTypeAll, /**< All */
        SrcTypeMedia, /**< Media (storage) type */
    }
}

internal static partial class Interop
{
    internal static partial class Libraries
    {
        /// <summary>
        /// Absolute path with a major version suffix, loaded by every DllImport in the bridge.
        /// </summary>
        public const string Bridge = "/usr/lib/libcontext-aware-api.so.1";
    }
}
