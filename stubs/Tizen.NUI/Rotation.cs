// Stands in for the TV platform: the UI toolkit's rotation and angle values, plain values kept in memory.
using System;

namespace Tizen.NUI
{
    public class Radian : Disposable
    {
        public Radian(float value) { Value = value; }
        public Radian(Degree degree) { Value = degree.Value * (float)Math.PI / 180f; }
        public float Value { get; set; }
        public static implicit operator Radian(float value) => new Radian(value);
    }

    public class Degree : Disposable
    {
        public Degree(float value) { Value = value; }
        public float Value { get; set; }
    }

    public class Rotation : Disposable
    {
        internal Vector3 axis = new Vector3(0, 0, 1);
        internal float angle;

        public Rotation() { }

        public Rotation(Radian angle, Vector3 axis)
        {
            this.angle = angle?.Value ?? 0;
            this.axis = axis?.Copy() ?? new Vector3(0, 0, 1);
        }

        public override string ToString() => "(" + axis + ", " + angle + ")";
    }
}
