// Stands in for the TV platform: the UI toolkit's key event and pointer events (touch, hover), plain values.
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

        public int KeyCode { get; set; }

        public int KeyModifier { get; set; }

        public uint Time { get; set; }

        public StateType State { get; set; } = StateType.Unknown;

        public string DeviceName { get; set; } = "";

        public DeviceClassType DeviceClass { get; set; } = DeviceClassType.Keyboard;

        public bool IsCtrlModifier() => (KeyModifier & 2) != 0;

        public override string ToString() => KeyPressedName + " " + State;
    }

    public enum DeviceClassType
    {
        None,
        Keyboard = 2,
        Touch = 4,
        Pointer = 6,
        Gamepad,
    }

    public class Touch : BaseHandle
    {
        internal Vector2 screenPosition = new Vector2(0, 0);
        internal Vector2 localPosition = new Vector2(0, 0);
        internal PointStateType state = PointStateType.Down;

        public PointStateType GetState(uint point) => state;

        public Vector2 GetLocalPosition(uint point) => localPosition.Copy();
    }

    public class Hover : BaseHandle
    {
    }
}
