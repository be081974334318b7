/*
 * Creates a native GL application bound to a TV GL window and forwards its update, key, touch and
 * hover callbacks to the managed delegates assigned to the fields. The constructor builds the
 * native handle and the window first, links them with CreateAppInit, then registers the callbacks.
 * The other members pass the window or app handle on to native window and lifecycle calls.
 */
using System;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class GLApplication
    {
        private readonly GLSafeHandle handle;
        internal Func<Boolean> Update;
        internal Action<IntPtr, IntPtr> UpdateWithArgs;

        internal Action<Key> KeyEvent;
        internal Action<GLTouchPointEventArgs> TouchEvent;
        internal Action<GLTouchPointEventArgs> HoverEvent;

        /// <summary>
        /// These callback delegates are held in fields so they are not garbage-collected while
        /// native code still holds pointers to them.
        /// </summary>
        private Interop.GLApplication.EventCallback eventCallback;
        private Interop.GLApplication.UpdateCallback updateCallback;
        private Interop.GLApplication.UpdateCallbackWithArgs updateCallbackWithArgs;

        private TVGLWindow glWindow;

        internal bool isTransparent = false;
        internal string windowTitle = "";
        internal string windowClass = "";


        internal GLApplication(int width = 1920, int height = 1080, bool isTransparent = true, string windowTitle = "GLApplication", string windowClass = "GLApplicationClass", int nSample = 1)
        {
            handle = new GLSafeHandle( Interop.GLApplication.New() );

            this.windowTitle = windowTitle;
            this.windowClass = windowClass;
            this.isTransparent = isTransparent;

            updateCallback = new Interop.GLApplication.UpdateCallback(OnUpdateCallback);
            updateCallbackWithArgs = new Interop.GLApplication.UpdateCallbackWithArgs(OnUpdateCallbackWithArgs);

            eventCallback = new Interop.GLApplication.EventCallback();
            eventCallback.keyEvent = new Interop.GLApplication.GLEvent(OnKeyEventCallback);
            eventCallback.hoverEvent = new Interop.GLApplication.GLEvent(OnHoverEventCallback);
            eventCallback.touchEvent = new Interop.GLApplication.GLEvent(OnTouchEventCallback);

            // The window has to exist before CreateAppInit, because that call takes the window's
            // handle.
            glWindow = new TVGLWindow( width, height, isTransparent, windowTitle, windowClass, nSample );

            Interop.GLApplication.CreateAppInit(handle, glWindow.GetHandle() );

            // Registration comes last, so every delegate handed to native code has already been
            // created.
            Interop.GLApplication.RegisterUpdateCallback(handle, updateCallback, updateCallbackWithArgs);
            Interop.GLApplication.RegisterEventCallback(handle, eventCallback);
        }
        internal TVGLWindow GetWindow()
        {
            return glWindow;
        }

        internal int GetResourceID()
        {
            // The resource id is looked up from the native window handle, not from the GL window
            // handle used by the other window calls.
            return Interop.WindowUtil.GetResourceId(glWindow.GetNativeWindowHandle());
        }

        internal void SetAcceptFocus(bool isFocus)
        {
            Interop.GLWindow.SetAcceptFocus(glWindow.GetHandle(), isFocus);
        }

        internal void AddAuxiliaryHint(string hint, string val)
        {
            Interop.GLWindow.AddAuxiliaryHint(glWindow.GetHandle(), hint, val);
        }

        internal void Quit()
        {
        }
        /// <summary>
        /// Each native event pointer is wrapped in a new managed object on every call, and nothing
        /// is raised when no handler is assigned.
        /// </summary>
        private void OnKeyEventCallback(IntPtr key)
        {
            KeyEvent?.Invoke(new Key(key, false));
        }
        private void OnTouchEventCallback(IntPtr touch)
        {
            TouchEvent?.Invoke(new GLTouchPointEventArgs(touch));
        }
        private void OnHoverEventCallback(IntPtr hover)
        {
            HoverEvent?.Invoke(new GLTouchPointEventArgs(hover));
        }
        /// <summary>
        /// Returns false to native code when no Update handler is set; otherwise the handler's
        /// result is passed back.
        /// </summary>
        private Boolean OnUpdateCallback()
        {
            Boolean result = false;
            if (Update != null)
            {
                result = Update();
            }
            return result;
        }
        private void OnUpdateCallbackWithArgs(IntPtr eglDisplay, IntPtr eglSurface)
        {
            UpdateWithArgs?.Invoke(eglDisplay, eglSurface);
        }

        internal void OnPause()
        {
            Interop.GLApplication.OnPause(handle);
        }
        internal void OnResume()
        {
            Interop.GLApplication.OnResume(handle);
        }
    }
}
