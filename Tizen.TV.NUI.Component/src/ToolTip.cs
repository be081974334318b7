/*
 * Builds a tooltip control out of child views: a background image that fills the control, a
 * multi-line text label, an arrow image and, when the style defines one, an icon. OnUpdate is the
 * main path. The first call clones the style into tooltipAttrs and works out margin; each later
 * call merges only text color and point size. Each update then pushes text, background, icon,
 * sizes and arrow onto the children and sets isUpdated. Property setters store values in fields
 * and, once that first update has run, also write them into tooltipAttrs and rerun the matching
 * layout step. Fixed mode keeps the caller's size in originalSize, natural-width mode sizes the
 * background from the text, and a direction-change event mirrors text, icon and arrow.
 */
#define TV_NUI_ERROR
#define TV_NUI_DEBUG
#define TV_NUI_INFO

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Represents a Tooltip.
    /// </summary>
    public class Tooltip : Control
    {
        /// <summary>
        /// Enumerated value for arrow's image position.
        /// </summary>
        public enum ArrowImagePosition
        {
            /// <summary>
            /// The arrow image is top center position of background image.
            /// </summary>
            TopCenter,
            /// <summary>
            /// The arrow image is top left position of background image.
            /// </summary>
            TopLeft,
            /// <summary>
            /// The arrow image is top right position of background image.
            /// </summary>
            TopRight,
            /// <summary>
            /// The arrow image is bottom center position of background image.
            /// </summary>
            BottomCenter,
            /// <summary>
            /// The arrow image is bottom left position of background image.
            /// </summary>
            BottomLeft,
            /// <summary>
            /// The arrow image is bottom right position of background image.
            /// </summary>
            BottomRight,
            /// <summary>
            /// The arrow image is left center position of background image.
            /// </summary>
            LeftCenter,
            /// <summary>
            /// The arrow image is Right center position of background image.
            /// </summary>
            RightCenter,
        };
        /// <summary>
        /// Working copy of the attributes, null until the first OnUpdate that gets non-null
        /// attributes. The layout methods read it and also write into it, for example the
        /// background height and the text size, so it holds the current layout rather than the
        /// untouched style.
        /// </summary>
        private Attributes tooltipAttrs = null;
        private TextLabel textContent = null;
        private ImageView backgroundImage = null;
        private ImageView arrowImage = null;
        private ImageView iconImage = null;
        private Timer timer = null;
        /// <summary>
        /// Kept apart from ArrowAttrs so a value set before the first update is not lost. OnUpdate
        /// copies a non-null value into ArrowAttrs, so it replaces the style's own arrow position.
        /// Null matches no case in the arrow switches, which leaves the arrow at x and y of zero.
        /// </summary>
        private ArrowImagePosition? arrowPosition = ArrowImagePosition.BottomCenter;
        /// <summary>
        /// Stays false until OnUpdate has run through once. Before then the property setters only
        /// record values in fields, and OnUpdate applies them later.
        /// </summary>
        private bool isUpdated = false;
        /// <summary>
        /// When this is non-null, UpdateArrowPosition returns at once and leaves the arrow where it
        /// is.
        /// </summary>
        private Position arrowRealPosition = null;
        /// <summary>
        /// Selects between the two layout paths, NaturalWidth and UpdateTextAlignment followed by
        /// UpdateSize, everywhere a relayout happens.
        /// </summary>
        private bool isNaturalWidth = false;
        private bool isAutoDestroy = false;
        /// <summary>
        /// The last size requested through the Size, Size2D, SizeWidth or SizeHeight setters. All
        /// zero means no size was requested. A non-zero height replaces MinHeight as the starting
        /// background height in both layout modes.
        /// </summary>
        private Size originalSize = new Size(0, 0, 0);
        private string iconResourceUrl = null;
        private Size iconSize = null;
        /// <summary>
        /// The width the background adds beyond the text, taken once from the first style. For
        /// example, a background of 400 and a text width of 360 give 40. Natural width adds it back
        /// onto the text width, and fixed mode subtracts it from the control width.
        /// </summary>
        private float margin = 0;
        /// <summary>
        /// The direction the anchors and positions are currently mirrored for. It is read from
        /// SystemProperty at construction and then kept current by OnUpdate's direction handler.
        /// </summary>
        private UIDirection uiDirection = UIDirection.LTR;
        /// <summary>
        /// The label height last worked out by AdjustTextHeight or NaturalWidth. It is reused when
        /// sizing the label, so a skipped height calculation keeps the earlier value.
        /// </summary>
        private float textHeight = 0;

        /// <summary>
        /// Construct a new initialized Tooltip object.
        /// </summary>
        public Tooltip()
        {
            // A call with no arguments binds here rather than to the Attributes constructor,
            // because C# prefers the overload that needs no default arguments. No attributes reach
            // the base control on this path.
            Tizen.TV.NUI.TNLog.I("Initalize Tooltip by null! ");
            Initialize();
        }

        /// <summary>
        /// Construct a new initialized Tooltip object.
        /// </summary>
        /// <param name="attrs">The attributes of Tooltip.</param>
        public Tooltip(Attributes attrs = null) : base((Control.Attributes)attrs, null)
        {
            // The attributes are passed to the base constructor as Control.Attributes. Initialize
            // runs only after the base has finished, so the children are created last.
            Tizen.TV.NUI.TNLog.D("Initalize Tooltip by Attributes! ");
            Initialize();
        }

        /// <summary>
        /// Construct a new initialized Tooltip object. Use the style described in the template-style file. TooltipStyle is a basic constructor.
        /// </summary>
        /// <param name="style">Style name.</param>
        public Tooltip(string style) : base(style, null)
        {
            Tizen.TV.NUI.TNLog.D("Initalize Tooltip by style! ");
            
            // The style name is stored on the base control before the children are built.
            this.style = style;
            Initialize();
        }

        static Tooltip()
        {
        }

        /// <summary>
        /// Builds a tooltip through the parameterless constructor, so no style or attributes apply
        /// until an update runs.
        /// </summary>
        private static Tooltip CreateInstance()
        {
            return new Tooltip();
        }

        /// <summary>
        /// Set/Get text displayed on Tooltip.
        /// </summary>
        public string Text
        {
            get
            {
                // Reads straight from the label, so text set before the first update is returned
                // too.
                return textContent.Text;
            }
            set
            {
                Tizen.TV.NUI.TNLog.D("Text string is called! ");
                
                // The label changes at once. The attribute copy and the relayout happen only after
                // the first update, and only when the style has text attributes. Natural width
                // recomputes the width from the new text. Fixed mode recomputes the text height,
                // which may grow the background, and then pushes the background size onto the
                // control.
                textContent.Text = value;
                if (isUpdated && tooltipAttrs?.TextAttrs != null)
                {
                    tooltipAttrs.TextAttrs.Text = value;
                    if (isNaturalWidth)
                    {
                        NaturalWidth();
                    }
                    else
                    {
                        UpdateTextAlignment();
                        UpdateSize();
                    }
                }
            }
        }

        /// <summary>
        /// Gets/Sets which position of Tooltip the arrow image should be located.
        /// ArrowPosition defauts to BottomCenter.
        /// </summary>
        /// <remark>
        /// Only for Frame Style API
        /// </remark>
        /// <exception cref="ArgumentException">Thrown when value is invalid.</exception>
        public ArrowImagePosition? ArrowPosition
        {
            get
            {
                return arrowPosition;
            }
            set
            {
                Tizen.TV.NUI.TNLog.D("ArrowPosition is called! ");
                
                // Takes effect at once only after the first update. The image is chosen before the
                // arrow is placed, and both steps read the arrowPosition field. Before the first
                // update, OnUpdate picks up the field later.
                arrowPosition = value;
                if (isUpdated && tooltipAttrs?.ArrowAttrs != null)
                {
                    tooltipAttrs.ArrowAttrs.ArrowPosition = arrowPosition;
                    UpdateArrowImageResourceURL();
                    UpdateArrowPosition();
                }
            }
        }

        /// <summary>
        /// Gets/Sets IconResourceURL to be displayed in the Tooltip.
        /// </summary>
        /// <remark>
        /// Only for Frame Style API
        /// </remark>
        /// <exception cref="ArgumentException">Thrown when value is invalid.</exception>
        public string IconResourceURL
        {
            get
            {
                return iconResourceUrl;
            }
            set
            {
                Tizen.TV.NUI.TNLog.D("IconResourceURL is called! ");
                
                // Before the first update the value is only recorded, and OnUpdate copies it into
                // IconAttrs. UpdateIconImage does nothing until the icon view exists, which needs
                // a style with icon attributes.
                iconResourceUrl = value;
                if (isUpdated && tooltipAttrs?.IconAttrs != null)
                {
                    tooltipAttrs.IconAttrs.ResourceURL = value;
                    UpdateIconImage(tooltipAttrs.IconAttrs);
                }
            }
        }

        /// <summary>
        /// Gets/Sets IconSize to be displayed in the Tooltip.
        /// </summary>
        /// <remark>
        /// Only for Frame Style API
        /// </remark>
        /// <exception cref="ArgumentException">Thrown when value is invalid.</exception>
        public Size IconSize
        {
            get
            {
                return iconSize;
            }
            set
            {
                Tizen.TV.NUI.TNLog.D("IconSize is called! ");
                
                // The text is laid out again after the icon changes because the icon width is
                // taken off the text width in fixed mode and added to the background width in
                // natural mode.
                iconSize = value;
                if (isUpdated && tooltipAttrs?.IconAttrs != null)
                {
                    tooltipAttrs.IconAttrs.Size = value;
                    UpdateIconImage(tooltipAttrs.IconAttrs);
                    if (isNaturalWidth)
                    {
                        NaturalWidth();
                    }
                    else
                    {
                        UpdateTextAlignment();
                    }
                }
            }
        }

        /// <summary>
        /// Sets/Gets the size of Tooltip in 3D world space.
        /// The z component is ignored.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when value is null in set accessor.</exception>
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {            
                // The request is always recorded but applied only in fixed mode and only when not
                // all zero. Setting a zero size therefore leaves the control as it is and clears
                // the recorded request, so turning natural width off will not restore it.
                originalSize = value;
                if (isNaturalWidth == false && !originalSize.EqualTo(new Size(0, 0, 0)))
                {
                    base.Size = value;
                }
            }
        }

        /// <summary>
        /// Sets/Gets the size of Tooltip in 2D world space.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when value is null in set accessor.</exception>
        public new Size2D Size2D
        {
            get
            {
                return base.Size2D;
            }
            set
            {            
                Size2D tempSize = value;
                // The 2D size becomes a Size with zero depth so that the same all-zero test and
                // restore logic apply as in the Size setter.
                originalSize = new Size(tempSize.Width, tempSize.Height, 0);
                if (isNaturalWidth == false && !originalSize.EqualTo(new Size(0, 0, 0)))
                {
                    base.Size2D = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets Tooltip SizeWidth.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Thrown when value is bigger than zero and isNaturalSize is false.
        /// Or value is null and isNaturalSize is true</exception>
        public new float SizeWidth
        {
            get
            {
                return base.SizeWidth;
            }
            set
            {            
                Tizen.TV.NUI.TNLog.E("SizeWidth is called! isNaturalWidth is " + isNaturalWidth.ToString());
                // Only the width of the recorded request changes. Unlike the Size setter, a zero
                // width is still passed to the base in fixed mode. In natural mode the value waits
                // in originalSize until natural width is turned off.
                originalSize.Width = value;
                if (isNaturalWidth == false)
                {
                    base.SizeWidth = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets Tooltip SizeHeight.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown when source is null.</exception>
        public new float SizeHeight
        {
            get
            {
                return base.SizeHeight;
            }
            set
            {            
                Tizen.TV.NUI.TNLog.E("SizeHeight is called! isNaturalWidth is " + isNaturalWidth.ToString());
                // The recorded height also sets the starting background height in
                // UpdateTextAlignment and NaturalWidth, so it takes effect in natural mode as
                // well.
                originalSize.Height = value;
                if (isNaturalWidth == false)
                {
                    base.SizeHeight = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets whether the tooltip width is natural.
        /// The default value is false.
        /// </summary>
        public bool IsNaturalWidth
        {
            get
            {
                return isNaturalWidth;
            }
            set
            {      
                Tizen.TV.NUI.TNLog.D("isNaturalWidth is called! ");
                
                // Turning natural width off restores the last size the caller asked for and
                // resizes the background to match. With no size asked for (all zero), the size
                // stays as it is, as the Size setter keeps it.
                isNaturalWidth = value;
                // Turning natural width on recomputes the layout at once. Without attributes,
                // NaturalWidth collapses the control to zero size.
                if (isNaturalWidth)
                {
                    NaturalWidth();
                }
                else
                {
                    // The alignment is worked out first, so any background height it raises is in
                    // tooltipAttrs. The restore below then uses the recorded size rather than that
                    // height.
                    UpdateTextAlignment();
                    if (!originalSize.EqualTo(new Size(0, 0, 0)))
                    {
                        base.Size = new Size(originalSize.Width, originalSize.Height, 0);
                        // The background is resized explicitly to match the restored size.
                        backgroundImage.Size = base.Size;
                    }
                }
            }
        }

        /// <summary>
        /// Display the Tooltip.
        /// </summary>
        /// <param name="millisecond">Hide the process time of Tooltip.</param>
        /// <param name="autoDestroy">Whether to automatically release the code created by Tooltip.</param>
        /// <param name="scaleStartTime">ANI play time of the start of Tooltip.</param>
        /// <returns></returns>
        public void Show(uint millisecond=0, bool autoDestroy=false, int scaleStartTime=0)
        {       
            // Kept for the later hide, whether it comes from the timer or from a Hide call that
            // passes no autoDestroy.
            isAutoDestroy = autoDestroy;       
            // Only scaleStartTime comes from the caller. The other arguments are fixed values
            // passed to the base control's show animation.
            ShowWithAnimation("Basic", 0, 700, 1.0f, 1.0f, "Elastic", scaleStartTime, 600, 0.83f, 1.0f);
            // Zero means the tooltip stays until hidden. Any other value starts an auto-hide
            // timer, and CreateTimer first removes any timer still pending.
            if(millisecond != 0)
            {       
                CreateTimer(millisecond);
            }                
        }

        /// <summary>
        /// Hide the Tooltip.
        /// </summary>
        /// <param name="animation">Whether hide animation is needed.</param>
        /// <param name="autoDestroy">Whether to automatically release the code created by Tooltip.</param>
        /// <returns></returns>
        public void Hide(bool animation=true, bool? autoDestroy=null)
        {       
            Tizen.TV.NUI.TNLog.D("Hide! " + animation.ToString());
            // Any pending auto-hide timer is stopped, so it cannot hide a later Show. Hiding
            // without animation ignores the autoDestroy argument.
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }
            if(animation != true)
            {
                // Hides at once through the base control, with no animation and no auto-destroy.
                base.Hide(); 
            }
            else
            {
                // A null argument keeps the choice made in Show.
                if (autoDestroy != null)
                {
                    isAutoDestroy = (bool)autoDestroy;
                }

                Tizen.TV.NUI.TNLog.D("Visibility is " + base.Visibility.ToString() + ", isAutoDestroy is " + isAutoDestroy.ToString());
                        
                // Only a visible tooltip is animated out, so hiding an already hidden one does
                // nothing more.
                if(base.Visibility == true)
                {
                    // Uses the same arguments as the timer's hide, so a manual hide and an
                    // auto-hide look alike.
                    HideWithAnimation("Basic", 0, 250, 1.0f, 0.0f, "Out", 0, 850, 1.0f, 0.99f, isAutoDestroy);
                }
            }            
        }

        /// <summary>
        /// Dispose can be called when object is no longer needed.
        /// </summary>
        /// <param name="type">Dispose type.</param>
        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns here, so the children are never released twice.
            if (disposed)
            {
                return;
            }

            // Only explicit disposal releases the timer, the children and the event hookup. Other
            // dispose types go straight to the base.
            if (type == DisposeTypes.Explicit)
            {
                // The timer is stopped and unhooked first, so its tick cannot run against children
                // that are about to be disposed.
                if (timer != null)
                {
                    timer.Stop();
                    timer.Tick -= TimerTick;
                    timer.Dispose();
                    timer = null;
                }

                // Each child is removed from the control before it is disposed, and its field is
                // set to null. Methods that test those fields for null then do nothing.
                if (backgroundImage != null)
                {
                    Remove(backgroundImage);
                    backgroundImage.Dispose();
                    backgroundImage = null;
                }

                if (arrowImage != null)
                {
                    Remove(arrowImage);
                    arrowImage.Dispose();
                    arrowImage = null;
                }

                if (iconImage != null)
                {
                    Remove(iconImage);
                    iconImage.Dispose();
                    iconImage = null;
                }
                if (textContent != null)
                {
                    Remove(textContent);
                    textContent.Dispose();
                    textContent = null;
                }

                // Unsubscribes so a later direction change does not reach a disposed tooltip.
                UIDirectionChangedEvent -= OnUIDirectionChangedEvent;
            }

            // The base control is disposed last, after its children are gone.
            base.Dispose(type);
        }

        /// <summary>
        /// Update Tooltip's attributtes and behavior.
        /// </summary>
        /// <param name="attrs">The attributes of Tooltip.</param>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            Tizen.TV.NUI.TNLog.I("OnUpdate is called! ");

            // A null update is ignored, so the earlier layout stays.
            if (attrs == null)
            {
                return;
            }

            // The first call works on a copy, so layout changes written into tooltipAttrs never
            // reach the caller's object. If the clone is not a Tooltip.Attributes, tooltipAttrs
            // stays null and the update stops here.
            if (tooltipAttrs == null)
            {
                tooltipAttrs = attrs.Clone() as Attributes;
                if (tooltipAttrs == null)
                {
                    return;
                }
                // The base control's attrs now refer to the same working copy.
                this.attrs = this.tooltipAttrs;
                if (tooltipAttrs.BackgroundAttrs != null && tooltipAttrs.BackgroundAttrs.Size != null &&
                    tooltipAttrs.TextAttrs != null && tooltipAttrs.TextAttrs.Size != null)
                {
                    // The margin is taken from the first style only. Later updates keep it even if
                    // they bring other sizes.
                    margin = tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.TextAttrs.Size.Width;
                }
            }
            else if (attrs is Attributes)
            {
                // user attributes
                Attributes tempAttrs = attrs as Attributes;
                // Later updates merge only text color and point size into the working copy. Their
                // other fields are ignored.
                if (tempAttrs != null && tempAttrs.TextAttrs != null)
                {
                    // A first style without text attributes leaves none to merge into, so an
                    // empty set takes the text color and point size.
                    if (tooltipAttrs.TextAttrs == null)
                    {
                        tooltipAttrs.TextAttrs = new TextAttributes();
                    }
                    // The color is copied only when the update gives one and it differs from the
                    // current color.
                    if (tempAttrs.TextAttrs.TextColor != null &&
                        !((tempAttrs.TextAttrs.TextColor).Equals(tooltipAttrs.TextAttrs.TextColor)))
                    {
                        tooltipAttrs.TextAttrs.TextColor = tempAttrs.TextAttrs.TextColor;
                    }
                    // The point size is copied whenever it differs from the current one.
                    if (tempAttrs.TextAttrs.PointSize != tooltipAttrs.TextAttrs.PointSize)
                    {
                        tooltipAttrs.TextAttrs.PointSize = tempAttrs.TextAttrs.PointSize;
                    }
                }
            }

            // With neither a control size nor a background size there is nothing to lay out.
            if (base.Size == null && (tooltipAttrs.BackgroundAttrs == null || tooltipAttrs.BackgroundAttrs.Size == null))
            {
                return;
            }

            // When the control already has a non-zero size and a size was requested in fixed mode,
            // that request becomes the background size, so the caller's size wins over the
            // style's.
            if (base.Size != null && base.Size.Height != 0 && base.Size.Width != 0)
            {
                if (isNaturalWidth == false && !originalSize.EqualTo(new Size(0, 0, 0)))
                {
                    if (tooltipAttrs.BackgroundAttrs != null)
                    {
                        tooltipAttrs.BackgroundAttrs.Size = new Size(originalSize.Width, originalSize.Height, 0);
                    }
                }
            }

            Tizen.TV.NUI.TNLog.I("margin: " + margin);
            // The text box width is the control width minus the margin. For example, a control 500
            // wide with a margin of 40 gives a text width of 460.
            if (tooltipAttrs.TextAttrs != null && tooltipAttrs.TextAttrs.Size != null)
            {
                tooltipAttrs.TextAttrs.Size.Width = base.SizeWidth - margin;
            }

            // Text already on the label is written into the text attributes, so applying those
            // attributes below keeps the label's current text. Null or empty label text leaves the
            // style's text in place.
            if (textContent.Text != null && textContent.Text != "" && tooltipAttrs.TextAttrs != null)
            {
                tooltipAttrs.TextAttrs.Text = textContent.Text;
            }

            // A non-null arrowPosition field replaces the arrow position that came with the style.
            if (arrowPosition != null && tooltipAttrs.ArrowAttrs != null)
            {
                tooltipAttrs.ArrowAttrs.ArrowPosition = arrowPosition;
            }

            // The icon view is created only for styles that define icon attributes.
            // CreateIconImage returns early once the view exists, so repeated updates do not add
            // more icons.
            if (tooltipAttrs.IconAttrs != null)
            {
                CreateIconImage();
            }

            // An icon size set through the property replaces the style's icon size.
            if (iconSize != null && tooltipAttrs.IconAttrs != null)
            {
                tooltipAttrs.IconAttrs.Size = iconSize;
            }

            // An icon resource set through the property replaces the style's icon resource.
            if (iconResourceUrl != null && tooltipAttrs.IconAttrs != null)
            {
                tooltipAttrs.IconAttrs.ResourceURL = iconResourceUrl;
            }

            // The text is applied first so its natural size is known before the layout step. The
            // icon is updated before the alignment because the alignment reads the icon width. The
            // arrow comes last because its position depends on the background size the layout
            // settles.
            UpdateText(tooltipAttrs.TextAttrs);
            UpdateBackgroundImage(tooltipAttrs.BackgroundAttrs);
            UpdateIconImage(tooltipAttrs.IconAttrs);
            if (isNaturalWidth)
            {
                NaturalWidth();
            }
            else
            {
                UpdateTextAlignment();
                UpdateSize();
            }

            UpdateArrowImage(tooltipAttrs.ArrowAttrs);

            // From here on the property setters write into tooltipAttrs and relayout at once.
            isUpdated = true;
        }

        private void Initialize()
        {
            // The starting direction is read before the children are made, so the arrow is created
            // with the anchor for that direction. The background is added first and the text and
            // arrow after it, so they are drawn over it.
            UIDirectionChangedEvent += OnUIDirectionChangedEvent;
            uiDirection = SystemProperty.Instance.UIDirection;
            CreateBackgroundImage();
            CreateTextContent();
            CreateArrowImage();
        }

        /// <summary>
        /// Acts only when the direction really changes. The relayout methods mirror by negating X,
        /// so running them without a change would flip the children to the wrong side.
        /// </summary>
        private void OnUIDirectionChangedEvent(object sender, DirectionChangedEventArgs e)
        {
            if (uiDirection != e.ParentUIDirection)
            {
                uiDirection = e.ParentUIDirection;
                Tizen.TV.NUI.TNLog.I("UIDirection callback, uiDirection = " + uiDirection);
                RelayoutTextContent();
                RelayoutIconImage();
                RelayoutArrowImage();
            }
        }

        private void CreateBackgroundImage()
        {
            Tizen.TV.NUI.TNLog.D("CreateBackgroundImage! ");
            // The background fills the control through its resize policies. UpdateSize also sets
            // its size directly.
            backgroundImage = new ImageView()
            {
                Name = "MyBackgroundImageView",
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.Center,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = false,
            };
            Add(backgroundImage);
        }

        private void CreateTextContent()
        {
            Tizen.TV.NUI.TNLog.D("CreateTextContent! ");
            // The label is multi-line and has no ellipsis, so long text wraps. The wrapped height
            // then drives a taller background in AdjustTextHeight.
            textContent = new TextLabel()
            {
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = true,
                Ellipsis = false,
                MultiLine = true,
                MatchSystemLanguageDirection = true
            };
            Add(textContent);
        }

        private void CreateArrowImage()
        {
            Tizen.TV.NUI.TNLog.D("CreateArrowImage! ");
            // The arrow starts at the top corner of the reading direction. UpdateArrowPosition and
            // RelayoutArrowImage change this anchor later.
            arrowImage = new ImageView()
            {
                Name = "MyArrowImageView",
                PivotPoint = uiDirection == UIDirection.LTR ? PivotPoint.TopLeft : PivotPoint.TopRight,
                ParentOrigin = uiDirection == UIDirection.LTR ? ParentOrigin.TopLeft : ParentOrigin.TopRight,
                PositionUsesPivotPoint = true,
            };
            Add(arrowImage);
        }

        private void CreateIconImage()
        {
            // Returns early once the icon exists, because OnUpdate calls this on every update.
            if (iconImage != null)
            {
                Tizen.TV.NUI.TNLog.D("IconImage is already created! ");
                return;
            }
            Tizen.TV.NUI.TNLog.D("CreateIconImage! ");
            // The icon is anchored at the vertical center of the leading edge: left in LTR, right
            // in RTL.
            iconImage = new ImageView()
            {
                ParentOrigin = uiDirection == UIDirection.LTR ? ParentOrigin.CenterLeft : ParentOrigin.CenterRight,
                PivotPoint = uiDirection == UIDirection.LTR ? PivotPoint.CenterLeft : PivotPoint.CenterRight,
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
            };
            // The icon attributes are applied before the view is added. From OnUpdate,
            // tooltipAttrs is always set at this point.
            if (tooltipAttrs != null)
            {
                UpdateIconImage(tooltipAttrs.IconAttrs);
            }
            Add(iconImage);
        }

        /// <summary>
        /// The default is 10,000 ms. Any earlier timer is stopped, unhooked and disposed, so only
        /// one auto-hide is ever pending.
        /// </summary>
        private void CreateTimer(uint millisecond=10*1000)
        {
            if (timer != null)
            {
                Tizen.TV.NUI.TNLog.D("timer is not null! ");
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }
            Tizen.TV.NUI.TNLog.D("CreateTimer! ");
            timer =  new Timer(millisecond);
            timer.Tick += TimerTick;
            timer.Start();
        }

        /// <summary>
        /// The timer disposes itself before the hide starts. The hide uses the auto-destroy choice
        /// recorded by Show or Hide. Returning false tells the NUI timer not to fire again.
        /// </summary>
        private bool TimerTick(object source, EventArgs e)
        {
            Tizen.TV.NUI.TNLog.I("Time out callback, Tooltip is hidden! ");
            timer.Stop();
            timer.Tick -= TimerTick;
            timer.Dispose();
            timer = null;
            HideWithAnimation("Basic", 0, 250, 1.0f, 0.0f, "Out", 0, 850, 1.0f, 0.99f, isAutoDestroy);
            return false;
        }

        /// <summary>
        /// Does nothing without background attributes. The border is applied when given. The
        /// resource is set only when it differs from the current one, so an unchanged URL is not
        /// assigned again.
        /// </summary>
        private void UpdateBackgroundImage(ImageAttributes attr)
        {
            if (attr == null)
            {
                return;
            }
            if (attr.Border != null)
            {
                backgroundImage.Border = attr.Border;
            }
            if (attr.ResourceURL != null && backgroundImage.ResourceUrl != attr.ResourceURL)
            {
                backgroundImage.ResourceUrl = tooltipAttrs.BackgroundAttrs.ResourceURL;
            }
        }

        /// <summary>
        /// Does nothing until the icon view exists.
        /// </summary>
        private void UpdateIconImage(ImageAttributes attr)
        {
            if (attr == null || iconImage == null)
            {
                return;
            }

            // The resource and the size are assigned only when they differ from what the icon
            // already shows.
            if (attr.ResourceURL != null && iconImage.ResourceUrl != attr.ResourceURL)
            {
                iconImage.ResourceUrl = tooltipAttrs.IconAttrs.ResourceURL;
            }

            if (attr.Size != null && !iconImage.Size.EqualTo(attr.Size))
            {
                iconImage.Size = tooltipAttrs.IconAttrs.Size;
            }
            // In RTL the X offset is negated because the icon is anchored on the right. For
            // example, an offset of 20 becomes -20 from the right edge.
            if (iconImage.Position != null && !iconImage.Position.X.Equals(attr.Position.X))
            {
                iconImage.Position = uiDirection == UIDirection.LTR ?
                    new Position(tooltipAttrs.IconAttrs.Position.X, 0, 0) : new Position(-tooltipAttrs.IconAttrs.Position.X, 0, 0);
            }
            // Raised so the icon draws above the background added earlier.
            iconImage.RaiseToTop();
        }

        private void UpdateText(TextAttributes attr)
        {
            if (attr == null)
            {
                return;
            }
            Tizen.TV.NUI.TNLog.D("UpdateText! ");

            // The base control's ApplyAttributes copies the text attributes onto the label.
            ApplyAttributes(textContent, attr);
        }

        private void UpdateArrowImage(Attributes.ArrowAttributes attr)
        {
            if (attr == null)
            {
                return;
            }

            Tizen.TV.NUI.TNLog.D("UpdateArrowImage! ");
            // The arrow takes the style's size here. UpdateArrowPosition may set it again, with
            // width and height swapped for side arrows.
            if (attr.Size != null && !arrowImage.Size.EqualTo(attr.Size))
            {
                arrowImage.Size = tooltipAttrs.ArrowAttrs.Size;
            }
            // A position in the arrow attributes is copied back into the field. Since OnUpdate has
            // just copied a non-null field into them, the two normally agree.
            if (attr.ArrowPosition != null)
            {
                arrowPosition = tooltipAttrs.ArrowAttrs.ArrowPosition;
                UpdateArrowPosition();
            }

            // The image is chosen even when no position is set in the attributes. In that case the
            // current field decides.
            UpdateArrowImageResourceURL();

            // Raised so the arrow draws above the background and text.
            arrowImage.RaiseToTop();
        }

        private void UpdateArrowPosition()
        {
            if (arrowRealPosition != null)
            {
                Tizen.TV.NUI.TNLog.D("arrowRealPosition is not null, GUI style is invalid.");
                return;
            }
            // The placement needs the background size from the attributes; without it the arrow
            // stays where it is.
            if (tooltipAttrs == null || tooltipAttrs.BackgroundAttrs == null || tooltipAttrs.BackgroundAttrs.Size == null)
            {
                Tizen.TV.NUI.TNLog.D("tooltipAttrs, tooltipAttrs.BackgroundAttrs or tooltipAttrs.BackgroundAttrs.Size is null.");
                return;
            }
            // The arrow's own size is needed for every offset below.
            if (tooltipAttrs.ArrowAttrs == null || tooltipAttrs.ArrowAttrs.Size == null)
            {
                Tizen.TV.NUI.TNLog.D("tooltipAttrs.ArrowAttrs or tooltipAttrs.ArrowAttrs.Size is null.");
                return;
            }
            Tizen.TV.NUI.TNLog.D("UpdateArrowPosition: " + arrowPosition + ".");

            float x, y;

            // Side arrows use the style size turned sideways. For example, a 30 by 20 arrow
            // becomes 20 wide and 30 tall, and later steps read that swapped size from arrowImage.
            if (arrowPosition == ArrowImagePosition.LeftCenter || arrowPosition == ArrowImagePosition.RightCenter)
            {
                arrowImage.Size = new Size(tooltipAttrs.ArrowAttrs.Size.Height, tooltipAttrs.ArrowAttrs.Size.Width, 0);
            }
            else
            {
                arrowImage.Size = new Size(tooltipAttrs.ArrowAttrs.Size.Width, tooltipAttrs.ArrowAttrs.Size.Height, 0);
            }

            x = 0;
            y = 0;

            // Positions are worked out from the top-left of the background size in the attributes.
            // For top arrows y is negative, which puts the arrow above the top edge.
            switch (arrowPosition)
            {
                case ArrowImagePosition.TopLeft:
                    x = tooltipAttrs.ArrowAttrs.XOffset;
                    y = (-tooltipAttrs.ArrowAttrs.YOffset);
                    break;
                // Centers horizontally. For example, a background 400 wide and an arrow 30 wide
                // give x = 185.
                case ArrowImagePosition.TopCenter:
                    x = (tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.Size.Width) / 2;
                    y = (-tooltipAttrs.ArrowAttrs.YOffset);
                    break;
                case ArrowImagePosition.TopRight:
                    // Keeps XOffset in from the right edge. For example, 400 - 30 - 10 gives x =
                    // 360.
                    x = tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.Size.Width - tooltipAttrs.ArrowAttrs.XOffset;
                    y = (-tooltipAttrs.ArrowAttrs.YOffset);
                    break;
                case ArrowImagePosition.BottomLeft:
                    x = tooltipAttrs.ArrowAttrs.XOffset;
                    // The arrow sits at the bottom edge and YOffset pushes it further down. For
                    // example, 116 - 20 + 15 gives y = 111.
                    y = tooltipAttrs.BackgroundAttrs.Size.Height - tooltipAttrs.ArrowAttrs.Size.Height + tooltipAttrs.ArrowAttrs.YOffset;
                    break;
                case ArrowImagePosition.BottomCenter:
                    x = (tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.Size.Width) / 2;
                    y = tooltipAttrs.BackgroundAttrs.Size.Height - tooltipAttrs.ArrowAttrs.Size.Height + tooltipAttrs.ArrowAttrs.YOffset;
                    break;
                case ArrowImagePosition.BottomRight:
                    x = tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.Size.Width - tooltipAttrs.ArrowAttrs.XOffset;
                    y = tooltipAttrs.BackgroundAttrs.Size.Height - tooltipAttrs.ArrowAttrs.Size.Height + tooltipAttrs.ArrowAttrs.YOffset;
                    break;
                case ArrowImagePosition.LeftCenter:
                    // For side arrows YOffset sets the horizontal overlap. In LTR a 20 wide arrow
                    // with YOffset 10 gets x = -5, just left of the background. RTL uses the
                    // mirrored spot on the right, background width minus YOffset minus 5.
                    x = uiDirection == UIDirection.LTR ? -arrowImage.Size.Width + tooltipAttrs.ArrowAttrs.YOffset + 5 : tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.YOffset - 5;
                    // Centers vertically, using the swapped arrow height.
                    y = (tooltipAttrs.BackgroundAttrs.Size.Height - arrowImage.Size.Height) / 2;
                    break;
                case ArrowImagePosition.RightCenter:
                    // This is the mirror of LeftCenter: the right edge in LTR, the left edge in
                    // RTL.
                    x = uiDirection == UIDirection.LTR ? tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.YOffset - 5 : -arrowImage.Size.Width + tooltipAttrs.ArrowAttrs.YOffset + 5;
                    y = (tooltipAttrs.BackgroundAttrs.Size.Height - arrowImage.Size.Height) / 2;
                    break;
                // A null position lands here and leaves the arrow at 0, 0.
                default:
                    break;
            }

            // Side arrows are always anchored top-left with X already worked out for the
            // direction. Top and bottom arrows take the direction's top corner anchor again, and
            // in RTL the top-right one with a negated X.
            if (arrowPosition == ArrowImagePosition.LeftCenter || arrowPosition == ArrowImagePosition.RightCenter)
            {
                arrowImage.PivotPoint = PivotPoint.TopLeft;
                arrowImage.ParentOrigin = ParentOrigin.TopLeft;
                arrowImage.Position = new Position(x, y, 0);
            }
            else
            {
                arrowImage.PivotPoint = uiDirection == UIDirection.LTR ? PivotPoint.TopLeft : PivotPoint.TopRight;
                arrowImage.ParentOrigin = uiDirection == UIDirection.LTR ? ParentOrigin.TopLeft : ParentOrigin.TopRight;
                // In RTL the arrow is anchored at the top-right and X is negated, which mirrors
                // the spot. For example, x = 185 becomes -185 from the right edge.
                arrowImage.Position = uiDirection == UIDirection.LTR ? new Position(x, y, 0) : new Position(-x, y, 0);
            }
        }

        /// <summary>
        /// Picks the arrow image by position. Top arrows use slot 1 and bottom arrows use slot 0.
        /// Side arrows use slot 2 when pointing left in LTR or right in RTL, and slot 3 in the
        /// other two cases. A null slot leaves the current image.
        /// </summary>
        private void UpdateArrowImageResourceURL()
        {
            if (tooltipAttrs == null || tooltipAttrs.ArrowAttrs == null)
            {
                Tizen.TV.NUI.TNLog.D("tooltipAttrs or tooltipAttrs.ArrowAttrs is null.");
                return;
            }
            Tizen.TV.NUI.TNLog.D("UpdateArrowImageResourceURL.");

            switch (arrowPosition)
            {
                case ArrowImagePosition.TopCenter:
                case ArrowImagePosition.TopLeft:
                case ArrowImagePosition.TopRight:
                    // Top arrows use slot 1. A null slot keeps the image already shown.
                    if (tooltipAttrs.ArrowAttrs.ResourceUrl[1] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[1];
                    }
                    break;
                case ArrowImagePosition.BottomCenter:
                case ArrowImagePosition.BottomLeft:
                case ArrowImagePosition.BottomRight:
                    if(tooltipAttrs.ArrowAttrs.ResourceUrl[0] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[0];
                    }
                    break;
                case ArrowImagePosition.LeftCenter:
                    // In RTL the left arrow takes the other side-arrow image, because
                    // UpdateArrowPosition has placed it on the right.
                    if (uiDirection == UIDirection.LTR && tooltipAttrs.ArrowAttrs.ResourceUrl[2] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[2];
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs.ArrowAttrs.ResourceUrl[3] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[3];
                    }
                    break;
                case ArrowImagePosition.RightCenter:
                    // The right arrow uses the reverse of the left arrow's slots.
                    if (uiDirection == UIDirection.LTR && tooltipAttrs.ArrowAttrs.ResourceUrl[3] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[3];
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs.ArrowAttrs.ResourceUrl[2] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[2];
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Does the fixed-width layout. Each call resets the background height to the requested
        /// height, or to MinHeight when none was requested. AdjustTextHeight then grows it if the
        /// wrapped text needs more room. Without a text size in the attributes nothing changes.
        /// </summary>
        private void UpdateTextAlignment()
        {
            if (tooltipAttrs?.TextAttrs?.Size == null)
            {
                return;
            }

            float width = 0;
            float textNaturalWidth = textContent.NaturalSize.Width;
            // The text height in the attributes follows the label's natural height for its current
            // text.
            tooltipAttrs.TextAttrs.Size.Height = textContent.NaturalSize.Height;
            if (originalSize.Height != 0)
            {
                tooltipAttrs.BackgroundAttrs.Size.Height = originalSize.Height;
            }
            else
            {
                tooltipAttrs.BackgroundAttrs.Size.Height = tooltipAttrs.MinHeight;
            }
            // Without an icon the whole text width is used. Text wider than the box starts at the
            // leading edge so wrapped lines line up; shorter text is centered. Either way the
            // label is centered in the control.
            if (iconImage == null)
            {
                width = tooltipAttrs.TextAttrs.Size.Width;
                if (textNaturalWidth.CompareTo(width) > 0)
                {
                    textContent.HorizontalAlignment = HorizontalAlignment.Begin;
                    textContent.VerticalAlignment = VerticalAlignment.Center;
                }
                else
                {
                    textContent.HorizontalAlignment = HorizontalAlignment.Center;
                    textContent.VerticalAlignment = VerticalAlignment.Center;
                }

                textContent.ParentOrigin = ParentOrigin.Center;
                textContent.PivotPoint = PivotPoint.Center;
            }
            else
            {
                // With an icon the text box loses the icon width and starts after it. For example,
                // a text X of 20 and an icon 40 wide give posX 60, which is -60 from the right
                // anchor in RTL.
                width = tooltipAttrs.TextAttrs.Size.Width - iconImage.Size.Width;
                float posX = tooltipAttrs.TextAttrs.Position.X + iconImage.Size.Width;
                textContent.HorizontalAlignment = HorizontalAlignment.Begin;
                textContent.VerticalAlignment = VerticalAlignment.Center;
                textContent.ParentOrigin = uiDirection == UIDirection.LTR ? ParentOrigin.CenterLeft : ParentOrigin.CenterRight;
                textContent.PivotPoint = uiDirection == UIDirection.LTR ? PivotPoint.CenterLeft : PivotPoint.CenterRight;
                textContent.Position = uiDirection == UIDirection.LTR ? new Position(posX, 0, 0) : new Position(-posX, 0, 0);
            }

            // Works out the wrapped height for the box width and may raise the background height
            // before UpdateSize is called.
            AdjustTextHeight(width, textNaturalWidth);

            // A zero width skips the height calculation, so the label keeps the earlier
            // textHeight.
            Size size = new Size(width, textHeight, 0);
            if (!textContent.Size.EqualTo(size))
            {
                textContent.Size = size;
            }
        }

        /// <summary>
        /// Asks the label how tall its text is at the given width. Wrapping adds to MinHeight the
        /// height beyond one natural line. For example, MinHeight 116, a wrapped height of 96 and a
        /// natural height of 48 give 164. The background height only grows here, never shrinks.
        /// </summary>
        private void AdjustTextHeight(float textWidth, float textStringWidth)
        {
            if (textWidth == 0)
            {
                return;
            }
            textHeight = textContent.GetHeightForWidth(textWidth); // text width
            float backgroundImageHeight = tooltipAttrs.MinHeight + textHeight - textContent.NaturalSize2D.Height;
            if (backgroundImageHeight > tooltipAttrs.BackgroundAttrs.Size.Height)
            {
                tooltipAttrs.BackgroundAttrs.Size.Height = backgroundImageHeight;
            }
        }

        private void UpdateSize()
        {
            // Without a background size in the attributes the sizes stay as they are.
            if (tooltipAttrs?.BackgroundAttrs?.Size == null)
            {
                return;
            }
            // Both the background view and the control take the background size. The control's
            // size goes through base.Size, which bypasses the overridden setter, so originalSize
            // keeps the caller's request.
            Size size = new Size(tooltipAttrs.BackgroundAttrs.Size.Width, tooltipAttrs.BackgroundAttrs.Size.Height, 0);
            backgroundImage.Size = size;
            if (!base.Size.EqualTo(size))
            {
                base.Size = size;
            }
        }

        private void NaturalWidth()
        {

            Tizen.TV.NUI.TNLog.I("NaturalWidth");
            // With no attributes yet, the control collapses to zero size because there is nothing
            // to measure against.
            if (tooltipAttrs == null)
            {
                Tizen.TV.NUI.TNLog.I("tooltipAttrs = null");
                base.Size2D = new Size2D(0, 0);
                return;
            }

            // The height resets in the same way as in fixed mode before the text is measured.
            if (originalSize.Height != 0)
            {
                tooltipAttrs.BackgroundAttrs.Size.Height = originalSize.Height;
            }
            else
            {
                tooltipAttrs.BackgroundAttrs.Size.Height = tooltipAttrs.MinHeight;
            }

            // Without label text or a text size nothing else changes, and the control keeps its
            // earlier size.
            if (textContent.Text != null && tooltipAttrs?.TextAttrs?.Size != null)
            {
                float textWidth = textContent.NaturalSize.Width;
                // Starts from one natural line's height. AdjustTextHeight replaces it when the
                // text has to wrap.
                textHeight = textContent.NaturalSize2D.Height;
                // Text wider than TextMaxLength wraps at that length. The background becomes
                // margin plus TextMaxLength, plus the icon width when there is one.
                if (textWidth.CompareTo(tooltipAttrs.TextMaxLength) > 0)
                {
                    AdjustTextHeight(tooltipAttrs.TextMaxLength, textWidth);
                    Size size = new Size(tooltipAttrs.TextMaxLength, textHeight, 0);
                    if (!textContent.Size.EqualTo(size))
                    {
                        textContent.Size = size;
                    }
                    tooltipAttrs.BackgroundAttrs.Size.Width = margin + tooltipAttrs.TextMaxLength;
                    if(tooltipAttrs.IconAttrs?.Size != null)
                    {
                        tooltipAttrs.BackgroundAttrs.Size.Width = margin + tooltipAttrs.TextMaxLength + tooltipAttrs.IconAttrs.Size.Width;
                    }
                }
                else
                {
                    // Shorter text keeps its natural width. For example, a natural width of 300
                    // with a margin of 40 and an icon 40 wide gives a background 380 wide.
                    tooltipAttrs.TextAttrs.Size = new Size(textWidth, textHeight, 0);
                    if (!textContent.Size.Width.Equals(tooltipAttrs.TextAttrs.Size.Width))
                    {
                        textContent.Size = new Size(tooltipAttrs.TextAttrs.Size.Width, textHeight, 0);
                    }
                    tooltipAttrs.BackgroundAttrs.Size.Width = margin + textWidth;
                    if (tooltipAttrs.IconAttrs?.Size != null)
                    {
                        tooltipAttrs.BackgroundAttrs.Size.Width = margin + textWidth + tooltipAttrs.IconAttrs.Size.Width;
                    }
                }
                // The new width is pushed onto the control before the text is placed.
                UpdateSize();
                // Without an icon the text is centered. With an icon it is placed after the icon
                // exactly as in UpdateTextAlignment.
                if (iconImage == null)
                {
                    textContent.HorizontalAlignment = HorizontalAlignment.Center;
                    textContent.VerticalAlignment = VerticalAlignment.Center;

                    textContent.ParentOrigin = ParentOrigin.Center;
                    textContent.PivotPoint = PivotPoint.Center;
                }
                else
                {
                    float posX = tooltipAttrs.TextAttrs.Position.X + iconImage.Size.Width;
                    textContent.HorizontalAlignment = HorizontalAlignment.Begin;
                    textContent.VerticalAlignment = VerticalAlignment.Center;
                    textContent.ParentOrigin = uiDirection == UIDirection.LTR ? ParentOrigin.CenterLeft : ParentOrigin.CenterRight;
                    textContent.PivotPoint = uiDirection == UIDirection.LTR ? PivotPoint.CenterLeft : PivotPoint.CenterRight;
                    textContent.Position = uiDirection == UIDirection.LTR ? new Position(posX, 0, 0) : new Position(-posX, 0, 0);
                }
            }
        }

        /// <summary>
        /// Mirrors the label for a new direction. Only text next to an icon moves; centered text
        /// needs no change. Begin-aligned text takes the anchor for the direction, and its X is
        /// negated to move to the other side.
        /// </summary>
        private void RelayoutTextContent()
        {
            if (textContent != null && textContent.HorizontalAlignment == HorizontalAlignment.Begin)
            {
                if (iconImage != null)
                {
                    textContent.ParentOrigin = uiDirection == UIDirection.LTR ? ParentOrigin.CenterLeft : ParentOrigin.CenterRight;
                    textContent.PivotPoint = uiDirection == UIDirection.LTR ? PivotPoint.CenterLeft : PivotPoint.CenterRight;
                    if (textContent.Position != null)
                    {
                        textContent.Position = new Position(-textContent.Position.X, textContent.Position.Y, 0);
                    }
                }
            }
            else if (textContent != null && textContent.HorizontalAlignment == HorizontalAlignment.End)
            {
                // End-aligned text next to an icon is always anchored on the left, and its X is
                // negated.
                if (iconImage != null)
                {
                    textContent.ParentOrigin = ParentOrigin.CenterLeft;
                    textContent.PivotPoint = PivotPoint.CenterLeft;
                    if (textContent.Position != null)
                    {
                        textContent.Position = new Position(-textContent.Position.X, textContent.Position.Y, 0);
                    }
                }
            }
        }

        /// <summary>
        /// The icon's X is negated and its anchor moves to the new leading edge. This flips it only
        /// because the handler runs on real direction changes.
        /// </summary>
        private void RelayoutIconImage()
        {
            if (iconImage != null && iconImage.Position != null)
            {
                iconImage.Position = new Position(-iconImage.Position.X, iconImage.Position.Y, 0);
                iconImage.ParentOrigin = uiDirection == UIDirection.LTR ? ParentOrigin.CenterLeft : ParentOrigin.CenterRight;
                iconImage.PivotPoint = uiDirection == UIDirection.LTR ? PivotPoint.CenterLeft : PivotPoint.CenterRight;
            }
        }
        /// <summary>
        /// Places the arrow again for a new direction. Side arrows are worked out again from the
        /// attributes with the same formulas as UpdateArrowPosition, and their image is swapped.
        /// Other arrows keep their offset and are mirrored by negating X. Values that are missing
        /// leave x or y at zero.
        /// </summary>
        private void RelayoutArrowImage()
        {
            if (arrowImage == null)
            {
                return;
            }

            float x = 0f;
            float y = 0f;

            switch (arrowPosition)
            {
                case ArrowImagePosition.LeftCenter:
                    arrowImage.ParentOrigin = ParentOrigin.TopLeft;
                    arrowImage.PivotPoint = PivotPoint.TopLeft;
                    // The image choice matches UpdateArrowImageResourceURL for the new direction.
                    if (uiDirection == UIDirection.LTR && tooltipAttrs?.ArrowAttrs?.ResourceUrl[2] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[2];
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs?.ArrowAttrs?.ResourceUrl[3] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[3];
                    }
                    if (uiDirection == UIDirection.LTR && tooltipAttrs?.ArrowAttrs != null)
                    {
                        x = -arrowImage.Size.Width + tooltipAttrs.ArrowAttrs.YOffset + 5;
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs?.BackgroundAttrs?.Size != null && tooltipAttrs?.ArrowAttrs != null)
                    {
                        x = tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.YOffset - 5;
                    }

                    if (tooltipAttrs?.BackgroundAttrs?.Size != null)
                    {
                        // Centers vertically using the arrow's current height, which is already
                        // swapped for side arrows.
                        y = (tooltipAttrs.BackgroundAttrs.Size.Height - arrowImage.Size.Height) / 2;
                    }
                    break;
                case ArrowImagePosition.RightCenter:
                    arrowImage.ParentOrigin = ParentOrigin.TopLeft;
                    arrowImage.PivotPoint = PivotPoint.TopLeft;
                    if (uiDirection == UIDirection.LTR && tooltipAttrs?.ArrowAttrs?.ResourceUrl[3] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[3];
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs?.ArrowAttrs?.ResourceUrl[2] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[2];
                    }
                    if (uiDirection == UIDirection.LTR && tooltipAttrs?.BackgroundAttrs?.Size != null && tooltipAttrs?.ArrowAttrs != null)
                    {
                        x = tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.YOffset - 5;
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs?.ArrowAttrs != null)
                    {
                        x = -arrowImage.Size.Width + tooltipAttrs.ArrowAttrs.YOffset + 5;
                    }

                    if (tooltipAttrs?.BackgroundAttrs?.Size != null)
                    {
                        y = (tooltipAttrs.BackgroundAttrs.Size.Height - arrowImage.Size.Height) / 2;
                    }
                    break;
                default:
                    // Top and bottom arrows, and a null position, move their anchor to the other
                    // top corner and keep their offset with X negated.
                    arrowImage.ParentOrigin = uiDirection == UIDirection.LTR ? ParentOrigin.TopLeft : ParentOrigin.TopRight;
                    arrowImage.PivotPoint = uiDirection == UIDirection.LTR ? PivotPoint.TopLeft : PivotPoint.TopRight;
                    if (arrowImage.Position != null)
                    {
                        x = -arrowImage.Position.X;
                        y = arrowImage.Position.Y;
                    }
                    break;
            }

            // Each case ends in a new position, so the arrow moves even when some attributes are
            // missing.
            arrowImage.Position = new Position(x, y, 0);
        }
        
        /// <summary>
        /// Tooltip's attributes.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// The attribute of image displayed as a background in the tooltip.
            /// </summary>
            public ImageAttributes BackgroundAttrs = null;
            /// <summary>
            /// The attribute of text displayed in the tooltip.
            /// </summary>
            public TextAttributes TextAttrs = null;
            /// <summary>
            /// The attribute of ArrowAttributes.
            /// </summary>
            public ArrowAttributes ArrowAttrs = null;
            /// <summary>
            /// The attribute of image displayed as a icon in the tooltip.
            /// </summary>
            public ImageAttributes IconAttrs = null;
            /// <summary>
            /// Allowable maximum length of text display.
            /// </summary>
            public float TextMaxLength = 902f;
            /// <summary>
            /// The minimum height of the background image
            /// </summary>
            public float MinHeight = 58 * 2;

            /// <summary>
            /// Construct a new Attributes.
            /// </summary>
            public Attributes()
            {
            }

            /// <summary>
            /// Construct a new Attributes with attributes given.
            /// </summary>
            /// <param name="attrs">Input attributes.</param>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // The copy constructor deep-copies each sub-attribute, so a working copy can be
                // resized without changing the style it came from. With a null source only the
                // base copy runs and the defaults stay.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.BackgroundAttrs != null)
                {
                    // Each image attribute set is copied through its own Clone.
                    BackgroundAttrs = attrs.BackgroundAttrs.Clone() as ImageAttributes;
                }

                if (attrs.TextAttrs != null)
                {
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                }

                if (attrs.ArrowAttrs != null)
                {
                    ArrowAttrs = attrs.ArrowAttrs.Clone();
                }

                if (attrs.IconAttrs != null)
                {
                    IconAttrs = attrs.IconAttrs.Clone() as ImageAttributes;
                }

                // The plain float limits are copied directly.
                TextMaxLength = attrs.TextMaxLength;
                MinHeight = attrs.MinHeight;
            }

            /// <summary>
            /// Clone Attributes.
            /// </summary>
            /// <returns>New Attributes</returns>
            public override Control.Attributes Clone()
            {
                // Returns a Tooltip.Attributes, which is what lets OnUpdate's cast of the clone
                // succeed.
                return new Attributes(this);
            }

            /// <summary>
            /// ArrowAttributes's attributes.
            /// </summary>
            public class ArrowAttributes
            {

                /// <summary>
                /// The size of the arrow image.
                /// </summary>
                public Size Size = null;

                /// <summary>
                /// The array of URLs of image arrow resource.
                /// 0 : bottom, 1 : top, 2 : left(LTR), 3 : left(RTL)
                /// </summary>
                /// <remark>
                /// If you need to be with left or right pixel arrows,
                /// please transmit the left (RTL) arrow resources.
                /// </remark>
                public string[] ResourceUrl = new string[4];

                /// <summary>
                /// The position of Arrow Image.
                /// </summary>
                public ArrowImagePosition? ArrowPosition = null;

                /// <summary>
                /// The value moved external on the X axis.
                /// </summary>
                public float XOffset = 0f;

                /// <summary>
                /// The value moved external on the Y axis.
                /// </summary>
                public float YOffset = 0f;

                /// <summary>
                /// Construct a new ArrowAttributes.
                /// </summary>
                public ArrowAttributes()
                {
                }

                /// <summary>
                /// Construct a new ArrowAttributes with attributes given.
                /// </summary>
                /// <param name="attrs">Input attributes.</param>
                public ArrowAttributes(ArrowAttributes attrs)
                {
                    // With a null source the defaults stay: no size, four empty image slots and no
                    // position.
                    if (attrs == null)
                    {
                        return;
                    }

                    if (attrs.Size != null)
                    {
                        // A new Size, so layout changes to the copy leave the source's size alone.
                        Size = new Size(attrs.Size.Width, attrs.Size.Height, attrs.Size.Depth);
                    }

                    if (attrs.ResourceUrl != null)
                    {
                        // Array Clone copies the slots into a new array. Strings are immutable, so
                        // changing a slot in one array does not affect the other.
                        ResourceUrl = attrs.ResourceUrl.Clone() as string[];
                    }

                    // The position and both offsets are copied as values.
                    ArrowPosition = attrs.ArrowPosition;
                    XOffset = attrs.XOffset;
                    YOffset = attrs.YOffset;
                }

                /// <summary>
                /// Clone ArrowAttributes.
                /// </summary>
                /// <returns>New ArrowAttributes</returns>
                public ArrowAttributes Clone()
                {
                    // The copy goes through the copy constructor, so the clone has its own Size
                    // and slot array.
                    return new ArrowAttributes(this);
                }
            }
        }
    }
}
