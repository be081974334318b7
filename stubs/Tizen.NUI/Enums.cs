// Stands in for the TV platform: the UI toolkit's enumerations and constant holders.
using System;

namespace Tizen.NUI
{
    public enum ResizePolicyType
    {
        Fixed,
        UseNaturalSize,
        FillToParent,
        SizeRelativeToParent,
        SizeFixedOffsetFromParent,
        FitToChildren,
        DimensionDependency,
        UseAssignedSize,
    }

    public enum SizeScalePolicyType
    {
        UseSizeSet,
        FitWithAspectRatio,
        FillWithAspectRatio,
    }

    [Flags]
    public enum DimensionType
    {
        Width = 0x1,
        Height = 0x2,
        AllDimensions = 0x3,
    }

    public enum DrawModeType
    {
        Normal = 0,
        Overlay2D = 1,
    }

    public enum ClippingModeType
    {
        Disabled,
        ClipChildren,
        ClipToBoundingBox,
    }

    public enum ViewLayoutDirectionType
    {
        LTR,
        RTL,
    }

    public enum HorizontalAlignment
    {
        Begin,
        Center,
        End,
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
    }

    public enum HorizontalAlignmentType
    {
        Left,
        Center,
        Right,
    }

    public enum VerticalAlignmentType
    {
        Top,
        Center,
        Bottom,
    }

    public enum States
    {
        Normal,
        Focused,
        Disabled,
        Selected,
        Pressed,
    }

    public enum ResourceLoadingStatusType
    {
        Preparing,
        Ready,
        Failed,
    }

    public enum VisualTransformPolicyType
    {
        Relative = 0,
        Absolute = 1,
    }

    public enum PointStateType
    {
        Started,
        Finished,
        Down = Started,
        Up = Finished,
        Motion,
        Leave,
        Stationary,
        Interrupted,
    }

    public enum PixelFormat
    {
        INVALID = 0,
        A8,
        L8,
        LA88,
        RGB565,
        BGR565,
        RGBA4444,
        BGRA4444,
        RGBA5551,
        BGRA5551,
        RGB888,
        RGB8888,
        BGR8888,
        RGBA8888,
        BGRA8888,
    }

    public enum FittingModeType
    {
        ShrinkToFit,
        ScaleToFill,
        FitWidth,
        FitHeight,
    }

    public enum SamplingModeType
    {
        Box,
        Nearest,
        Linear,
        BoxThenNearest,
        BoxThenLinear,
        NoFilter,
        DontCare,
    }

    public enum FilterModeType
    {
        NONE = 0,
        DEFAULT,
        NEAREST,
        LINEAR,
        NEAREST_MIPMAP_NEAREST,
        LINEAR_MIPMAP_NEAREST,
        NEAREST_MIPMAP_LINEAR,
        LINEAR_MIPMAP_LINEAR,
    }

    public enum WrapModeType
    {
        Default = 0,
        ClampToEdge,
        Repeat,
        MirroredRepeat,
    }

    public enum BlendModeType
    {
        Off,
        Auto,
        On,
    }

    public enum BlendFactorType
    {
        Zero = 0,
        One = 1,
        SrcColor = 0x0300,
        OneMinusSrcColor = 0x0301,
        SrcAlpha = 0x0302,
        OneMinusSrcAlpha = 0x0303,
        DstAlpha = 0x0304,
        OneMinusDstAlpha = 0x0305,
        DstColor = 0x0306,
        OneMinusDstColor = 0x0307,
        SrcAlphaSaturate = 0x0308,
        ConstantColor = 0x8001,
        OneMinusConstantColor = 0x8002,
        ConstantAlpha = 0x8003,
        OneMinusConstantAlpha = 0x8004,
    }

    public enum BlendEquationType
    {
        Add = 0x8006,
        Subtract = 0x800A,
        ReverseSubtract = 0x800B,
    }

    public enum DepthWriteModeType
    {
        Off,
        Auto,
        On,
    }

    public enum DepthTestModeType
    {
        Off,
        Auto,
        On,
    }

    public enum DepthFunctionType
    {
        Never,
        Always,
        Less,
        Greater,
        Equal,
        NotEqual,
        LessEqual,
        GreaterEqual,
    }

    public enum FaceCullingModeType
    {
        None,
        Front,
        Back,
        FrontAndBack,
    }

    public enum RenderModeType
    {
        None,
        Auto,
        Color,
        Stencil,
        ColorStencil,
    }

    public enum GeometryType
    {
        POINTS,
        LINES,
        LINE_LOOP,
        LINE_STRIP,
        TRIANGLES,
        TRIANGLE_FAN,
        TRIANGLE_STRIP,
    }

    public enum PropertyType
    {
        None,
        Boolean,
        Float,
        Integer,
        Vector2,
        Vector3,
        Vector4,
        Matrix3,
        Matrix,
        Rectangle,
        Rotation,
        String,
        Array,
        Map,
        Extents,
    }

    public enum ScrollModeType
    {
        XAxisScrollEnabled,
        XAxisSnapToInterval,
        XAxisScrollBoundary,
        YAxisScrollEnabled,
        YAxisSnapToInterval,
        YAxisScrollBoundary,
    }

    public static class ParentOrigin
    {
        public static float Top => 0.0f;
        public static float Bottom => 1.0f;
        public static float Left => 0.0f;
        public static float Right => 1.0f;
        public static float Middle => 0.5f;
        public static Position TopLeft => new Position(0.0f, 0.0f, 0.5f);
        public static Position TopCenter => new Position(0.5f, 0.0f, 0.5f);
        public static Position TopRight => new Position(1.0f, 0.0f, 0.5f);
        public static Position CenterLeft => new Position(0.0f, 0.5f, 0.5f);
        public static Position Center => new Position(0.5f, 0.5f, 0.5f);
        public static Position CenterRight => new Position(1.0f, 0.5f, 0.5f);
        public static Position BottomLeft => new Position(0.0f, 1.0f, 0.5f);
        public static Position BottomCenter => new Position(0.5f, 1.0f, 0.5f);
        public static Position BottomRight => new Position(1.0f, 1.0f, 0.5f);
        public static Position TopBegin => TopLeft;
        public static Position TopEnd => TopRight;
        public static Position CenterBegin => CenterLeft;
        public static Position CenterEnd => CenterRight;
        public static Position BottomBegin => BottomLeft;
        public static Position BottomEnd => BottomRight;
    }

    public static class PivotPoint
    {
        public static float Top => 0.0f;
        public static float Bottom => 1.0f;
        public static float Left => 0.0f;
        public static float Right => 1.0f;
        public static float Middle => 0.5f;
        public static Position TopLeft => new Position(0.0f, 0.0f, 0.5f);
        public static Position TopCenter => new Position(0.5f, 0.0f, 0.5f);
        public static Position TopRight => new Position(1.0f, 0.0f, 0.5f);
        public static Position CenterLeft => new Position(0.0f, 0.5f, 0.5f);
        public static Position Center => new Position(0.5f, 0.5f, 0.5f);
        public static Position CenterRight => new Position(1.0f, 0.5f, 0.5f);
        public static Position BottomLeft => new Position(0.0f, 1.0f, 0.5f);
        public static Position BottomCenter => new Position(0.5f, 1.0f, 0.5f);
        public static Position BottomRight => new Position(1.0f, 1.0f, 0.5f);
        public static Position TopBegin => TopLeft;
        public static Position TopEnd => TopRight;
        public static Position CenterBegin => CenterLeft;
        public static Position CenterEnd => CenterRight;
        public static Position BottomBegin => BottomLeft;
        public static Position BottomEnd => BottomRight;
    }

    public static class AnchorPoint
    {
        public static Position TopLeft => PivotPoint.TopLeft;
        public static Position TopCenter => PivotPoint.TopCenter;
        public static Position TopRight => PivotPoint.TopRight;
        public static Position CenterLeft => PivotPoint.CenterLeft;
        public static Position Center => PivotPoint.Center;
        public static Position CenterRight => PivotPoint.CenterRight;
        public static Position BottomLeft => PivotPoint.BottomLeft;
        public static Position BottomCenter => PivotPoint.BottomCenter;
        public static Position BottomRight => PivotPoint.BottomRight;
    }

    public static class LayoutParamPolicies
    {
        public const int MatchParent = -1;
        public const int WrapContent = -2;
    }

    public static class Graphics
    {
        public enum BackendType
        {
            OpenGLES,
            Vulkan,
        }

        /// <summary>The backend the application was created with (OpenGLES until one says otherwise).</summary>
        public static BackendType Backend { get; internal set; } = BackendType.OpenGLES;
    }
}
