// Stands in for the TV platform: the UI toolkit's application. The stand-in host runs it (see Tizen.StandIn.Host);
// it shows its window after OnCreate and adds the host's UI commands, key NAME and dump.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class NUIApplication : CoreApplication
    {
        public enum WindowMode
        {
            Opaque = 0,
            Transparent = 1,
        }

        public enum ThemeOptions
        {
            None = 0,
            PlatformThemeEnabled = 1 << 0,
            ProfileThemeEnabled = 1 << 1,
        }

        static NUIApplication current;

        readonly string styleSheet;

        public event EventHandler Resumed;
        public event EventHandler Paused;

        public NUIApplication() : this("", WindowMode.Opaque)
        {
        }

        public NUIApplication(string styleSheet) : this(styleSheet, WindowMode.Opaque)
        {
        }

        public NUIApplication(string styleSheet, WindowMode windowMode)
        {
            current = this;
            this.styleSheet = styleSheet;
            Window.Instance.SetTransparency(windowMode == WindowMode.Transparent);
            UIHost.Register();
        }

        public NUIApplication(Size2D windowSize, Position2D windowPosition) : this("", WindowMode.Opaque, windowSize, windowPosition)
        {
        }

        public NUIApplication(string styleSheet, Size2D windowSize, Position2D windowPosition) : this(styleSheet, WindowMode.Opaque, windowSize, windowPosition)
        {
        }

        public NUIApplication(string styleSheet, WindowMode windowMode, Size2D windowSize, Position2D windowPosition) : this(styleSheet, windowMode)
        {
            if (windowSize != null)
                Window.Instance.WindowSize = windowSize;
            if (windowPosition != null)
                Window.Instance.WindowPosition = windowPosition;
        }

        public NUIApplication(WindowMode windowMode) : this("", windowMode)
        {
        }

        public NUIApplication(Graphics.BackendType backend, WindowMode windowMode = WindowMode.Opaque, Size2D windowSize = null, Position2D windowPosition = null, string styleSheet = "")
            : this(styleSheet, windowMode, windowSize, windowPosition)
        {
            Graphics.Backend = backend;
        }

        public NUIApplication(string styleSheet, WindowMode windowMode, WindowType type) : this(styleSheet, windowMode)
        {
            Window.Instance.Type = type;
        }

        public NUIApplication(ThemeOptions option) : this()
        {
        }

        public static NUIApplication Current => current;

        public Window Window => Window.Instance;

        public string StyleSheet => styleSheet;

        public static Window GetDefaultWindow() => Window.Instance;

        public static void RegisterAssembly(System.Reflection.Assembly assembly)
        {
        }

        public static void Preload()
        {
        }

        public static bool IsPreload { get; set; }

        public static bool SupportPreInitializedCreation { get; set; }

        public bool AddIdle(Delegate func)
        {
            Tizen.StandIn.MainLoop.Post(() => func.DynamicInvoke());
            return true;
        }

        public static float GetScreenSize() => 0;

        protected override void OnPreCreate()
        {
            base.OnPreCreate();
        }

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected virtual void OnResume()
        {
            Resumed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPause()
        {
            Paused?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnHostPause()
        {
            Window.Instance.SetWindowFocus(false);
            OnPause();
        }

        protected override void OnHostResume()
        {
            OnResume();
            Window.Instance.SetWindowFocus(true);
        }

        protected override void OnTerminate()
        {
            base.OnTerminate();
        }

        public override void Run(string[] args)
        {
            base.Run(args);
        }

        public override void Exit()
        {
            base.Exit();
        }
    }
}
