// Stands in for the TV platform: the UI toolkit's value type Vector3, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Vector3 : Disposable
    {
        internal float x;
        internal float y;
        internal float z;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Vector3> Changed;

        public Vector3() { }

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public float X { get => x; set { x = value; OnChanged(); } }
        public float Y { get => y; set { y = value; OnChanged(); } }
        public float Z { get => z; set { z = value; OnChanged(); } }

        public bool NotEqualTo(Vector3 rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Vector3 other && x == other.x && y == other.y && z == other.z;

        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();

        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";

        internal Vector3 Copy() => new Vector3(x, y, z);

        public static Vector3 operator *(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator /(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        public static Vector3 operator *(Vector3 a, float s) => new Vector3((float)(a.x * s), (float)(a.y * s), (float)(a.z * s));
        public static Vector3 operator /(Vector3 a, float s) => new Vector3((float)(a.x / s), (float)(a.y / s), (float)(a.z / s));
        public float this[uint index] { get { switch (index) { case 0: return x; case 1: return y; case 2: return z; default: throw new ArgumentOutOfRangeException(nameof(index)); } } set { switch (index) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; default: throw new ArgumentOutOfRangeException(nameof(index)); } OnChanged(); } }

        public Vector3(Vector2 vec2) : this(vec2.X, vec2.Y, 0) { }
        public static Vector3 Zero => new Vector3(0, 0, 0);
        public static Vector3 One => new Vector3(1, 1, 1);
        public static Vector3 ZAxis => new Vector3(0, 0, 1);
        public float Width { get => x; set { x = value; OnChanged(); } }
        public float Height { get => y; set { y = value; OnChanged(); } }
        public float Depth { get => z; set { z = value; OnChanged(); } }
        public float R { get => x; set { x = value; OnChanged(); } }
        public float G { get => y; set { y = value; OnChanged(); } }
        public float B { get => z; set { z = value; OnChanged(); } }
        public float Length() => (float)Math.Sqrt(x * x + y * y + z * z);

    }
}
