using System;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.Applications;
using Tizen.TV.System;
using Log=Tizen.Log;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// TVGLApplication exposes set of functions to manage NUI application life cycle.
    /// This should be inherited by application for creating NUI application.
    /// </summary>
    /// <example>
    /// <code>
    /// The following example shows how to inherit TVGLApplication and implement OnKeyEvent() and OnUpdate().
    /// using System;
    /// using System.IO;
    /// using System.Reflection;
    /// using Tizen.NUI;
    /// using Tizen.TV.NUI;
    /// 
    /// namespace example
    /// {
    ///     class Program : TVGLApplication
    ///     {
    ///         static void Main(string[] args)
    ///         {
    ///             Program program = new Program();
    ///             program.Run(args);
    ///         }
    /// 
    ///         protected override void OnKeyEvent(Key e)
    ///         {
    ///             if (e.State == Key.StateType.Down && e.KeyPressedName == "Back")
    ///             {
    ///                 Quit();
    ///             }
    ///         }
    /// 
    ///         protected override bool OnUpdate ()
    ///         {
    ///             // process the frame
    ///             return true;
    ///         }
    ///     }
    /// }
    /// </code>
    /// </example>
    /// <since_tizen> 8 </since_tizen>
    public class TVGLApplication : CoreUIApplication
    {
        /// <summary>
        /// Enumeration for the type of window which will be created, opaque or transparent.
        /// </summary>
        public enum WindowMode
        {
            /// <summary>
            /// Opaque mode.
            /// </summary>
            Opaque = 0,
            /// <summary>
            /// Transparent mode.
            /// </summary>
            Transparent = 1
        };

        /// <summary>
        /// Created in the constructor. All window, event and lifecycle forwarding goes through it.
        /// </summary>
        private GLApplication _application;

        /// <summary>
        /// Constructs an initial NUI Application with the specified options.
        /// </summary>
        /// <param name="width">The width of the window.</param>
        /// <param name="height">The height of the window.</param>
        /// <param name="isTransparent">Whether the window is transparent.</param>
        /// <param name="windowTitle">The window title name.</param>
        /// <param name="windowClassName">The window classs name.</param>
        /// <param name="nSample">The nsample.</param>
        /// <since_tizen> 8 </since_tizen>
        public TVGLApplication(int width = 1920, int height = 1080, bool isTransparent = true, string windowTitle="GLApplication", string windowClassName="GLApplicationClass", int nSample=1)
        {
            // The privilege check runs before any window is created.
            SecurityUtil.CheckPlatFormPrivileges();
            _application = new GLApplication(width, height, isTransparent, windowTitle, windowClassName, nSample);

            // The delegates bind to virtual methods, so overrides in the subclass receive the
            // events.
            _application.KeyEvent += new Action<Key>(OnKeyEvent);
            _application.TouchEvent += new Action<GLTouchPointEventArgs>(OnTouchEvent);
            _application.HoverEvent += new Action<GLTouchPointEventArgs>(OnHoverEvent);
            // Both OnUpdate overloads are subscribed. The parameterless one returns false unless
            // overridden.
            _application.Update += new Func<bool>(OnUpdate);
            _application.UpdateWithArgs += new Action<IntPtr, IntPtr>(OnUpdate); 
        }

        /// <summary>
        /// This will be called when the application is resumed.
        /// </summary>
        protected override void OnResume()
        {
            // The base handler runs first, then the resume is forwarded to the GL application.
            base.OnResume();
            Log.Debug("TV.NUI", " Calling TVGLApplication Resume Signal");
            _application.OnResume();
        }

        /// <summary>
        /// This is a life-cycle function.
        /// This will be called when the application is paused.
        /// </summary>
        protected override void OnPause()
        {
            // The base handler runs first, then the pause is forwarded to the GL application.
            base.OnPause();
            Log.Debug("TV.NUI", " Calling TVGLApplication Pause Signal");
            _application.OnPause();   
        }

        /// <summary>
        /// Gets the Window that was created when the initialization was performed.
        /// </summary>
        /// <returns>The default window.</returns>
        ///<since_tizen> 8 </since_tizen>
        [Obsolete("This is deprecated, please use GetTVGLWindow() instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public Window GetWindow()
        {
            // Always returns null. The window is only reachable through GetTVGLWindow.
            return null;
        }

        /// <summary>
        /// Gets the TVGLWindow that was created when the initialization was performed.
        /// </summary>
        /// <returns>The default window.</returns>
        ///<since_tizen> preview </since_tizen>
        public TVGLWindow GetTVGLWindow()
        {
            return _application?.GetWindow();
        }

        /// <summary>
        /// Returns the GLWindow ID.
        /// </summary>
        /// <returns>The window ID.</returns>
        /// <since_tizen> 8 </since_tizen>
        public int GetWindowResourceID()
        {
            return _application.GetResourceID();
        }

        /// <summary>
        /// Sets whether the window can be focused by other windows.
        /// Calling this method to set true is intended to prevent the window from being focusable at initialization.
        /// Note that this method has no effect after the window is shown to support explicit operation.
        /// In this point, if you need other operations, please use SetAcceptFocus().
        /// </summary>
        /// <param name="isFocus">True if window can be focused by other windows.</param>
        [Obsolete("This is deprecated, please use TVGLWindow.SetAcceptFocus() instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public void WindowSetAcceptFocus(bool isFocus)
        {
            _application?.SetAcceptFocus(isFocus);
        }

        /// <summary>
        /// Adds the auxiliary hint.
        /// </summary>
        /// <param name="hint">The hint.</param>
        /// <param name="val">The value of hint.</param>
        [Obsolete("This is deprecated, please use TVGLWindow.AddAuxiliaryHint() instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public void WindowAddAuxiliaryHint(string hint, string val)
        {
            _application?.AddAuxiliaryHint(hint, val);
        }

        /// <summary>
        /// Does nothing by default. Subclasses override it to receive key events from the GL
        /// window.
        /// </summary>
        protected virtual void OnKeyEvent(Key e)
        {
        }

        protected virtual void OnTouchEvent(GLTouchPointEventArgs e)
        {
        }

        protected virtual void OnHoverEvent(GLTouchPointEventArgs e)
        {
        }

        /// <summary>
        /// Default result when no subclass overrides it; the example override returns true.
        /// </summary>
        protected virtual bool OnUpdate()
        {
            return false;
        }

        /// <summary>
        /// Receives the EGL display and surface handles for each update. Does nothing by default.
        /// </summary>
        protected virtual void OnUpdate(IntPtr eglDisplay, IntPtr eglSurface)
        {
        }

        protected override void OnTerminate()
        {
            // The base termination runs before the GL application is told to quit.
            base.OnTerminate();
            _application.Quit();
        }
    }
}
