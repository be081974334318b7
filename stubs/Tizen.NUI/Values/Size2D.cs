// Stands in for the TV platform: the UI toolkit's value type Size2D, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Size2D : Disposable
    {
        internal int width;
        internal int height;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Size2D> Changed;

        public Size2D() { }

        public Size2D(int width, int height)
        {
            this.width = width; this.height = height;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public int Width { get => width; set { width = value; OnChanged(); } }
        public int Height { get => height; set { height = value; OnChanged(); } }

        public bool NotEqualTo(Size2D rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Size2D other && width == other.width && height == other.height;

        public override int GetHashCode() => width.GetHashCode() ^ height.GetHashCode();

        public override string ToString() => "(" + width + ", " + height + ")";

        internal Size2D Copy() => new Size2D(width, height);

        public int this[uint index] { get { switch (index) { case 0: return width; case 1: return height; default: throw new ArgumentOutOfRangeException(nameof(index)); } } set { switch (index) { case 0: width = value; break; case 1: height = value; break; default: throw new ArgumentOutOfRangeException(nameof(index)); } OnChanged(); } }

        public static implicit operator Vector2(Size2D size) => size == null ? null : new Vector2(size.width, size.height);
        public static implicit operator Size2D(Vector2 vec) => vec == null ? null : new Size2D((int)vec.X, (int)vec.Y);

    }
}
