/*
 * Connects a native GL widget application loop to managed code. The constructor binds each native
 * callback to a delegate field and sets window properties, and Run registers those delegates
 * before entering the native loop. Create, terminate, locale, region, low-memory and low-battery
 * callbacks look up handlers stored through AddEventHandler. Pause, resume, resize, instance
 * update and GL init/update callbacks invoke the internal Action and Func fields that the owning
 * code sets. Handlers must be added before Run, because the callbacks read the dictionary by key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.Applications;
using Tizen.Applications.CoreBackend;

namespace Tizen.TV.NUI
{
    internal class TVGLWidgetCoreBackend : ICoreBackend
    {
        /// <summary>
        /// Each delegate is kept in a field so it stays reachable while native code holds its
        /// function pointer; a temporary delegate passed straight to a Register call could be
        /// garbage collected.
        /// </summary>
        private Interop.GLWidgetApplication.AppInitCallback appInitCallback;
        private Interop.GLWidgetApplication.AppLowBatteryCallback appLowBatteryCallback;
        private Interop.GLWidgetApplication.AppLowMemoryCallback appLowMemoryCallback;

        private Interop.GLWidgetApplication.AppNormalCallback appPauseCallback;
        private Interop.GLWidgetApplication.AppNormalCallback appResumeCallback;
        private Interop.GLWidgetApplication.AppNormalCallback appTerminateCallback;
        private Interop.GLWidgetApplication.AppRegionChangedCallback appRegionChangedCallback;
        private Interop.GLWidgetApplication.AppLanguageChangedCallback appLanguageChangedCallback;

        private Interop.GLWidgetApplication.InstanceResizeCallback instanceResizeCallback;
        private Interop.GLWidgetApplication.InstanceUpdateCallback instanceUpdateCallback;

        private Interop.GLWidgetApplication.GLInitCallback glInitCallback;
        private Interop.GLWidgetApplication.GLUpdateCallback glupdateCallback;
        private Interop.GLWidgetApplication.GLUpdateCallbackWithArgs glupdateCallbackWithArgs;

        /// <summary>
        /// Set by the owning code; each matching native callback below checks the field for null
        /// and does nothing when it is unset.
        /// </summary>
        internal Action<int, int> Resize;
        internal Action<Bundle, bool> Update;
        internal Action Pause;
        internal Action Resume;
        internal Action<int, int> GLinit;
        internal Func<bool> GLUpdate;
        internal Action<IntPtr, IntPtr> GLUpdateWithArgs;

        /// <summary>
        /// Values are stored as object and cast back with "as" in each callback. If a handler was
        /// registered with a different delegate type, the cast yields null and the event is
        /// skipped.
        /// </summary>
        protected IDictionary<EventType, object> Handlers = new Dictionary<EventType, object>();

        public TVGLWidgetCoreBackend(int nSample, bool isTransparent)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication GLWidgetCoreBackend called");

            appInitCallback = OnAppInitNative;
            appLowBatteryCallback = OnAppLowBatteryNative;
            appLowMemoryCallback = OnAppLowMemoryNative;

            appPauseCallback = OnAppPauseNative;
            appResumeCallback = OnAppResumeNative;
            appTerminateCallback = OnAppTerminateNative;
            appRegionChangedCallback = OnAppRegionChangedNative;
            appLanguageChangedCallback = OnAppLanguageChangedNative;

            instanceResizeCallback = OnAppResizeNative;
            instanceUpdateCallback = OnAppUpdateNative;

            glInitCallback = OnGLInitNative;
            glupdateCallback = OnGLUpdateNative;
            glupdateCallbackWithArgs = OnGLUpdateWithArgsNative;

            // The sample count and transparency flag are sent to native code here, before Run
            // registers callbacks.
            Interop.GLWidgetApplication.SetWindowProperty(nSample, isTransparent);
        }

        public void AddEventHandler(EventType evType, Action handler)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so each EventType can
            // take only one handler.
            Handlers.Add(evType, handler);
        }

        public void AddEventHandler<TEventArgs>(EventType evType, Action<TEventArgs> handler)
          where TEventArgs : EventArgs
        {
            Handlers.Add(evType, handler);
        }

        public void Exit()
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication Exit called");
            Interop.GLWidgetApplication.Exit();
        }

        public void Run(string[] args)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication Run called");

            Interop.GLWidgetApplication.RegisterInitCallback(appInitCallback);
            Interop.GLWidgetApplication.RegisterLowBatteryCallback(appLowBatteryCallback);
            Interop.GLWidgetApplication.RegisterLowMemoryCallback(appLowMemoryCallback);
            // Terminate, resume and pause share one native registration function and are told
            // apart by the GLWidgetAppCallbackType value.
            Interop.GLWidgetApplication.RegisterNormalCallback(appTerminateCallback,
                Interop.GLWidgetApplication.GLWidgetAppCallbackType.Terminate);
            Interop.GLWidgetApplication.RegisterRegionChangedCallback(appRegionChangedCallback);
            Interop.GLWidgetApplication.RegisterLanguageChangedCallback(appLanguageChangedCallback);

            Interop.GLWidgetApplication.RegisterNormalCallback(appResumeCallback,
                Interop.GLWidgetApplication.GLWidgetAppCallbackType.Resume);
            Interop.GLWidgetApplication.RegisterNormalCallback(appPauseCallback,
                Interop.GLWidgetApplication.GLWidgetAppCallbackType.Pause);
            Interop.GLWidgetApplication.RegisterResizeCallback(instanceResizeCallback);
            Interop.GLWidgetApplication.RegisterInstanceUpdateCallback(instanceUpdateCallback);
            Interop.GLWidgetApplication.RegisterGLCallback(glInitCallback, glupdateCallback, glupdateCallbackWithArgs);
            // The native side receives the argument count together with the array.
            Interop.GLWidgetApplication.Run(args.Length, args);
        }

        private void OnAppLanguageChangedNative(IntPtr language)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnAppLanguageChangedNative Called");
            // Marshal.PtrToStringAnsi returns null for a zero pointer, so the event can carry a
            // null locale.
            var locale = Marshal.PtrToStringAnsi(language);
            // The indexer throws KeyNotFoundException if no handler was added for LocaleChanged;
            // the same holds for each lookup in the lifecycle callbacks below.
            var handler = Handlers[EventType.LocaleChanged] as Action<LocaleChangedEventArgs>;

            handler?.Invoke(new LocaleChangedEventArgs(locale));
        }

        private void OnAppRegionChangedNative(IntPtr region)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnAppRegionChangedNative Called");
            var regionName = Marshal.PtrToStringAnsi(region);
            var handler = Handlers[EventType.RegionFormatChanged] as Action<RegionFormatChangedEventArgs>;

            handler?.Invoke(new RegionFormatChangedEventArgs(regionName));
        }

        private void OnAppTerminateNative()
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnAppTerminateNative Called");
            // Terminated and Created are registered through the non-generic AddEventHandler, so
            // they are cast to plain Action.
            var handler = Handlers[EventType.Terminated] as Action;
            handler?.Invoke();
        }

        /// <summary>
        /// The content pointer and size arrive from native code but are not passed on; the Created
        /// handler takes no arguments.
        /// </summary>
        private void OnAppInitNative(IntPtr content, int w, int h)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnAppInitNative Called");
            var handler = Handlers[EventType.Created] as Action;
            handler?.Invoke();
        }

        private void OnAppLowMemoryNative(Interop.GLWidgetApplication.LowMemoryStatus status)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnAppLowMemoryNative Called");
            var handler = Handlers[EventType.LowMemory] as Action<LowMemoryEventArgs>;
            // The native status argument is not passed on; the managed event always carries
            // LowMemoryStatus.None.
            handler?.Invoke(new LowMemoryEventArgs(LowMemoryStatus.None));
        }

        private void OnAppLowBatteryNative(Interop.GLWidgetApplication.LowBatteryStatus status)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnAppLowBatteryNative Called");
            var handler = Handlers[EventType.LowBattery] as Action<LowBatteryEventArgs>;
            // As with low memory, the native status is replaced with LowBatteryStatus.None.
            handler?.Invoke(new LowBatteryEventArgs(LowBatteryStatus.None));
        }

        private void OnAppPauseNative()
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnAppPauseNative Called");
            Pause?.Invoke();
        }

        private void OnAppResumeNative()
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnAppResumeNative Called");
            Resume?.Invoke();
        }

        private void OnAppResizeNative(int width, int height)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnAppResizeNative Called");
            Resize?.Invoke(width, height);
        }

        private void OnAppUpdateNative(IntPtr content, bool force)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnAppUpdateNative Called");
            // The true flag makes the SafeBundleHandle own the native bundle, so releasing the
            // Bundle's handle frees it.
            var args = new Bundle(new SafeBundleHandle(content, true));
            Update?.Invoke(args, force);
        }

        private bool OnGLUpdateNative()
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnGLUpdateNative Called");
            // Defaults to false when no GLUpdate delegate is set; the bool is returned to native
            // code.
            bool ret = false; ;
            if (GLUpdate != null)
            {
                ret = GLUpdate.Invoke();
            }
            return ret;
        }

        private void OnGLInitNative(int width, int height)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnGLInitNative Called");
            GLinit?.Invoke(width, height);
        }

        private void OnGLUpdateWithArgsNative(IntPtr eglDisplay, IntPtr eglSurface)
        {
            Log.Debug("TV.NUI", "TVGLWidgetApplication OnGLUpdateWithArgsNative Called");
            // The EGL display and surface pointers are forwarded unchanged.
            GLUpdateWithArgs?.Invoke(eglDisplay, eglSurface);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
        }
    }
}
