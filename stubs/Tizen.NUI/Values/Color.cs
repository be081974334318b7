// Stands in for the TV platform: the UI toolkit's value type Color, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Color : Disposable
    {
        internal float r;
        internal float g;
        internal float b;
        internal float a;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Color> Changed;

        public Color() { }

        public Color(float r, float g, float b, float a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public float R { get => r; set { r = value; OnChanged(); } }
        public float G { get => g; set { g = value; OnChanged(); } }
        public float B { get => b; set { b = value; OnChanged(); } }
        public float A { get => a; set { a = value; OnChanged(); } }

        public bool NotEqualTo(Color rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Color other && r == other.r && g == other.g && b == other.b && a == other.a;

        public override int GetHashCode() => r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode();

        public override string ToString() => "(" + r + ", " + g + ", " + b + ", " + a + ")";

        internal Color Copy() => new Color(r, g, b, a);

        public float this[uint index] { get { switch (index) { case 0: return r; case 1: return g; case 2: return b; case 3: return a; default: throw new ArgumentOutOfRangeException(nameof(index)); } } set { switch (index) { case 0: r = value; break; case 1: g = value; break; case 2: b = value; break; case 3: a = value; break; default: throw new ArgumentOutOfRangeException(nameof(index)); } OnChanged(); } }

        public Color(float[] array) : this(array[0], array[1], array[2], array[3]) { }
        public Color(Vector4 vector4) : this(vector4.X, vector4.Y, vector4.Z, vector4.W) { }
        public Color(Color other) : this(other.r, other.g, other.b, other.a) { }
        /// <summary>"#RRGGBB" or "#RRGGBBAA" (also "#RGB"); an unreadable text gives transparent.</summary>
        public Color(string textColor)
        {
            string t = textColor?.Trim().TrimStart('#') ?? "";
            try
            {
                if (t.Length == 3 || t.Length == 4)
                    t = string.Concat(System.Linq.Enumerable.Select(t, c => new string(c, 2)));
                if (t.Length == 6)
                    t += "FF";
                if (t.Length == 8)
                {
                    r = Convert.ToInt32(t.Substring(0, 2), 16) / 255f;
                    g = Convert.ToInt32(t.Substring(2, 2), 16) / 255f;
                    b = Convert.ToInt32(t.Substring(4, 2), 16) / 255f;
                    a = Convert.ToInt32(t.Substring(6, 2), 16) / 255f;
                }
            }
            catch (FormatException)
            {
                r = g = b = a = 0;
            }
        }
        public static implicit operator Vector4(Color color) => color == null ? null : new Vector4(color.r, color.g, color.b, color.a);
        public static Color Black => new Color(0, 0, 0, 1);
        public static Color White => new Color(1, 1, 1, 1);
        public static Color Red => new Color(1, 0, 0, 1);
        public static Color Green => new Color(0, 1, 0, 1);
        public static Color Blue => new Color(0, 0, 1, 1);
        public static Color Yellow => new Color(1, 1, 0, 1);
        public static Color Cyan => new Color(0, 1, 1, 1);
        public static Color Transparent => new Color(0, 0, 0, 0);
        public static Color Grey => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color Gray => new Color(0.5f, 0.5f, 0.5f, 1);

    }
}
