/*
 * Declares the P/Invoke entry points into the native unipicture shared library that the Unipicture
 * class calls. Picture-level functions take a PictureHandle, a struct wrapping one IntPtr, so it
 * crosses the boundary as a plain pointer. Functions that create or destroy a picture take it by
 * ref so native code can write the new or cleared pointer back into the caller's field.
 * Display-level functions such as window type, display init, scaler, mixer mode, z-order and alpha
 * take no picture handle. Most return a PictureErrorCode for the caller to check; GetNativeHandle
 * returns a pointer, and two setters return nothing.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// Absolute path of the native library; DllImport loads it on the first call to any
        /// function below, and a missing file surfaces at that point as DllNotFoundException.
        /// </summary>
        public const string Unipicture = "/usr/lib/libunipicture.so.0";
    }
    internal static partial class Unipicture
    {
        /// <summary>
        /// Takes a plain int; Unipicture passes 0 for InitDisplay and 1 for InitDisplayForNUI, each
        /// time just before calling InitDisplay.
        /// </summary>
        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_display_window_type")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode SetWindowType(int type);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_init_display")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode InitDisplay(IntPtr winHandle);

        /// <summary>
        /// The ref handle is the output: on success native code stores the created picture pointer
        /// in it.
        /// </summary>
        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_create_from_buffer")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode CreateHandleFromBuffer(IntPtr buffer, int size, ref Tizen.TV.Multimedia.PictureHandle picture);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_create_from_url")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode CreateHandleFromUrl(string url, ref Tizen.TV.Multimedia.PictureHandle picture);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_geometry_size")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode SetGeometrySize(Tizen.TV.Multimedia.PictureHandle picture, Tizen.TV.Multimedia.UnipictureGeometryMode geoSize);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_window")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode SetWindowHandle(Tizen.TV.Multimedia.PictureHandle picture, int winHandle);

        /// <summary>
        /// Unlike the other functions, the handle is passed here as a raw IntPtr. The delegate is
        /// marshaled to a cdecl function pointer that native code keeps, so the managed delegate
        /// must stay referenced for as long as events may arrive.
        /// </summary>
        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_add_event_callback")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode AddEventCallback(IntPtr objHandle, Tizen.TV.Multimedia.UnipictureEventType eventType, Tizen.TV.Multimedia.UnipictureEventHandler callback);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_parse")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode Parse(Tizen.TV.Multimedia.PictureHandle picture);

        /// <summary>
        /// Declared unsafe because the parameter block is a raw pointer; the signature accepts
        /// null, which is what Unipicture.Decode passes.
        /// </summary>
        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_decode")]
        internal static extern unsafe Tizen.TV.Multimedia.PictureErrorCode Decode(Tizen.TV.Multimedia.PictureHandle picture, Tizen.TV.Multimedia.UnipictureDecodeParam* decodeParam);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_render")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode Render(Tizen.TV.Multimedia.PictureHandle picture);
        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_destroy")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode DestroyPicturHandle(ref Tizen.TV.Multimedia.PictureHandle picture);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_destroy_display")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode DestroyDisplay(IntPtr winHandle);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_zoom")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode Zoom(Tizen.TV.Multimedia.PictureHandle picture, Tizen.TV.Multimedia.UnipictureZoomRect rect, float ratio);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_callback_userdata")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode SetCallbackUserdata(Tizen.TV.Multimedia.PictureHandle picture, IntPtr usrData);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_display_value")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode SetDisplayFlag(Tizen.TV.Multimedia.PictureHandle picture, int needDisplay);

        /// <summary>
        /// Both arguments are by ref: the parameter block is passed by address, and the picture
        /// handle can be written back.
        /// </summary>
        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_display_raw_data")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode DisplayRawData(ref Tizen.TV.Multimedia.UnipictureDisplayParam param, ref Tizen.TV.Multimedia.PictureHandle picture);

        /// <summary>
        /// Returns a pointer, not an error code, so callers raise no exception from it.
        /// </summary>
        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_get_ecore_wl_window_handle")]
        internal static extern IntPtr GetNativeHandle(IntPtr winHandle);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_scaler_type")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode SetScalerType(Tizen.TV.Multimedia.UnipictureScalerType type);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_picture_area")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode SetPictureDisplayArea(Tizen.TV.Multimedia.PictureHandle picture, Tizen.TV.Multimedia.UnipictureZoomRect rect);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_mixer_mode")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode SetMixerMode(int value);

        /// <summary>
        /// The bool uses default marshaling, which passes it as a 4-byte integer: 1 for true and 0
        /// for false.
        /// </summary>
        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_mixer_render")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode SetMixerRender(Tizen.TV.Multimedia.PictureHandle picture, bool value);

        /// <summary>
        /// Returns void, as SetAvocFlag does, so there is no result code to check.
        /// </summary>
        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_zorder_type")]
        internal static extern void SetZorderType(int value);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_avoc_flag")]
        internal static extern void SetAvocFlag(Tizen.TV.Multimedia.UnipictureAvocFlag value);

        [DllImport(Interop.Libraries.Unipicture, EntryPoint = "unipicture_set_alpha")]
        internal static extern Tizen.TV.Multimedia.PictureErrorCode SetAlpha(int value);
    }
}
