using System;
using System.Runtime.InteropServices;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Defines the attributes of a TVGLWindow within a Tizen.TV.NUI.TVGLWidgetApplication, representing a OpenGL view
    /// that can be added to the Tizen.TV.NUI.TVGLWidgetApplication
    /// </summary>
    public class TVGLWindow
    {
        private TVGLWindowSafeHandle handle;

        internal TVGLWindow(int width = 1920, int height = 1080, bool isTransparent = true, string windowTitle = "GLApplication", string windowClassName = "GLApplicationClass", int nSample = 1)
        {
            SecurityUtil.CheckPlatFormPrivileges();

            // The window is placed at the origin; only its size comes from the arguments.
            Rectangle size = new Rectangle(0, 0, width, height);
            var cPtr = Interop.GLWindow.New(Rectangle.getCPtr(size).Handle, windowTitle, windowClassName, nSample, isTransparent);
            handle = new TVGLWindowSafeHandle(cPtr);
            // Key routing is set up at construction, so GrabKey and UnGrabKey work on any
            // constructed window; construction throws if the native handle is zero or either init
            // step fails.
            InitKeyRouter(GetNativeWindowHandle());
        }

        internal SafeHandle GetHandle()
        {
            return handle;
        }

        internal IntPtr GetNativeWindowHandle()
        {
            return Interop.GLWindow.GetNativeHandle(handle);
        }

        /// <summary>
        /// To show the opengl widget window
        /// </summary>
        public void Show()
        {
            Interop.GLWindow.Show(this.handle);
        }

        /// <summary>
        /// To hide the opengl widget window
        /// </summary>
        public void Hide()
        {
            Interop.GLWindow.Hide(this.handle);
        }

        /// <summary>
        /// To Raise the opengl widget window
        /// </summary>
        public void Raise()
        {
            Interop.GLWindow.Raise(this.handle);
        }
        /// <summary>
        /// To lower the opengl widget window
        /// </summary>
        public void Lower()
        {
            Interop.GLWindow.Lower(this.handle);
        }

        /// <summary>
        /// Add auxiliary hint to opengl widget window
        /// </summary>
        /// <param name="hint">hint</param>
        /// <param name="val">value</param>
        public void AddAuxiliaryHint(string hint, string val)
        {
            Interop.GLWindow.AddAuxiliaryHint(handle, hint, val);
        }

        /// <summary>
        /// To set the focus
        /// </summary>
        /// <param name="isFocus">Whether the window accept focus.</param>
        public void SetAcceptFocus(bool isFocus)
        {
            Interop.GLWindow.SetAcceptFocus(this.handle, isFocus);
        }

        /// <summary>
        /// Grab key
        /// </summary>
        /// <param name="keyName">The key name</param>
        /// <param name="mode">The grab mode</param>
        public void GrabKey(string keyName, TVKeyGrabModes mode)
        {
            // The key list is cleared first, so exactly one key is sent per call and no earlier
            // entries leak into this grab.
            Interop.KeyRouter.ResetKeyList();
            if (!Interop.KeyRouter.AddKey(keyName, (int)mode))
            {
                Tizen.Log.Error("TV.NUI", "Failed to GrabKey addKey");
                throw new InvalidOperationException("Failed to GrabKey addKey, Keyname - " + keyName + " TVKeyGrabMode - " + mode);
            }

            // Applies the one-entry list built above; a failed AddKey throws before this point,
            // leaving nothing applied.
            Interop.KeyRouter.SetKeyList();
        }

        /// <summary>
        /// Unrab key
        /// </summary>
        /// <param name="keyName">The key name</param>
        /// <param name="mode">The grab mode</param>
        public void UnGrabKey(string keyName, TVKeyGrabModes mode)
        {
            // The same single-key list is rebuilt for the release, so mode must still be a value
            // AddKey accepts.
            Interop.KeyRouter.ResetKeyList();
            if (!Interop.KeyRouter.AddKey(keyName, (int)mode))
            {
                Tizen.Log.Error("TV.NUI", "Failed to UnGrabKey addKey");
                throw new InvalidOperationException("Failed to UnGragKey addkey, Keyname - " + keyName + " TVKeyGrabMode - " + mode);
            }

            Interop.KeyRouter.UnSetKeyList();
        }

        /// <summary>
        /// The grab modes for the key.
        /// </summary>
        public enum TVKeyGrabModes
        {
            /// <summary>
            /// Remove grabbed key.
            /// </summary>
            None = 0,
            /// <summary>
            /// Set shared key.
            /// </summary>
            Shared = 1,
            /// <summary>
            /// Set topmost key.
            /// </summary>
            Topmost = 2,
            /// <summary>
            /// Set override exclusive key.
            /// </summary>
            OverrideExclusive = 3,
            /// <summary>
            /// Set exclusive key.
            /// </summary>
            Exclusive = 4,
            /// <summary>
            /// Set registered key.
            /// </summary>
            Registered = 5,
        }

        private void InitKeyRouter(IntPtr nativeWindowHandle)
        {
            // The native window must be initialized before the key router, and both need a
            // non-zero window handle.
            if (nativeWindowHandle == IntPtr.Zero)
            {
                throw new ArgumentNullException("EcoreWindowHandle is invalid!");
            }
            var errorCode = (Interop.WindowUtil.ErrorType)Interop.WindowUtil.InitializeEcoreWindow(nativeWindowHandle);
            if (errorCode != Interop.WindowUtil.ErrorType.Success)
            {
                throw new InvalidOperationException("Failed to InitializeDaliWindow , Error type : " + errorCode);
            }

            if (!Interop.KeyRouter.Initialize())
            {
                throw new InvalidOperationException("Failed to initialize KeyRouter");
            }
        }
    }

    /// <summary>
    /// Owns the native GL window pointer; a zero pointer makes the handle invalid.
    /// </summary>
    internal class TVGLWindowSafeHandle : SafeHandle
    {
        /// <summary>
        /// Zero is passed as the invalid value and ownership is claimed before the real pointer is
        /// stored.
        /// </summary>
        internal TVGLWindowSafeHandle(IntPtr existingHandle) : base(IntPtr.Zero, true)
        {
            SetHandle(existingHandle);
        }
        public override bool IsInvalid
        {
            get { return this.handle == IntPtr.Zero; }
        }

        /// <summary>
        /// Releasing makes no native call; it only clears the stored pointer.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            SetHandle(IntPtr.Zero);
            return true;
        }
    }
}
