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

        static NUIApplication current;

        public event EventHandler Resumed;
        public event EventHandler Paused;

        public NUIApplication(Graphics.BackendType backend, WindowMode windowMode = WindowMode.Opaque, Size2D windowSize = null, Position2D windowPosition = null, string styleSheet = "")
        {
            current = this;
            Window.Instance.SetTransparency(windowMode == WindowMode.Transparent);
            UIHost.Register();
            if (windowSize != null)
                Window.Instance.WindowSize = windowSize;
            if (windowPosition != null)
                Window.Instance.WindowPosition = windowPosition;
            Graphics.Backend = backend;
        }

        public static NUIApplication Current => current;

        public Window Window => Window.Instance;

        public static Window GetDefaultWindow() => Window.Instance;

        public static void Preload()
        {
        }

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
            // The window manager focuses the window once it shows, after the launch's own work (its app control).
            Tizen.StandIn.MainLoop.Post(() => Window.Instance.SetWindowFocus(true));
        }

        internal void HostRaised() => OnHostResume();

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
