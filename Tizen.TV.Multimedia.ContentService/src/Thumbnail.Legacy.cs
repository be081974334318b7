/*
 * Describes the request structures and native entry points of the thumbnail library. A
 * ThumbRequest is filled in and passed by value to RequestAsync, and results come back through its
 * func delegate together with user_data. CancelRequest takes a request, CancelAllRequest takes
 * none, and Init and Finalize bracket use of the library. The key frame and MTA calls work on a
 * path together with frame arrays or a result structure.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    internal static partial class Interop
    {
        /// <summary>
        /// Pairs a pointer to a request with an int state.
        /// </summary>
        internal struct ThumbRequestItem
        {
            public IntPtr thumb_request;
            public int thumb_state;
        }

        /// <summary>
        /// Sequential layout is the C# struct default, so field order here defines the native
        /// layout and must not be reordered.
        /// </summary>
        internal struct ThumbRequest
        {
            /// <summary>
            /// Marshaled as a pointer to a null-terminated native copy of the path.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string request_path;
            public int media_type;
            public int source_type;
            public int orientation;
            public int thumb_width;
            public int thumb_height;
            public int used_cache;
            /// <summary>
            /// A single byte in the native layout, unlike the int fields around it.
            /// </summary>
            public byte video_frame_count;
            /// <summary>
            /// Marshaled as a function pointer; the delegate must stay referenced until its
            /// callback has run.
            /// </summary>
            public ThumbFunc func;
            /// <summary>
            /// Passed through unmarshaled to the callback.
            /// </summary>
            public IntPtr user_data;
        }

        /// <summary>
        /// Two ints and a bool; as a struct field, the bool uses the default 4-byte marshaling.
        /// </summary>
        internal struct ThumbEmpUserData
        {
            public int nInputUserData;
            public int nExternUserData;
            public bool bUseCache;
        }

        /// <summary>
        /// Buffer points at nSize bytes that are not owned or copied by this struct.
        /// </summary>
        internal struct ThumbAsfMtaInfo
        {
            public IntPtr Buffer;
            public int nSize;
            public int StartTime;
        }

        /// <summary>
        /// Holds a single raw pointer.
        /// </summary>
        internal struct ThumbAsfMtaResponse
        {
            public IntPtr  mta_array;
        }

        internal static class MediaThumbnail
        {
            public const int MaxPathLength = 4096;
            public const int MaxNameLength = 255;
            public const int MaxPresetLength = 4096;
            public const int MaxFrame = 5;

            [DllImport("libcsf-thumbnail.so.18", EntryPoint = "thumbnail_init", CallingConvention = CallingConvention.Cdecl)]
            public static extern int Init();

            /// <summary>
            /// The struct goes by value, so native code gets a copy of the fields for this call.
            /// </summary>
            [DllImport("libcsf-thumbnail.so.18", EntryPoint = "thumbnail_request_async", CallingConvention = CallingConvention.Cdecl)]
            public static extern int RequestAsync(ThumbRequest thumb_request);
            /// <summary>
            /// Binds the same entry point as RequestAsync, so both methods reach the same native
            /// function.
            /// </summary>
            [DllImport("libcsf-thumbnail.so.18", EntryPoint = "thumbnail_request_async", CallingConvention = CallingConvention.Cdecl)]
            public static extern int RequestHttpBufferAsync(ThumbRequest thumb_request);
            /// <summary>
            /// The request goes by value, so it is matched by content, not by the caller's
            /// variable.
            /// </summary>
            [DllImport("libcsf-thumbnail.so.18", EntryPoint = "thumbnail_request_cancel", CallingConvention = CallingConvention.Cdecl)]
            public static extern int CancelRequest(ThumbRequest thumb_request);
            [DllImport("libcsf-thumbnail.so.18", EntryPoint = "thumbnail_request_cancel_all", CallingConvention = CallingConvention.Cdecl)]
            public static extern int CancelAllRequest();

            [DllImport("libcsf-thumbnail.so.18", EntryPoint = "thumbnail_stop_ptp_decode_sync", CallingConvention = CallingConvention.Cdecl)]
            public static extern void StopPTPDecodeSync();
            [DllImport("libcsf-thumbnail.so.18", EntryPoint = "thumbnail_stop_ra_decode_sync", CallingConvention = CallingConvention.Cdecl)]
            public static extern void StopRADecodeSync();

            [DllImport("libcsf-thumbnail.so.18", EntryPoint = "thumbnail_finalize", CallingConvention = CallingConvention.Cdecl)]
            public static extern void Finalize();

            /// <summary>
            /// frame_count is passed separately because native code cannot see the array's length.
            /// </summary>
            [DllImport("libcsf-thumbnail.so.18", EntryPoint = "set_pvr_key_frame", CallingConvention = CallingConvention.Cdecl)]
            public static extern int SetPvrKeyFrame(KeyFrame[] frame, int frame_count, int request_width, int request_height, string srf_path);

            /// <summary>
            /// Native code fills the caller's ThumbResult through the ref.
            /// </summary>
            [DllImport("libcsf-thumbnail.so.18", EntryPoint = "parse_pvr_mta_file", CallingConvention = CallingConvention.Cdecl)]
            public static extern int ParsePvrMtaFile(string srf_path, ref ThumbResult thumb_result);
        }
    }
}
