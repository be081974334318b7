/*
 * Binds the native parameter objects that configure content agent operations: general list
 * parameters, page style, share, share user data, playlist file, playlist item, comment, like and
 * detail. Each kind is created by a Create call that writes the handle through its ref argument,
 * filled with setters, read back with getters where they exist, and released by the matching
 * Destroy call. String getters come in two forms: a raw extern that receives a native char
 * pointer, and a public overload that copies the text into a managed string and frees the pointer
 * with Interop.Libc.Free. Numeric, bool and enum getters write through ref parameters directly.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    internal static partial class Interop
    {
        /// <summary>
        /// Every member binds an export by its EntryPoint string, so the C# method names can be
        /// renamed without touching native code, but the EntryPoint strings cannot.
        /// </summary>
        internal static class CSFType
        {
            /// <summary>
            /// The native side writes the new handle into pParam. Nothing here verifies that a
            /// handle was written, so check the returned ErrorCode before using it, for example
            /// before passing it to CSFAgent.RequestList.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_create_general_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CreateGeneralParam( ref GeneralParamHandle pParam);

            /// <summary>
            /// The handle goes by value, so the caller's variable still holds the same value
            /// afterwards; discarding it is left to the caller.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_destroy_general_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DestroyGeneralParam( GeneralParamHandle param);

            /// <summary>
            /// Creates the page style object that CSFAgent.SetPageStyle consumes; fill it with the
            /// SetPageStyle setters first.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_create_page_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CreatePageParam(ref PageParamHandle pParam);

            /// <summary>
            /// Releases a handle from CreatePageParam.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_destroy_page_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DestroyPageParam(PageParamHandle param);

            /// <summary>
            /// Creates the share object that CSFAgent.BatchProcess takes as its share argument.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_create_share_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CreateShareParam(ref ShareParamHandle pParam);

            /// <summary>
            /// Releases a handle from CreateShareParam.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_destroy_share_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DestroyShareParam(ShareParamHandle param);

            /// <summary>
            /// Creates the object that carries the completion callback and user pointer for
            /// CSFAgent.BatchProcess; set them with SetShareUserDataCB and SetShareUserDataUdata.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_create_share_user_data_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CreateShareUserDataParam(ref ShareUserDataParamHandle pParam);

            /// <summary>
            /// Releases the user-data object. The delegate set on it must still stay referenced by
            /// managed code for as long as native code can call it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_destroy_share_user_data_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DestroyShareUserDataParam(ShareUserDataParamHandle param);

            /// <summary>
            /// Creates the playlist file descriptor that CSFPlayList.Exist, Create and Open read.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_create_playlist_file_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CreatePlaylistFileParam(ref PlaylistFileParamHandle pParam);

            /// <summary>
            /// Releases a handle from CreatePlaylistFileParam.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_destroy_playlist_file_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DestroyPlaylistFileParam(PlaylistFileParamHandle param);

            /// <summary>
            /// Creates a playlist item object: CSFPlayList.AddItem reads from it, and
            /// CSFPlayList.GetItem fills it in.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_create_playlist_item_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CreatePlaylistItemParam(ref PlaylistItemParamHandle pParam);

            /// <summary>
            /// Releases a handle from CreatePlaylistItemParam.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_destroy_playlist_item_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DestroyPlaylistItemParam(PlaylistItemParamHandle param);

            /// <summary>
            /// Creates the comment object filled by SetCommentSource, SetCommentComment and
            /// SetCommentUserData.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_create_comment_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CreateCommentParam(ref CommentParamHandle pParam);

            /// <summary>
            /// Releases a handle from CreateCommentParam.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_destroy_comment_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DestroyCommentParam(CommentParamHandle param);

            /// <summary>
            /// Creates the like object, which carries a source, user data and a like flag.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_create_like_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CreateLikeParam(ref LikeParamHandle pParam);

            /// <summary>
            /// Releases a handle from CreateLikeParam.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_destroy_like_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DestroyLikeParam(LikeParamHandle param);

            /// <summary>
            /// Creates the detail object, which carries a source, user data and a page index.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_create_detail_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode CreateDetailParam(ref DetailParamHandle pParam);

            /// <summary>
            /// Releases a handle from CreateDetailParam.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_destroy_detail_param", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode DestroyDetailParam(DetailParamHandle param);

            /// <summary>
            /// Like every string setter here, the text is copied into a temporary native buffer for
            /// this call only, so the library must copy it to keep it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_plugin", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralPlugin( 
                GeneralParamHandle param,
                string szPluginName);

            /// <summary>
            /// Sets the source text; GetGeneralSource returns a fresh managed copy of it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_source", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralSource( 
                GeneralParamHandle param, 
                string szSource);

            /// <summary>
            /// The path is forwarded as given, with no normalization on the managed side.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_path", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralPath( 
                GeneralParamHandle param, 
                string szPath);

            /// <summary>
            /// The folder id is passed as opaque text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_folder_id", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralFolderId( 
                GeneralParamHandle param, 
                string szFolderId);

            /// <summary>
            /// The content type is text here, unlike the MediaType enum used by
            /// CSFAgent.GetItemCountByType, so its accepted values are defined only natively.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_content_type", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralContentType( 
                GeneralParamHandle param,
                string szContentType);

            /// <summary>
            /// The sort category is text; its accepted values are not checked here.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_sort_category", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralSortCategory( 
                GeneralParamHandle param, 
                string szSortCategory);

            /// <summary>
            /// Sets the filter text; SetGeneralFilterDataType sets its companion data type
            /// separately.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_filter", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralFilter(
                GeneralParamHandle param, 
                string szFilter);

            /// <summary>
            /// Sets the data type that goes with the filter text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_filter_data_type", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralFilterDataType( 
                GeneralParamHandle param, 
                string szFilterDataType);

            /// <summary>
            /// This user data is text, unlike the raw IntPtr user pointers passed to callbacks
            /// elsewhere.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_user_data", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralUserData( 
                GeneralParamHandle param, 
                string szUserData);

            /// <summary>
            /// CSFAgent.PreparePlayData also returns prepare data as a string, so both sides carry
            /// it as text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_prepare_data", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralPrepareData( 
                GeneralParamHandle param, 
                string szPreparedata);

            /// <summary>
            /// The method and export say mode name while the parameter is named szModelName; the
            /// EntryPoint string is what binds.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_mode_name", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralModeName( 
                GeneralParamHandle param, 
                string szModelName);

            /// <summary>
            /// The keyword is passed as a null-terminated native string.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_key_word", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralKeyWord( 
                GeneralParamHandle param,
                string szKeyword);

            /// <summary>
            /// Sets a playlist name on the general parameter; the share parameter has its own
            /// SetSharePlaylistName.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_playlist_name", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralPlaylistName( 
                GeneralParamHandle param, 
                string szPlayListName);

            /// <summary>
            /// Sets the language id text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_lang_id", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralLangId( 
                GeneralParamHandle param, 
                string szLangID);

            /// <summary>
            /// Sets the access token text; the share parameter has its own SetShareAccessToken.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_access_token", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralAccessToken( 
                GeneralParamHandle param, 
                string szAccessToken);

            /// <summary>
            /// Sets the device id text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_duid", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralDuid( 
                GeneralParamHandle param, 
                string szDUID);

            /// <summary>
            /// Sets the country text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_country", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralCountry( 
                GeneralParamHandle param, 
                string szCountry);

            /// <summary>
            /// Sets the extension text; CSFAgent.RequestFolderThumbnailPathV2 takes an extension
            /// too, but as a direct argument.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_extension", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralExtension( 
                GeneralParamHandle param, 
                string szExtension);

            /// <summary>
            /// Sent as a 32-bit int with no range check here, so a negative count reaches native
            /// code as it is.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_prefetch_num", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralPrefetchNum( 
                GeneralParamHandle param, 
                int nPrefectchNum);

            /// <summary>
            /// Sent as a plain int; GetGeneralWindowSize reads it back.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_window_size", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralWindowSize( 
                GeneralParamHandle param, 
                int nWindowSize);

            /// <summary>
            /// Sent as a plain int; the managed side gives it no meaning.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_bus_value", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralBusValue( 
                GeneralParamHandle param, 
                int nBusValue);

            /// <summary>
            /// Sent as a plain int; GetGeneralDeviceValue reads it back.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_device_value", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralDeviceValue( 
                GeneralParamHandle param, 
                int nDeviceValue);

            /// <summary>
            /// The bool crosses as a 4-byte integer, where 0 means false and any other value means
            /// true.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_is_uhd_meta", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralIsUhdMeta( 
                GeneralParamHandle param, 
                bool bIsUHDMeta);

            /// <summary>
            /// Uses the same 4-byte bool marshaling as SetGeneralIsUhdMeta.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_update_uhd_meta", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralUpdateUhdMeta( 
                GeneralParamHandle param, 
                bool bUpdateFlag);

            /// <summary>
            /// DataStyle crosses as its enum integer, so its values must match the native
            /// enumeration.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_data_style", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralDataStyle( 
                GeneralParamHandle param, 
                DataStyle eDataStyle);

            /// <summary>
            /// The pointer is passed unmarshaled, so whatever it points to must stay valid as long
            /// as native code may use it. GetGeneralServiceProvider hands it back as an IntPtr.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_general_service_provider", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetGeneralServiceProvider( 
                GeneralParamHandle param, 
                IntPtr pServiceProvider);
            
            /// <summary>
            /// Raw getter: receives a pointer to a C string, which the public overload below frees.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_plugin", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralPlugin(
                GeneralParamHandle param, 
                ref IntPtr szPluginName);
            
            /// <summary>
            /// Calls the raw export, copies the returned text into szPluginName, frees the native
            /// buffer and returns the ErrorCode unchanged.
            /// </summary>
            public static ErrorCode GetGeneralPlugin(GeneralParamHandle param, ref string szPluginName)
            {
                // Starting at zero lets the check below detect whether any pointer was written.
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralPlugin(param, ref intPtr);
                // With no pointer back, szPluginName keeps what the caller passed in; for example,
                // an empty string stays empty.
                if (intPtr != IntPtr.Zero)
                {
                    // The copy must happen before the free on the next line; reversing the two
                    // would read released memory.
                    szPluginName = Marshal.PtrToStringAnsi(intPtr);
                    // Runs for any non-zero pointer whatever the result, so the buffer is released
                    // even on a non-success status.
                    Interop.Libc.Free(intPtr);
                }

                // Callers must check this status themselves, since szPluginName may already have
                // been replaced.
                return result;
            }

            /// <summary>
            /// Raw form of the source getter; kept private so the pointer never escapes.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_source", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralSource(
                GeneralParamHandle param, 
                ref IntPtr szSource);

            /// <summary>
            /// Returns the source set by SetGeneralSource as a managed string; a null native result
            /// leaves szSource as it was.
            /// </summary>
            public static ErrorCode GetGeneralSource(GeneralParamHandle param, ref string szSource)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralSource(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szSource = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw path getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_path", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralPath(
                GeneralParamHandle param, 
                ref IntPtr szPath);

            /// <summary>
            /// Copies the path and frees the native buffer; the ErrorCode is passed back untouched.
            /// </summary>
            public static ErrorCode GetGeneralPath(GeneralParamHandle param, ref string szPath)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralPath(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szPath = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw folder id getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_folder_id", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralFolderId(
                GeneralParamHandle param, 
                ref IntPtr szFolderId);

            /// <summary>
            /// A zero pointer from native code leaves szFolderId unchanged.
            /// </summary>
            public static ErrorCode GetGeneralFolderId(GeneralParamHandle param, ref string szFolderId)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralFolderId(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szFolderId = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw content type getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_content_type", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralContentType(
                GeneralParamHandle param,
                ref IntPtr szContentType);

            /// <summary>
            /// Returns the content type text set by SetGeneralContentType.
            /// </summary>
            public static ErrorCode GetGeneralContentType(GeneralParamHandle param, ref string szContentType)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralContentType(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szContentType = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw sort category getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_sort_category", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralSortCategory(
                GeneralParamHandle param, 
                ref IntPtr szSortCategory);

            /// <summary>
            /// Copies the sort category before releasing the native memory.
            /// </summary>
            public static ErrorCode GetGeneralSortCategory(GeneralParamHandle param, ref string szSortCategory)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralSortCategory(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szSortCategory = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw filter getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_filter", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralFilter(
                GeneralParamHandle param, 
                ref IntPtr szFilter);

            /// <summary>
            /// Returns the filter text; read its data type with GetGeneralFilterDataType.
            /// </summary>
            public static ErrorCode GetGeneralFilter(GeneralParamHandle param, ref string szFilter)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralFilter(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szFilter = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw filter data type getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_filter_data_type", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralFilterDataType(
                GeneralParamHandle param, 
                ref IntPtr szFilterDataType);

            /// <summary>
            /// A result that is not a success code can still come with a string, which is then
            /// still copied and freed.
            /// </summary>
            public static ErrorCode GetGeneralFilterDataType(GeneralParamHandle param, ref string szFilterDataType)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralFilterDataType(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szFilterDataType = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw user data getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_user_data", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralUserData(
                GeneralParamHandle param, 
                ref IntPtr szUserData);

            /// <summary>
            /// Returns the text user data set by SetGeneralUserData.
            /// </summary>
            public static ErrorCode GetGeneralUserData(GeneralParamHandle param, ref string szUserData)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralUserData(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szUserData = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw prepare data getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_prepare_data", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralPrepareData(
                GeneralParamHandle param, 
                ref IntPtr szPreparedata);

            /// <summary>
            /// Copies the prepare data text and frees the native buffer.
            /// </summary>
            public static ErrorCode GetGeneralPrepareData(GeneralParamHandle param, ref string szPreparedata)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralPrepareData(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szPreparedata = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw mode name getter, bound by its export name.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_mode_name", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralModeName(
                GeneralParamHandle param, 
                ref IntPtr szModelName);

            /// <summary>
            /// The ref parameter is named szModelName, but the text comes from the mode name
            /// export.
            /// </summary>
            public static ErrorCode GetGeneralModeName(GeneralParamHandle param, ref string szModelName)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralModeName(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szModelName = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw keyword getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_key_word", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralKeyWord(
                GeneralParamHandle param, 
                ref IntPtr szKeyword);

            /// <summary>
            /// Returns the keyword; if nothing was set and native code returns no pointer,
            /// szKeyword stays as passed.
            /// </summary>
            public static ErrorCode GetGeneralKeyWord(GeneralParamHandle param, ref string szKeyword)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralKeyWord(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szKeyword = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw playlist name getter for the general parameter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_playlist_name", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralPlaylistName(
                GeneralParamHandle param, 
                ref IntPtr szPlayListName);

            /// <summary>
            /// Returns the general playlist name, which is separate from the one on the share
            /// parameter.
            /// </summary>
            public static ErrorCode GetGeneralPlaylistName(GeneralParamHandle param, ref string szPlayListName)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralPlaylistName(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szPlayListName = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }
            /// <summary>
            /// Raw language id getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_lang_id", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralLangId(
                GeneralParamHandle param, 
                ref IntPtr szLangID);

            /// <summary>
            /// Copies the language id and releases the native string.
            /// </summary>
            public static ErrorCode GetGeneralLangId(GeneralParamHandle param, ref string szLangID)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralLangId(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szLangID = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw access token getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_access_token", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralAccessToken(
                GeneralParamHandle param, 
                ref IntPtr szAccessToken);

            /// <summary>
            /// Returns a fresh managed copy of the token each call, and the native buffer is freed.
            /// </summary>
            public static ErrorCode GetGeneralAccessToken(GeneralParamHandle param, ref string szAccessToken)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralAccessToken(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szAccessToken = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw device id getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_duid", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralDuid(
                GeneralParamHandle param, 
                ref IntPtr szDUID);

            /// <summary>
            /// Copies the device id text and frees the buffer.
            /// </summary>
            public static ErrorCode GetGeneralDuid(GeneralParamHandle param, ref string szDUID)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralDuid(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szDUID = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw country getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_country", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralCountry(
                GeneralParamHandle param, 
                ref IntPtr szCountry);

            /// <summary>
            /// Returns the country text set by SetGeneralCountry.
            /// </summary>
            public static ErrorCode GetGeneralCountry(GeneralParamHandle param, ref string szCountry)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralCountry(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szCountry = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw extension getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_extension", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetGeneralExtension(
                GeneralParamHandle param, 
                ref IntPtr szExtension);

            /// <summary>
            /// Copies the extension and frees the native buffer, keeping the caller's value when
            /// none is returned.
            /// </summary>
            public static ErrorCode GetGeneralExtension(GeneralParamHandle param, ref string szExtension)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetGeneralExtension(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szExtension = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Writes through pnPrefectchNum; a failing call may leave the caller's initial value
            /// in place.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_prefetch_num", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetGeneralPrefetchNum( 
                GeneralParamHandle param, 
                ref int pnPrefectchNum);

            /// <summary>
            /// Reads back the window size as a 32-bit int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_window_size", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetGeneralWindowSize( 
                GeneralParamHandle param, 
                ref int pnWindowSize);

            /// <summary>
            /// Reads back the bus value as a 32-bit int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_bus_value", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetGeneralBusValue( 
                GeneralParamHandle param, 
                ref int pnBusValue);

            /// <summary>
            /// Reads back the device value as a 32-bit int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_device_value", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetGeneralDeviceValue( 
                GeneralParamHandle param, 
                ref int pnDeviceValue);

            /// <summary>
            /// Writes a 4-byte bool into pbIsUHDMeta.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_is_uhd_meta", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetGeneralIsUhdMeta( 
                GeneralParamHandle param, 
                ref bool pbIsUHDMeta);

            /// <summary>
            /// Reads the flag stored by SetGeneralUpdateUhdMeta.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_update_uhd_meta", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetGeneralUpdateUhdMeta( 
                GeneralParamHandle param, 
                ref bool pbUpdateFlag);

            /// <summary>
            /// Writes the enum integer into peDataStyle; a value outside DataStyle's members still
            /// converts without error.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_data_style", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetGeneralDataStyle( 
                GeneralParamHandle param, 
                ref DataStyle peDataStyle);

            /// <summary>
            /// Returns the stored pointer as an IntPtr; nothing in this class converts or frees it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_general_service_provider", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetGeneralServiceProvider( 
                GeneralParamHandle param, 
                ref IntPtr ppServiceProvider);

            /// <summary>
            /// The mask is sent as a plain int; any bit meaning is defined natively.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_page_style_mask", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPageStyleMask( 
                PageParamHandle param, 
                int nMask);

            /// <summary>
            /// PageOrder crosses as its enum integer.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_page_style_order", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPageStyleOrder( 
                PageParamHandle param, 
                PageOrder eOrder);

            /// <summary>
            /// Sets which group the page style refers to, as a plain int index.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_page_style_group_index", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPageStyleGroupIndex( 
                PageParamHandle param, 
                int nGroupIndex);

            /// <summary>
            /// Sets the row count as a plain int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_page_style_row", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPageStyleRow( 
                PageParamHandle param, 
                int nRow);

            /// <summary>
            /// Sets the column count as a plain int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_page_style_column", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPageStyleColumn( 
                PageParamHandle param, 
                int nColumn);

            /// <summary>
            /// Sets the padding flag, which crosses as a 4-byte bool.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_page_style_padding", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPageStylePadding( 
                PageParamHandle param, 
                bool bNeedPadding);

            /// <summary>
            /// Reads back the mask through pnMask.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_page_style_mask", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPageStyleMask( 
                PageParamHandle param, 
                ref int pnMask);

            /// <summary>
            /// Reads back the order through peOrder.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_page_style_order", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPageStyleOrder( 
                PageParamHandle param, 
                ref PageOrder peOrder);

            /// <summary>
            /// Reads back the group index through pnGroupIndex.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_page_style_group_index", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPageStyleGroupIndex( 
                PageParamHandle param, 
                ref int pnGroupIndex);

            /// <summary>
            /// Reads back the row count through pnRow.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_page_style_row", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPageStyleRow( 
                PageParamHandle param, 
                ref int pnRow);

            /// <summary>
            /// Reads back the column count through pnColumn.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_page_style_column", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPageStyleColumn( 
                PageParamHandle param, 
                ref int pnColumn);

            /// <summary>
            /// Reads back the padding flag through pbNeedPadding.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_page_style_padding", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPageStylePadding( 
                PageParamHandle param, 
                ref bool pbNeedPadding);

            /// <summary>
            /// Sets the destination device path for a batch job; the text is copied only for the
            /// call.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_dest_dev_path", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareDestDevPath( 
                ShareParamHandle param, 
                string szDestDevPath);

            /// <summary>
            /// Sets the user id text of the share object.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_user_id", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareUserId( 
                ShareParamHandle param, 
                string szUserId);

            /// <summary>
            /// Sets the request URL text, with no URL validation on the managed side.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_request_url", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareRequestUrl( 
                ShareParamHandle param, 
                string szRequestURL);

            /// <summary>
            /// The password crosses as plain text in a temporary native buffer.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_passwd", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetSharePasswd( 
                ShareParamHandle param, 
                string szPasswd);

            /// <summary>
            /// Sets the share's own access token, separate from the general parameter's.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_access_token", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareAccessToken(
                ShareParamHandle param, 
                string szAccessToken);

            /// <summary>
            /// Sets the access id text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_access_id", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareAccessId(
                 ShareParamHandle param, 
                string szAccessID);

            /// <summary>
            /// Sets the instance id text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_ra_instance_id", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareRaInstanceId(
                ShareParamHandle param, 
                string szRaIinstanceId);

            /// <summary>
            /// Sets the group id text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_ra_group_id", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareRaGroupId(
                ShareParamHandle param, 
                string szRaGroupId);

            /// <summary>
            /// Sets the peer id text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_ra_peer_id", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareRaPeerId(
                ShareParamHandle param, 
                string szRaPeerId);

            /// <summary>
            /// Sets the device id text used by the share object.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_dlna_device_id", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareDlnaDeviceId(
                ShareParamHandle param, 
                string szDLNADeviceID);

            /// <summary>
            /// Sets the mount path text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_mount_path", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareMountPath(
                ShareParamHandle param, 
                string szMountPath);

            /// <summary>
            /// Sets the playlist name on the share object.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_playlist_name", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetSharePlaylistName(
                ShareParamHandle param, 
                string szPlayListName);

            /// <summary>
            /// DevType crosses as its enum integer, even though the parameter name starts with n.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_source_dev_type", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareSourceDevType(
                ShareParamHandle param, 
                DevType nSourceDevType);

            /// <summary>
            /// Sets the destination device type, using the same enum marshaling as the source type.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_dest_dev_type", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareDestDevType(
                ShareParamHandle param, 
                DevType nDestDevType);

            /// <summary>
            /// Sets the lock flag, which crosses as a 4-byte bool.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_lock", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareLock(
                ShareParamHandle param, 
                bool bLock);

            /// <summary>
            /// Passed as a raw pointer with no marshaling, so its target must stay valid while
            /// native code may use it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_dlna_service_provider", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareDlnaServiceProvider(
                ShareParamHandle param, 
                IntPtr pServiceProvider);

            /// <summary>
            /// Raw destination path getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_dest_dev_path", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetShareDestDevPath(
                ShareParamHandle param, 
                ref IntPtr szDestDevPath);

            /// <summary>
            /// Returns the destination path as a managed string. For example, if native code
            /// returns the bytes of "/mnt/a" followed by a zero byte, szDestDevPath becomes
            /// "/mnt/a" and those bytes are freed.
            /// </summary>
            public static ErrorCode GetShareDestDevPath(ShareParamHandle param, ref string szDestDevPath)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetShareDestDevPath(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szDestDevPath = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw user id getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_user_id", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetShareUserId(
                ShareParamHandle param, 
                ref IntPtr szUserId);

            /// <summary>
            /// Copies the user id and frees the native buffer.
            /// </summary>
            public static ErrorCode GetShareUserId(ShareParamHandle param, ref string szUserId)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetShareUserId(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szUserId = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw request URL getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_request_url", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetShareRequestUrl(
                ShareParamHandle param, 
                ref IntPtr szRequestURL);

            /// <summary>
            /// Returns the URL text; szRequestURL is unchanged when no pointer comes back.
            /// </summary>
            public static ErrorCode GetShareRequestUrl(ShareParamHandle param, ref string szRequestURL)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetShareRequestUrl(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szRequestURL = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw password getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_passwd", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetSharePasswd(
                ShareParamHandle param, 
                ref IntPtr szPasswd);

            /// <summary>
            /// Copies the password into a managed string before the native buffer is freed.
            /// </summary>
            public static ErrorCode GetSharePasswd(ShareParamHandle param, ref string szPasswd)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetSharePasswd(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szPasswd = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw access token getter for the share object.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_access_token", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetShareAccessToken(
                ShareParamHandle param, 
                ref IntPtr szAccessToken);

            /// <summary>
            /// Returns the share's access token and frees the native copy.
            /// </summary>
            public static ErrorCode GetShareAccessToken(ShareParamHandle param, ref string szAccessToken)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetShareAccessToken(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szAccessToken = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw access id getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_access_id", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetShareAccessId(
                ShareParamHandle param, 
                ref IntPtr szAccessID);

            /// <summary>
            /// Copies the access id and frees the native buffer.
            /// </summary>
            public static ErrorCode GetShareAccessId(ShareParamHandle param, ref string szAccessID)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetShareAccessId(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szAccessID = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw instance id getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_ra_instance_id", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetShareRaInstanceId(
                ShareParamHandle param, 
                ref IntPtr szRaIinstanceId);

            /// <summary>
            /// Returns the instance id text; the parameter spelling szRaIinstanceId is only a name.
            /// </summary>
            public static ErrorCode GetShareRaInstanceId(ShareParamHandle param, ref string szRaIinstanceId)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetShareRaInstanceId(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szRaIinstanceId = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw group id getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_ra_group_id", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetShareRaGroupId(
                ShareParamHandle param, 
                ref IntPtr szRaGroupId);

            /// <summary>
            /// Copies the group id and frees the native buffer.
            /// </summary>
            public static ErrorCode GetShareRaGroupId(ShareParamHandle param, ref string szRaGroupId)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetShareRaGroupId(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szRaGroupId = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw peer id getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_ra_peer_id", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetShareRaPeerId(
                ShareParamHandle param, 
                ref IntPtr szRaPeerId);

            /// <summary>
            /// Returns the peer id text set by SetShareRaPeerId.
            /// </summary>
            public static ErrorCode GetShareRaPeerId(ShareParamHandle param, ref string szRaPeerId)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetShareRaPeerId(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szRaPeerId = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw device id getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_dlna_device_id", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetShareDlnaDeviceId(
                ShareParamHandle param, 
                ref IntPtr szDLNADeviceID);

            /// <summary>
            /// Copies the device id and frees the native buffer.
            /// </summary>
            public static ErrorCode GetShareDlnaDeviceId(ShareParamHandle param, ref string szDLNADeviceID)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetShareDlnaDeviceId(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szDLNADeviceID = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw mount path getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_mount_path", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetShareMountPath(
                ShareParamHandle param, 
                ref IntPtr szMountPath);

            /// <summary>
            /// Returns the mount path; on a zero pointer szMountPath keeps its previous value.
            /// </summary>
            public static ErrorCode GetShareMountPath(ShareParamHandle param, ref string szMountPath)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetShareMountPath(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szMountPath = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw playlist name getter for the share object.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_playlist_name", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetSharePlaylistName(
                ShareParamHandle param, 
                ref IntPtr szPlayListName);

            /// <summary>
            /// Copies the share playlist name and frees the native buffer.
            /// </summary>
            public static ErrorCode GetSharePlaylistName(ShareParamHandle param, ref string szPlayListName)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetSharePlaylistName(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szPlayListName = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Writes the enum integer into pnSourceDevType.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_source_dev_type", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetShareSourceDevType(
                ShareParamHandle param, 
                ref DevType pnSourceDevType);

            /// <summary>
            /// Writes the enum integer into pnDestDevType.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_dest_dev_type", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetShareDestDevType(
                ShareParamHandle param, 
                ref DevType pnDestDevType);

            /// <summary>
            /// The C# name is the export name itself; it writes the 4-byte lock flag into pbLock.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_lock", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode csf_param_get_share_lock(
                ShareParamHandle param, 
                ref bool pbLock);

            /// <summary>
            /// Returns the stored pointer unconverted; nothing here frees it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_share_dlna_service_provider", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetShareDlnaServiceProvider(
                ShareParamHandle param, 
                ref IntPtr ppServiceProvider);

            /// <summary>
            /// The user pointer is passed through as a raw IntPtr with no marshaling.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_user_data_udata", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareUserDataUdata(
                ShareUserDataParamHandle param, 
                IntPtr pUserData);

            /// <summary>
            /// The delegate becomes a native function pointer; keep a managed reference to it as
            /// long as the batch job can still call it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_share_user_data_cb", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetShareUserDataCB(
                ShareUserDataParamHandle param, 
                ShareNetCompleteCB cb);

            /// <summary>
            /// Sets the playlist file path read by the CSFPlayList calls.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_file_path", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistFilePath(
                PlaylistFileParamHandle param, 
                string szPath);

            /// <summary>
            /// Sets the playlist file name text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_file_name", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistFileName(  
                PlaylistFileParamHandle param, 
                string szName);

            /// <summary>
            /// Sets the item limit as a plain int; it is not range-checked here.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_file_max_item_count", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistFileMaxItemCount(  
                PlaylistFileParamHandle param, 
                int nMaxItemCount);

            /// <summary>
            /// Raw playlist path getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_file_path", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistFilePath(
                PlaylistFileParamHandle param, 
                ref IntPtr szPath);

            /// <summary>
            /// Copies the playlist file path and frees the native buffer.
            /// </summary>
            public static ErrorCode GetPlaylistFilePath(PlaylistFileParamHandle param, ref string szPath)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistFilePath(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szPath = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw playlist name getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_file_name", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistFileName(
                PlaylistFileParamHandle param, 
                ref IntPtr szName);

            /// <summary>
            /// Returns the file name set by SetPlaylistFileName.
            /// </summary>
            public static ErrorCode GetPlaylistFileName(PlaylistFileParamHandle param, ref string szName)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistFileName(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szName = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Reads back the item limit through pnMaxItemCount.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_file_max_item_count", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistFileMaxItemCount(  
                PlaylistFileParamHandle param, 
                ref int pnMaxItemCount);

            /// <summary>
            /// Sets the media id text that identifies the item.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_media_id", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemMediaId( 
                PlaylistItemParamHandle param, 
                string szMediaId);

            /// <summary>
            /// Sets the title text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_title", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemTitle( 
                PlaylistItemParamHandle param, 
                string szTitle);

            /// <summary>
            /// Sets the file path text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_path", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemPath( 
                PlaylistItemParamHandle param,
                string szFilePath);

            /// <summary>
            /// Sets the MIME type text, with no format check here.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_mime_type", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemMimeType( 
                PlaylistItemParamHandle param, 
                string szMimeType);

            /// <summary>
            /// Sets the artist text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_artist", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemArtist( 
                PlaylistItemParamHandle param, 
                string szArtist);

            /// <summary>
            /// Sets the album text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_album", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemAlbum( 
                PlaylistItemParamHandle param, 
                string szAlbum);

            /// <summary>
            /// Sets the genre text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_genre", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemGenre( 
                PlaylistItemParamHandle param, 
                string szGenre);

            /// <summary>
            /// The year is carried as text, not as an integer.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_year", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemYear( 
                PlaylistItemParamHandle param, 
                string szYear);

            /// <summary>
            /// Sets the thumbnail path text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_thumbnail_path", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemThumbnailPath( 
                PlaylistItemParamHandle param, 
                string szThumbnailPath);

            /// <summary>
            /// Sets the location tag text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_location_tag", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemLocationTag( 
                PlaylistItemParamHandle param, 
                string szLocationTag);

            /// <summary>
            /// Sets the format text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_format", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemFormat( 
                PlaylistItemParamHandle param, 
                string szFormat);

            /// <summary>
            /// Sets the file name text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_name", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemName( 
                PlaylistItemParamHandle param, 
                string szFileName);

            /// <summary>
            /// Duration crosses as an unsigned 64-bit value.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_duration", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemDuration( 
                PlaylistItemParamHandle param, 
                ulong ullDuration);

            /// <summary>
            /// Size crosses as an unsigned 64-bit value, so files above 4 GB fit.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_size", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemSize( 
                PlaylistItemParamHandle param, 
                ulong ullSize);

            /// <summary>
            /// The add time is a 32-bit int, like the time fields of CSFAgent.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_addtime", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemAddtime( 
                PlaylistItemParamHandle param, 
                int addtime);

            /// <summary>
            /// The modification time is a 32-bit int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_modtime", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemModtime( 
                PlaylistItemParamHandle param, 
                int modtime);

            /// <summary>
            /// Sets the play count as a plain int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_playcount", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemPlaycount( 
                PlaylistItemParamHandle param, 
                int nPlayCount);

            /// <summary>
            /// Sets the sample rate as a plain int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_samplerate", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemSamplerate( 
                PlaylistItemParamHandle param, 
                int nSamplerate);

            /// <summary>
            /// Sets the bit resolution as a plain int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_bit_resolution", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemBitResolution( 
                PlaylistItemParamHandle param, 
                int nBitResolution);

            /// <summary>
            /// Sets the bit rate as a plain int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_bit_rate", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemBitRate( 
                PlaylistItemParamHandle param, 
                int nBitrate);

            /// <summary>
            /// The media type is a raw int here, not the MediaType enum, so no enum conversion
            /// applies.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_media_type", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemMediaType( 
                PlaylistItemParamHandle param, 
                int nMediaType);

            /// <summary>
            /// Sets the DRM flag, which crosses as a 4-byte bool.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_playlist_item_drm", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetPlaylistItemDrm( 
                PlaylistItemParamHandle param, 
                bool bIsDrm);

            /// <summary>
            /// Raw media id getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_media_id", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemMediaId(
                PlaylistItemParamHandle param, 
                ref IntPtr szMediaId);

            /// <summary>
            /// Copies the media id and frees the native buffer. This is useful after
            /// CSFPlayList.GetItem has filled the item.
            /// </summary>
            public static ErrorCode GetPlaylistItemMediaId(PlaylistItemParamHandle param, ref string szMediaId)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemMediaId(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szMediaId = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw title getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_title", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemTitle(
                PlaylistItemParamHandle param, 
                ref IntPtr szTitle);

            /// <summary>
            /// Returns the item title; szTitle keeps its value if none comes back.
            /// </summary>
            public static ErrorCode GetPlaylistItemTitle(PlaylistItemParamHandle param, ref string szTitle)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemTitle(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szTitle = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw file path getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_path", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemPath(
                PlaylistItemParamHandle param, 
                ref IntPtr szFilePath);

            /// <summary>
            /// Copies the file path and releases the native string.
            /// </summary>
            public static ErrorCode GetPlaylistItemPath(PlaylistItemParamHandle param, ref string szFilePath)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemPath(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szFilePath = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw MIME type getter; its managed wrapper follows after the artist extern.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_mime_type", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemMimeType( 
                PlaylistItemParamHandle param,
                ref IntPtr szMimeType);

            /// <summary>
            /// Raw artist getter; it is declared before the wrappers, and the order has no effect
            /// on binding.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_artist", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemArtist(
                PlaylistItemParamHandle param, 
                ref IntPtr szArtist);

            /// <summary>
            /// Returns the MIME type text and frees the native buffer.
            /// </summary>
            public static ErrorCode GetPlaylistItemMimeType(PlaylistItemParamHandle param, ref string szMimeType)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemMimeType(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szMimeType = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Returns the artist text and frees the native buffer.
            /// </summary>
            public static ErrorCode GetPlaylistItemArtist(PlaylistItemParamHandle param, ref string szArtist)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemArtist(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szArtist = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw album getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_album", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemAlbum(
                PlaylistItemParamHandle param, 
                ref IntPtr szAlbum);

            /// <summary>
            /// Copies the album text and frees the native buffer.
            /// </summary>
            public static ErrorCode GetPlaylistItemAlbum(PlaylistItemParamHandle param, ref string szAlbum)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemAlbum(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szAlbum = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw genre getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_genre", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemGenre(
                PlaylistItemParamHandle param, 
                ref IntPtr szGenre);

            /// <summary>
            /// Returns the genre text set by SetPlaylistItemGenre.
            /// </summary>
            public static ErrorCode GetPlaylistItemGenre(PlaylistItemParamHandle param, ref string szGenre)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemGenre(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szGenre = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw year getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_year", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemYear(
                PlaylistItemParamHandle param, 
                ref IntPtr szYear);

            /// <summary>
            /// Returns the year as a string, the same form SetPlaylistItemYear takes.
            /// </summary>
            public static ErrorCode GetPlaylistItemYear(PlaylistItemParamHandle param, ref string szYear)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemYear(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szYear = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw thumbnail path getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_thumbnail_path", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemThumbnailPath(
                PlaylistItemParamHandle param, 
                ref IntPtr szThumbnailPath);

            /// <summary>
            /// Copies the thumbnail path and frees the native buffer.
            /// </summary>
            public static ErrorCode GetPlaylistItemThumbnailPath(PlaylistItemParamHandle param, ref string szThumbnailPath)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemThumbnailPath(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szThumbnailPath = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw location tag getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_location_tag", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemLocationTag(
                PlaylistItemParamHandle param, 
                ref IntPtr szLocationTag);

            /// <summary>
            /// Returns the location tag text.
            /// </summary>
            public static ErrorCode GetPlaylistItemLocationTag(PlaylistItemParamHandle param, ref string szLocationTag)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemLocationTag(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szLocationTag = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw format getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_format", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemFormat(
                PlaylistItemParamHandle param, 
                ref IntPtr szFormat);

            /// <summary>
            /// Copies the format text and frees the native buffer.
            /// </summary>
            public static ErrorCode GetPlaylistItemFormat(PlaylistItemParamHandle param, ref string szFormat)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemFormat(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szFormat = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw file name getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_name", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetPlaylistItemName(
                PlaylistItemParamHandle param, 
                ref IntPtr szFileName);

            /// <summary>
            /// Returns the file name; a zero pointer leaves szFileName unchanged.
            /// </summary>
            public static ErrorCode GetPlaylistItemName(PlaylistItemParamHandle param, ref string szFileName)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetPlaylistItemName(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szFileName = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Reads the duration as an unsigned 64-bit value.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_duration", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistItemDuration(  
                PlaylistItemParamHandle param, 
                ref ulong pullDuration);

            /// <summary>
            /// Reads the size as an unsigned 64-bit value.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_size", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistItemSize(  
                PlaylistItemParamHandle param, 
                ref ulong pullSize);

            /// <summary>
            /// Reads the add time as a 32-bit int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_addtime", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistItemAddtime(  
                PlaylistItemParamHandle param,
                ref int paddtime);

            /// <summary>
            /// Reads the modification time as a 32-bit int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_modtime", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistItemModtime(  
                PlaylistItemParamHandle param, 
                ref int pmodtime);

            /// <summary>
            /// Reads the play count through pnPlayCount.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_playcount", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistItemPlaycount(  
                PlaylistItemParamHandle param, 
                ref int pnPlayCount);

            /// <summary>
            /// Reads the sample rate through pnSamplerate.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_samplerate", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistItemSamplerate(  
                PlaylistItemParamHandle param, 
                ref int pnSamplerate);

            /// <summary>
            /// Reads the bit resolution through pnBitResolution.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_bit_resolution", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistItemBitResolution(  
                PlaylistItemParamHandle param, 
                ref int pnBitResolution);

            /// <summary>
            /// Reads the bit rate through pnBitrate.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_bit_rate", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistItemBitRate(
                PlaylistItemParamHandle param, 
                ref int pnBitrate);

            /// <summary>
            /// Reads the media type as a raw int, matching the setter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_media_type", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistItemMediaType(  
                PlaylistItemParamHandle param, 
                ref int pnMediaType);

            /// <summary>
            /// Reads the 4-byte DRM flag into pbIsDrm.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_playlist_item_drm", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetPlaylistItemDrm(  
                PlaylistItemParamHandle param, 
                ref bool pbIsDrm);

            /// <summary>
            /// Sets the comment's source text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_comment_source", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetCommentSource( 
                CommentParamHandle param, 
                string szSource);

            /// <summary>
            /// Sets the comment body text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_comment_comment", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetCommentComment( 
                CommentParamHandle param, 
                string szComment);

            /// <summary>
            /// Sets the comment's user data text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_comment_user_data", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetCommentUserData( 
                CommentParamHandle param, 
                string szUserData);

            /// <summary>
            /// Raw comment source getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_comment_source", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetCommentSource(
                CommentParamHandle param, 
                ref IntPtr szSource);

            /// <summary>
            /// Copies the comment source and frees the native buffer.
            /// </summary>
            public static ErrorCode GetCommentSource(CommentParamHandle param, ref string szSource)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetCommentSource(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szSource = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw comment body getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_comment_comment", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetCommentComment(
                CommentParamHandle param, 
                ref IntPtr szComment);

            /// <summary>
            /// Returns the comment body text set by SetCommentComment.
            /// </summary>
            public static ErrorCode GetCommentComment(CommentParamHandle param, ref string szComment)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetCommentComment(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szComment = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Raw comment user data getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_comment_user_data", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetCommentUserData(
                CommentParamHandle param, 
                ref IntPtr szUserData);

            /// <summary>
            /// Copies the comment user data and frees the native buffer.
            /// </summary>
            public static ErrorCode GetCommentUserData(CommentParamHandle param, ref string szUserData)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetCommentUserData(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szUserData = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Sets the like object's source text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_like_source", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetLikeSource( 
                LikeParamHandle param, 
                string szSource);

            /// <summary>
            /// Sets the like object's user data text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_like_user_data", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetLikeUserData( 
                LikeParamHandle param, 
                string szUserData);

            /// <summary>
            /// Sets the like flag, which crosses as a 4-byte bool.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_like_is_like", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetLikeIsLike( 
                LikeParamHandle param, 
                bool bLike);
            
            /// <summary>
            /// Raw like source getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_like_source", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetLikeSource(
                LikeParamHandle param, 
                ref IntPtr szSource);

            /// <summary>
            /// Returns the like source and frees the native copy.
            /// </summary>
            public static ErrorCode GetLikeSource(LikeParamHandle param, ref string szSource)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetLikeSource(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szSource = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }
            
            /// <summary>
            /// Raw like user data getter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_like_user_data", CallingConvention = CallingConvention.Cdecl)]
            private static extern ErrorCode GetLikeUserData(
                LikeParamHandle param, 
                ref IntPtr szUserData);

            /// <summary>
            /// Copies the like user data and frees the native buffer.
            /// </summary>
            public static ErrorCode GetLikeUserData(LikeParamHandle param, ref string szUserData)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetLikeUserData(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szUserData = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }
            
            /// <summary>
            /// Reads the like flag into pbLike.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_like_is_like", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetLikeIsLike( 
                LikeParamHandle param, 
                ref bool pbLike);

            /// <summary>
            /// Sets the detail object's source text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_detail_source", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetDetailSource( 
                DetailParamHandle param, 
                string szSource);

            /// <summary>
            /// Sets the detail object's user data text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_detail_user_data", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetDetailUserData( 
                DetailParamHandle param, 
                string szUserData);

            /// <summary>
            /// Sets the page index that the detail object refers to.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_set_detail_page_index", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetDetailPageIndex( 
                DetailParamHandle param, 
                int nPageIndex);

            /// <summary>
            /// Unlike most raw getters here, this extern is public, so a caller can take the raw
            /// pointer directly and must then release it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_detail_source", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetDetailSource(
                DetailParamHandle param, 
                ref IntPtr szSource);

            /// <summary>
            /// The ref string overload copies the source and frees the native buffer.
            /// </summary>
            public static ErrorCode GetDetailSource(DetailParamHandle param, ref string szSource)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetDetailSource(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szSource = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Also public, so a caller using the IntPtr form takes over freeing the pointer.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_detail_user_data", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetDetailUserData(
                DetailParamHandle param, 
                ref IntPtr szUserData);

            /// <summary>
            /// Copies the detail user data and frees the native buffer.
            /// </summary>
            public static ErrorCode GetDetailUserData(DetailParamHandle param, ref string szUserData)
            {
                IntPtr intPtr = IntPtr.Zero;
                ErrorCode result = GetDetailUserData(param, ref intPtr);
                if (intPtr != IntPtr.Zero)
                {
                    szUserData = Marshal.PtrToStringAnsi(intPtr);
                    Interop.Libc.Free(intPtr);
                }

                return result;
            }

            /// <summary>
            /// Reads the page index through pnPageIndex.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_param_get_detail_page_index", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetDetailPageIndex(  
                DetailParamHandle param, 
                ref int pnPageIndex);
        }
    }
}
