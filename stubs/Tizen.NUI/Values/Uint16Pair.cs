// Stands in for the TV platform: the UI toolkit's value type Uint16Pair, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Uint16Pair : Disposable
    {
        internal ushort width;
        internal ushort height;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Uint16Pair> Changed;

        public Uint16Pair() { }

        public Uint16Pair(ushort width, ushort height)
        {
            this.width = width; this.height = height;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public ushort Width { get => width; set { width = value; OnChanged(); } }
        public ushort Height { get => height; set { height = value; OnChanged(); } }

        public bool EqualTo(Uint16Pair rhs) => Equals(rhs);

        public bool NotEqualTo(Uint16Pair rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Uint16Pair other && width == other.width && height == other.height;

        public override int GetHashCode() => width.GetHashCode() ^ height.GetHashCode();

        public override string ToString() => "(" + width + ", " + height + ")";

        internal Uint16Pair Copy() => new Uint16Pair(width, height);

        public ushort X { get => width; set { width = value; OnChanged(); } }
        public ushort Y { get => height; set { height = value; OnChanged(); } }

    }
}
