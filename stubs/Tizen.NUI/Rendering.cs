// Stands in for the TV platform: the UI toolkit's rendering objects (renderer, shader, geometry, textures, pixel data).
// They keep what they are given; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    /// <summary>Finds the managed handle made for a native pointer.</summary>
    internal static class Registry
    {
        static readonly Dictionary<IntPtr, WeakReference<BaseHandle>> handles = new Dictionary<IntPtr, WeakReference<BaseHandle>>();

        internal static void Register(BaseHandle handle, IntPtr cPtr)
        {
            if (cPtr != IntPtr.Zero)
                lock (handles)
                    handles[cPtr] = new WeakReference<BaseHandle>(handle);
        }

        internal static BaseHandle GetManagedBaseHandleFromNativePtr(IntPtr cPtr)
        {
            lock (handles)
                return handles.TryGetValue(cPtr, out var weak) && weak.TryGetTarget(out var handle) ? handle : null;
        }

        internal static BaseHandle GetManagedBaseHandleFromNativePtr(BaseHandle baseHandle) => baseHandle;

        internal static BaseHandle GetManagedBaseHandleFromRefObject(IntPtr refObjectPtr) => GetManagedBaseHandleFromNativePtr(refObjectPtr);
    }

    public class Shader : Animatable
    {
        [Flags]
        public enum Hint
        {
            NONE = 0x00,
            OUTPUT_IS_TRANSPARENT = 0x01,
            MODIFIES_GEOMETRY = 0x02,
        }

        public Shader(string vertexShader, string fragmentShader, Hint hints = Hint.NONE)
        {
            VertexShader = vertexShader;
            FragmentShader = fragmentShader;
            Hints = hints;
        }

        public Shader(string vertexShader, string fragmentShader, Hint hints, string shaderName) : this(vertexShader, fragmentShader, hints)
        {
        }

        internal Shader(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Registry.Register(this, cPtr);
        }

        public string VertexShader { get; }

        public string FragmentShader { get; }

        public Hint Hints { get; }

        public PropertyMap Program { get; set; } = new PropertyMap();
    }

    public class PropertyBuffer : BaseHandle
    {
        public PropertyBuffer(PropertyMap bufferFormat)
        {
        }

        public void SetData(IntPtr data, uint size) => Size = size;

        public uint Size { get; private set; }
    }

    public class VertexBuffer : PropertyBuffer
    {
        public VertexBuffer(PropertyMap bufferFormat) : base(bufferFormat)
        {
        }

        public void SetData<VertexType>(VertexType[] vertices) where VertexType : struct => SetData(IntPtr.Zero, (uint)(vertices?.Length ?? 0));

        public uint GetSize() => Size;
    }

    public class Geometry : BaseHandle
    {
        readonly List<PropertyBuffer> buffers = new List<PropertyBuffer>();

        public enum Type
        {
            POINTS,
            LINES,
            LINE_LOOP,
            LINE_STRIP,
            TRIANGLES,
            TRIANGLE_FAN,
            TRIANGLE_STRIP,
        }

        public Geometry()
        {
        }

        internal Geometry(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Registry.Register(this, cPtr);
        }

        public uint AddVertexBuffer(PropertyBuffer vertexBuffer)
        {
            buffers.Add(vertexBuffer);
            return (uint)buffers.Count - 1;
        }

        public uint GetNumberOfVertexBuffers() => (uint)buffers.Count;

        public void RemoveVertexBuffer(uint index)
        {
            if (index < buffers.Count)
                buffers.RemoveAt((int)index);
        }

        public void SetIndexBuffer(ushort[] indices, uint count)
        {
        }

        public void SetType(Type geometryType) => GeometryType = geometryType;

        public Type GetType() => GeometryType;

        Type GeometryType { get; set; } = Type.TRIANGLES;
    }

    public class Texture : BaseHandle
    {
        public Texture(TextureType type, PixelFormat format, uint width, uint height)
        {
            Width = width;
            Height = height;
        }

        internal Texture(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Registry.Register(this, cPtr);
        }

        public bool Upload(PixelData pixelData) => pixelData != null;

        public bool Upload(PixelData pixelData, uint layer, uint mipmap, uint xOffset, uint yOffset, uint width, uint height) => pixelData != null;

        public void GenerateMipmaps()
        {
        }

        public uint GetWidth() => Width;

        public uint GetHeight() => Height;

        uint Width { get; }

        uint Height { get; }
    }

    public enum TextureType
    {
        TEXTURE_2D,
        TEXTURE_CUBE,
    }

    public class Sampler : BaseHandle
    {
        public void SetFilterMode(FilterModeType minFilter, FilterModeType magFilter)
        {
        }

        public void SetWrapMode(WrapModeType uWrap, WrapModeType vWrap)
        {
        }
    }

    public class TextureSet : BaseHandle
    {
        readonly Dictionary<uint, Texture> textures = new Dictionary<uint, Texture>();
        readonly Dictionary<uint, Sampler> samplers = new Dictionary<uint, Sampler>();

        public TextureSet()
        {
        }

        internal TextureSet(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Registry.Register(this, cPtr);
        }

        public void SetTexture(uint index, Texture texture) => textures[index] = texture;

        public Texture GetTexture(uint index) => textures.TryGetValue(index, out var t) ? t : null;

        public void SetSampler(uint index, Sampler sampler) => samplers[index] = sampler;

        public Sampler GetSampler(uint index) => samplers.TryGetValue(index, out var s) ? s : null;

        public uint GetTextureCount() => textures.Count == 0 ? 0 : (uint)textures.Count;
    }

    public class Renderer : Animatable
    {
        public Renderer(Geometry geometry, Shader shader)
        {
            Geometry = geometry;
            Shader = shader;
        }

        internal Renderer(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Registry.Register(this, cPtr);
        }

        internal static new HandleRef getCPtr(BaseHandle obj) => BaseHandle.getCPtr(obj);

        public Geometry Geometry { get; private set; }

        public Shader Shader { get; private set; }

        public TextureSet TextureSet { get; private set; }

        public void SetGeometry(Geometry geometry) => Geometry = geometry;

        public Geometry GetGeometry() => Geometry;

        public void SetShader(Shader shader) => Shader = shader;

        public Shader GetShader() => Shader;

        public void SetTextures(TextureSet textureSet) => TextureSet = textureSet;

        public TextureSet GetTextures() => TextureSet;

        public void SetIndexRange(int firstElement, int elementsCount)
        {
            IndexRangeFirst = firstElement;
            IndexRangeCount = elementsCount;
        }

        public int DepthIndex { get; set; }

        public int FaceCullingMode { get; set; }

        public int BlendMode { get; set; } = (int)BlendModeType.Auto;

        public int BlendEquationRgb { get; set; }

        public int BlendEquationAlpha { get; set; }

        public int BlendFactorSrcRgb { get; set; }

        public int BlendFactorDestRgb { get; set; }

        public int BlendFactorSrcAlpha { get; set; }

        public int BlendFactorDestAlpha { get; set; }

        public Vector4 BlendColor { get; set; } = new Vector4(0, 0, 0, 0);

        public bool BlendPreMultipliedAlpha { get; set; }

        public int IndexRangeFirst { get; set; }

        public int IndexRangeCount { get; set; }

        public int DepthWriteMode { get; set; }

        public int DepthFunction { get; set; }

        public int DepthTestMode { get; set; }

        public int RenderMode { get; set; }

        public Vector4 MixColor { get; set; } = new Vector4(1, 1, 1, 1);

        public float Opacity { get; set; } = 1;
    }

    /// <summary>Pixels kept in memory.</summary>
    public class PixelData : BaseHandle
    {
        public enum ReleaseFunction
        {
            Free,
            DeleteArray,
        }

        readonly byte[] buffer;

        public PixelData(byte[] buffer, uint bufferSize, uint width, uint height, PixelFormat pixelFormat, ReleaseFunction releaseFunction)
        {
            this.buffer = buffer;
            Width = width;
            Height = height;
            Format = pixelFormat;
        }

        internal PixelData(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Registry.Register(this, cPtr);
        }

        uint Width { get; }

        uint Height { get; }

        PixelFormat Format { get; }

        public uint GetWidth() => Width;

        public uint GetHeight() => Height;

        public PixelFormat GetPixelFormat() => Format;

        /// <summary>Keeps the pixels and hands out a URL for them, as the platform's image URL does.</summary>
        public ImageUrl GenerateUrl() => new ImageUrl("dali://pixeldata/" + GetHashCode());
    }

    public class PixelBuffer : BaseHandle
    {
        readonly byte[] pixels;

        public PixelBuffer(uint width, uint height, PixelFormat pixelFormat)
        {
            Width = width;
            Height = height;
            Format = pixelFormat;
            pixels = new byte[width * height * 4];
        }

        internal PixelBuffer(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Registry.Register(this, cPtr);
        }

        uint Width { get; }

        uint Height { get; }

        PixelFormat Format { get; }

        public uint GetWidth() => Width;

        public uint GetHeight() => Height;

        public PixelFormat GetPixelFormat() => Format;

        public static PixelData Convert(PixelBuffer pixelBuffer) => new PixelData(pixelBuffer.pixels, (uint)(pixelBuffer.pixels?.Length ?? 0), pixelBuffer.Width, pixelBuffer.Height, pixelBuffer.Format, PixelData.ReleaseFunction.Free);

        public void ApplyMask(PixelBuffer mask, float contentScale, bool cropToMask)
        {
        }

        public void ApplyGaussianBlur(float blurRadius)
        {
        }

        public void Crop(ushort x, ushort y, ushort width, ushort height)
        {
        }

        public void Resize(ushort width, ushort height)
        {
        }

        public bool Rotate(Degree angle) => true;

        public bool GetMetadata(PropertyMap metadata) => false;
    }

    public class ImageUrl : BaseHandle
    {
        public ImageUrl(string url)
        {
            ToString_ = url ?? "";
        }

        internal ImageUrl(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            ToString_ = "";
        }

        string ToString_ { get; }

        public string Get() => ToString_;

        public override string ToString() => ToString_;
    }

    public static class ImageLoader
    {
        /// <summary>The size of the image file: read from its header where it is a PNG or JPEG, else zero.</summary>
        public static Size2D GetOriginalImageSize(string filename)
        {
            try
            {
                var bytes = System.IO.File.ReadAllBytes(filename);
                if (bytes.Length > 24 && bytes[0] == 0x89 && bytes[1] == 'P')
                    return new Size2D((bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19], (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23]);
                for (int i = 2; i + 9 < bytes.Length;)
                {
                    if (bytes[i] != 0xFF)
                        break;
                    byte marker = bytes[i + 1];
                    int length = (bytes[i + 2] << 8) | bytes[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                        return new Size2D((bytes[i + 7] << 8) | bytes[i + 8], (bytes[i + 5] << 8) | bytes[i + 6]);
                    i += 2 + length;
                }
            }
            catch (Exception)
            {
            }
            return new Size2D(0, 0);
        }

        public static Size2D GetOriginalImageSize(string filename, bool orientationCorrection) => GetOriginalImageSize(filename);

        public static PixelBuffer LoadImageFromFile(string url) => new PixelBuffer(0, 0, PixelFormat.RGBA8888);

        public static PixelBuffer LoadImageFromFile(string url, Size2D size, FittingModeType fittingMode = FittingModeType.ShrinkToFit, SamplingModeType samplingMode = SamplingModeType.BoxThenLinear, bool orientationCorrection = true) =>
            new PixelBuffer((uint)(size?.Width ?? 0), (uint)(size?.Height ?? 0), PixelFormat.RGBA8888);
    }
}
