// Stands in for the TV platform: the UI toolkit's value type Position2D, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Position2D : Disposable
    {
        internal int x;
        internal int y;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Position2D> Changed;

        public Position2D() { }

        public Position2D(int x, int y)
        {
            this.x = x; this.y = y;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public int X { get => x; set { x = value; OnChanged(); } }
        public int Y { get => y; set { y = value; OnChanged(); } }

        public bool NotEqualTo(Position2D rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Position2D other && x == other.x && y == other.y;

        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();

        public override string ToString() => "(" + x + ", " + y + ")";

        internal Position2D Copy() => new Position2D(x, y);

        public static Position2D operator +(Position2D a, Position2D b) => new Position2D(a.x + b.x, a.y + b.y);
        public int this[uint index] { get { switch (index) { case 0: return x; case 1: return y; default: throw new ArgumentOutOfRangeException(nameof(index)); } } set { switch (index) { case 0: x = value; break; case 1: y = value; break; default: throw new ArgumentOutOfRangeException(nameof(index)); } OnChanged(); } }

        public Position2D(Vector2 vector2) : this((int)vector2.X, (int)vector2.Y) { }
        public Position2D(Position position) : this((int)position.X, (int)position.Y) { }
        public static implicit operator Vector2(Position2D position2d) => position2d == null ? null : new Vector2(position2d.x, position2d.y);
        public static implicit operator Position2D(Vector2 vec) => vec == null ? null : new Position2D((int)vec.X, (int)vec.Y);

    }
}
