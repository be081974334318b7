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
    }

    public enum PixelFormat
    {
        INVALID = 0,
        L8 = 2,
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
        Rectangle = 9,
        Rotation,
        String,
        Array,
        Map,
        Extents,
    }

    public static class PositionAxis
    {
        public static Position X => new Position(1.0f, 0.0f, 0.0f);
        public static Position Y => new Position(0.0f, 1.0f, 0.0f);
        public static Position Z => new Position(0.0f, 0.0f, 1.0f);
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
        public static Position CenterBegin => CenterLeft;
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
        public static Position CenterBegin => CenterLeft;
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
