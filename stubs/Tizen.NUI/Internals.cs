// Stands in for the TV platform: smaller pieces of the UI toolkit (touch points, hidden-input keys, the dispose
// queue of finalized handles) and its namespaces that callers import.
using System;
using System.Collections.Generic;
using Tizen.StandIn;

namespace Tizen.NUI
{
    public class TouchPoint : Disposable
    {
        public enum StateType
        {
            Started,
            Finished,
            Down = Started,
            Up = Finished,
            Motion,
            Leave,
            Last = 6,
        }

        public TouchPoint(int id, StateType state, float screenX, float screenY)
        {
            State = state;
            Screen = new Vector2(screenX, screenY);
            Local = new Vector2(screenX, screenY);
        }

        /// <summary>A touch point the native layer made; its fields are not readable here and stay empty.</summary>
        internal TouchPoint(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public StateType State { get; set; } = StateType.Last;

        public Vector2 Local { get; set; } = new Vector2(0, 0);

        public Vector2 Screen { get; set; } = new Vector2(0, 0);
    }

    public struct HiddenInputProperty
    {
        public static readonly int Mode = 0;
    }

    /// <summary>Handles finalized off the main thread are disposed on the main loop.</summary>
    internal class DisposeQueue
    {
        static readonly DisposeQueue instance = new DisposeQueue();

        public static DisposeQueue Instance => instance;

        public void Add(IDisposable disposable)
        {
            if (disposable != null)
                MainLoop.Post(disposable.Dispose);
        }

        public void Initialize()
        {
        }
    }
}

namespace Tizen.NUI.Binding
{
    /// <summary>Marks the namespace of the toolkit's bindable objects, which callers import.</summary>
    internal static class BindingNamespace
    {
    }
}

namespace Tizen.NUI.Binding.Internals
{
    /// <summary>Marks the namespace of the toolkit's binding internals, which callers import.</summary>
    internal static class BindingInternalsNamespace
    {
    }
}

namespace Tizen.NUI.Components
{
    /// <summary>Marks the namespace of the toolkit's components; the stand-in has none of them yet.</summary>
    internal static class ComponentsNamespace
    {
    }
}

namespace Tizen.NUI.UIComponents
{
    /// <summary>Marks the namespace of the toolkit's older components.</summary>
    internal static class UIComponentsNamespace
    {
    }
}

namespace Tizen.NUI.Constants
{
    /// <summary>Marks the namespace of the toolkit's constants.</summary>
    internal static class ConstantsNamespace
    {
    }
}

namespace Tizen.NUI.Accessibility
{
    /// <summary>Marks the namespace of the toolkit's accessibility.</summary>
    internal static class AccessibilityNamespace
    {
    }
}

namespace Tizen.NUI
{
    /// <summary>Called by the window on every frame it renders, once added with Window.AddFrameUpdateCallback.</summary>
    public class FrameCallbackInterface : Disposable
    {
        public FrameCallbackInterface()
        {
        }

        public virtual void OnUpdate(float elapsedSeconds)
        {
        }
    }
}

namespace Tizen.NUI.Image
{
    /// <summary>Marks the namespace of the toolkit's image classes, which callers import.</summary>
    internal static class ImageNamespace
    {
    }
}

namespace Tizen.NUI.EventSystem
{
    /// <summary>Marks the namespace of the toolkit's eventsystem classes, which callers import.</summary>
    internal static class EventSystemNamespace
    {
    }
}

namespace Tizen.NUI.Utility
{
    /// <summary>Marks the namespace of the toolkit's utility classes, which callers import.</summary>
    internal static class UtilityNamespace
    {
    }
}

namespace Tizen.NUI.Effects
{
    /// <summary>Marks the namespace of the toolkit's effects classes, which callers import.</summary>
    internal static class EffectsNamespace
    {
    }
}

namespace Tizen.NUI.Text
{
    /// <summary>Marks the namespace of the toolkit's text classes, which callers import.</summary>
    internal static class TextNamespace
    {
    }
}

namespace Tizen.NUI.Xaml
{
    /// <summary>Marks the namespace of the toolkit's xaml classes, which callers import.</summary>
    internal static class XamlNamespace
    {
    }
}
