/*
 * Wraps one native picture and the shared display it is drawn on. The constructor runs a platform
 * privilege check and throws MethodAccessException if it does not pass. CreateFromBuffer or
 * CreateHandleFromUrl writes a native pointer into _pictureHandle. The per-picture calls (parse,
 * decode, render, zoom, callbacks, area) then use that pointer until DestroyPicturHandle, Dispose
 * or the finalizer releases it. Display-wide settings such as window type, scaler, mixer mode,
 * z-order and alpha take no picture. Most methods pass the native result to ThrowIfFailed, so a
 * nonzero code becomes an InvalidOperationException.
 */
using System;
using Tizen.TV.Security.Privilege;
using System.IO;

namespace Tizen.TV.Multimedia
{
    public class Unipicture : IDisposable
    {
        /// <summary>
        /// Zero means no native picture is held; Dispose and DestroyPicturHandle reset it to zero.
        /// </summary>
        private PictureHandle _pictureHandle = IntPtr.Zero; //unipicture handle
        private bool _disposed = false;
        private System.Collections.Generic.List<UnipictureEventHandler> _eventCallbacks = new System.Collections.Generic.List<UnipictureEventHandler>();
        string smackLabel;
        string clientSession = "";
        string uid;

        public Unipicture()
        {
            // A failed initialization is only logged; the constructor continues to the privilege
            // check.
            if (Cynara.CynaraInitialize(false) != 0)
            {
                InternalLog.Error("UNIPICTURE_TEST", "Failed to initialize cynara structure");
            }
            // Reads the calling process's own security label from its proc attribute file, to use
            // as the client identity in the check.
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            try
            {
                // Only a result of 2 is taken as a pass; any other value throws, so no instance is
                // created.
                if (Cynara.CynaraCheck(smackLabel, clientSession, uid, "http://tizen.org/privilege/internal/default/platform") == 2)
                {
                    InternalLog.Info("UNIPICTURE_TEST", "Privilege check pass");
                }
                else
                {
                    InternalLog.Error("UNIPICTURE_TEST", "Privilege check FAIL");
                    throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
                }

                Cynara.CynaraFinish();
            }
            catch (ObjectDisposedException)
            {
                // ObjectDisposedException from the check is logged and then treated as a failed
                // check.
                InternalLog.Error("UNIPICTURE_TEST", "Not Initialize Cynara");
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }

                /// <summary>
                /// Runs only if Dispose was not called; it still destroys a held native picture,
                /// because Dispose(false) skips only the managed branch.
                /// </summary>
                ~Unipicture()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this <see cref="Unipicture"/> object.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Idempotent through _disposed: a second call, or the finalizer after an explicit Dispose,
        /// returns at once without destroying the handle again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                //if any managed objects dispose those objects here.
            }

            // A native picture that is still held is destroyed here, then the stored value is
            // cleared.
            if ((IntPtr)_pictureHandle != IntPtr.Zero)
            {
                Interop.Unipicture.DestroyPicturHandle(ref _pictureHandle);
            }
            _pictureHandle = IntPtr.Zero;
            _disposed = true;
        }

        protected PictureHandle Handle
        {
            get { return _pictureHandle; }
        }

        /// <summary>
        /// Sets window type 0 before display init; the order matters because the type is set first,
        /// as a display-wide value, and InitDisplay runs after it.
        /// </summary>
        public void InitDisplay(IntPtr winHandle)
        {
            Interop.Unipicture.SetWindowType(0).ThrowIfFailed("failed to set window type");
            Interop.Unipicture.InitDisplay(winHandle).ThrowIfFailed("failed to init display");
        }

        /// <summary>
        /// Same sequence as InitDisplay but with window type 1.
        /// </summary>
        public void InitDisplayForNUI(IntPtr winHandle)
        {
            Interop.Unipicture.SetWindowType(1).ThrowIfFailed("failed to set window type");
            Interop.Unipicture.InitDisplay(winHandle).ThrowIfFailed("failed to init display");
        }

        public IntPtr GetNativeHandle(IntPtr winHandle)
        {
            return Interop.Unipicture.GetNativeHandle(winHandle);
        }

        /// <summary>
        /// The ref argument lets the native call store the new picture pointer straight into
        /// _pictureHandle.
        /// </summary>
        public void CreateFromBuffer(IntPtr buffer, int size)
        {
            Interop.Unipicture.CreateHandleFromBuffer(buffer, size, ref _pictureHandle).ThrowIfFailed("failed to create picture object from buffer");
        }

        public void CreateHandleFromUrl(string url)
        {
            Interop.Unipicture.CreateHandleFromUrl(url, ref _pictureHandle).ThrowIfFailed("failed to create picture object from url");
        }

        public void SetGeometrySize(UnipictureGeometryMode geoSize)
        {
            Interop.Unipicture.SetGeometrySize(_pictureHandle, geoSize).ThrowIfFailed("picture handle is invalid");
        }

        public void AddEventCallback(UnipictureEventType eventType, UnipictureEventHandler callback)
        {
            // The delegate is handed to native code and kept here, so it stays referenced while
            // this object, and so its picture handle, can still get events.
            _eventCallbacks.Add(callback);
            Interop.Unipicture.AddEventCallback((IntPtr)_pictureHandle, eventType, callback).ThrowIfFailed("picture handle is invalid");
        }

        public void Parse()
        {
            Interop.Unipicture.Parse(_pictureHandle).ThrowIfFailed("parse error");
        }

        /// <summary>
        /// Passes a null parameter pointer, so no UnipictureDecodeParam is given to the native
        /// decode.
        /// </summary>
        public void Decode()
        {
            unsafe
            {
                Interop.Unipicture.Decode(_pictureHandle, null).ThrowIfFailed("decode error");
            }
        }

        public void Render()
        {
            Interop.Unipicture.Render(_pictureHandle).ThrowIfFailed("render error");
        }
        /// <summary>
        /// If the native call returns an error, ThrowIfFailed throws before the field is zeroed, so
        /// the old value stays in _pictureHandle.
        /// </summary>
        public void DestroyPicturHandle()
        {
            Interop.Unipicture.DestroyPicturHandle(ref _pictureHandle).ThrowIfFailed("picture handle is invalid");
            _pictureHandle = IntPtr.Zero;
        }

        public void DestroyDisplay()
        {
            // Passes a zero pointer rather than the window handle given to InitDisplay.
            Interop.Unipicture.DestroyDisplay(IntPtr.Zero).ThrowIfFailed("destory dispaly failed");
        }

        public void Zoom(UnipictureZoomRect rect, float  ratio)
        {
            Interop.Unipicture.Zoom(_pictureHandle, rect, ratio).ThrowIfFailed("invalid handle");
        }

        public void SetCallbackUserdata(IntPtr usrData)
        {
            Interop.Unipicture.SetCallbackUserdata(_pictureHandle, usrData).ThrowIfFailed("invalid handle");
        }

        public void SetDisplayValue(int value)
        {
            Interop.Unipicture.SetDisplayFlag(_pictureHandle, value);
        }

        public void DisplayRawData(UnipictureDisplayParam param)
        {
            // The param is a local copy passed by ref, so any change native code makes to it does
            // not reach the caller's struct.
            Interop.Unipicture.DisplayRawData(ref param, ref _pictureHandle);
        }

        public void SetScalerType(UnipictureScalerType type)
        {
            Interop.Unipicture.SetScalerType(type);
        }

        public void SetPictureDisplayArea(UnipictureZoomRect rect)
        {
            Interop.Unipicture.SetPictureDisplayArea(_pictureHandle, rect).ThrowIfFailed("SetPictureDisplayArea error");
        }

        public void SetMixerMode(int value)
        {
            Interop.Unipicture.SetMixerMode(value);
        }

        public void SetMixerRender(bool value)
        {
            Interop.Unipicture.SetMixerRender(_pictureHandle, value).ThrowIfFailed("SetMixerRender display fail");
        }

        public void SetZorderType(int value)
        {
            Interop.Unipicture.SetZorderType(value);
        }

        public void SetAvocFlag(UnipictureAvocFlag value)
        {
            Interop.Unipicture.SetAvocFlag(value);
        }

        public void SetAlpha(int value)
        {
            Interop.Unipicture.SetAlpha(value);
        }
    }
}
