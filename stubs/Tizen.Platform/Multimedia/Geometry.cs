// Stands in for the TV platform: the multimedia size and rectangle values.
namespace Tizen.Multimedia
{
    public struct Size
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }
        public int Height { get; set; }

        public override string ToString() => $"Width={Width}, Height={Height}";
    }

    public struct Rectangle
    {
        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public override string ToString() => $"X={X}, Y={Y}, Width={Width}, Height={Height}";
    }
}
