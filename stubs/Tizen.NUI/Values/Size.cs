// Stands in for the TV platform: the UI toolkit's value type Size, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Size : Disposable
    {
        internal float width;
        internal float height;
        internal float depth;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Size> Changed;

        public Size() { }

        public Size(float width, float height, float depth)
        {
            this.width = width; this.height = height; this.depth = depth;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public float Width { get => width; set { width = value; OnChanged(); } }
        public float Height { get => height; set { height = value; OnChanged(); } }
        public float Depth { get => depth; set { depth = value; OnChanged(); } }

        public bool EqualTo(Size rhs) => Equals(rhs);

        public bool NotEqualTo(Size rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Size other && width == other.width && height == other.height && depth == other.depth;

        public override int GetHashCode() => width.GetHashCode() ^ height.GetHashCode() ^ depth.GetHashCode();

        public override string ToString() => "(" + width + ", " + height + ", " + depth + ")";

        internal Size Copy() => new Size(width, height, depth);

        public float this[uint index] { get { switch (index) { case 0: return width; case 1: return height; case 2: return depth; default: throw new ArgumentOutOfRangeException(nameof(index)); } } set { switch (index) { case 0: width = value; break; case 1: height = value; break; case 2: depth = value; break; default: throw new ArgumentOutOfRangeException(nameof(index)); } OnChanged(); } }

        public Size(float width, float height) : this(width, height, 0) { }
        public Size(Size2D size2d) : this(size2d.Width, size2d.Height, 0) { }
        public Size(Vector2 vector2) : this(vector2.X, vector2.Y, 0) { }
        public Size(Vector3 vector3) : this(vector3.X, vector3.Y, vector3.Z) { }
        public static Size Zero => new Size(0, 0, 0);
        public static implicit operator Vector3(Size size) => size == null ? null : new Vector3(size.width, size.height, size.depth);
        public static implicit operator Size(Vector3 vec) => vec == null ? null : new Size(vec.X, vec.Y, vec.Z);
        public static implicit operator Size(Size2D size2d) => size2d == null ? null : new Size(size2d.Width, size2d.Height, 0);
        public static implicit operator Size2D(Size size) => size == null ? null : new Size2D((int)size.width, (int)size.height);

    }
}
