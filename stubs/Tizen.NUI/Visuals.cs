// Stands in for the TV platform: the UI toolkit's visuals (property maps describing what a view shows) and the
// visual view that holds them by name.
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public struct Visual
    {
        public enum Type
        {
            Border,
            Color,
            Gradient,
            Image,
            Mesh,
            Primitive,
            Wireframe,
            Text,
            NPatch,
            SVG,
            AnimatedImage,
            AnimatedGradient = Visual.Type.AnimatedImage + 3,
            AnimatedVectorImage = Visual.Type.AnimatedImage + 4,
            Arc = Visual.Type.AnimatedImage + 5,
            Invalid = -1,
        }

        public struct Property
        {
            public static readonly int Type = 0;
            public static readonly int Shader = 1;
            public static readonly int Transform = 2;
            public static readonly int PremultipliedAlpha = 3;
            public static readonly int MixColor = 4;
            public static readonly int Opacity = 5;
            public static readonly int VisualFittingMode = 6;
            public static readonly int CornerRadius = 7;
            public static readonly int CornerRadiusPolicy = 8;
            public static readonly int BorderlineWidth = 9;
            public static readonly int BorderlineColor = 10;
            public static readonly int BorderlineOffset = 11;
        }

        public struct ShaderProperty
        {
            public static readonly int VertexShader = 0;
            public static readonly int FragmentShader = 1;
            public static readonly int ShaderSubdivideGridX = 2;
            public static readonly int ShaderSubdivideGridY = 3;
            public static readonly int ShaderHints = 4;
        }

        public enum AlignType
        {
            TopBegin = 0,
            TopCenter,
            TopEnd,
            CenterBegin,
            Center,
            CenterEnd,
            BottomBegin,
            BottomCenter,
            BottomEnd,
        }

        public enum TransformPropertyType
        {
            Offset,
            Size,
            Origin,
            AnchorPoint,
            OffsetPolicy,
            SizePolicy,
            ExtraSize,
        }

        public enum FittingModeType
        {
            Fill,
            FitKeepAspectRatio,
            OverFitKeepAspectRatio,
            Center,
            FitWidth,
            FitHeight,
            DontCare,
        }
    }

    public struct ImageVisualProperty
    {
        public static readonly int URL = 1000;
        public static readonly int AlphaMaskURL = 1001;
        public static readonly int FittingMode = 1002;
        public static readonly int SamplingMode = 1003;
        public static readonly int DesiredWidth = 1004;
        public static readonly int DesiredHeight = 1005;
        public static readonly int SynchronousLoading = 1006;
        public static readonly int BorderOnly = 1007;
        public static readonly int PixelArea = 1008;
        public static readonly int WrapModeU = 1009;
        public static readonly int WrapModeV = 1010;
        public static readonly int Border = 1011;
        public static readonly int MaskContentScale = 1012;
        public static readonly int CropToMask = 1013;
        public static readonly int AuxiliaryImageURL = 1014;
        public static readonly int AuxiliaryImageAlpha = 1015;
        public static readonly int BatchSize = 1016;
        public static readonly int CacheSize = 1017;
        public static readonly int FrameDelay = 1018;
        public static readonly int LoopCount = 1019;
        public static readonly int ReleasePolicy = 1020;
        public static readonly int LoadPolicy = 1021;
        public static readonly int OrientationCorrection = 1022;
        public static readonly int MaskingMode = 1023;
    }

    public struct NpatchImageVisualProperty
    {
        public static readonly int URL = ImageVisualProperty.URL;
        public static readonly int FittingMode = ImageVisualProperty.FittingMode;
        public static readonly int SamplingMode = ImageVisualProperty.SamplingMode;
        public static readonly int DesiredWidth = ImageVisualProperty.DesiredWidth;
        public static readonly int DesiredHeight = ImageVisualProperty.DesiredHeight;
        public static readonly int SynchronousLoading = ImageVisualProperty.SynchronousLoading;
        public static readonly int BorderOnly = ImageVisualProperty.BorderOnly;
        public static readonly int PixelArea = ImageVisualProperty.PixelArea;
        public static readonly int WrapModeU = ImageVisualProperty.WrapModeU;
        public static readonly int WrapModeV = ImageVisualProperty.WrapModeV;
        public static readonly int Border = ImageVisualProperty.Border;
    }

    public struct BorderVisualProperty
    {
        public static readonly int Color = 1000;
        public static readonly int Size = 1001;
        public static readonly int AntiAliasing = 1002;
    }

    public struct ColorVisualProperty
    {
        public static readonly int MixColor = Visual.Property.MixColor;
        public static readonly int BlurRadius = 1000;
        public static readonly int CutoutPolicy = 1001;
    }

    public struct GradientVisualProperty
    {
        public static readonly int StartPosition = 1000;
        public static readonly int EndPosition = 1001;
        public static readonly int Center = 1002;
        public static readonly int Radius = 1003;
        public static readonly int StopOffset = 1004;
        public static readonly int StopColor = 1005;
        public static readonly int Units = 1006;
        public static readonly int SpreadMethod = 1007;
    }

    public struct TextVisualProperty
    {
        public static readonly int Text = 1000;
        public static readonly int FontFamily = 1001;
        public static readonly int FontStyle = 1002;
        public static readonly int PointSize = 1003;
        public static readonly int MultiLine = 1004;
        public static readonly int HorizontalAlignment = 1005;
        public static readonly int VerticalAlignment = 1006;
        public static readonly int TextColor = 1007;
        public static readonly int EnableMarkup = 1008;
        public static readonly int Shadow = 1009;
        public static readonly int Underline = 1010;
        public static readonly int Outline = 1011;
        public static readonly int Background = 1012;
    }

    public struct ImageVisualType
    {
        public static readonly int URL = ImageVisualProperty.URL;
    }

    /// <summary>The base of visual maps: a description that turns into a property map.</summary>
    public class VisualMap
    {
        protected PropertyMap _outputVisualMap = null;
        protected PropertyMap _shader = null;
        protected PropertyMap _commonlyUsedMap = null;
        protected Visual.Type _visualType = Visual.Type.Invalid;

        public Size2D Size { get; set; }

        public Vector2 Position { get; set; }

        public VisualTransformPolicyType PositionPolicy { get; set; }

        public VisualTransformPolicyType SizePolicy { get; set; }

        public Visual.AlignType Origin { get; set; } = Visual.AlignType.TopBegin;

        public Visual.AlignType AnchorPoint { get; set; } = Visual.AlignType.TopBegin;

        public int DepthIndex { get; set; }

        public PropertyMap Shader
        {
            get => _shader;
            set => _shader = value;
        }

        public bool PremultipliedAlpha { get; set; }

        public Color MixColor { get; set; }

        public float Opacity { get; set; } = 1.0f;

        public Visual.FittingModeType VisualFittingMode { get; set; }

        public PropertyMap OutputTransformMap
        {
            get
            {
                var map = new PropertyMap();
                if (Size != null)
                    map.Add((int)Visual.TransformPropertyType.Size, new PropertyValue(new Vector2(Size.Width, Size.Height)));
                if (Position != null)
                    map.Add((int)Visual.TransformPropertyType.Offset, new PropertyValue(Position));
                map.Add((int)Visual.TransformPropertyType.Origin, new PropertyValue((int)Origin));
                map.Add((int)Visual.TransformPropertyType.AnchorPoint, new PropertyValue((int)AnchorPoint));
                return map;
            }
        }

        public PropertyMap OutputVisualMap
        {
            get
            {
                ComposingPropertyMap();
                return _outputVisualMap;
            }
        }

        protected virtual void ComposingPropertyMap()
        {
            _outputVisualMap = new PropertyMap();
            _outputVisualMap.Add(Visual.Property.Type, new PropertyValue((int)_visualType));
            if (_shader != null)
                _outputVisualMap.Add(Visual.Property.Shader, new PropertyValue(_shader));
            if (MixColor != null)
                _outputVisualMap.Add(Visual.Property.MixColor, new PropertyValue(MixColor));
            _outputVisualMap.Add(Visual.Property.Opacity, new PropertyValue(Opacity));
            _outputVisualMap.Add(Visual.Property.Transform, new PropertyValue(OutputTransformMap));
        }
    }

    public class ImageVisual : VisualMap
    {
        public ImageVisual()
        {
            _visualType = Visual.Type.Image;
        }

        public string URL { get; set; }

        public string AlphaMaskURL { get; set; }

        public string AuxiliaryImageURL { get; set; }

        public FittingModeType? FittingMode { get; set; }

        public SamplingModeType? SamplingMode { get; set; }

        public int? DesiredWidth { get; set; }

        public int? DesiredHeight { get; set; }

        public bool? SynchronousLoading { get; set; }

        public bool? BorderOnly { get; set; }

        public Vector4 PixelArea { get; set; }

        public WrapModeType? WrapModeU { get; set; }

        public WrapModeType? WrapModeV { get; set; }

        public float? MaskContentScale { get; set; }

        public bool? CropToMask { get; set; }

        public bool? OrientationCorrection { get; set; }

        public Rectangle Border { get; set; }

        protected override void ComposingPropertyMap()
        {
            base.ComposingPropertyMap();
            if (URL != null)
                _outputVisualMap.Add(ImageVisualProperty.URL, new PropertyValue(URL));
            if (AlphaMaskURL != null)
                _outputVisualMap.Add(ImageVisualProperty.AlphaMaskURL, new PropertyValue(AlphaMaskURL));
            if (DesiredWidth != null)
                _outputVisualMap.Add(ImageVisualProperty.DesiredWidth, new PropertyValue((int)DesiredWidth));
            if (DesiredHeight != null)
                _outputVisualMap.Add(ImageVisualProperty.DesiredHeight, new PropertyValue((int)DesiredHeight));
            if (Border != null)
                _outputVisualMap.Add(ImageVisualProperty.Border, new PropertyValue(Border));
        }
    }

    public class NPatchVisual : VisualMap
    {
        public NPatchVisual()
        {
            _visualType = Visual.Type.NPatch;
        }

        public string URL { get; set; }

        public bool? BorderOnly { get; set; }

        public Rectangle Border { get; set; }

        protected override void ComposingPropertyMap()
        {
            base.ComposingPropertyMap();
            if (URL != null)
                _outputVisualMap.Add(NpatchImageVisualProperty.URL, new PropertyValue(URL));
            if (Border != null)
                _outputVisualMap.Add(NpatchImageVisualProperty.Border, new PropertyValue(Border));
        }
    }

    public class TextVisual : VisualMap
    {
        public TextVisual()
        {
            _visualType = Visual.Type.Text;
        }

        public string Text { get; set; }

        public string FontFamily { get; set; }

        public PropertyMap FontStyle { get; set; }

        public float PointSize { get; set; }

        public bool MultiLine { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public Color TextColor { get; set; }

        public bool EnableMarkup { get; set; }

        protected override void ComposingPropertyMap()
        {
            base.ComposingPropertyMap();
            if (Text != null)
                _outputVisualMap.Add(TextVisualProperty.Text, new PropertyValue(Text));
            _outputVisualMap.Add(TextVisualProperty.PointSize, new PropertyValue(PointSize));
            if (TextColor != null)
                _outputVisualMap.Add(TextVisualProperty.TextColor, new PropertyValue(TextColor));
        }
    }

    public class BorderVisual : VisualMap
    {
        public BorderVisual()
        {
            _visualType = Visual.Type.Border;
        }

        public Color Color { get; set; }

        public float BorderSize { get; set; }

        public bool? AntiAliasing { get; set; }

        protected override void ComposingPropertyMap()
        {
            base.ComposingPropertyMap();
            if (Color != null)
                _outputVisualMap.Add(BorderVisualProperty.Color, new PropertyValue(Color));
            _outputVisualMap.Add(BorderVisualProperty.Size, new PropertyValue(BorderSize));
        }
    }

    public class ColorVisual : VisualMap
    {
        public ColorVisual()
        {
            _visualType = Visual.Type.Color;
        }

        public Color Color { get; set; }

        protected override void ComposingPropertyMap()
        {
            base.ComposingPropertyMap();
            if (Color != null)
                _outputVisualMap.Add(ColorVisualProperty.MixColor, new PropertyValue(Color));
        }
    }

    public class GradientVisual : VisualMap
    {
        public GradientVisual()
        {
            _visualType = Visual.Type.Gradient;
        }

        public Vector2 StartPosition { get; set; }

        public Vector2 EndPosition { get; set; }

        public Vector2 Center { get; set; }

        public float Radius { get; set; }

        public PropertyArray StopOffset { get; set; }

        public PropertyArray StopColor { get; set; }
    }

    public class SVGVisual : VisualMap
    {
        public SVGVisual()
        {
            _visualType = Visual.Type.SVG;
        }

        public string URL { get; set; }
    }

    public class AnimatedImageVisual : VisualMap
    {
        public AnimatedImageVisual()
        {
            _visualType = Visual.Type.AnimatedImage;
        }

        public string URL { get; set; }

        public List<string> URLS { get; set; }

        public int FrameDelay { get; set; }

        public float LoopCount { get; set; }
    }

    public class VisualBase : BaseHandle
    {
        internal PropertyMap map;

        internal VisualBase(PropertyMap map)
        {
            this.map = map ?? new PropertyMap();
        }

        public string Name { get; set; } = "";

        public float DepthIndex { get; set; }

        public PropertyMap Creation
        {
            get => map;
            set => map = value ?? new PropertyMap();
        }

        public void SetTransformAndSize(PropertyMap transform, Vector2 controlSize)
        {
        }

        public float GetHeightForWidth(float width) => 0;

        public float GetWidthForHeight(float height) => 0;

        public void GetNaturalSize(Size2D naturalSize)
        {
        }

        public void CreatePropertyMap(PropertyMap map) => map?.Merge(this.map);
    }

    public class VisualFactory : BaseHandle
    {
        static VisualFactory instance;

        public static VisualFactory Instance => instance ??= new VisualFactory();

        public static VisualFactory Get() => Instance;

        public VisualBase CreateVisual(PropertyMap propertyMap) => new VisualBase(propertyMap);
    }

    /// <summary>Holds its visuals by name.</summary>
    public class VisualView : CustomView
    {
        readonly Dictionary<string, VisualMap> visuals = new Dictionary<string, VisualMap>();

        public VisualView() : base(typeof(VisualView).FullName, CustomViewBehaviour.ViewBehaviourDefault)
        {
        }

        public int NumberOfVisuals => visuals.Count;

        public void AddVisual(string visualName, VisualMap visualMap)
        {
            if (visualName != null && visualMap != null)
                visuals[visualName] = visualMap;
        }

        public void RemoveVisual(string visualName)
        {
            if (visualName != null)
                visuals.Remove(visualName);
        }

        public void RemoveAll() => visuals.Clear();

        internal VisualMap GetVisual(string visualName) => visualName != null && visuals.TryGetValue(visualName, out var map) ? map : null;

        public Animation AnimateVisual(VisualMap target, string property, object destinationValue, int startTime, int endTime, AlphaFunction.BuiltinFunctions? alphaFunction = null, object initialValue = null)
        {
            var animation = new Animation(endTime);
            animation.AnimateTo(new VisualTarget(target), property, destinationValue, startTime, endTime);
            return animation;
        }

        public void AnimateVisualAdd(VisualMap target, string property, object destinationValue, int startTime, int endTime, AlphaFunction.BuiltinFunctions? alphaFunction = null, object initialValue = null)
        {
            visualAnimation ??= new Animation();
            visualAnimation.AnimateTo(new VisualTarget(target), property, destinationValue, startTime, endTime);
        }

        public Animation AnimateVisualAddFinish() => visualAnimation;

        Animation visualAnimation;

        /// <summary>Lets an animation set a visual map's property by name.</summary>
        class VisualTarget : Animatable
        {
            public VisualTarget(VisualMap map)
            {
                Map = map;
            }

            public VisualMap Map { get; }
        }
    }
}
