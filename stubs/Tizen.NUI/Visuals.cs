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
            Text = 7,
            NPatch,
            Invalid = -1,
        }

        public struct Property
        {
            public static readonly int Type = 0;
            public static readonly int Shader = 1;
            public static readonly int Transform = 2;
            public static readonly int Opacity = 5;
        }

        public enum AlignType
        {
            TopBegin = 0,
            TopCenter,
            CenterBegin = 3,
            Center,
            BottomCenter = 7,
            BottomEnd,
        }

        public enum TransformPropertyType
        {
            Offset,
            Size,
            Origin,
            AnchorPoint,
            SizePolicy = 5,
        }
    }

    public struct ImageVisualProperty
    {
        public static readonly int URL = 1000;
        public static readonly int AlphaMaskURL = 1001;
        public static readonly int DesiredWidth = 1004;
        public static readonly int DesiredHeight = 1005;
        public static readonly int BorderOnly = 1007;
        public static readonly int Border = 1011;
    }

    public struct NpatchImageVisualProperty
    {
        public static readonly int URL = ImageVisualProperty.URL;
        public static readonly int DesiredWidth = ImageVisualProperty.DesiredWidth;
        public static readonly int DesiredHeight = ImageVisualProperty.DesiredHeight;
        public static readonly int BorderOnly = ImageVisualProperty.BorderOnly;
        public static readonly int Border = ImageVisualProperty.Border;
    }

    public struct BorderVisualProperty
    {
        public static readonly int Color = 1000;
        public static readonly int Size = 1001;
    }

    /// <summary>The base of visual maps: a description that turns into a property map.</summary>
    public class VisualMap
    {
        protected PropertyMap _outputVisualMap = null;
        protected PropertyMap _commonlyUsedMap = null;
        protected Visual.Type _visualType = Visual.Type.Invalid;

        public Size2D Size { get; set; }

        public Vector2 Position { get; set; }

        public VisualTransformPolicyType SizePolicy { get; set; }

        public Visual.AlignType Origin { get; set; } = Visual.AlignType.TopBegin;

        public Visual.AlignType AnchorPoint { get; set; } = Visual.AlignType.TopBegin;

        public float Opacity { get; set; } = 1.0f;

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

        public int? DesiredWidth { get; set; }

        public int? DesiredHeight { get; set; }

        public bool? BorderOnly { get; set; }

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

    public class BorderVisual : VisualMap
    {
        public BorderVisual()
        {
            _visualType = Visual.Type.Border;
        }

        public Color Color { get; set; }

        public float BorderSize { get; set; }

        protected override void ComposingPropertyMap()
        {
            base.ComposingPropertyMap();
            if (Color != null)
                _outputVisualMap.Add(BorderVisualProperty.Color, new PropertyValue(Color));
            _outputVisualMap.Add(BorderVisualProperty.Size, new PropertyValue(BorderSize));
        }
    }

    public class VisualBase : BaseHandle
    {
        internal PropertyMap map;

        internal VisualBase(PropertyMap map)
        {
            this.map = map ?? new PropertyMap();
        }

        public string Name { get; set; } = "";

        public PropertyMap Creation
        {
            get => map;
            set => map = value ?? new PropertyMap();
        }

        public void SetTransformAndSize(PropertyMap transform, Vector2 controlSize)
        {
        }

        public float GetHeightForWidth(float width) => 0;

        public void GetNaturalSize(Size2D naturalSize)
        {
        }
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

        public void AddVisual(string visualName, VisualMap visualMap)
        {
            if (visualName != null && visualMap != null)
                visuals[visualName] = visualMap;
        }

        public void RemoveAll() => visuals.Clear();
    }
}
