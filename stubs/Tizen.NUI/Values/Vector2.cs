// Stands in for the TV platform: the UI toolkit's value type Vector2, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Vector2 : Disposable
    {
        internal float x;
        internal float y;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Vector2> Changed;

        public Vector2() { }

        public Vector2(float x, float y)
        {
            this.x = x; this.y = y;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public float X { get => x; set { x = value; OnChanged(); } }
        public float Y { get => y; set { y = value; OnChanged(); } }

        public bool NotEqualTo(Vector2 rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Vector2 other && x == other.x && y == other.y;

        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();

        public override string ToString() => "(" + x + ", " + y + ")";

        internal Vector2 Copy() => new Vector2(x, y);

        public float this[uint index] { get { switch (index) { case 0: return x; case 1: return y; default: throw new ArgumentOutOfRangeException(nameof(index)); } } set { switch (index) { case 0: x = value; break; case 1: y = value; break; default: throw new ArgumentOutOfRangeException(nameof(index)); } OnChanged(); } }

        public static Vector2 Zero => new Vector2(0, 0);
        public static Vector2 One => new Vector2(1, 1);
        public float Width { get => x; set { x = value; OnChanged(); } }
        public float Height { get => y; set { y = value; OnChanged(); } }
        public float Length() => (float)Math.Sqrt(x * x + y * y);

    }
}
