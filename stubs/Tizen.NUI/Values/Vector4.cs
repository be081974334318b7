// Stands in for the TV platform: the UI toolkit's value type Vector4, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Vector4 : Disposable
    {
        internal float x;
        internal float y;
        internal float z;
        internal float w;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Vector4> Changed;

        public Vector4() { }

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x; this.y = y; this.z = z; this.w = w;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public float X { get => x; set { x = value; OnChanged(); } }
        public float Y { get => y; set { y = value; OnChanged(); } }
        public float Z { get => z; set { z = value; OnChanged(); } }
        public float W { get => w; set { w = value; OnChanged(); } }

        public bool NotEqualTo(Vector4 rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Vector4 other && x == other.x && y == other.y && z == other.z && w == other.w;

        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode();

        public override string ToString() => "(" + x + ", " + y + ", " + z + ", " + w + ")";

        internal Vector4 Copy() => new Vector4(x, y, z, w);

        public float this[uint index] { get { switch (index) { case 0: return x; case 1: return y; case 2: return z; case 3: return w; default: throw new ArgumentOutOfRangeException(nameof(index)); } } set { switch (index) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; case 3: w = value; break; default: throw new ArgumentOutOfRangeException(nameof(index)); } OnChanged(); } }

        public static Vector4 Zero => new Vector4(0, 0, 0, 0);
        public static Vector4 One => new Vector4(1, 1, 1, 1);
        public float R { get => x; set { x = value; OnChanged(); } }
        public float G { get => y; set { y = value; OnChanged(); } }
        public float B { get => z; set { z = value; OnChanged(); } }
        public float A { get => w; set { w = value; OnChanged(); } }
        public static implicit operator Color(Vector4 vec) => vec == null ? null : new Color(vec.x, vec.y, vec.z, vec.w);

    }
}
