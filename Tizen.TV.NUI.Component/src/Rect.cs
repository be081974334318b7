/*
 * Holds a float rectangle as x, y, width and height. Right and Bottom are derived as x + width and
 * y + height. Equality compares each of the four fields within a tolerance of 0.000001 instead of
 * exactly.
 */
using System;

namespace Tizen.TV.NUI
{
    internal class Rect
    {
        private float x;
        private float y;
        private float width;
        private float height;

        public Rect()
        {
            x = 0.0f;
            y = 0.0f;
            width = 0.0f;
            height = 0.0f;
        }

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Copies the four fields from rhs, so later changes to either rectangle do not affect the
        /// other.
        /// </summary>
        public Rect(Rect rhs)
        {
            this.x = rhs.x;
            this.y = rhs.y;
            this.width = rhs.width;
            this.height = rhs.height;
        }

        public float X
        {
            get { return x; }
            set { x = value; }
        }

        public float Y
        {
            get { return y; }
            set { y = value; }
        }

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        public void Set(float newX, float newY, float newWidth, float newHeight)
        {
            this.x = newX;
            this.y = newY;
            this.width = newWidth;
            this.height = newHeight;
        }

        /// <summary>
        /// Returns true only when all four fields are near zero. A zero-size rectangle at (5, 5) is
        /// therefore not empty.
        /// </summary>
        public bool IsEmpty()
        {
            return (Math.Abs(x) < 0.000001 && Math.Abs(y) < 0.000001 && Math.Abs(width) < 0.000001 && Math.Abs(height) < 0.000001);
        }

        public float Left()
        {
            return this.x;
        }

        public float Right()
        {
            return this.x + this.width;
        }

        public float Top()
        {
            return this.y;
        }

        public float Bottom()
        {
            return this.y + this.height;
        }

        public bool Intersects(Rect other)
        {
            return false;
        }

        public bool Contains(Rect other)
        {
            return false;
        }

        /// <summary>
        /// Reference equality and null operands are checked first, so two nulls compare equal and a
        /// null never reaches the field comparison. The casts to object avoid calling this operator
        /// recursively.
        /// </summary>
        public static bool operator ==(Rect a, Rect b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if ((object)a == null || (object)b == null)
                return false;
            return (Math.Abs(a.X - b.X) < 0.000001 && Math.Abs(a.Y - b.Y) < 0.000001 && Math.Abs(a.Width - b.Width) < 0.000001 && Math.Abs(a.Height - b.Height) < 0.000001);
        }

        public static bool operator !=(Rect a, Rect b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Any obj that is not a Rect, including null, returns false; otherwise the tolerant ==
        /// decides.
        /// </summary>
        public override bool Equals(object obj)
        {
            Rect lhs = this;
            Rect rhs = obj as Rect;

            if (rhs == null) 
                return false;

            return lhs == rhs;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
