using System;
using Tizen.Applications;
using Tizen.Applications.CoreBackend;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Base class for GLWidget tizen applications.
    /// </summary>
    /// <code>
    /// using System;
    /// using Tizen.Applications;
    /// using Tizen.TV.NUI;
    ///
    /// namespace TestApp11
    /// {
    ///   class Program : TVGLWidgetApplication
    ///   {
    ///     protected override void OnCreate()
    ///     {
    ///       base.OnCreate();
    ///     }
    ///     protected override void OnUpdate(Bundle content, bool isForce)
    ///     {
    ///       // Update GLWidget ...
    ///       base.OnUpdate(content, isForce);
    ///     }
    ///     protected override void OnResize(int width, int height)
    ///     {
    ///       // Resize GLWidget ...
    ///       base.OnResize(width, height);
    ///     }
    ///     protected override void OnGLInit(int width, int height)
    ///     {
    ///       // Initialize GLWidget...
    ///       base.OnGLInit(width, height);
    ///     }
    ///     protected override bool OnGLUpdate()
    ///     {
    ///       return true;
    ///     }
    ///     protected override void OnGLUpdateWithArgs(IntPtr eglDisplay, IntPtr eglSurface)
    ///     {
    ///       // Process Custom hook...
    ///     }
    ///     protected override void OnPause()
    ///     {
    ///       base.OnPause();
    ///     }
    ///     protected override void OnResume()
    ///     {
    ///       // Restart GLWidget...
    ///       base.OnResume();
    ///     }
    ///     protected override void OnTerminate()
    ///     {
    ///       base.OnTerminate();
    ///     }
    ///     protected override void OnPreCreate()
    ///     {
    ///       base.OnPreCreate();
    ///     }
    ///
    ///     static void Main(string[] args)
    ///     {
    ///       var program = new Program();
    ///       program.Run(args);
    ///     }
    ///   }
    /// }
    /// </code>
    public class TVGLWidgetApplication : CoreApplication
    {
        /// <summary>
        /// Initializes the new instance of the TVGLWidgetApplication class.
        /// </summary>
        /// <param name="nSample">Sample Count</param>
        /// <param name="isTransparent">Transparency</param>
        public TVGLWidgetApplication(int nSample = 1, bool isTransparent = true) : base(new TVGLWidgetCoreBackend(nSample, isTransparent))
        {
            // The privilege check runs before any callback is wired to the backend.
            SecurityUtil.CheckPlatFormPrivileges();
            // The base constructor was handed a TVGLWidgetCoreBackend, so this cast cannot yield
            // null.
            TVGLWidgetCoreBackend backend = this.Backend as TVGLWidgetCoreBackend;
            // Passing the virtual methods as delegates means the backend invokes a subclass's
            // overrides, not these base bodies.
            backend.Resize = OnResize;
            backend.Update = OnUpdate;
            backend.Pause = OnPause;
            backend.Resume = OnResume;
            // The backend member keeps its own name, GLinit, distinct from the OnGLInit method
            // assigned to it.
            backend.GLinit = OnGLInit;
            backend.GLUpdate = OnGLUpdate;
            backend.GLUpdateWithArgs = OnGLUpdateWithArgs;
            Tizen.Log.Debug("TV.NUI", "TVGLWidgetApplication called");
        }

        /// <summary>
        /// Called when the locale of the device is changed.
        /// </summary>
        /// <param name="e">An object that contains event data.</param>
        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            // These event overrides only add a debug log line before delegating to the base
            // implementation.
            Tizen.Log.Debug("TV.NUI", "OnLocaleChanged() is called!");
            base.OnLocaleChanged(e);
        }

        /// <summary>
        /// Called when the battery of the delivce is low.
        /// </summary>
        /// <param name="e">An object that contains event data.</param>
        protected override void OnLowBattery(LowBatteryEventArgs e)
        {
            Tizen.Log.Debug("TV.NUI", "OnLowBattery() is called!");
            base.OnLowBattery(e);
        }

        /// <summary>
        /// Called when the memory of the device is low.
        /// </summary>
        /// <param name="e">An object that contains event data.</param>
        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            Tizen.Log.Debug("TV.NUI", "OnLowMemory() is called!");
            base.OnLowMemory(e);
        }
        /// <summary>
        /// Called when the region format is changed.
        /// </summary>
        /// <param name="e">An object that contains event data.</param>
        protected override void OnRegionFormatChanged(RegionFormatChangedEventArgs e)
        {
            Tizen.Log.Debug("TV.NUI", "OnRegionFormatChanged() is called!");
            base.OnRegionFormatChanged(e);
        }
        /// <summary>
        /// Called when the application is terminated.
        /// </summary>
        protected override void OnTerminate()
        {
            Tizen.Log.Debug("TV.NUI", "OnTerminate() is called!");
            base.OnTerminate();
        }
        /// <summary>
        /// Called when the application is resumed from the paused state.
        /// </summary>
        protected virtual void OnResume()
        {
            // The default callbacks only log, so an override that skips the base call loses
            // nothing but the log line.
            Tizen.Log.Debug("TV.NUI", "OnResume() is called!");
            return;
        }
        /// <summary>
        /// Called when the application is paused.
        /// </summary>
        protected virtual void OnPause()
        {
            Tizen.Log.Debug("TV.NUI", "OnPause() is called!");
            return;
        }
        /// <summary>
        /// Called before GLApplication is created.
        /// </summary>
        protected virtual void OnPreCreate()
        {
            Tizen.Log.Debug("TV.NUI", "OnPreCreate() is called!");
            return;
        }
        /// <summary>
        /// Called by initialization in GLWidget.
        /// </summary>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        protected virtual void OnGLInit(int width, int height)
        {
            Tizen.Log.Debug("TV.NUI", "OnGLInit() is called!");
            return;
        }
        /// <summary>
        /// Called when updating the screen every nominal frame.
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnGLUpdate()
        {
            Tizen.Log.Debug("TV.NUI", "OnGLUpdate() is called!");
            // The default reports false; the example in the class summary returns true from its
            // override.
            return false;
        }
        /// <summary>
        /// Called after updating the screen
        /// We can draw the desktop screen regardless of anything.
        /// </summary>
        /// <param name="eglDisplay">EGL display pointer</param>
        /// <param name="eglSurface">EGL surface pointer</param>
        protected virtual void OnGLUpdateWithArgs(IntPtr eglDisplay, IntPtr eglSurface)
        {
            Tizen.Log.Debug("TV.NUI", "OnGLUpdateWithArgs() is called!");
            return;
        }
        /// <summary>
        /// Called when the size is changed.
        /// </summary>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        protected virtual void OnResize(int width, int height)
        {
            Tizen.Log.Debug("TV.NUI", "OnResize() is called!");
            return;
        }
        /// <summary>
        /// A Callback was generated including events called before communication between this widget and the GLApplication, and updating.
        /// </summary>
        /// <param name="content">Handling the bundle, the content that is delievered by the widget_viewer component</param>
        /// <param name="isForce">Force update</param>
        protected virtual void OnUpdate(Bundle content, bool isForce)
        {
            Tizen.Log.Debug("TV.NUI", "OnUpdate() is called!");
            return;
        }
        /// <summary>
        /// The Callback was generated when the application was created.
        /// </summary>
        protected override void OnCreate()
        {
            Tizen.Log.Debug("TV.NUI", "OnCreate() is called!");
            base.OnCreate();
        }
        /// <summary>
        /// Runs an application.
        /// </summary>
        /// <param name="args">a string array</param>
        public override void Run(string[] args)
        {
            Tizen.Log.Debug("TV.NUI", "TVGLWidgetApplication Run called");
            // The PreCreated handler is added on every call to Run, just before the main loop
            // starts, so OnPreCreate fires only for this run.
            Backend.AddEventHandler(EventType.PreCreated, OnPreCreate);
            base.Run(args);
        }
        /// <summary>
        /// Exits from the MainLoop of the application.
        /// </summary>
        public override void Exit()
        {
            Tizen.Log.Debug("TV.NUI", "TVGLWidgetApplication Exit called");
            base.Exit();
        }
    }
}
