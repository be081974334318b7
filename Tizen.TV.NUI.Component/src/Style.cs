namespace Tizen.TV.NUI
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// This class attribute of View.<br />
    /// This attribute contains size position visible etc...<br />
    /// This class metheod can get or set attribute or view geometry information.
    /// </summary>
    public class ViewAttributes
    {
        /// <summary>
        /// Specifies the position of the view.
        /// If both Position and Position2D are not specified, 0.0f, 0.0f, 0.0f is set to Positon.
        /// </summary>
        public Tizen.NUI.Position Position;
        /// <summary>
        /// Specifies the size of the view.
        /// If both Size and Size2D are not specified, 0.0f, 0.0f, 0.0f is set to SIze.

        /// </summary>
        public Tizen.NUI.Size Size;
        /// <summary>
        /// Specifies the width and height of the view.
        /// If both Size and Size2D are not specified, 0.0f, 0.0f is set to Size2D.
        /// </summary>
        public Tizen.NUI.Size2D Size2D;
        /// <summary>
        /// Specifies the position of the view.
        /// If both Position and Position2D are not specified, 0.0f, 0.0f, 0.0f is set to Positon.
        /// </summary>
        public Tizen.NUI.Position2D Position2D;
        /// <summary>
        /// Specifies the background color of the view.
        /// If not specified, fully white color(255, 255, 255, 255) is set to BackgroundColor.
        /// </summary>
        public Tizen.NUI.Color BackgroundColor;
        /// <summary>
        /// If true, The view's position is anchored by its pivot point, false overwise.
        /// If not specified, false is set to PositionUsesAnchorPoint.
        /// </summary>
        [Obsolete("Please do not use! This will be deprecated! Please use PositionUsesPivotPoint instead!")]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool? PositionUsesAnchorPoint;
        /// <summary>
        /// If true, The view's position is anchored by its pivot point, false overwise.
        /// If not specified, false is set to PositionUsesPivotPoint.
        /// </summary>
        public bool? PositionUsesPivotPoint;
        /// <summary>
        /// Specifies (The position of a view's Pivot Point) which is specified by one of nine predefined Parent Origins.
        /// There are nine predefined Parent Origins, range is "TopBegin to BottomEnd" like {Tizen.NUI.ParentOrigin.TopBegin, Tizen.NUI.ParentOrigin.TopCenter, ..., Tizen.NUI.ParentOrigin.BottomEnd}
        /// If not specified, "Begin" is set to ParentOrigin.
        /// </summary>
        public Tizen.NUI.Position ParentOrigin;
        [Obsolete("Please do not use! This will be deprecated! Please use PivotPoint instead!")]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Tizen.NUI.Position AnchorPoint;
        /// <summary>
        /// Specifies the point defined by one of Nine values of a view's x and y axes.
        /// This point is the coordinate relative to parent view's Parent Origin which is decided by an overall Position.
        /// This can be anchored with PositionUsesPivotPoint property.
        /// There are Nine values, range is "TopBegin to BottomEnd" like {Tizen.NUI.PivotPoint.TopBegin, Tizen.NUI.PivotPoint.TopCenter, ..., Tizen.NUI.PivotPoint.BottomEnd}
        /// If not specified, "Begin" is set to PivotPoint.
        /// </summary>
        public Tizen.NUI.Position PivotPoint;
        /// <summary>
        /// Specifies how the resource is fit to the width size.
        /// If not specified, "Use Natural Size" is set to WidthResizePolicy.
        /// </summary>
        public Tizen.NUI.ResizePolicyType? WidthResizePolicy;
        /// <summary>
        /// Specifies how the resource is fit to the height size.
        /// If not specified, "Use Natural Size" is set to HeightResizePolicy.
        /// </summary>
        public Tizen.NUI.ResizePolicyType? HeightResizePolicy;
        /// <summary>
        /// Specifies the minimun size of the view.
        /// </summary>
        public Tizen.NUI.Size2D MinimumSize;
        /// <summary>
        /// This is a factor to determine the width or height according to SizeRelativeToParent.
        /// This factor would be used to set the width or height of view if it is set to
        /// Tizen.NUI.ResizePolicyType.SizeRelativeToParent.
        /// The value is an array factors of width, height, and depth, but the depth factor is considered useless in the 2D UI.
        /// factors = [1.0f, 1.0f, 0.0f]
        /// </summary>
        public Tizen.NUI.Vector3 SizeModeFactor;
        public float? Opacity;

        public ViewAttributes() { }

        /// <summary>
        /// Deep copy: a null source gives an empty object. Each non-null NUI value is rebuilt, so
        /// the copy shares no mutable Position, Size or Color with the source.
        /// </summary>
        public ViewAttributes(ViewAttributes attrs)
        {
            if (attrs is null)
            {
                return;
            }

            if (attrs.Position != null)
            {
                this.Position = new Tizen.NUI.Position(attrs.Position.X, attrs.Position.Y, attrs.Position.Z);
            }

            if (attrs.Position2D != null)
            {
                this.Position2D = new Tizen.NUI.Position2D(attrs.Position2D.X, attrs.Position2D.Y);
            }

            if (attrs.Size != null)
            {
                this.Size = new Tizen.NUI.Size(attrs.Size.Width, attrs.Size.Height, attrs.Size.Depth);
            }

            if (attrs.Size2D != null)
            {
                this.Size2D = new Tizen.NUI.Size2D(attrs.Size2D.Width, attrs.Size2D.Height);
            }

            if (attrs.BackgroundColor != null)
            {
                this.BackgroundColor = new Tizen.NUI.Color(attrs.BackgroundColor.R, attrs.BackgroundColor.G, attrs.BackgroundColor.B, attrs.BackgroundColor.A);
            }

            if (attrs.ParentOrigin != null)
            {
                this.ParentOrigin = new Tizen.NUI.Position(attrs.ParentOrigin.X, attrs.ParentOrigin.Y, attrs.ParentOrigin.Z);
            }

            // The obsolete AnchorPoint is read only when PivotPoint is null, and the copy only
            // ever sets PivotPoint. A copy therefore has AnchorPoint null even if the source used
            // it.
            if (attrs.PivotPoint != null)
            {
                this.PivotPoint = new Tizen.NUI.Position(attrs.PivotPoint.X, attrs.PivotPoint.Y, attrs.PivotPoint.Z);
            }
            else if (attrs.AnchorPoint != null)
            {
                this.PivotPoint = new Tizen.NUI.Position(attrs.AnchorPoint.X, attrs.AnchorPoint.Y, attrs.AnchorPoint.Z);
            }

            // Same fallback as above: PositionUsesPivotPoint wins, and PositionUsesAnchorPoint is
            // folded into it.
            if (attrs.PositionUsesPivotPoint.HasValue)
            {
                this.PositionUsesPivotPoint = attrs.PositionUsesPivotPoint;
            }
            else if (attrs.PositionUsesAnchorPoint.HasValue)
            {
                this.PositionUsesPivotPoint = attrs.PositionUsesAnchorPoint;
            }

            // Nullable enums and floats are values, so a direct assignment copies them, null
            // included.
            this.WidthResizePolicy = attrs.WidthResizePolicy;
            this.HeightResizePolicy = attrs.HeightResizePolicy;

            if (attrs.MinimumSize != null)
            {
                this.MinimumSize = new Tizen.NUI.Size2D(attrs.MinimumSize.Width, attrs.MinimumSize.Height);
            }

            if (attrs.SizeModeFactor != null)
            {
                // Reads factors 0 to 2 (width, height, depth) through the indexer.
                this.SizeModeFactor = new Tizen.NUI.Vector3(attrs.SizeModeFactor[0], attrs.SizeModeFactor[1], attrs.SizeModeFactor[2]);
            }

            this.Opacity = attrs.Opacity;
        }
        /// <summary>
        /// Create instance coping is passed.
        /// </summary>
        /// <returns> The copied instance. </returns>
        public virtual ViewAttributes Clone()
        {
            return new ViewAttributes(this);
        }
    }
    /// <summary>
    /// This class attribute of View.<br />
    /// This is inheritance ViewAttributes class. and added attribute url.<br />
    /// </summary>
    public class ImageAttributes : ViewAttributes
    {
        /// <summary>
        /// Specifies the URL of the resource which will be loaded.
        /// </summary>
        public string ResourceURL;
        /// <summary>
        /// Specifies the borders of the image.
        /// </summary>
        public Tizen.NUI.Rectangle Border;

        public ImageAttributes() { }

        /// <summary>
        /// The base constructor has already returned on null, but this body still runs, hence the
        /// second check.
        /// </summary>
        public ImageAttributes(ImageAttributes attrs) : base(attrs)
        {
            if (attrs is null)
            {
                return;
            }

            // Strings are immutable, so sharing the reference is enough. Border is rebuilt because
            // Rectangle is mutable.
            this.ResourceURL = attrs.ResourceURL;

            if (attrs.Border != null)
            {
                this.Border = new Tizen.NUI.Rectangle(attrs.Border.X, attrs.Border.Y, attrs.Border.Width, attrs.Border.Height);
            }

        }

        /// <summary>
        /// Create instance coping is passed.
        /// </summary>
        /// <returns> The copied instance. </returns>
        public override ViewAttributes Clone()
        {
            return new ImageAttributes(this);
        }
    }

    /// <summary>
    /// This class attribute of container class.<br />
    /// This is inheritance ViewAttributes class.<br />
    /// </summary>
    public class ContainerAttributes : ViewAttributes
    {
        public ContainerAttributes() { }
    }

    /// <summary>
    /// Defines a set of styles that can be used globally.<br />
    /// </summary>
    /// <remarks>
    /// In this class, we defines all possible states of all UI controls.<br />
    /// This class contains attributes of each state and methods of the attributes.
    /// </remarks>
    /// <since_tizen> 5 </since_tizen>
    public class StyleSet
    {
        /// <summary>
        /// Throws on a duplicate name before checking the type. A null name makes the dictionary
        /// throw ArgumentNullException. CreateInstance needs a public parameterless constructor. A
        /// type that is not a Style is stored as null, and lookups for that name then return null.
        /// Success always returns true.
        /// </summary>
        public static bool RegisterStyle(string name, Type styleClassType)
        {
            if (styles.ContainsKey(name))
            {
                throw new InvalidOperationException(string.Format("[StyleSet.RegisterStyle] [" + name + "] already be used"));
            }
            if(styleClassType == null)
            {
                throw new InvalidOperationException("[StyleSet.RegisterStyle]  styleClassType is null");
            }

            object instance = Activator.CreateInstance(styleClassType);
            styles.Add(name, instance as Style);

            return true;
        }

        /// <summary>
        /// The instance is stored as given, null included. A null entry makes GetAttribute return
        /// null for that name.
        /// </summary>
        public static bool RegisterStyle(string name, Style instance)
        {
            if (styles.ContainsKey(name))
            {
                throw new InvalidOperationException(string.Format("[StyleSet.RegisterStyle] [" + name + "] already be used"));
            }

            styles.Add(name, instance);

            return true;
        }

        /// <summary>
        /// An unknown name is logged and gives null, and a null name throws from ContainsKey.
        /// TextItemStyle, SliderStyle and ImageItemStyle build attributes without the name. Every
        /// other style gets the name, so one Style can serve several names through its switch.
        /// </summary>
        internal static Control.Attributes GetAttribute(string style, Tizen.NUI.Size newSize = null, bool enlargeState = false, EnlargeType enlargeType = EnlargeType.TextOnly, bool highContrastState = false)
        {
            Style styleInstace = null;
            if(styles.ContainsKey(style))
            {
                styleInstace = styles[style];
            }

            if(styleInstace == null)
            {
                TNLog.I("Instance is NULL ", nameof(GetAttribute));
            }
            if ((styleInstace != null) && ((styleInstace is TextItemStyle) || (styleInstace is SliderStyle) || (styleInstace is ImageItemStyle)))
            {
                return styleInstace.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState);
            }
            else if(styleInstace != null)
            {
                return styleInstace.GetAttr(style, newSize, enlargeState, enlargeType, highContrastState);
            }

            return null;
        }

        /// <summary>
        /// Shared by every StyleSet. Names are matched with the default case-sensitive comparer.
        /// </summary>
        static Dictionary<string, Style> styles = new Dictionary<string, Style>();
        public StyleSet() { }
    }

    /// <summary>
    /// This class is a Style UI Utility.<br />
    /// It extracts into a common class to use in all UI's Attribute classes
    /// </summary>

    public class Style
    {
        public Style() { }
        /// <summary>
        /// get the stye's attribute <br />
        /// </summary>
        /// <param name="style">style name =" C_Button_White"</param>
        /// <param name="newSize">new attribute </param>
        /// <returns>order specifies the etc... font color ,size , etc..</returns>
        internal virtual Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            return null;
        }

        /// <summary>
        /// Base returns null. Only the three types listed in StyleSet.GetAttribute are routed here.
        /// </summary>
        internal virtual Control.Attributes GetStyleAttribute(Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            return null;
        }

        /// <summary>
        /// Ends with a slash, because callers append relative image paths straight onto it.
        /// </summary>
        internal static  string GetResourcePath()
        {
            return "/usr/share/resources/image/";
        }

        internal static string GetLocalReosurcePath()
        {
            return "/home/owner/apps_rw/Tizen.TV.NUI.Example/res/images/";
        }
    }
}
