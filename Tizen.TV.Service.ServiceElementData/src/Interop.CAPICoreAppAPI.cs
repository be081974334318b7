internal static partial class Interop
{
    internal static partial class CoreAppServiceAPI
    {
        /// <summary>
        /// Returns the subtitle count as an int from the native library, with no managed-side check
        /// on the value.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport(Libraries.CapiCoreAppAPI, EntryPoint = "" +
            "get_size_of_subtitle_list")]
        internal static extern int get_size_of_subtitle_list();

        [global::System.Runtime.InteropServices.DllImport(Libraries.CapiCoreAppAPI, EntryPoint = "" +
            "get_size_of_audio_list")]
        internal static extern int get_size_of_audio_list();

        /// <summary>
        /// The language code comes back as an int, not a string, and the index is passed through
        /// unchecked.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport(Libraries.CapiCoreAppAPI, EntryPoint = "" +
            "get_subtitle_language_code_for_index")]
        internal static extern int get_subtitle_language_code_for_index(int index);

        [global::System.Runtime.InteropServices.DllImport(Libraries.CapiCoreAppAPI, EntryPoint = "" +
            "get_audio_language_code_for_index")]
        internal static extern int get_audio_language_code_for_index(int index);

        /// <summary>
        /// Declared Cdecl, unlike the count and language-code imports. The native int is read
        /// directly as the enum, so values outside its members pass through.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport(Libraries.CapiCoreAppAPI, EntryPoint = "" +
            "get_audio_encoding_for_index", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern ServiceEncodingType.AudioEncoding get_audio_encoding_for_index(int index);

        /// <summary>
        /// Like the audio encoding import, the native value maps straight onto SubtitleMode.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport(Libraries.CapiCoreAppAPI, EntryPoint = "" +
            "get_subtitle_mode_for_index", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern ServiceEncodingType.SubtitleMode get_subtitle_mode_for_index(int index);
    }
}
