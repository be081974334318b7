// Stands in for the TV platform: the UI toolkit's gesture detectors. Views attach to them; with no touch screen here, nothing is detected.
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class Gesture : BaseHandle
    {
        public enum GestureType
        {
            Pinch = 1 << 0,
            Pan = 1 << 1,
            Tap = 1 << 2,
            LongPress = 1 << 3,
        }

        public enum StateType
        {
            Clear,
            Started,
            Continuing,
            Finished,
            Cancelled,
            Possible,
        }

        public GestureType Type { get; internal set; }

        public StateType State { get; internal set; }

        public uint Time { get; internal set; }
    }

    public class PanGesture : Gesture
    {
        public Vector2 Velocity { get; internal set; } = new Vector2(0, 0);
        public Vector2 Displacement { get; internal set; } = new Vector2(0, 0);
        public Vector2 Position { get; internal set; } = new Vector2(0, 0);
        public Vector2 ScreenVelocity { get; internal set; } = new Vector2(0, 0);
        public Vector2 ScreenDisplacement { get; internal set; } = new Vector2(0, 0);
        public Vector2 ScreenPosition { get; internal set; } = new Vector2(0, 0);
        public uint NumberOfTouches { get; internal set; } = 1;
        public float GetSpeed() => Velocity.Length();
        public float GetDistance() => Displacement.Length();
    }

    public class TapGesture : Gesture
    {
        public uint NumberOfTaps { get; internal set; } = 1;
        public uint NumberOfTouches { get; internal set; } = 1;
        public Vector2 ScreenPoint { get; internal set; } = new Vector2(0, 0);
        public Vector2 LocalPoint { get; internal set; } = new Vector2(0, 0);
    }

    public class LongPressGesture : Gesture
    {
        public uint NumberOfTouches { get; internal set; } = 1;
        public Vector2 ScreenPoint { get; internal set; } = new Vector2(0, 0);
        public Vector2 LocalPoint { get; internal set; } = new Vector2(0, 0);
    }

    public class PinchGesture : Gesture
    {
        public float Scale { get; internal set; } = 1;
        public float Speed { get; internal set; }
        public Vector2 ScreenCenterPoint { get; internal set; } = new Vector2(0, 0);
        public Vector2 LocalCenterPoint { get; internal set; } = new Vector2(0, 0);
    }

    /// <summary>Keeps the views attached to it.</summary>
    public class GestureDetector : BaseHandle
    {
        readonly List<View> attached = new List<View>();

        public void Attach(View view)
        {
            if (view != null && !attached.Contains(view))
                attached.Add(view);
        }

        public void Detach(View view) => attached.Remove(view);

        public void DetachAll() => attached.Clear();

        public uint GetAttachedViewCount() => (uint)attached.Count;

        public View GetAttachedView(uint index) => index < attached.Count ? attached[(int)index] : null;
    }

    public class PanGestureDetector : GestureDetector
    {
        readonly List<Radian> directions = new List<Radian>();

        public class DetectedEventArgs : EventArgs
        {
            public View View { get; set; }
            public PanGesture PanGesture { get; set; }
            public bool Handled { get; set; }
        }

        public event EventHandler<DetectedEventArgs> Detected;

        public static Radian DirectionLeft => new Radian(-(float)Math.PI);
        public static Radian DirectionRight => new Radian(0);
        public static Radian DirectionUp => new Radian(-0.5f * (float)Math.PI);
        public static Radian DirectionDown => new Radian(0.5f * (float)Math.PI);
        public static Radian DirectionHorizontal => new Radian(-(float)Math.PI);
        public static Radian DirectionVertical => new Radian(-0.5f * (float)Math.PI);
        public static Radian DefaultThreshold => new Radian(0.25f * (float)Math.PI);

        public uint MinimumTouchesRequired { get; set; } = 1;
        public uint MaximumTouchesRequired { get; set; } = 1;
        public bool PanGestureScreenPosition { get; set; }

        public void SetMinimumTouchesRequired(uint minimum) => MinimumTouchesRequired = minimum;
        public void SetMaximumTouchesRequired(uint maximum) => MaximumTouchesRequired = maximum;
        public void AddAngle(Radian angle, Radian threshold) => directions.Add(angle);
        public void AddAngle(Radian angle) => directions.Add(angle);
        public void AddDirection(Radian direction, Radian threshold) => directions.Add(direction);
        public void AddDirection(Radian direction) => directions.Add(direction);
        public uint GetAngleCount() => (uint)directions.Count;
        public void ClearAngles() => directions.Clear();
        public void RemoveAngle(Radian angle) => directions.Remove(angle);
        public void RemoveDirection(Radian direction) => directions.Remove(direction);

        internal void Emit(View view, PanGesture gesture) => Detected?.Invoke(this, new DetectedEventArgs { View = view, PanGesture = gesture });
    }

    public class TapGestureDetector : GestureDetector
    {
        public TapGestureDetector() { }

        public TapGestureDetector(uint tapsRequired)
        {
            MinimumTapsRequired = MaximumTapsRequired = tapsRequired;
        }

        public class DetectedEventArgs : EventArgs
        {
            public View View { get; set; }
            public TapGesture TapGesture { get; set; }
            public bool Handled { get; set; }
        }

        public event EventHandler<DetectedEventArgs> Detected;

        public uint MinimumTapsRequired { get; set; } = 1;
        public uint MaximumTapsRequired { get; set; } = 1;

        public void SetMinimumTapsRequired(uint minimumTaps) => MinimumTapsRequired = minimumTaps;
        public void SetMaximumTapsRequired(uint maximumTaps) => MaximumTapsRequired = maximumTaps;
        public uint GetMinimumTapsRequired() => MinimumTapsRequired;
        public uint GetMaximumTapsRequired() => MaximumTapsRequired;

        internal void Emit(View view, TapGesture gesture) => Detected?.Invoke(this, new DetectedEventArgs { View = view, TapGesture = gesture });
    }

    public class LongPressGestureDetector : GestureDetector
    {
        public LongPressGestureDetector() { }

        public LongPressGestureDetector(uint touchesRequired) { }

        public class DetectedEventArgs : EventArgs
        {
            public View View { get; set; }
            public LongPressGesture LongPressGesture { get; set; }
            public bool Handled { get; set; }
        }

        public event EventHandler<DetectedEventArgs> Detected;
    }

    public class PinchGestureDetector : GestureDetector
    {
        public class DetectedEventArgs : EventArgs
        {
            public View View { get; set; }
            public PinchGesture PinchGesture { get; set; }
            public bool Handled { get; set; }
        }

        public event EventHandler<DetectedEventArgs> Detected;
    }
}
