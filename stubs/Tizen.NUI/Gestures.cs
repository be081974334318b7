// Stands in for the TV platform: the UI toolkit's gesture detectors. Views attach to them; with no touch screen here, nothing is detected.
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class Gesture : BaseHandle
    {
        public enum StateType
        {
            Clear,
            Started,
            Continuing,
            Finished,
            Cancelled,
        }

        public StateType State { get; internal set; }

        public uint Time { get; internal set; }
    }

    public class PanGesture : Gesture
    {
        public Vector2 Velocity { get; internal set; } = new Vector2(0, 0);
        public Vector2 Displacement { get; internal set; } = new Vector2(0, 0);
        public Vector2 Position { get; internal set; } = new Vector2(0, 0);
        public Vector2 ScreenPosition { get; internal set; } = new Vector2(0, 0);
    }

    public class TapGesture : Gesture
    {
        public uint NumberOfTaps { get; internal set; } = 1;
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
    }

    public class PanGestureDetector : GestureDetector
    {
        readonly List<Radian> directions = new List<Radian>();

        public class DetectedEventArgs : EventArgs
        {
            public View View { get; set; }
            public PanGesture PanGesture { get; set; }
        }

        public event EventHandler<DetectedEventArgs> Detected;

        public static Radian DirectionHorizontal => new Radian(-(float)Math.PI);
        public static Radian DirectionVertical => new Radian(-0.5f * (float)Math.PI);

        public void AddDirection(Radian direction) => directions.Add(direction);
    }

    public class TapGestureDetector : GestureDetector
    {
        public TapGestureDetector() { }


        public class DetectedEventArgs : EventArgs
        {
            public View View { get; set; }
            public TapGesture TapGesture { get; set; }
        }

        public event EventHandler<DetectedEventArgs> Detected;
    }
}
