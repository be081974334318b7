// Stands in for the TV platform: the UI toolkit's key event and pointer events (touch, hover, wheel), plain values.
using System;

namespace Tizen.NUI
{
    public class Key : Disposable
    {
        public enum StateType
        {
            Down,
            Up,
            Unknown,
        }

        public Key() { }

        /// <summary>A key event the native layer made; its fields are not readable here and stay empty.</summary>
        internal Key(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        /// <summary>A key as the host delivers it: the name is the key's name (Up, Return, XF86Back …).</summary>
        public Key(string keyName, StateType keyState, int keyCode = 0, string keyString = "")
        {
            KeyPressedName = keyName;
            LogicalKey = keyName;
            KeyString = keyString ?? "";
            State = keyState;
            KeyCode = keyCode;
        }

        public string KeyPressedName { get; set; } = "";

        public string LogicalKey { get; set; } = "";

        public string KeyString { get; set; } = "";

        public string KeyPressed => KeyString;

        public int KeyCode { get; set; }

        public int KeyModifier { get; set; }

        public uint Time { get; set; }

        public StateType State { get; set; } = StateType.Unknown;

        public string DeviceName { get; set; } = "";

        public DeviceClassType DeviceClass { get; set; } = DeviceClassType.Keyboard;

        public DeviceSubClassType DeviceSubClass { get; set; } = DeviceSubClassType.None;

        public bool IsRepeat { get; set; }

        public bool IsShiftModifier() => (KeyModifier & 1) != 0;

        public bool IsCtrlModifier() => (KeyModifier & 2) != 0;

        public bool IsAltModifier() => (KeyModifier & 4) != 0;

        public override string ToString() => KeyPressedName + " " + State;
    }

    public enum DeviceClassType
    {
        None,
        Seat,
        Keyboard,
        Mouse,
        Touch,
        Pen,
        Pointer,
        Gamepad,
    }

    public enum DeviceSubClassType
    {
        None,
        Finger,
        FingerNail,
        Knuckle,
        Palm,
        HandSize,
        HandFlat,
        PenTip,
        Trackpad,
        Trackpoint,
        Trackball,
        Remocon,
        VirtualKeyboard,
    }

    public class Touch : BaseHandle
    {
        internal Vector2 screenPosition = new Vector2(0, 0);
        internal Vector2 localPosition = new Vector2(0, 0);
        internal PointStateType state = PointStateType.Down;

        public uint GetTime() => 0;

        public uint GetPointCount() => 1;

        public int GetDeviceId(uint point) => 0;

        public PointStateType GetState(uint point) => state;

        public Vector2 GetLocalPosition(uint point) => localPosition.Copy();

        public Vector2 GetScreenPosition(uint point) => screenPosition.Copy();

        public Vector2 GetRadius(uint point) => new Vector2(0, 0);

        public float GetPressure(uint point) => 1.0f;

        public Degree GetAngle(uint point) => new Degree(0);

        public Tizen.NUI.BaseComponents.View GetHitView(uint point) => null;

        public MouseButton GetMouseButton(uint point) => MouseButton.Primary;
    }

    public enum MouseButton
    {
        Invalid = -1,
        Primary = 1,
        Secondary = 3,
        Tertiary = 2,
    }

    public class Hover : BaseHandle
    {
        public uint GetTime() => 0;

        public uint GetPointCount() => 0;

        public PointStateType GetState(uint point) => PointStateType.Stationary;

        public Vector2 GetLocalPosition(uint point) => new Vector2(0, 0);

        public Vector2 GetScreenPosition(uint point) => new Vector2(0, 0);
    }

    public class Wheel : BaseHandle
    {
        public enum WheelType
        {
            MouseWheel,
            CustomWheel,
        }

        public WheelType Type { get; set; }

        public int Direction { get; set; }

        public uint Modifiers { get; set; }

        public Vector2 Point { get; set; } = new Vector2(0, 0);

        public int Z { get; set; }

        public uint TimeStamp { get; set; }
    }
}
