/*
 * Typed wrappers around a single native pointer. Each converts implicitly to and from IntPtr, so
 * code can assign IntPtr.Zero, compare against it and pass a handle to native functions as a plain
 * pointer. Layout is one IntPtr, so marshaling is identical.
 */
using System;

namespace Tizen.TV.Multimedia
{
    public struct PictureHandle
    {
        private IntPtr _nPtr;

        private PictureHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator PictureHandle(IntPtr value)
        {
            return new PictureHandle(value);
        }

        public static implicit operator IntPtr(PictureHandle param)
        {
            return param._nPtr;
        }
    }

    public struct DecodeParamHandle
    {
        private IntPtr _nPtr;

        private DecodeParamHandle(IntPtr nPtr)
        {
            _nPtr = nPtr;
        }

        public static implicit operator DecodeParamHandle(IntPtr value)
        {
            return new DecodeParamHandle(value);
        }

        public static implicit operator IntPtr(DecodeParamHandle param)
        {
            return param._nPtr;
        }
    }
}
