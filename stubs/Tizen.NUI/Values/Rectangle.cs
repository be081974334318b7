// Stands in for the TV platform: the UI toolkit's value type Rectangle, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Rectangle : Disposable
    {
        internal int x;
        internal int y;
        internal int width;
        internal int height;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Rectangle> Changed;

        public Rectangle() { }

        public Rectangle(int x, int y, int width, int height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public int X { get => x; set { x = value; OnChanged(); } }
        public int Y { get => y; set { y = value; OnChanged(); } }
        public int Width { get => width; set { width = value; OnChanged(); } }
        public int Height { get => height; set { height = value; OnChanged(); } }

        public bool NotEqualTo(Rectangle rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Rectangle other && x == other.x && y == other.y && width == other.width && height == other.height;

        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode();

        public override string ToString() => "(" + x + ", " + y + ", " + width + ", " + height + ")";

        internal Rectangle Copy() => new Rectangle(x, y, width, height);

        public int Left() => x;
        public int Right() => x + width;
        public int Top() => y;
        public int Bottom() => y + height;
        public bool IsEmpty() => width == 0 || height == 0;
        public bool Contains(Rectangle other) => other.x >= x && other.y >= y && other.x + other.width <= x + width && other.y + other.height <= y + height;
        internal static global::System.Runtime.InteropServices.HandleRef getCPtr(Rectangle obj) => new global::System.Runtime.InteropServices.HandleRef(obj, global::System.IntPtr.Zero);

    }
}
