// Stands in for the TV platform: the UI toolkit's rotation and angle values, plain values kept in memory.
using System;

namespace Tizen.NUI
{
    public class Radian : Disposable
    {
        public Radian() { }
        public Radian(float value) { Value = value; }
        public Radian(Degree degree) { Value = degree.Value * (float)Math.PI / 180f; }
        public float Value { get; set; }
        public float ConvertToFloat() => Value;
        public static implicit operator Radian(float value) => new Radian(value);
    }

    public class Degree : Disposable
    {
        public Degree() { }
        public Degree(float value) { Value = value; }
        public Degree(Radian radian) { Value = radian.Value * 180f / (float)Math.PI; }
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

        public static Rotation IDENTITY => new Rotation();

        public bool IsIdentity() => angle == 0;

        public bool GetAxisAngle(Vector3 axis, Radian angle)
        {
            axis.x = this.axis.x; axis.y = this.axis.y; axis.z = this.axis.z;
            angle.Value = this.angle;
            return true;
        }

        public override string ToString() => "(" + axis + ", " + angle + ")";
    }

    public class Matrix : Disposable
    {
        public float[] Values { get; } = new float[16] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
    }

    public class Matrix3 : Disposable
    {
        public float[] Values { get; } = new float[9] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
    }
}
