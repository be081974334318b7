/*
 * Builds a TV image item that draws its own children on top of a stock ImageItem for the two
 * source-logo styles: text labels, a logo badge, an overlay caption, a top-right date badge and a
 * progress bar. For any other style it passes text and sub-image settings to the base class. Each
 * child is created the first time a non-empty value needs it, and after that it is only shown,
 * hidden, resized or moved. Positions come from the item's size and the OSDDefines constants, and
 * the Relayout handler moves every existing child when that size changes. Two Vconf accessibility
 * settings and the focus state decide font sizes, text colors, outlines and whether long labels
 * auto-scroll. A failed main-image load falls back once to an optional default image, and Release
 * and Reload drop and restore the main image without losing its URL.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.System;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// The public properties below hide the base ImageItem members rather than override them, so
    /// their custom routing takes effect only when the item is reached through a SAFImageItem
    /// reference; through an ImageItem reference the base behaviour runs.
    /// </summary>
    public class SAFImageItem : ImageItem
    {
        /// <summary>
        /// These two style names mark an item as custom; IsCustomType and the one-by-one versus
        /// four-by-three layout branches compare itemStyle against these exact strings.
        /// </summary>
        private readonly string styleFourXThree = "SAF_ImageItem_FourXThreeSourceLogo";
        private readonly string styleOneXOne = "SAF_ImageItem_OneXOneSourceLogo";

        /// <summary>
        /// Vconf keys for the accessibility settings; their values fill bHighContrast and bEnlarge
        /// at construction and again on every change notification or relayout.
        /// </summary>
        private readonly string vconfHighContrast = "db/menu/system/accessibility/highcontrast";
        private readonly string vconfEnlarge = "db/menu/system/accessibility/focuszoom";

        /// <summary>
        /// Kept in fields so the same delegate instances registered in InitAccessibility can be
        /// handed to IgnoreKeyChanged in Dispose.
        /// </summary>
        private Vconf.VconfCallBack highContrastChangeCB;
        private Vconf.VconfCallBack enlargeChangeCB;

        /// <summary>
        /// Does a file-system lookup on every read. When the plain logo background file is present,
        /// the sub-image uses it with a centred logo; otherwise it uses a nine-patch background
        /// with a fixed margin.
        /// </summary>
        private static bool ImageExist
        {
            get
            {
                return global::System.IO.File.Exists(ResourcePath.GetPath() + "content/source_logo_white_bg.png");
            }
        }

        /// <summary>
        /// Only the string constructor sets this; it stays empty for the attributes constructor,
        /// which makes IsCustomType false.
        /// </summary>
        private string itemStyle = "";
        /// <summary>
        /// Local copy of the focus state, assigned by the StateFocused setter; colors, outlines and
        /// auto-scroll decisions read this flag, not base.StateFocused.
        /// </summary>
        private bool bStateFocused = false;
        private bool bHighContrast = false;
        private bool bEnlarge = false;

        /// <summary>
        /// Every child view starts null and is built by its Render method the first time a
        /// non-empty value needs it; the null checks throughout treat a missing child as nothing to
        /// update.
        /// </summary>
        private SAFTextLabel overlay = null;
        private SAFTextLabel dvrDate = null;
        private SAFImageView overlayShadowLeft = null;
        private SAFImageView overlayShadowMiddle = null;
        private SAFImageView overlayShadowRight = null;
        private SAFImageView dvrShadowLeft = null;
        private SAFImageView dvrShadowMiddle = null;
        private SAFImageView dvrShadowRight = null;

        /// <summary>
        /// True while the last SubImageURL was non-empty; GetSubImageWidth reads it to reserve
        /// horizontal room for the logo to the left of the text labels.
        /// </summary>
        private bool bSubImageEnabled = false;
        private SAFImageView subImage = null;
        private SAFImageView subImageBG = null;
        private SAFTextLabel mainText = null;
        private SAFTextLabel subText1 = null;
        private SAFTextLabel subText2 = null;

        private SAFProgressBar progressBar = null;

        /// <summary>
        /// Last URL given through the MainImageURL setter, kept so Reload can restore it after
        /// Release cleared the base image.
        /// </summary>
        private string mainImageURL = null;
        /// <summary>
        /// True between Release and Reload; each of the two methods checks it, so each acts only
        /// once per cycle.
        /// </summary>
        private bool isRelease = false;
        private string defaultImageURL = null;
        /// <summary>
        /// True while the base image shows defaultImageURL after a failure. It blocks a second
        /// fallback if the default image also fails, and it is cleared whenever a real URL is set
        /// again.
        /// </summary>
        private bool useDefaultImage = false;

        /// <summary>
        /// Builds a plain item. This constructor registers none of the relayout, accessibility or
        /// image-failure handlers, and because itemStyle stays empty every text and sub-image
        /// property goes to the base class.
        /// </summary>
        public SAFImageItem(ImageItem.Attributes attrs = null)
          : base(attrs)
        { }

        /// <summary>
        /// The base class receives the converted style, while itemStyle keeps the caller's name so
        /// the custom drawing paths can still recognise it.
        /// </summary>
        public SAFImageItem(string style) : base(ConvertStyle(style))
        {
            itemStyle = style;

            // Relayout keeps the children, once they exist, aligned to the item's current size
            // whenever that size changes.
            this.Relayout += OnRelayout;

            // Both accessibility settings are read before any child exists, so the first Render
            // calls already pick the matching font sizes.
            InitAccessibility();

            // Lets a failed main-image load fall back to DefaultImageURL; see
            // OnImageStatusChanged.
            MainImageLoadingStatusChangedEvent += OnImageStatusChanged;
        }

        /// <summary>
        /// Maps both custom style names to the same stock base style and passes any other name
        /// through unchanged; for example, SAF_ImageItem_OneXOneSourceLogo becomes
        /// C_ImageItem_WhiteMultiline02.
        /// </summary>
        private static string ConvertStyle(string style)
        {
            if (style == "SAF_ImageItem_FourXThreeSourceLogo")
            {
                return "C_ImageItem_WhiteMultiline02";
            }
            else if (style == "SAF_ImageItem_OneXOneSourceLogo")
            {
                return "C_ImageItem_WhiteMultiline02";
            }
            else
            {
                return style;
            }
        }

        /// <summary>
        /// True means the text and sub-image properties use this class's own labels; false means
        /// they use the base ImageItem's.
        /// </summary>
        private bool IsCustomType()
        {
            return itemStyle == styleFourXThree || itemStyle == styleOneXOne;
        }

        /// <summary>
        /// Reads the current values first, then registers the change callbacks; the zero IntPtr
        /// passes no user data to them.
        /// </summary>
        private void InitAccessibility()
        {
            bHighContrast = GetVconfBool(vconfHighContrast);
            bEnlarge = GetVconfBool(vconfEnlarge);

            highContrastChangeCB = new Vconf.VconfCallBack(OnHighContrastChanged);
            enlargeChangeCB = new Vconf.VconfCallBack(OnEnlargeChanged);

            Vconf.NotifyKeyChanged(vconfHighContrast, highContrastChangeCB, new IntPtr());
            Vconf.NotifyKeyChanged(vconfEnlarge, enlargeChangeCB, new IntPtr());
        }

        /// <summary>
        /// Calls Vconf.GetInt and treats a non-zero value in its out parameter as on; the int that
        /// the call returns is not used.
        /// </summary>
        private bool GetVconfBool(string key)
        {
            int returnVconf = 0;
            int vconfValue = Vconf.GetInt(key, out returnVconf);
            return ((returnVconf != 0));
        }

        /// <summary>
        /// Vconf calls this when the high-contrast key changes, and OnRelayout also calls it
        /// directly with zero pointers. It re-applies colors and outlines, then re-decides
        /// scrolling for each label, because high contrast switches auto-scroll off everywhere.
        /// </summary>
        private void OnHighContrastChanged(IntPtr node, IntPtr userData)
        {
            bHighContrast = GetVconfBool(vconfHighContrast);
            UpdateAllTextColor();
            UpdateAllTextOutLine();
            UpdateMainTextScroll();
            UpdateSubText1Scroll();
            UpdateSubText2Scroll();
            UpdateOverlayScroll();
        }

        /// <summary>
        /// Font sizes and label heights are updated before scrolling is re-decided: the new sizes
        /// change each label's natural width, and enlarge itself turns auto-scroll off.
        /// </summary>
        private void OnEnlargeChanged(IntPtr node, IntPtr userData)
        {
            bEnlarge = GetVconfBool(vconfEnlarge);
            UpdateAllTextSize();
            UpdateMainTextScroll();
            UpdateSubText1Scroll();
            UpdateSubText2Scroll();
            UpdateOverlayScroll();
        }

        /// <summary>
        /// Write-only. Holds the image shown once after a main-image load fails; null means there
        /// is no fallback.
        /// </summary>
        public string DefaultImageURL
        {
            set
            {
                defaultImageURL = value;
            }
        }

        /// <summary>
        /// Caption drawn over the lower part of the image on a shadow strip; reading returns an
        /// empty string until the label has been created.
        /// </summary>
        public string TextOverlay
        {
            get
            {
                if (overlay != null)
                {
                    return overlay.Text;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                SetTextOverLay(value);
            }
        }

        /// <summary>
        /// Alias for DVRDate.
        /// </summary>
        public string TopRightText
        {
            get
            {
                return DVRDate;
            }
            set
            {
                DVRDate = value;
            }
        }

        /// <summary>
        /// Right-aligned date badge near the top edge; SetDVRDate resizes the badge to the text.
        /// </summary>
        public string DVRDate
        {
            get
            {
                if (dvrDate != null)
                {
                    return dvrDate.Text;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                SetDVRDate(value);
            }
        }

        /// <summary>
        /// Records the URL for Reload and clears useDefaultImage, so a failure of this new URL can
        /// fall back to the default image again.
        /// </summary>
        public string MainImageURL
        {
            get
            {
                return base.MainImageURL;
            }
            set
            {
                useDefaultImage = false;
                mainImageURL = value;
                base.MainImageURL = value;
            }
        }

        /// <summary>
        /// For the custom styles the logo lives in this class's own subImage view; for other styles
        /// the base property is used.
        /// </summary>
        public string SubImageURL
        {
            get
            {
                if (IsCustomType())
                {
                    if (subImage != null)
                    {
                        return subImage.ResourceUrl;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return base.SubImageURL;
                }
            }
            set
            {
                // The enabled flag is set before SetSubImage runs, because SetSubImage relays the
                // text labels through GetSubImageWidth; the flag is updated on both the custom and
                // the base path.
                if ((value != null) && (value.Length > 0))
                {
                    bSubImageEnabled = true;
                }
                else
                {
                    bSubImageEnabled = false;
                }

                if (IsCustomType())
                {
                    SetSubImage(value);
                }
                else
                {
                    base.SubImageURL = value;
                }
            }
        }

        /// <summary>
        /// MainText, SubText1 and SubText2 share one pattern: custom styles keep the text in labels
        /// that are created on demand, and reading gives an empty string until such a label exists.
        /// </summary>
        public string MainText
        {
            get
            {
                if (IsCustomType())
                {
                    if (mainText != null)
                    {
                        return mainText.Text;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return base.MainText;
                }
            }
            set
            {
                if (IsCustomType())
                {
                    SetMainText(value);
                }
                else
                {
                    base.MainText = value;
                }
            }
        }

        public string SubText1
        {
            get
            {
                if (IsCustomType())
                {
                    if (subText1 != null)
                    {
                        return subText1.Text;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return base.SubText1;
                }
            }
            set
            {
                if (IsCustomType())
                {
                    SetSubText1(value);
                }
                else
                {
                    base.SubText1 = value;
                }
            }
        }

        public string SubText2
        {
            get
            {
                if (IsCustomType())
                {
                    if (subText2 != null)
                    {
                        return subText2.Text;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return base.SubText2;
                }
            }
            set
            {
                if (IsCustomType())
                {
                    SetSubText2(value);
                }
                else
                {
                    base.SubText2 = value;
                }
            }
        }

        /// <summary>
        /// Reading gives 0 until the bar exists; any write shows the bar and creates it on first
        /// use.
        /// </summary>
        public uint ProgressBarCurrentValue
        {
            get
            {
                if (progressBar != null)
                {
                    return progressBar.CurrentValue;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                SetProgressBar(true, value);
            }
        }

        /// <summary>
        /// Only false has an effect, hiding the bar; assigning ProgressBarCurrentValue shows it.
        /// The getter reports the base property, which this setter leaves unchanged.
        /// </summary>
        public bool StateProgressBarEnabled
        {
            get
            {
                return base.StateProgressBarEnabled;
            }
            set
            {
                if (value == false)
                {
                    SetProgressBar(false, 0);
                }
            }
        }

        /// <summary>
        /// The local flag is assigned before SetStateFocused runs, because SetStateFocused reads it
        /// to pick colors, outlines and scrolling.
        /// </summary>
        public bool StateFocused
        {
            get
            {
                return base.StateFocused;
            }
            set
            {
                bStateFocused = value;
                base.StateFocused = value;
                SetStateFocused(value);
            }
        }

        /// <summary>
        /// Three-piece shadow strip behind the overlay: fixed 10-pixel left and right ends and a
        /// middle that fills the rest. Its top sits at height - 86 - 102, for example 112 on a
        /// 300-pixel item. Each piece is made only while still null and starts hidden.
        /// </summary>
        private void RenderOverlayShadow()
        {
            if (overlayShadowLeft == null)
            {
                overlayShadowLeft = new SAFImageView();
                // Positions here come from NaturalSize2D; RelayoutOverlay recomputes them from
                // SizeWidth and SizeHeight on each size change.
                overlayShadowLeft.Size2D = new Size2D(OSDDefines.SIDE_OVERLAY_SHADOW_W, OSDDefines.OVERLAY_SHADOW_H);
                overlayShadowLeft.Position = new Position(0, NaturalSize2D.Height - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_SHADOW_H);
                overlayShadowLeft.ParentOrigin = ParentOrigin.TopLeft;
                overlayShadowLeft.ResourceUrl = ResourcePath.GetPath() + "content/ub_imageitem_white_bg_normal_multiline_dim_left.png";
                overlayShadowLeft.Hide();
                this.Add(overlayShadowLeft);
            }

            if (overlayShadowMiddle == null)
            {
                overlayShadowMiddle = new SAFImageView();
                // The middle piece is the item width less both ends, for example 400 - 2 * 10 =
                // 380, and starts right after the left end at x = 10.
                overlayShadowMiddle.Size2D = new Size2D(NaturalSize2D.Width - OSDDefines.SIDE_OVERLAY_SHADOW_W * 2, OSDDefines.OVERLAY_SHADOW_H);
                overlayShadowMiddle.Position = new Position(OSDDefines.SIDE_OVERLAY_SHADOW_W, NaturalSize2D.Height - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_SHADOW_H);
                overlayShadowMiddle.ParentOrigin = ParentOrigin.TopLeft;
                overlayShadowMiddle.ResourceUrl = ResourcePath.GetPath() + "content/ub_imageitem_white_bg_normal_multiline_dim_middle.png";
                overlayShadowMiddle.Hide();
                this.Add(overlayShadowMiddle);
            }

            if (overlayShadowRight == null)
            {
                overlayShadowRight = new SAFImageView();
                overlayShadowRight.Size2D = new Size2D(OSDDefines.SIDE_OVERLAY_SHADOW_W, OSDDefines.OVERLAY_SHADOW_H);
                // The right end starts at width - 10, for example 390 on a 400-pixel item.
                overlayShadowRight.Position = new Position(NaturalSize2D.Width - OSDDefines.SIDE_OVERLAY_SHADOW_W, NaturalSize2D.Height - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_SHADOW_H);
                overlayShadowRight.ParentOrigin = ParentOrigin.TopLeft;
                overlayShadowRight.ResourceUrl = ResourcePath.GetPath() + "content/ub_imageitem_white_bg_normal_multiline_dim_right.png";
                overlayShadowRight.Hide();
                this.Add(overlayShadowRight);
            }
        }

        /// <summary>
        /// Overlay caption label inset 14 pixels on each side, with its top at height - 86 - 10 -
        /// 36, which is 168 when the height is 300. The auto-scroll parameters are set here, but
        /// UpdateOverlayScroll decides whether scrolling actually runs.
        /// </summary>
        private void RenderOverlay()
        {
            if (overlay == null)
            {
                overlay = new SAFTextLabel();
                overlay.ParentOrigin = ParentOrigin.TopLeft;
                overlay.Position2D = new Position2D(OSDDefines.OVERLAY_X, Size2D.Height - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_BOTTOM_GAP - OSDDefines.OVERLAY_H);
                overlay.Size2D = new Size2D(Size2D.Width - OSDDefines.OVERLAY_X * 2, OSDDefines.OVERLAY_H);
                overlay.HorizontalAlignment = HorizontalAlignment.Begin;
                overlay.VerticalAlignment = VerticalAlignment.Center;
                overlay.PointSize = GetFontSize("R_WHITETEXT_BODY3");
                overlay.FontFamily = "QuavilorOneUI_600";
                overlay.Text = "";

                overlay.AutoScrollSpeed = 50;
                overlay.AutoScrollLoopDelay = 1.0f;
                overlay.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                overlay.AutoScrollGap = 50f;
                overlay.AutoScrollLoopCount = 0;

                overlay.Hide();
                this.Add(overlay);
            }
        }

        /// <summary>
        /// Three-piece badge behind the date near the top edge. The middle piece starts zero wide
        /// and the left piece starts at x = 0; UpdateDVRShadow and RelayoutDVRDate move them once
        /// the date's natural width is known.
        /// </summary>
        private void RenderDVRShadow()
        {
            if (dvrShadowLeft == null)
            {
                dvrShadowLeft = new SAFImageView();
                dvrShadowLeft.Size2D = new Size2D(OSDDefines.LEFT_DVR_SHADOW_W, OSDDefines.DVR_SHADOW_H);
                dvrShadowLeft.Position = new Position(0, OSDDefines.DVR_SHADOW_Y);
                dvrShadowLeft.ParentOrigin = ParentOrigin.TopLeft;
                dvrShadowLeft.ResourceUrl = ResourcePath.GetPath() + "content/ub_imageitem_dvr_badge_left.png";
                dvrShadowLeft.Hide();
                this.Add(dvrShadowLeft);
            }

            if (dvrShadowMiddle == null)
            {
                dvrShadowMiddle = new SAFImageView();
                dvrShadowMiddle.Size2D = new Size2D(0, OSDDefines.DVR_SHADOW_H);
                dvrShadowMiddle.Position = new Position(0, OSDDefines.DVR_SHADOW_Y);
                dvrShadowMiddle.ParentOrigin = ParentOrigin.TopLeft;
                dvrShadowMiddle.ResourceUrl = ResourcePath.GetPath() + "content/ub_imageitem_dvr_badge_center.png";
                dvrShadowMiddle.Hide();
                this.Add(dvrShadowMiddle);
            }

            if (dvrShadowRight == null)
            {
                dvrShadowRight = new SAFImageView();
                dvrShadowRight.Size2D = new Size2D(OSDDefines.RIGHT_DVR_SHADOW_W, OSDDefines.DVR_SHADOW_H);
                // The right piece is fixed at width - 14; the other two pieces are placed to its
                // left from the date's width.
                dvrShadowRight.Position = new Position(Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W, OSDDefines.DVR_SHADOW_Y);
                dvrShadowRight.ParentOrigin = ParentOrigin.TopLeft;
                dvrShadowRight.ResourceUrl = ResourcePath.GetPath() + "content/ub_imageitem_dvr_badge_right.png";
                dvrShadowRight.Hide();
                this.Add(dvrShadowRight);
            }
        }

        /// <summary>
        /// Fits the badge to the date text. With item width W and text width w, the left end sits
        /// at W - 14 - w - 12 and the middle spans w pixels from W - 14 - w. For example, W = 400
        /// and w = 100 put the left end at 274 and the middle at 286 to 386, ending where the right
        /// piece starts.
        /// </summary>
        private void UpdateDVRShadow()
        {
            if (dvrDate != null)
            {
                int w = dvrDate.NaturalSize2D.Width;

                if (dvrShadowLeft != null)
                {
                    dvrShadowLeft.PositionX = Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - w - OSDDefines.LEFT_DVR_SHADOW_W;
                }
                if (dvrShadowMiddle != null)
                {
                    dvrShadowMiddle.SizeWidth = w;
                    dvrShadowMiddle.PositionX = Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - w;
                }
            }
        }

        /// <summary>
        /// Date label that takes its natural width. SetDVRDate and RelayoutDVRDate set its x so
        /// that its right edge stays 14 pixels from the item's right edge.
        /// </summary>
        private void RenderDVRDate()
        {
            if (dvrDate == null)
            {
                dvrDate = new SAFTextLabel();
                dvrDate.ParentOrigin = ParentOrigin.TopLeft;
                dvrDate.HorizontalAlignment = HorizontalAlignment.End;
                dvrDate.VerticalAlignment = VerticalAlignment.Center;
                dvrDate.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                dvrDate.HeightResizePolicy = ResizePolicyType.UseAssignedSize;
                dvrDate.Position = new Position(0, OSDDefines.DVR_Y);
                // Assigned height 36 at y = 5; the width follows the text because of the
                // natural-size width policy.
                dvrDate.Size2D = new Size2D(NaturalSize2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W * 2, OSDDefines.DVR_H);
                dvrDate.PointSize = GetFontSize("R_WHITETEXT_BODY3");
                dvrDate.FontFamily = "QuavilorOneUI_600";
                dvrDate.Text = "";

                dvrDate.Hide();
                this.Add(dvrDate);
            }
        }

        /// <summary>
        /// Creates the logo background and, nested inside it, the logo view; both start hidden and
        /// are built only while the background is still null. ImageExist, checked at this moment,
        /// picks the background type. The layout branches test only for the one-by-one style, so
        /// every other style takes the four-by-three sizes.
        /// </summary>
        private void RenderSubImage()
        {
            if (ImageExist)
            {
                if (subImageBG == null)
                {
                    subImageBG = new SAFImageView();

                    if (itemStyle == styleOneXOne)
                    {
                        // A 68 by 68 box placed 12 pixels from the left, with its bottom 12 pixels
                        // above the item's bottom.
                        subImageBG.Size2D = new Size2D(OSDDefines.ONEXONE_SUBIMAGE_BG_W, OSDDefines.ONEXONE_SUBIMAGE_BG_H);
                        subImageBG.Position = new Position(OSDDefines.SUB_IMAGE_LEFT_GAP, Size2D.Height - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.ONEXONE_SUBIMAGE_BG_H);
                    }
                    else
                    {
                        subImageBG.Size2D = new Size2D(OSDDefines.FOURXTHREE_SUBIMAGE_BG_W, OSDDefines.FOURXTHREE_SUBIMAGE_BG_H);
                        subImageBG.Position = new Position(OSDDefines.SUB_IMAGE_LEFT_GAP, Size2D.Height - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.FOURXTHREE_SUBIMAGE_BG_H);
                    }

                    subImageBG.ParentOrigin = ParentOrigin.TopLeft;
                    subImageBG.ResourceUrl = ResourcePath.GetPath() + "content/source_logo_white_bg.png";
                    subImageBG.BorderOnly = true;
                    subImageBG.Hide();
                    this.Add(subImageBG);

                    if (subImage == null)
                    {
                        subImage = new SAFImageView();
                        if (itemStyle == styleOneXOne)
                        {
                            subImage.Size2D = new Size2D(OSDDefines.ONEXONE_SUBIMAGE_W, OSDDefines.ONEXONE_SUBIMAGE_H);
                            // Centres the logo inside its box: (68 - 60) / 2 = 4 on both axes
                            // here, and (86 - 72) / 2 = 7 by (68 - 54) / 2 = 7 for four-by-three.
                            subImage.Position = new Position(((float)OSDDefines.ONEXONE_SUBIMAGE_BG_W - (float)OSDDefines.ONEXONE_SUBIMAGE_W) / 2, ((float)OSDDefines.ONEXONE_SUBIMAGE_BG_H - (float)OSDDefines.ONEXONE_SUBIMAGE_H) / 2);
                        }
                        else
                        {
                            subImage.Size2D = new Size2D(OSDDefines.FOURXTHREE_SUBIMAGE_W, OSDDefines.FOURXTHREE_SUBIMAGE_H);
                            subImage.Position = new Position(((float)OSDDefines.FOURXTHREE_SUBIMAGE_BG_W - (float)OSDDefines.FOURXTHREE_SUBIMAGE_W) / 2, ((float)OSDDefines.FOURXTHREE_SUBIMAGE_BG_H - (float)OSDDefines.FOURXTHREE_SUBIMAGE_H) / 2);
                        }

                        subImage.ParentOrigin = ParentOrigin.TopLeft;
                        subImage.Hide();
                        // Added to the background rather than to the item, so the logo's position
                        // is relative to the box and the logo moves with it.
                        subImageBG.Add(subImage);
                    }

                }
            }
            else
            {
                // Without the plain background file, a nine-patch background is sized to the logo
                // plus a 7-pixel margin on each side, for example 60 + 14 = 74 for one-by-one, and
                // the logo sits at (7, 7) inside it.
                if (subImageBG == null)
                {
                    subImageBG = new SAFImageView();

                    if (itemStyle == styleOneXOne)
                    {
                        subImageBG.Size2D = new Size2D(OSDDefines.ONEXONE_SUBIMAGE_W + OSDDefines.SUB_IMAGE_BG_MARGIN * 2, OSDDefines.ONEXONE_SUBIMAGE_H + OSDDefines.SUB_IMAGE_BG_MARGIN * 2);
                        // The border rectangle gives the nine-patch fixed 7-pixel edges, so only
                        // its centre stretches to the box size.
                        subImageBG.Border = new Rectangle(OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN);
                        subImageBG.Position = new Position(OSDDefines.SUB_IMAGE_BG_MARGIN, Size2D.Height - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.ONEXONE_SUBIMAGE_BG_H);
                    }
                    else
                    {
                        subImageBG.Size2D = new Size2D(OSDDefines.FOURXTHREE_SUBIMAGE_BG_W, OSDDefines.FOURXTHREE_SUBIMAGE_BG_H);
                        subImageBG.Border = new Rectangle(OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN);
                        subImageBG.Position = new Position(OSDDefines.SUB_IMAGE_LEFT_GAP, Size2D.Height - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.FOURXTHREE_SUBIMAGE_BG_H);
                    }

                    subImageBG.ParentOrigin = ParentOrigin.TopLeft;
                    subImageBG.ResourceUrl = ResourcePath.GetPath() + "content/source_logo_white_bg_9patch.png";
                    subImageBG.BorderOnly = true;
                    subImageBG.Hide();
                    this.Add(subImageBG);

                    if (subImage == null)
                    {
                        subImage = new SAFImageView();
                        if (itemStyle == styleOneXOne)
                        {
                            subImage.Size2D = new Size2D(OSDDefines.ONEXONE_SUBIMAGE_W, OSDDefines.ONEXONE_SUBIMAGE_H);
                            subImage.Position = new Position(OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN);
                        }
                        else
                        {
                            subImage.Size2D = new Size2D(OSDDefines.FOURXTHREE_SUBIMAGE_W, OSDDefines.FOURXTHREE_SUBIMAGE_H);
                            subImage.Position = new Position(OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN);
                        }

                        subImage.ParentOrigin = ParentOrigin.TopLeft;
                        subImage.Hide();
                        subImageBG.Add(subImage);
                    }

                }
            }
        }

        /// <summary>
        /// The main text line starts right of the logo area, at x = 12 + s with width W - 24 - s,
        /// where s comes from GetSubImageWidth. Its top at height - 36 - 44 puts it directly above
        /// the sub-text row.
        /// </summary>
        private void RenderMainText()
        {
            if (mainText == null)
            {
                mainText = new SAFTextLabel();
                mainText.HorizontalAlignment = HorizontalAlignment.Begin;
                mainText.VerticalAlignment = VerticalAlignment.Center;
                mainText.ParentOrigin = ParentOrigin.TopLeft;
                // Read when the label is built; if the sub-image changes later, SetSubImage relays
                // this label.
                int subImageWidth = GetSubImageWidth();
                mainText.Position = new Position(OSDDefines.SUB_IMAGE_LEFT_GAP + subImageWidth, Size2D.Height - OSDDefines.MAIN_TEXT_BOTTOM_GAP - OSDDefines.MAIN_TEXT_H);
                mainText.Size2D = new Size2D(Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth, OSDDefines.MAIN_TEXT_H);
                mainText.PointSize = GetFontSize("R_BLACKTEXT_CALLOUT1");
                mainText.FontFamily = "QuavilorOneUI_600";
                mainText.Text = "";

                mainText.AutoScrollSpeed = 50;
                mainText.AutoScrollLoopDelay = 1.0f;
                mainText.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                mainText.AutoScrollGap = 50f;
                mainText.AutoScrollLoopCount = 0;

                mainText.Hide();
                this.Add(mainText);
            }
        }

        /// <summary>
        /// First sub-text line on the bottom row, with its top at height - 28 - 8. It is created
        /// full width; SetSubText2 and RelayoutSubText1 halve it while SubText2 has text.
        /// </summary>
        private void RenderSubText1()
        {
            if (subText1 == null)
            {
                subText1 = new SAFTextLabel();
                subText1.HorizontalAlignment = HorizontalAlignment.Begin;
                subText1.VerticalAlignment = VerticalAlignment.Center;
                subText1.ParentOrigin = ParentOrigin.TopLeft;
                int subImageWidth = GetSubImageWidth();
                subText1.Position = new Position(OSDDefines.SUB_IMAGE_LEFT_GAP + subImageWidth, Size2D.Height - OSDDefines.SUB_TEXT_H - OSDDefines.SUB_TEXT_BOTTOM_GAP);
                subText1.Size2D = new Size2D(Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth, OSDDefines.SUB_TEXT_H);
                subText1.PointSize = GetFontSize("R_BLACKTEXT_CAPTION");
                subText1.FontFamily = "QuavilorOneUI_400";
                subText1.Text = "";

                subText1.AutoScrollSpeed = 50;
                subText1.AutoScrollLoopDelay = 1.0f;
                subText1.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                subText1.AutoScrollGap = 50f;
                subText1.AutoScrollLoopCount = 0;

                subText1.Hide();
                this.Add(subText1);
            }
        }

        /// <summary>
        /// Right-aligned second sub-text in the right half of the text area. With W = 400 and s =
        /// 92 it is (400 - 24 - 92 - 2) / 2 = 141 wide at x = 400 - 12 - 141 = 247, leaving a
        /// 2-pixel gap after a halved SubText1 that ends at 104 + 141 = 245.
        /// </summary>
        private void RenderSubText2()
        {
            if (subText2 == null)
            {
                subText2 = new SAFTextLabel();
                subText2.HorizontalAlignment = HorizontalAlignment.End;
                subText2.VerticalAlignment = VerticalAlignment.Center;
                subText2.ParentOrigin = ParentOrigin.TopLeft;
                int subImageWidth = GetSubImageWidth();
                subText2.Position = new Position(Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP - (Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth - 2) / 2, Size2D.Height - OSDDefines.SUB_TEXT_H - OSDDefines.SUB_TEXT_BOTTOM_GAP);
                subText2.Size2D = new Size2D((Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth - 2) / 2, OSDDefines.SUB_TEXT_H);
                subText2.PointSize = GetFontSize("R_BLACKTEXT_CAPTION");
                subText2.FontFamily = "QuavilorOneUI_400";
                subText2.Text = "";

                subText2.AutoScrollSpeed = 50;
                subText2.AutoScrollLoopDelay = 1.0f;
                subText2.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                subText2.AutoScrollGap = 50f;
                subText2.AutoScrollLoopCount = 0;

                subText2.Hide();
                this.Add(subText2);
            }
        }

        /// <summary>
        /// Progress bar inset 12 pixels on each side and 3 pixels tall, with its top at height - 86
        /// - 4 - 3. Its range comes from the base ProgressBarMaxValue and ProgressBarMinValue when
        /// they are set, else 100 and 0, and is read only once, at creation.
        /// </summary>
        private void RenderProgressBar()
        {
            if (progressBar == null)
            {
                // Built with the stock C_ProgressBar_Black style; the fixed resize policies keep
                // the width and height assigned below.
                progressBar = new SAFProgressBar("C_ProgressBar_Black");
                progressBar.WidthResizePolicy = ResizePolicyType.Fixed;
                progressBar.HeightResizePolicy = ResizePolicyType.Fixed;
                // With pivot and parent origin both top-left, Position places the bar's top-left
                // corner.
                progressBar.PositionUsesPivotPoint = true;
                progressBar.ParentOrigin = ParentOrigin.TopLeft;
                progressBar.PivotPoint = PivotPoint.TopLeft;
                progressBar.Position = new Position(OSDDefines.PROGRESS_BAR_X, Size2D.Height - OSDDefines.INFORMATION_H - OSDDefines.PROGRESS_BAR_BOTTOM_GAP - OSDDefines.PROGRESS_BAR_H);
                progressBar.Size2D = new Size2D(Size2D.Width - OSDDefines.PROGRESS_BAR_X * 2, OSDDefines.PROGRESS_BAR_H);
                progressBar.MaxValue = ProgressBarMaxValue.HasValue ? (uint)ProgressBarMaxValue : 100;
                progressBar.MinValue = ProgressBarMinValue.HasValue ? (uint)ProgressBarMinValue : 0;
                progressBar.RaiseToTop();
                progressBar.Hide();
                this.Add(progressBar);
            }
        }

        /// <summary>
        /// Runs on every size change; each Relayout method skips children that were never created.
        /// The two accessibility handlers run last, so scrolling is re-decided against the new
        /// label widths, and on the way they also re-apply sizes, colors and outlines.
        /// </summary>
        private void OnRelayout(object sender, EventArgs e)
        {
            RelayoutOverlay();
            RelayoutDVRDate();
            RelayoutSubImage();
            RelayoutMainText();
            RelayoutSubText1();
            RelayoutSubText2();
            RelayoutProgressBar();

            OnHighContrastChanged(new IntPtr(), new IntPtr());
            OnEnlargeChanged(new IntPtr(), new IntPtr());
        }

        /// <summary>
        /// Re-anchors the overlay strip and the caption to the new height and stretches their
        /// widths; the x offsets of the left pieces stay fixed.
        /// </summary>
        private void RelayoutOverlay()
        {
            if (overlayShadowLeft != null)
            {
                overlayShadowLeft.PositionY = SizeHeight - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_SHADOW_H;
            }
            if (overlayShadowMiddle != null)
            {
                overlayShadowMiddle.SizeWidth = SizeWidth - OSDDefines.SIDE_OVERLAY_SHADOW_W * 2;
                overlayShadowMiddle.PositionY = SizeHeight - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_SHADOW_H;
            }
            if (overlayShadowRight != null)
            {
                overlayShadowRight.PositionX = SizeWidth - OSDDefines.SIDE_OVERLAY_SHADOW_W;
                overlayShadowRight.PositionY = SizeHeight - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_SHADOW_H;
            }
            if (overlay != null)
            {
                overlay.PositionY = SizeHeight - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_BOTTOM_GAP - OSDDefines.OVERLAY_H;
                overlay.SizeWidth = SizeWidth - OSDDefines.OVERLAY_X * 2;
            }
        }

        /// <summary>
        /// Same arithmetic as UpdateDVRShadow, plus the date label itself and the right badge
        /// piece, so the whole badge stays pinned to the right edge after a width change.
        /// </summary>
        private void RelayoutDVRDate()
        {
            if (dvrDate != null)
            {
                int w = dvrDate.NaturalSize2D.Width;
                dvrDate.PositionX = Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - w;

                if (dvrShadowLeft != null)
                {
                    dvrShadowLeft.PositionX = Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - w - OSDDefines.LEFT_DVR_SHADOW_W;
                }
                if (dvrShadowMiddle != null)
                {
                    dvrShadowMiddle.SizeWidth = w;
                    dvrShadowMiddle.PositionX = Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - w;
                }
                if (dvrShadowRight != null)
                {
                    dvrShadowRight.PositionX = Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W;
                }
            }
        }

        /// <summary>
        /// Only the background's y follows the new height, using the box height for the item's
        /// style; the logo moves with it as its child.
        /// </summary>
        private void RelayoutSubImage()
        {
            if (ImageExist)
            {
                if (subImageBG != null)
                {
                    if (itemStyle == styleOneXOne)
                    {
                        subImageBG.PositionY = SizeHeight - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.ONEXONE_SUBIMAGE_BG_H;
                    }
                    else
                    {
                        subImageBG.PositionY = SizeHeight - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.FOURXTHREE_SUBIMAGE_BG_H;
                    }
                }

            }
            else
            {
                if (subImageBG != null)
                {
                    if (itemStyle == styleOneXOne)
                    {
                        subImageBG.PositionY = SizeHeight - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.ONEXONE_SUBIMAGE_BG_H;
                    }
                    else
                    {
                        subImageBG.PositionY = SizeHeight - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.FOURXTHREE_SUBIMAGE_BG_H;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes x and width from GetSubImageWidth as well as y, because setting or clearing
        /// the sub-image after creation changes the room reserved on the left.
        /// </summary>
        private void RelayoutMainText()
        {
            if (mainText != null)
            {
                int subImageWidth = GetSubImageWidth();
                mainText.PositionY = SizeHeight - OSDDefines.MAIN_TEXT_BOTTOM_GAP - OSDDefines.MAIN_TEXT_H;
                mainText.PositionX = OSDDefines.SUB_IMAGE_LEFT_GAP + subImageWidth;
                mainText.SizeWidth = SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth;
            }
        }

        /// <summary>
        /// The label is half width while subText2 exists and holds text, and full width otherwise.
        /// For example, W = 400 with no logo gives 376 at full width or (376 - 2) / 2 = 187 when
        /// shared.
        /// </summary>
        private void RelayoutSubText1()
        {
            if (subText1 != null)
            {
                int subImageWidth = GetSubImageWidth();
                if ((subText2 != null) && (subText2.Text != null) && (subText2.Text.Length > 0))
                {
                    subText1.SizeWidth = (SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth - 2) / 2;
                }
                else
                {
                    subText1.SizeWidth = SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth;
                }
                subText1.PositionX = OSDDefines.SUB_IMAGE_LEFT_GAP + subImageWidth;
                subText1.PositionY = SizeHeight - OSDDefines.SUB_TEXT_BOTTOM_GAP - OSDDefines.SUB_TEXT_H;
            }
        }

        /// <summary>
        /// Always laid out as the right half of the text area, whether or not it is visible.
        /// </summary>
        private void RelayoutSubText2()
        {
            if (subText2 != null)
            {
                int subImageWidth = GetSubImageWidth();
                subText2.PositionY = SizeHeight - OSDDefines.SUB_TEXT_BOTTOM_GAP - OSDDefines.SUB_TEXT_H;
                subText2.PositionX = SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP - (SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth - 2) / 2;
                subText2.SizeWidth = (SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth - 2) / 2;
            }
        }

        private void RelayoutProgressBar()
        {
            if (progressBar != null)
            {
                progressBar.PositionY = Size2D.Height - OSDDefines.INFORMATION_H - OSDDefines.PROGRESS_BAR_BOTTOM_GAP - OSDDefines.PROGRESS_BAR_H;
                progressBar.SizeWidth = Size2D.Width - OSDDefines.PROGRESS_BAR_X * 2;
            }
        }

        /// <summary>
        /// Empty or null hides the caption and its strip but leaves the old text in the label. The
        /// first non-empty value builds the strip before the label, so the label is added after the
        /// shadow pieces.
        /// </summary>
        private void SetTextOverLay(string text)
        {
            if ((text == null) || (text == ""))
            {
                overlayShadowLeft?.Hide();
                overlayShadowMiddle?.Hide();
                overlayShadowRight?.Hide();
                overlay?.Hide();
            }
            else
            {
                if (overlay == null)
                {
                    RenderOverlayShadow();
                    RenderOverlay();
                }

                overlay.Text = text;
                overlayShadowLeft?.Show();
                overlayShadowMiddle?.Show();
                overlayShadowRight?.Show();
                overlay.Show();
            }
        }

        /// <summary>
        /// Empty or null hides the badge and also clears the label text, so DVRDate reads back
        /// empty and the later SetDVRDate(dvrDate.Text) call from UpdateAllTextSize keeps the badge
        /// hidden.
        /// </summary>
        private void SetDVRDate(string text)
        {
            if ((text == null) || (text == ""))
            {
                dvrShadowLeft?.Hide();
                dvrShadowMiddle?.Hide();
                dvrShadowRight?.Hide();
                dvrDate?.Hide();
                if (dvrDate != null)
                {
                    dvrDate.Text = "";
                }
            }
            else
            {
                if (dvrDate == null)
                {
                    RenderDVRShadow();
                    RenderDVRDate();
                }

                // The text is assigned before NaturalSize2D is read, so the position and the badge
                // come from the new text's width.
                dvrDate.Text = text;
                // Pins the right edge at W - 14; for example, a 100-pixel date on a 400-pixel item
                // starts at 286.
                dvrDate.PositionX = Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - dvrDate.NaturalSize2D.Width;
                UpdateDVRShadow();
                dvrShadowLeft?.Show();
                dvrShadowMiddle?.Show();
                dvrShadowRight?.Show();
                dvrDate?.Show();
            }
        }

        /// <summary>
        /// Empty or null hides the logo and its box and passes the same value to the logo view. In
        /// either case the three text labels are relaid, because bSubImageEnabled, set by
        /// SubImageURL just before, changes the room GetSubImageWidth reserves.
        /// </summary>
        private void SetSubImage(string url)
        {
            if ((url == null) || (url == ""))
            {
                subImageBG?.Hide();
                subImage?.Hide();
                if (subImage != null)
                {
                    subImage.ResourceUrl = url;
                }
            }
            else
            {
                if (subImage == null)
                {
                    RenderSubImage();
                }

                subImage.ResourceUrl = url;
                subImageBG?.Show();
                subImage.Show();
            }

            RelayoutMainText();
            RelayoutSubText1();
            RelayoutSubText2();
        }

        /// <summary>
        /// Hiding leaves the old text in the label, and the label is created only for non-empty
        /// text; SetSubText1 behaves the same way.
        /// </summary>
        private void SetMainText(string text)
        {
            if ((text == null) || (text == ""))
            {
                mainText?.Hide();
            }
            else
            {
                if (mainText == null)
                {
                    RenderMainText();
                }

                mainText.Text = text;
                mainText.Show();
            }
        }

        private void SetSubText1(string text)
        {
            if ((text == null) || (text == ""))
            {
                subText1?.Hide();
            }
            else
            {
                if (subText1 == null)
                {
                    RenderSubText1();
                }

                subText1.Text = text;
                subText1.Show();
            }
        }

        /// <summary>
        /// Besides showing or hiding the second line, this resizes SubText1. When SubText2 is
        /// cleared, SubText1 goes back to the full text width; when it is set, SubText1 gets half
        /// of that width less 2 pixels.
        /// </summary>
        private void SetSubText2(string text)
        {
            if ((text == null) || (text == ""))
            {
                subText2?.Hide();
                if (subText1 != null)
                {
                    // The check stops a zero-sized item, for example one not laid out yet, from
                    // giving SubText1 a zero or negative width.
                    if (Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - GetSubImageWidth() > 0)
                    {
                        subText1.SizeWidth = Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - GetSubImageWidth();
                    }
                }
            }
            else
            {
                if (subText2 == null)
                {
                    RenderSubText2();
                }

                // The text is assigned and the label shown before SubText1 is narrowed; SubText1
                // is narrowed only once the item has a positive width.
                subText2.Text = text;
                subText2.Show();

                if ((subText1 != null) && (this.Size2D.Width > 0))
                {
                    subText1.SizeWidth = ((float)this.Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - GetSubImageWidth() - 2f) / 2f;
                }
            }
        }

        /// <summary>
        /// Hiding never creates the bar. Showing creates it on first use, then sets the value and
        /// shows it.
        /// </summary>
        private void SetProgressBar(bool bShow = false, uint value = 0)
        {
            if (bShow == false)
            {
                progressBar?.Hide();
            }
            else
            {
                if (progressBar == null)
                {
                    RenderProgressBar();
                }

                progressBar.CurrentValue = value;
                progressBar.Show();
            }
        }

        /// <summary>
        /// The parameter is not read; all the updates use bStateFocused, which the StateFocused
        /// setter assigns first.
        /// </summary>
        private void SetStateFocused(bool stateFocused = false)
        {
            UpdateAllTextColor();
            UpdateAllTextOutLine();
            UpdateMainTextScroll();
            UpdateSubText1Scroll();
            UpdateSubText2Scroll();
            UpdateOverlayScroll();
        }

        /// <summary>
        /// Horizontal room reserved for the logo before the text labels: 0 while no sub-image is
        /// set, 92 for the four-by-three style and 74 for any other style. For example, W = 400
        /// with a four-by-three logo leaves 400 - 24 - 92 = 284 for the main text.
        /// </summary>
        private int GetSubImageWidth()
        {
            int outPut = 0;
            if (bSubImageEnabled)
            {
                if (itemStyle == styleFourXThree)
                {
                    outPut = 92;
                }
                else
                {
                    outPut = 74;
                }
            }
            return outPut;
        }

        /// <summary>
        /// Auto-scroll runs only when the item is focused, neither high contrast nor enlarge is on,
        /// and the text is wider than its label. For example, in a 372-pixel caption label a
        /// 300-pixel text stays still while a 400-pixel text scrolls. The same rule is repeated for
        /// three more labels; the date label never scrolls.
        /// </summary>
        private void UpdateOverlayScroll()
        {
            if (overlay != null)
            {
                if (bHighContrast || bEnlarge)
                {
                    overlay.EnableAutoScroll = false;
                }
                else
                {
                    if (bStateFocused)
                    {
                        float naturalWidth = overlay.NaturalSize2D.Width;
                        float sizeWidth = overlay.SizeWidth;

                        // Compares the text's natural width with the width the label was given.
                        if (naturalWidth > sizeWidth)
                        {
                            overlay.EnableAutoScroll = true;
                        }
                        else
                        {
                            overlay.EnableAutoScroll = false;
                        }
                    }
                    else
                    {
                        overlay.EnableAutoScroll = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as UpdateOverlayScroll, applied to the main text.
        /// </summary>
        private void UpdateMainTextScroll()
        {
            if (mainText != null)
            {
                if (bHighContrast || bEnlarge)
                {
                    mainText.EnableAutoScroll = false;
                }
                else
                {
                    if (bStateFocused)
                    {
                        float naturalWidth = mainText.NaturalSize2D.Width;
                        float sizeWidth = mainText.SizeWidth;

                        if (naturalWidth > sizeWidth)
                        {
                            mainText.EnableAutoScroll = true;
                        }
                        else
                        {
                            mainText.EnableAutoScroll = false;
                        }
                    }
                    else
                    {
                        mainText.EnableAutoScroll = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as UpdateOverlayScroll, applied to the first sub-text line, whose width
        /// depends on whether SubText2 is set.
        /// </summary>
        private void UpdateSubText1Scroll()
        {
            if (subText1 != null)
            {
                if (bHighContrast || bEnlarge)
                {
                    subText1.EnableAutoScroll = false;
                }
                else
                {
                    if (bStateFocused)
                    {
                        float naturalWidth = subText1.NaturalSize2D.Width;
                        float sizeWidth = subText1.SizeWidth;

                        if (naturalWidth > sizeWidth)
                        {
                            subText1.EnableAutoScroll = true;
                        }
                        else
                        {
                            subText1.EnableAutoScroll = false;
                        }
                    }
                    else
                    {
                        subText1.EnableAutoScroll = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as UpdateOverlayScroll, applied to the second sub-text line.
        /// </summary>
        private void UpdateSubText2Scroll()
        {
            if (subText2 != null)
            {
                if (bHighContrast || bEnlarge)
                {
                    subText2.EnableAutoScroll = false;
                }
                else
                {
                    if (bStateFocused)
                    {
                        float naturalWidth = subText2.NaturalSize2D.Width;
                        float sizeWidth = subText2.SizeWidth;

                        if (naturalWidth > sizeWidth)
                        {
                            subText2.EnableAutoScroll = true;
                        }
                        else
                        {
                            subText2.EnableAutoScroll = false;
                        }
                    }
                    else
                    {
                        subText2.EnableAutoScroll = false;
                    }
                }
            }
        }

        /// <summary>
        /// Re-applies colors after a focus change; each label takes the color of the style whose
        /// font size it uses.
        /// </summary>
        private void UpdateAllTextColor()
        {
            if (mainText != null)
            {
                mainText.TextColor = GetFontColor("R_BLACKTEXT_CALLOUT1");
            }

            if (overlay != null)
            {
                overlay.TextColor = GetFontColor("R_WHITETEXT_BODY3");
            }

            if (dvrDate != null)
            {
                dvrDate.TextColor = GetFontColor("R_WHITETEXT_BODY3");
            }

            if (subText1 != null)
            {
                subText1.TextColor = GetFontColor("R_BLACKTEXT_CAPTION");
            }

            if (subText2 != null)
            {
                subText2.TextColor = GetFontColor("R_BLACKTEXT_CAPTION");
            }
        }

        /// <summary>
        /// Focus changes only the main text color, between 0x000000 and 0x262626 at full alpha; the
        /// caption and white styles get the same color either way. An unknown style falls back to
        /// opaque 0x000000.
        /// </summary>
        private Color GetFontColor(string style)
        {
            switch (style)
            {
                case "R_BLACKTEXT_CALLOUT1":
                    return bStateFocused ? Utility.Hex2Color(0x000000, 1f) : Utility.Hex2Color(0x262626, 1f);
                case "R_WHITETEXT_BODY3":
                    return bStateFocused ? Utility.Hex2Color(0xffffff, 0.9f) : Utility.Hex2Color(0xffffff, 0.9f);
                case "R_BLACKTEXT_CAPTION":
                    return bStateFocused ? Utility.Hex2Color(0x262626, 0.8f) : Utility.Hex2Color(0x262626, 0.8f);
                default:
                    return Utility.Hex2Color(0x000000, 1f);
            }
        }

        /// <summary>
        /// A null outline color turns the outline off; otherwise the color is applied with a width
        /// argument of -1. With the colors below, only the overlay and date labels get an outline,
        /// and only while unfocused.
        /// </summary>
        private void UpdateAllTextOutLine()
        {
            if (mainText != null)
            {
                if (GetOutLineColor("R_BLACKTEXT_CALLOUT1") != null)
                {
                    mainText.SetOutLine(GetOutLineColor("R_BLACKTEXT_CALLOUT1"), -1);
                }
                else
                {
                    mainText.OutLineDisable();
                }
            }

            if (overlay != null)
            {
                if (GetOutLineColor("R_WHITETEXT_BODY3") != null)
                {
                    overlay.SetOutLine(GetOutLineColor("R_WHITETEXT_BODY3"), -1);
                }
                else
                {
                    overlay.OutLineDisable();
                }
            }

            if (dvrDate != null)
            {
                if (GetOutLineColor("R_WHITETEXT_BODY3") != null)
                {
                    dvrDate.SetOutLine(GetOutLineColor("R_WHITETEXT_BODY3"), -1);
                }
                else
                {
                    dvrDate.OutLineDisable();
                }
            }

            if (subText1 != null)
            {
                if (GetOutLineColor("R_BLACKTEXT_CAPTION") != null)
                {
                    subText1.SetOutLine(GetOutLineColor("R_BLACKTEXT_CAPTION"), -1);
                }
                else
                {
                    subText1.OutLineDisable();
                }
            }

            if (subText2 != null)
            {
                if (GetOutLineColor("R_BLACKTEXT_CAPTION") != null)
                {
                    subText2.SetOutLine(GetOutLineColor("R_BLACKTEXT_CAPTION"), -1);
                }
                else
                {
                    subText2.OutLineDisable();
                }
            }
        }

        /// <summary>
        /// Only R_WHITETEXT_BODY3 gets an outline, 0x223036 at 0.25 alpha, and only while
        /// unfocused; every other case returns null, which means no outline.
        /// </summary>
        private Color GetOutLineColor(string style)
        {
            switch (style)
            {
                case "R_BLACKTEXT_CALLOUT1":
                case "R_BLACKTEXT_CAPTION":
                    return null;
                case "R_WHITETEXT_BODY3":
                    return bStateFocused ? null : Utility.Hex2Color(0x223036, 0.25f);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Enlarge changes point sizes and the label heights: 42 or 36 for the overlay and date
        /// labels, and 34 or 28 for the sub-texts. The main text keeps its 44-pixel height.
        /// </summary>
        private void UpdateAllTextSize()
        {
            if (overlay != null)
            {
                overlay.PointSize = GetFontSize("R_WHITETEXT_BODY3");
                overlay.SizeHeight = (float)(bEnlarge ? 42 : 36);
            }

            if (dvrDate != null)
            {
                dvrDate.PointSize = GetFontSize("R_WHITETEXT_BODY3");
                dvrDate.SizeHeight = (float)(bEnlarge ? 42 : 36);
                // Setting the text again moves the date to its new natural width after the font
                // size changes, and resizes the badge behind it. A non-empty text also shows the
                // badge again.
                SetDVRDate(dvrDate.Text);
            }

            if (mainText != null)
            {
                mainText.PointSize = GetFontSize("R_BLACKTEXT_CALLOUT1");
            }

            if (subText1 != null)
            {
                subText1.PointSize = GetFontSize("R_BLACKTEXT_CAPTION");
                subText1.SizeHeight = (float)(bEnlarge ? 34 : 28);
            }

            if (subText2 != null)
            {
                subText2.PointSize = GetFontSize("R_BLACKTEXT_CAPTION");
                subText2.SizeHeight = (float)(bEnlarge ? 34 : 28);
            }
        }

        /// <summary>
        /// Point size per style, enlarged value first: 32 or 26 for the main text, 29 or 24 for the
        /// overlay and date, and 24 or 20 for the sub-texts. Any other style gives 0.
        /// </summary>
        private int GetFontSize(string style)
        {
            int fontSize = 0;
            switch (style)
            {
                case "R_BLACKTEXT_CALLOUT1":
                    fontSize = bEnlarge ? 32 : 26;
                    break;
                case "R_WHITETEXT_BODY3":
                    fontSize = bEnlarge ? 29 : 24;
                    break;
                case "R_BLACKTEXT_CAPTION":
                    fontSize = bEnlarge ? 24 : 20;
                    break;
            }
            return fontSize;
        }

        /// <summary>
        /// This method hides the base Dispose, so it runs only when called through a SAFImageItem
        /// reference, and a second call returns early on the disposed check. It removes and
        /// disposes each child that was created, taking the logo out of its background first
        /// because it is nested there. It then unhooks the relayout, Vconf and image-status
        /// handlers before disposing the base with DisposeTypes.Explicit.
        /// </summary>
        public new void Dispose()
        {
            if (disposed)
            {
                return;
            }

            if (overlay != null)
            {
                Remove(overlay);
                overlay.Dispose();
                overlay = null;
            }

            if (dvrDate != null)
            {
                Remove(dvrDate);
                dvrDate.Dispose();
                dvrDate = null;
            }

            if (overlayShadowLeft != null)
            {
                Remove(overlayShadowLeft);
                overlayShadowLeft.Dispose();
                overlayShadowLeft = null;
            }

            if (overlayShadowMiddle != null)
            {
                Remove(overlayShadowMiddle);
                overlayShadowMiddle.Dispose();
                overlayShadowMiddle = null;
            }

            if (overlayShadowRight != null)
            {
                Remove(overlayShadowRight);
                overlayShadowRight.Dispose();
                overlayShadowRight = null;
            }

            if (dvrShadowLeft != null)
            {
                Remove(dvrShadowLeft);
                dvrShadowLeft.Dispose();
                dvrShadowLeft = null;
            }

            if (dvrShadowMiddle != null)
            {
                Remove(dvrShadowMiddle);
                dvrShadowMiddle.Dispose();
                dvrShadowMiddle = null;
            }

            if (dvrShadowRight != null)
            {
                Remove(dvrShadowRight);
                dvrShadowRight.Dispose();
                dvrShadowRight = null;
            }

            if (subImageBG != null)
            {
                if (subImage != null)
                {
                    subImageBG.Remove(subImage);
                    subImage.Dispose();
                    subImage = null;
                }

                Remove(subImageBG);
                subImageBG.Dispose();
                subImageBG = null;
            }

            if (mainText != null)
            {
                Remove(mainText);
                mainText.Dispose();
                mainText = null;
            }

            if (subText1 != null)
            {
                Remove(subText1);
                subText1.Dispose();
                subText1 = null;
            }

            if (subText2 != null)
            {
                Remove(subText2);
                subText2.Dispose();
                subText2 = null;
            }

            if (progressBar != null)
            {
                Remove(progressBar);
                progressBar.Dispose();
                progressBar = null;
            }

            // The handlers are unhooked after the children are gone, so later size changes or
            // Vconf notifications no longer reach this item's update methods.
            this.Relayout -= OnRelayout;

            Vconf.IgnoreKeyChanged(vconfHighContrast, highContrastChangeCB);
            Vconf.IgnoreKeyChanged(vconfEnlarge, enlargeChangeCB);

            this.MainImageLoadingStatusChangedEvent -= OnImageStatusChanged;

            base.Dispose(DisposeTypes.Explicit);
        }

        /// <summary>
        /// Frees the displayed image by clearing the base URL while keeping mainImageURL; further
        /// calls do nothing until Reload.
        /// </summary>
        public void Release()
        {
            if (isRelease)
            {
                return;
            }

            isRelease = true;
            base.MainImageURL = "";
        }

        /// <summary>
        /// Acts only after Release. It restores the last MainImageURL rather than the default
        /// image, and clears useDefaultImage so a new failure can fall back again. If no URL was
        /// ever set, the image stays empty.
        /// </summary>
        public void Reload()
        {
            if (!isRelease)
            {
                return;
            }

            isRelease = false;
            if (mainImageURL != null)
            {
                useDefaultImage = false;
                base.MainImageURL = mainImageURL;
            }
        }

        /// <summary>
        /// On a Failed load this swaps in defaultImageURL once. If the default image fails as well,
        /// useDefaultImage blocks another swap, so the failure cannot loop; other statuses are
        /// ignored.
        /// </summary>
        private void OnImageStatusChanged(object sender, ImageItem.MainImageLoadingStatusChangedEventArgs e)
        {
            var status = e.LoadingStatusType;
            if (status == ImageView.LoadingStatusType.Failed)
            {
                SAFLogger.E("Loading Image fail");
                SAFLogger.E("defaultImageURL is " + defaultImageURL);
                SAFLogger.E("useDefaultImage is " + useDefaultImage.ToString());
                if (useDefaultImage)
                {
                    SAFLogger.E("already use default image, do not set again");
                }
                else if (defaultImageURL == null)
                {
                    SAFLogger.E("defaultImageURL is null, can not set default image");
                }
                else
                {
                    SAFLogger.E("set default image");
                    useDefaultImage = true;
                    // Going through base.MainImageURL leaves mainImageURL untouched, so Reload
                    // still refers to the original image.
                    base.MainImageURL = defaultImageURL;
                }
            }
        }

        /// <summary>
        /// Pixel constants shared by all the layout code; W and H in the comments above mean the
        /// item's width and height. INFORMATION_H is the bottom band that holds the logo box and
        /// both text rows, and the overlay, its shadow and the progress bar are placed above it.
        /// </summary>
        private class OSDDefines
        {
            public static readonly int INFORMATION_H = 86;

            public static readonly int OVERLAY_SHADOW_H = 102;
            public static readonly int SIDE_OVERLAY_SHADOW_W = 10;
            public static readonly int OVERLAY_X = 14;
            public static readonly int OVERLAY_H = 36;
            public static readonly int OVERLAY_BOTTOM_GAP = 10;

            public static readonly int LEFT_DVR_SHADOW_W = 12;
            public static readonly int RIGHT_DVR_SHADOW_W = 14;
            public static readonly int DVR_SHADOW_Y = 3;
            public static readonly int DVR_SHADOW_H = 42;
            public static readonly int DVR_Y = 5;
            public static readonly int DVR_H = 36;

            public static readonly int SUB_IMAGE_LEFT_GAP = 12;
            public static readonly int SUB_IMAGE_BOTTOM_GAP = 12;
            public static readonly int SUB_IMAGE_BG_MARGIN = 7;
            public static readonly int ONEXONE_SUBIMAGE_BG_W = 68;
            public static readonly int ONEXONE_SUBIMAGE_BG_H = 68;
            public static readonly int FOURXTHREE_SUBIMAGE_BG_W = 86;
            public static readonly int FOURXTHREE_SUBIMAGE_BG_H = 68;
            public static readonly int ONEXONE_SUBIMAGE_W = 60;
            public static readonly int ONEXONE_SUBIMAGE_H = 60;
            public static readonly int FOURXTHREE_SUBIMAGE_W = 72;
            public static readonly int FOURXTHREE_SUBIMAGE_H = 54;
            public static readonly int SUB_TEXT_H = 28;
            public static readonly int SUB_TEXT_BOTTOM_GAP = 8;

            public static readonly int MAIN_TEXT_H = 44;
            /// <summary>
            /// Evaluates to 28 + 8 = 36, so the main text line ends exactly where the sub-text row
            /// begins.
            /// </summary>
            public static readonly int MAIN_TEXT_BOTTOM_GAP = SUB_TEXT_H + SUB_TEXT_BOTTOM_GAP;

            public static readonly int PROGRESS_BAR_X = 12;
            public static readonly int PROGRESS_BAR_BOTTOM_GAP = 4;
            public static readonly int PROGRESS_BAR_H = 3;
        }
    }
}
