// Stands in for the vector-animation (Lottie) library: it reads a Lottie file (size, frame rate, in and out
// points, layers) and, for each frame asked for, hands the frame's view box and layers to the sink it was given.
// It draws no shapes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text.Json;

namespace LottieUWP
{
    public enum NUIPaintStyle
    {
        Fill,
        Stroke,
        FillAndStroke,
    }

    public enum NUICapStyle
    {
        Butt,
        Round,
        Square,
    }

    public enum NUILineJoin
    {
        Miter,
        Round,
        Bevel,
    }

    public enum NUIFillRule
    {
        EvenOdd,
        Winding,
    }

    public enum NUIGradientStyle
    {
        Linear,
        Radial,
    }

    /// <summary>A color as the library passes it: 8-bit channels.</summary>
    public struct Color
    {
        public Color(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        /// <summary>The color as 0xAARRGGBB.</summary>
        public uint ToInt() => ((uint)A << 24) | ((uint)R << 16) | ((uint)G << 8) | B;
    }

    /// <summary>Receives what the library draws for a frame.</summary>
    public interface IVectorAnimationData
    {
        void SetViewBox(float x, float y, float w, float h);
        void AddLayer(long id, long pid);
        void AddPath(Color color, byte opacity, NUIPaintStyle style, NUICapStyle strokeCap, NUILineJoin strokeJoin, float strokeWidth, NUIFillRule fillRule);
        void SetDash(float[] dashes, int num_dashes, float offset);
        void SetGradient(NUIGradientStyle style, float x1, float y1, float r1, float x2, float y2, float r2, float[] positions, Color[] color, byte alpha);
        void FinishPath();
        void MoveTo(float x, float y);
        void ArcTo(float xc, float yc, float rx, float ry, float sAngle, float eAngle, int orient);
        void LineTo(float x, float y);
        void BezierTo(float cp1X, float cp1Y, float cp2X, float cp2Y, float x, float y);
        void Close();
        void StartMatteMaskSource();
        void SetXferMode(int mode);
        void FinishEffect();
        void Flush();
    }

    public class JsonReader : IDisposable
    {
        readonly TextReader reader;

        public JsonReader(TextReader reader)
        {
            this.reader = reader;
        }

        internal string ReadAll() => reader.ReadToEnd();

        public void Dispose() => reader.Dispose();
    }

    public class LottieComposition
    {
        internal float Width;
        internal float Height;
        internal float FrameRate;
        internal float StartFrame;
        internal float EndFrame;
        internal readonly List<KeyValuePair<long, long>> Layers = new List<KeyValuePair<long, long>>();

        /// <summary>Milliseconds from the in point to the out point.</summary>
        public float Duration => FrameRate > 0 ? (EndFrame - StartFrame) / FrameRate * 1000f : 0;

        public static class Factory
        {
            /// <summary>Reads the composition; an unreadable file throws.</summary>
            public static LottieComposition FromJsonSync(JsonReader reader)
            {
                using var doc = JsonDocument.Parse(reader.ReadAll());
                var root = doc.RootElement;
                var composition = new LottieComposition
                {
                    Width = Number(root, "w"),
                    Height = Number(root, "h"),
                    FrameRate = Number(root, "fr"),
                    StartFrame = Number(root, "ip"),
                    EndFrame = Number(root, "op"),
                };
                if (root.TryGetProperty("layers", out var layers) && layers.ValueKind == JsonValueKind.Array)
                    foreach (var layer in layers.EnumerateArray())
                        composition.Layers.Add(new KeyValuePair<long, long>((long)Number(layer, "ind"), layer.TryGetProperty("parent", out _) ? (long)Number(layer, "parent") : -1));
                return composition;
            }

            static float Number(JsonElement e, string name) =>
                e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : 0;
        }
    }

    public class LottieDrawable
    {
        LottieComposition composition;
        IVectorAnimationData sink;
        float frame;

        public Vector2 Scale { get; set; } = new Vector2(1, 1);

        public float Width => (composition?.Width ?? 0) * Scale.X;

        public float Height => (composition?.Height ?? 0) * Scale.Y;

        public float MinFrame => composition?.StartFrame ?? 0;

        public float MaxFrame => composition?.EndFrame ?? 0;

        public float FrameRate => composition?.FrameRate ?? 0;

        public bool SetComposition(LottieComposition composition, IVectorAnimationData sink)
        {
            this.composition = composition;
            this.sink = sink;
            return composition != null;
        }

        /// <summary>Setting a frame draws it into the sink.</summary>
        public float Frame
        {
            get => frame;
            set
            {
                frame = Math.Max(MinFrame, Math.Min(value, MaxFrame));
                Draw();
            }
        }

        void Draw()
        {
            if (composition == null || sink == null)
                return;
            sink.SetViewBox(0, 0, Width, Height);
            foreach (var layer in composition.Layers)
                sink.AddLayer(layer.Key, layer.Value);
            sink.Flush();
        }
    }
}
