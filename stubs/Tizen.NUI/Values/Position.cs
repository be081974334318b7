// Stands in for the TV platform: the UI toolkit's value type Position, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Position : Disposable
    {
        internal float x;
        internal float y;
        internal float z;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Position> Changed;

        public Position() { }

        public Position(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public float X { get => x; set { x = value; OnChanged(); } }
        public float Y { get => y; set { y = value; OnChanged(); } }
        public float Z { get => z; set { z = value; OnChanged(); } }

        public bool NotEqualTo(Position rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Position other && x == other.x && y == other.y && z == other.z;

        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();

        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";

        internal Position Copy() => new Position(x, y, z);

        public static Position operator +(Position a, Position b) => new Position(a.x + b.x, a.y + b.y, a.z + b.z);
        public float this[uint index] { get { switch (index) { case 0: return x; case 1: return y; case 2: return z; default: throw new ArgumentOutOfRangeException(nameof(index)); } } set { switch (index) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; default: throw new ArgumentOutOfRangeException(nameof(index)); } OnChanged(); } }

        public Position(float x, float y) : this(x, y, 0) { }
        public Position(Position2D position2d) : this(position2d.X, position2d.Y, 0) { }
        public Position(Vector3 vector3) : this(vector3.X, vector3.Y, vector3.Z) { }
        public static Position Zero => new Position(0, 0, 0);
        public static implicit operator Vector3(Position position) => position == null ? null : new Vector3(position.x, position.y, position.z);
        public static implicit operator Position(Vector3 vec) => vec == null ? null : new Position(vec.X, vec.Y, vec.Z);
        public static implicit operator Position(Position2D position2d) => position2d == null ? null : new Position(position2d.X, position2d.Y, 0);
        public static implicit operator Position2D(Position position) => position == null ? null : new Position2D((int)position.x, (int)position.y);
        public static Position ParentOriginTopLeft => new Position(0.0f, 0.0f, 0.5f);
        public static Position ParentOriginTopCenter => new Position(0.5f, 0.0f, 0.5f);
        public static Position ParentOriginTopRight => new Position(1.0f, 0.0f, 0.5f);
        public static Position ParentOriginCenterLeft => new Position(0.0f, 0.5f, 0.5f);
        public static Position ParentOriginCenter => new Position(0.5f, 0.5f, 0.5f);
        public static Position ParentOriginCenterRight => new Position(1.0f, 0.5f, 0.5f);
        public static Position ParentOriginBottomLeft => new Position(0.0f, 1.0f, 0.5f);
        public static Position ParentOriginBottomCenter => new Position(0.5f, 1.0f, 0.5f);

        // The view property ParentOrigin/PivotPoint (a Position) hides the classes of the same name inside views,
        // so callers there reach these points through the property's value.
        public Position TopLeft => new Position(0.0f, 0.0f, 0.5f);
        public Position TopCenter => new Position(0.5f, 0.0f, 0.5f);
        public Position TopRight => new Position(1.0f, 0.0f, 0.5f);
        public Position CenterLeft => new Position(0.0f, 0.5f, 0.5f);
        public Position Center => new Position(0.5f, 0.5f, 0.5f);
        public Position CenterRight => new Position(1.0f, 0.5f, 0.5f);
        public Position BottomLeft => new Position(0.0f, 1.0f, 0.5f);
        public Position BottomCenter => new Position(0.5f, 1.0f, 0.5f);
        public Position BottomRight => new Position(1.0f, 1.0f, 0.5f);
        public Position CenterBegin => CenterLeft;
        public static Position PivotPointTopLeft => new Position(0.0f, 0.0f, 0.5f);
        public static Position PivotPointTopCenter => new Position(0.5f, 0.0f, 0.5f);
        public static Position PivotPointTopRight => new Position(1.0f, 0.0f, 0.5f);
        public static Position PivotPointCenterLeft => new Position(0.0f, 0.5f, 0.5f);
        public static Position PivotPointCenter => new Position(0.5f, 0.5f, 0.5f);
        public static Position PivotPointBottomLeft => new Position(0.0f, 1.0f, 0.5f);
        public static Position PivotPointBottomCenter => new Position(0.5f, 1.0f, 0.5f);

    }
}
