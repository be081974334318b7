// Stands in for the TV platform: the UI toolkit's window. It holds the layers and delivers the keys that the
// stand-in host feeds it (key NAME): to the focused view's KeyEvent, bubbling to its parents until handled,
// then to the window's KeyEvent and the keyboard focus manager. As the TV's window manager, it keeps vconf
// memory/volt/firstscreen_state for the home screen's window as it shows and hides.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI.BaseComponents;
using Tizen.StandIn;

namespace Tizen.NUI
{
    public enum WindowType
    {
        Normal,
        Notification,
        Utility,
        Dialog,
        IME,
    }

    public enum NotificationLevel
    {
        None = -1,
        Base = 10,
        Medium = 20,
        High = 30,
        Top = 40,
    }

    public class Window : BaseHandle
    {
        static Window instance;

        internal readonly List<Layer> layers = new List<Layer>();
        readonly Dictionary<string, string> auxiliaryHints = new Dictionary<string, string>();
        Size2D windowSize;
        Position2D windowPosition = new Position2D(0, 0);
        bool visible = true;
        bool lowered;

        public class KeyEventArgs : EventArgs
        {
            public Key Key { get; set; }
        }

        public class FocusChangedEventArgs : EventArgs
        {
            public bool FocusGained { get; set; }
        }

        public class WindowFocusChangedEventArgs : EventArgs
        {
            public bool FocusGained { get; set; }
        }

        public event EventHandler<KeyEventArgs> KeyEvent;
        public event EventHandler<FocusChangedEventArgs> FocusChanged;
        public event EventHandler<WindowFocusChangedEventArgs> WindowFocusChanged;

        Window()
        {
            Title = "";
            var screen = Device.State["screen"];
            int width = int.TryParse(Device.GetString(screen, "width"), out int w) ? w : 1920;
            int height = int.TryParse(Device.GetString(screen, "height"), out int h) ? h : 1080;
            windowSize = new Size2D(width, height);
            // An opaque handle that stands for the native window (nothing is behind it).
            swigCPtr = new System.Runtime.InteropServices.HandleRef(this, System.Runtime.InteropServices.Marshal.AllocHGlobal(IntPtr.Size));
            AddLayer(new Layer { Name = "RootLayer" });
        }

        /// <summary>The application's window (created on first use).</summary>
        public static Window Instance => instance ??= new Window();

        public static Window Default => Instance;

        /// <summary>True on the main thread (or before the main loop runs).</summary>
        public static bool IsInstalled() => MainLoop.Thread == null || MainLoop.IsMainThread;

        public string Title { get; set; }

        public WindowType Type { get; set; } = WindowType.Normal;

        public Size2D WindowSize
        {
            get => windowSize.Copy();
            set => windowSize = value?.Copy() ?? windowSize;
        }

        public Position2D WindowPosition
        {
            get => windowPosition.Copy();
            set => windowPosition = value?.Copy() ?? windowPosition;
        }

        public Rectangle WindowPositionSize
        {
            get => new Rectangle(windowPosition.X, windowPosition.Y, windowSize.Width, windowSize.Height);
            set
            {
                if (value == null)
                    return;
                windowPosition = new Position2D(value.X, value.Y);
                WindowSize = new Size2D(value.Width, value.Height);
            }
        }

        public Size2D Size
        {
            get => WindowSize;
            set => WindowSize = value;
        }

        public Size GetSize() => new Size(windowSize.Width, windowSize.Height, 0);

        public Color BackgroundColor { get; set; } = new Color(0, 0, 0, 1);

        public void SetTransparency(bool transparent)
        {
        }

        public bool IsVisible() => visible;

        public void Show()
        {
            visible = true;
            TellShown();
        }

        public void Hide()
        {
            visible = false;
            TellShown();
        }

        /// <summary>A window its app lowered comes back to the front, and the platform resumes the app (on the main loop,
        /// after the call has returned), as on the TV.</summary>
        public void Raise()
        {
            if (lowered)
                MainLoop.Post(() => NUIApplication.Current?.HostRaised());
            lowered = false;
            TellShown();
        }

        public void Lower()
        {
            lowered = true;
            TellShown();
        }

        int toldShown = -1;

        /// <summary>The TV's window manager keeps memory/volt/firstscreen_state for the home screen's window (the window
        /// of the app vconf db/first_screen/type names): 1 while it is shown and not lowered, else 0; set through vconf,
        /// so the key's listeners are told.</summary>
        void TellShown()
        {
            int shown = visible && !lowered ? 1 : 0;
            string app = NUIApplication.Current?.ApplicationInfo.ApplicationId;
            if (shown == toldShown || app == null || app != VconfGetStr("db/first_screen/type"))
                return;
            toldShown = shown;
            VconfSetInt("memory/volt/firstscreen_state", shown);
        }

        [System.Runtime.InteropServices.DllImport("libvconf.so.0", EntryPoint = "vconf_get_str")]
        static extern string VconfGetStr(string key);

        [System.Runtime.InteropServices.DllImport("libvconf.so.0", EntryPoint = "vconf_set_int")]
        static extern int VconfSetInt(string key, int value);

        public void Activate()
        {
        }

        public void SetAcceptFocus(bool accept)
        {
        }

        public bool SetNotificationLevel(NotificationLevel level)
        {
            return true;
        }

        public int GetResourceID() => 1;

        public int GetNativeId() => 1;

        public uint AddAuxiliaryHint(string hint, string value)
        {
            auxiliaryHints[hint ?? ""] = value;
            return (uint)auxiliaryHints.Count;
        }

        // Layers

        public Layer GetDefaultLayer() => layers.Count > 0 ? layers[0] : null;

        public uint LayerCount => (uint)layers.Count;

        public Layer GetLayer(uint depth) => depth < layers.Count ? layers[(int)depth] : null;

        public void AddLayer(Layer layer)
        {
            if (layer == null || layers.Contains(layer))
                return;
            layer.window?.RemoveLayer(layer);
            layers.Add(layer);
            layer.SetWindow(this);
        }

        public void RemoveLayer(Layer layer)
        {
            if (layer == null || !layers.Remove(layer))
                return;
            layer.SetWindow(null);
        }

        internal void MoveLayer(Layer layer, int depth)
        {
            if (!layers.Remove(layer))
                return;
            layers.Insert(Math.Max(0, Math.Min(depth, layers.Count)), layer);
        }

        public void Remove(View view) => GetDefaultLayer().Remove(view);

        public void Remove(Layer layer) => RemoveLayer(layer);

        // Keys

        /// <summary>Delivers a key as the platform does (see the class summary).</summary>
        public void FeedKey(Key keyEvent)
        {
            if (keyEvent == null)
                return;
            bool consumed = FocusManager.Instance.DeliverKeyToFocusedView(keyEvent);
            if (consumed)
                return;
            KeyEvent?.Invoke(this, new KeyEventArgs { Key = keyEvent });
            FocusManager.Instance.OnWindowKey(keyEvent);
        }

        internal void SetWindowFocus(bool gained)
        {
            FocusChanged?.Invoke(this, new FocusChangedEventArgs { FocusGained = gained });
            WindowFocusChanged?.Invoke(this, new WindowFocusChangedEventArgs { FocusGained = gained });
        }

        public void Destroy() => Dispose();

        // Frame callbacks: called every frame (about 60 a second) on the main loop while registered.

        readonly List<FrameCallbackInterface> frameCallbacks = new List<FrameCallbackInterface>();
        long lastFrame;

        public void AddFrameUpdateCallback(FrameCallbackInterface frameCallback)
        {
            if (frameCallback == null || frameCallbacks.Contains(frameCallback))
                return;
            frameCallbacks.Add(frameCallback);
            if (frameCallbacks.Count == 1)
            {
                lastFrame = MainLoop.Now;
                MainLoop.Post(RenderFrame, FrameInterval);
            }
        }

        public void RemoveFrameUpdateCallback(FrameCallbackInterface frameCallback) => frameCallbacks.Remove(frameCallback);

        const int FrameInterval = 16;

        void RenderFrame()
        {
            if (frameCallbacks.Count == 0)
                return;
            long now = MainLoop.Now;
            float elapsed = (now - lastFrame) / 1000f;
            lastFrame = now;
            foreach (var callback in frameCallbacks.ToArray())
                callback.OnUpdate(elapsed);
            if (frameCallbacks.Count > 0)
                MainLoop.Post(RenderFrame, FrameInterval);
        }
    }
}
