// Stands in for the TV platform: the UI toolkit's value type Extents, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
    public class Extents : Disposable
    {
        internal ushort start;
        internal ushort end;
        internal ushort top;
        internal ushort bottom;

        /// <summary>Called after a component changed, for the view that owns this value.</summary>
        internal Action<Extents> Changed;

        public Extents() { }

        public Extents(ushort start, ushort end, ushort top, ushort bottom)
        {
            this.start = start; this.end = end; this.top = top; this.bottom = bottom;
        }

        internal void OnChanged() => Changed?.Invoke(this);

        public ushort Start { get => start; set { start = value; OnChanged(); } }
        public ushort End { get => end; set { end = value; OnChanged(); } }
        public ushort Top { get => top; set { top = value; OnChanged(); } }
        public ushort Bottom { get => bottom; set { bottom = value; OnChanged(); } }

        public bool NotEqualTo(Extents rhs) => !Equals(rhs);

        public override bool Equals(object obj) => obj is Extents other && start == other.start && end == other.end && top == other.top && bottom == other.bottom;

        public override int GetHashCode() => start.GetHashCode() ^ end.GetHashCode() ^ top.GetHashCode() ^ bottom.GetHashCode();

        public override string ToString() => "(" + start + ", " + end + ", " + top + ", " + bottom + ")";

        internal Extents Copy() => new Extents(start, end, top, bottom);


    }
}
