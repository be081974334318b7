/*
 * Signature native code calls back with a picture pointer, event type and result, using the cdecl
 * convention.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UnipictureEventHandler(IntPtr pictureHandle, UnipictureEventType eventType, UnipictureEventResult resultCode);
}
