/*
 * Builds a TV image tile on top of ImageItem. It adds its own child views: an overlay caption with
 * shadow, a three-piece top-right badge, a poster view, a source logo, three text rows and a
 * progress bar. Each child is created hidden the first time a non-empty value arrives, and is
 * shown or hidden by its setter after that. The text rows and the logo are drawn here only for two
 * raw style names; for other styles they go to the base item. OnRelayout places every existing
 * child from the tile size, then reapplies colour, outline, point size and scrolling from three
 * shared flags: focus, high contrast and enlarged text. The vconf callbacks and the focus setter
 * run the same update functions. Main image failures fall back once to a default URL, Release and
 * Reload drop and restore the loaded image, and Dispose takes the children down and unregisters
 * the callbacks.
 */
using System;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.System;
using static Tizen.TV.System.Vconf;

namespace Tizen.TV.UB.Extension
{
    /// <summary>
    /// The state shared by every method is the child view fields, which stay null until first use,
    /// and the three flags bStateFocused, bHighContrast and bEnlarge. The colour, outline, size and
    /// scroll updaters read those flags instead of taking parameters, so each flag must be set
    /// before its updater runs.
    /// </summary>
    public class UBImageItem : ImageItem
    {
        /// <summary>
        /// These two raw style names mark the custom layout. Both map to the same stock style in
        /// ConvertStyle.
        /// </summary>
        private readonly string styleFourXThree = "SAF_ImageItem_FourXThreeSourceLogo";
        private readonly string styleOneXOne = "SAF_ImageItem_OneXOneSourceLogo";
        /// <summary>
        /// This holds the raw style name, not the converted one, because IsCustomType and the 1x1
        /// and 4x3 size choices compare against the raw names. It stays empty when the tile is
        /// built from Attributes.
        /// </summary>
        private string itemStyle = "";
        private VconfCallBack highContrastChangeCB;
        private VconfCallBack enlargeChangeCB;
        /// <summary>
        /// This mirrors the focus state for GetFontColor, GetOutLineColor and the four scroll
        /// updaters. Only the StateFocused setter changes it.
        /// </summary>
        private bool bStateFocused = false;
        /// <summary>
        /// This is refreshed from vconf in InitAccessibility and in each change callback. Only the
        /// scroll updaters read it; when it is set, they turn auto scroll off.
        /// </summary>
        private bool bHighContrast = false;
        /// <summary>
        /// This is refreshed from vconf like bHighContrast. It picks the larger point sizes and
        /// label heights, and it also turns auto scroll off.
        /// </summary>
        private bool bEnlarge = false;
        /// <summary>
        /// Each child view field below stays null until its setter first receives a non-empty
        /// value. The setters and the relayout code null-check these fields before using them, and
        /// Dispose resets them to null.
        /// </summary>
        private SAFTextLabel overlay = null;
        private SAFTextLabel dvrDate = null;
        private SAFImageView overlayShadow = null;
        private SAFImageView dvrShadowLeft = null;
        private SAFImageView dvrShadowMiddle = null;
        private SAFImageView dvrShadowRight = null;
        private View posterBgView = null;
        private SAFImageView posterImage = null;
        /// <summary>
        /// When this is set, TV_19 gets the aspect-ratio scale policy by reflection, and TV_18
        /// draws the main image through posterBgView and posterImage instead of the base main
        /// image.
        /// </summary>
        private bool isNeedPosterEffect = false;
        /// <summary>
        /// This is derived from whether the last SubImageURL was non-empty. GetSubImageWidth reads
        /// it to decide how far the text rows shift right.
        /// </summary>
        private bool bSubImageEnabled = false;
        private SAFImageView subImage = null;
        private SAFImageView subImageBG = null;
        private SAFTextLabel mainText = null;
        private SAFTextLabel subText1 = null;
        private SAFTextLabel subText2 = null;
        private SAFProgressBar progressBar = null;
        /// <summary>
        /// The last URL given to UBMainImageURL. Release keeps it and Reload reapplies it, so it
        /// must outlive the loaded image.
        /// </summary>
        private string uBMainImageURL = null;
        /// <summary>
        /// Set by Release and cleared by Reload. It makes both calls idempotent, so only the first
        /// Release and the first Reload after it take effect.
        /// </summary>
        private bool isRelease = false;
        /// <summary>
        /// The fallback target for a failed main or poster image load. While it is null, a failed
        /// load is only logged.
        /// </summary>
        private string defaultImageURL = null;
        /// <summary>
        /// This is set once the fallback has been applied, so that a failed default image does not
        /// trigger another fallback. Setting a new URL or reloading clears it.
        /// </summary>
        private bool useDefaultImage = false;

        /// <summary>
        /// This is re-evaluated on every access with a file system check. It decides which logo
        /// background image, layout and border the sub image uses.
        /// </summary>
        private static bool ImageExist
        {
            get
            {
                return global::System.IO.File.Exists($"{UBResourceManager.GetSharedImagePath()}../../content/source_logo_white_bg.png");
            }
        }

        /// <summary>
        /// Both custom names collapse to the same stock style. Any other string, null included, is
        /// returned unchanged, so a stock style name passes straight through to the base item.
        /// </summary>
        private static string ConvertStyle(string style)
        {
            if (style == "SAF_ImageItem_FourXThreeSourceLogo")
                return "C_ImageItem_WhiteMultiline02";
            else if (style == "SAF_ImageItem_OneXOneSourceLogo")
                return "C_ImageItem_WhiteMultiline02";
            else
                return style;
        }

        /// <summary>
        /// Text and sub image properties are drawn by this class only for the two custom styles.
        /// Every other style goes to the base item.
        /// </summary>
        private bool IsCustomType()
        {
            return itemStyle == styleFourXThree || itemStyle == styleOneXOne;
        }

        /// <summary>
        /// Here itemStyle stays empty, so IsCustomType is false and every text and sub image
        /// property goes to the base item. No Relayout handler or accessibility listener is
        /// registered on this path.
        /// </summary>
        public UBImageItem(Attributes attrs = null, bool isNeedPosterEffect = false)
            : base(attrs)
        {
            this.isNeedPosterEffect = isNeedPosterEffect;
            // Only TV_19 is handled here. The TV_18 poster path is chosen later, in the
            // UBMainImageURL setter, and other TV types get neither.
            if ((DeviceInfo.Instance.ETVType == TVType.TV_19) && isNeedPosterEffect)
            {
                SetSizeScalePolicyType();
            }
        }
        /// <summary>
        /// The custom style names are converted before they reach the base constructor, which only
        /// knows the stock "C_ImageItem_WhiteMultiline02" style. The raw name is kept in itemStyle
        /// afterwards so that IsCustomType still sees it. Only this constructor hooks Relayout and
        /// the accessibility listeners.
        /// </summary>
        public UBImageItem(String style, bool isNeedPosterEffect = false) : base(ConvertStyle(style))
        {
            this.isNeedPosterEffect = isNeedPosterEffect;
            if ((DeviceInfo.Instance.ETVType == TVType.TV_19) && isNeedPosterEffect)
            {
                SetSizeScalePolicyType();
            }

            // This is assigned after the base constructor has run, so the base only ever sees the
            // converted style while this class keeps the raw one.
            itemStyle = style;
            // Every layout pass of the tile calls OnRelayout, which repositions the children and
            // reapplies text styling. Dispose removes this handler again.
            Relayout += OnRelayout;

            // This runs last, once itemStyle and the Relayout handler are in place, so a vconf
            // change that arrives at once finds the object fully set up.
            InitAccessibility();
        }

        /// <summary>
        /// These three hooks are empty here, so calling them on a plain UBImageItem does nothing. A
        /// derived class can override them to fill, refresh or clear the tile from a data object
        /// and its group and item indexes.
        /// </summary>
        public virtual void LoadItem(Object data, int groupIndex, int itemIndex)
        {

        }

        public virtual void UpdateItem(Object data, int groupIndex, int itemIndex)
        {

        }

        public virtual void UnloadItem()
        {
        }

        /// <summary>
        /// Both constructors call this only under the same TV_19 and poster-effect condition that
        /// it checks again inside.
        /// </summary>
        private void SetSizeScalePolicyType()
        {
            UBFLogger.Log("SetSizeScalePolicyType = Tizen.NUI.SizeScalePolicyType.FitWithAspectRatio");
            try
            {
                if ((DeviceInfo.Instance.ETVType == TVType.TV_19) && isNeedPosterEffect)
                {
                    // The property is looked up by name at run time. If it is absent, this is only
                    // logged, and any exception is logged and swallowed.
                    Type myType = this.GetType();
                    // GetType returns the runtime type, so the property is also found when it is
                    // declared on a derived class or on the base item.
                    global::System.Reflection.PropertyInfo propInfo = myType.GetProperty("MainImageSizeScalePolicyType");
                    if (propInfo != null)
                    {
                        // The enum value is converted to the property's declared type before it is
                        // set. A failed conversion or set ends in the catch block below.
                        object val = Convert.ChangeType(Tizen.NUI.SizeScalePolicyType.FitWithAspectRatio, propInfo.PropertyType);
                        propInfo.SetValue(this, val);

                        UBFLogger.Log("SizeScalePolicyType value =" + propInfo.GetValue(this));
                    }
                    else
                    {
                        UBFLogger.Log("there is no MainImageSizeScalePolicyType property!!!!");
                    }
                }
            }
            catch (global::System.Exception e)
            {
                UBFLogger.Log(" error message : " + e.Message);
            }
        }

        /// <summary>
        /// The current values are read before the change callbacks are registered, so the flags are
        /// valid for the first layout even if no change ever arrives.
        /// </summary>
        private void InitAccessibility()
        {
            bHighContrast = GetVconfBool(UBCommonDefine.VCONF_DB_MENU_HIGHCONTRAST);
            bEnlarge = GetVconfBool(UBCommonDefine.VCONF_DB_MENU_FOCUSZOOM);

            // The delegates are held in fields so they stay alive while registered. The same
            // instances are also needed to unregister them in Dispose.
            highContrastChangeCB = new VconfCallBack(OnHighContrastChanged);
            enlargeChangeCB = new VconfCallBack(OnEnlargeChanged);
            // No user data is passed. Both handlers ignore their arguments and read the keys again
            // instead.
            NotifyKeyChanged(UBCommonDefine.VCONF_DB_MENU_HIGHCONTRAST, highContrastChangeCB, IntPtr.Zero);
            NotifyKeyChanged(UBCommonDefine.VCONF_DB_MENU_FOCUSZOOM, enlargeChangeCB, IntPtr.Zero);
        }

        private bool GetVconfBool(string key)
        {
            int ret = 0;

            // The return code is not checked. Only the read value decides the result, and any
            // nonzero value counts as on.
            ret = Vconf.GetInt(key, out int value);

            return value != 0;
        }

        /// <summary>
        /// OnRelayout also calls this with zero pointers, so the arguments are never used.
        /// </summary>
        private void OnHighContrastChanged(IntPtr node, IntPtr userData)
        {
            // The key is read again instead of relying on the callback arguments, which lets
            // OnRelayout call this handler with zero pointers.
            bHighContrast = GetVconfBool(UBCommonDefine.VCONF_DB_MENU_HIGHCONTRAST);

            // The colour and outline updaters depend only on the focus flag. The new high contrast
            // value takes effect through the four scroll updaters that follow.
            UpdateAllTextColor();
            UpdateAllTextOutLine();
            UpdateMainTextScroll();
            UpdateSubText1Scroll();
            UpdateSubText2Scroll();
            UpdateOverlayScroll();
        }

        /// <summary>
        /// OnRelayout also calls this with zero pointers. The arguments are not read.
        /// </summary>
        private void OnEnlargeChanged(IntPtr node, IntPtr userData)
        {
            bEnlarge = GetVconfBool(UBCommonDefine.VCONF_DB_MENU_FOCUSZOOM);

            // Sizes are updated before the scroll checks, because each check compares the label's
            // natural width, which depends on point size, with its box width.
            UpdateAllTextSize();
            UpdateMainTextScroll();
            UpdateSubText1Scroll();
            UpdateSubText2Scroll();
            UpdateOverlayScroll();
        }

        /// <summary>
        /// These are pixel constants for the custom layout. Most vertical positions are measured up
        /// from the tile's bottom edge, so the children stay anchored to it when the tile height
        /// changes.
        /// </summary>
        protected class OSDDefines
        {
            /// <summary>
            /// This is the height of the bottom information band that holds the text rows. The
            /// overlay, its shadow and the progress bar are placed just above it, and the multiline
            /// poster background stops above it.
            /// </summary>
            public static readonly int INFORMATION_H = 86;

            /// <summary>
            /// These set the overlay group. The shadow is 102 px tall, the caption is 36 px tall
            /// with a 14 px inset on each side, and it sits 10 px above the band.
            /// </summary>
            public static readonly int OVERLAY_SHADOW_H = 102;
            public static readonly int SIDE_OVERLAY_SHADOW_W = 10;
            public static readonly int OVERLAY_X = 14;
            public static readonly int OVERLAY_H = 36;
            public static readonly int OVERLAY_BOTTOM_GAP = 10;

            /// <summary>
            /// These set the top-right badge. The left and right cap widths frame a middle piece
            /// whose width follows the label text, 3 px and 5 px below the top edge.
            /// </summary>
            public static readonly int LEFT_DVR_SHADOW_W = 12;
            public static readonly int RIGHT_DVR_SHADOW_W = 14;
            public static readonly int DVR_SHADOW_Y = 3;
            public static readonly int DVR_SHADOW_H = 42;
            public static readonly int DVR_Y = 5;
            public static readonly int DVR_H = 36;

            /// <summary>
            /// The logo box is 12 px in from the left and 12 px up from the bottom. The 1x1 and 4x3
            /// pairs give the background and logo sizes for each style.
            /// </summary>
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

            /// <summary>
            /// The sub text row is 28 px tall, 8 px above the bottom edge.
            /// </summary>
            public static readonly int SUB_TEXT_H = 28;
            public static readonly int SUB_TEXT_BOTTOM_GAP = 8;

            public static readonly int MAIN_TEXT_H = 44;
            /// <summary>
            /// The main text sits directly above the sub text row: 28+8=36 px from the bottom.
            /// </summary>
            public static readonly int MAIN_TEXT_BOTTOM_GAP = SUB_TEXT_H + SUB_TEXT_BOTTOM_GAP;

            /// <summary>
            /// The 3 px bar is inset 12 px on each side and sits 4 px above the information band.
            /// </summary>
            public static readonly int PROGRESS_BAR_X = 12;
            public static readonly int PROGRESS_BAR_BOTTOM_GAP = 4;
            public static readonly int PROGRESS_BAR_H = 3;
        }

        /// <summary>
        /// This is write-only and only read on a failed load. A value set after a failure is not
        /// applied until the next failure.
        /// </summary>
        public string DefaultImageURL { set { defaultImageURL = value; } }
        /// <summary>
        /// This works for every style, not just the custom ones. The getter returns an empty string
        /// until a caption has been created.
        /// </summary>
        public string TextOverlay
        {
            get
            {
                if (overlay != null)
                    return overlay.Text;
                else
                    return "";
            }
            set { SetTextOverLay(value); }
        }

        /// <summary>
        /// This is another name for DVRDate. Both read and write the same badge label.
        /// </summary>
        public string TopRightText
        {
            get { return DVRDate; }
            set { DVRDate = value; }
        }

        /// <summary>
        /// Setting an empty or null value hides the badge and clears its text, so the getter then
        /// returns an empty string.
        /// </summary>
        public string DVRDate
        {
            get
            {
                if (dvrDate != null)
                    return dvrDate.Text;
                else
                    return "";
            }
            set { SetDVRDate(value); }
        }

        public string UBMainImageURL
        {
            get { return uBMainImageURL; }
            set
            {
                UBFLogger.Log("TV type=" + DeviceInfo.Instance.ETVType + "and isNeedPosterEffect = " + isNeedPosterEffect.ToString());

                // Resetting the flag lets every new URL fall back to the default image once.
                useDefaultImage = false;

                // The URL is stored before either branch runs, so Release, Reload and the getter
                // work on both the poster path and the base path.
                uBMainImageURL = value;
                // On TV_18 with the poster effect, the base main image is cleared. This class's
                // own poster view draws the image instead, centred with its aspect ratio kept,
                // over a grey background.
                if ((DeviceInfo.Instance.ETVType == TVType.TV_18) && isNeedPosterEffect)
                {
                    UBFLogger.Log("18 && set poster effect");
                    // Clearing the base image keeps it from showing beneath the poster view.
                    base.MainImageURL = "";
                    setPosterImageURL(value);
                }
                else
                {
                    base.MainImageURL = value;
                    // The failure fallback for the base image hangs on this event. The poster
                    // branch uses ResourceReady on posterImage instead.
                    MainImageLoadingStatusChangedEvent += OnImageStatusChanged;
                }
            }
        }

        /// <summary>
        /// For the custom styles the URL is read back from the logo view; for any other style the
        /// base item keeps it.
        /// </summary>
        public string SubImageURL
        {
            get
            {
                if (IsCustomType())
                {
                    if (subImage != null)
                        return subImage.ResourceUrl;
                    else
                        return "";
                }
                else
                    return base.SubImageURL;
            }
            set
            {
                // The flag is set before SetSubImage so the relayout calls at its end already use
                // the new text offset.
                if (value != null && value.Length > 0)
                    bSubImageEnabled = true;
                else
                    bSubImageEnabled = false;

                // The flag above is also updated for stock styles, but only the custom text rows
                // use GetSubImageWidth. The stock path is therefore unaffected by it.
                if (IsCustomType())
                    SetSubImage(value);
                else
                    base.SubImageURL = value;
            }
        }

        /// <summary>
        /// The custom styles draw this in their own label. An empty value only hides that label and
        /// leaves its old text, so the getter still returns the old text.
        /// </summary>
        public string MainText
        {
            get
            {
                if (IsCustomType())
                {
                    if (mainText != null)
                        return mainText.Text;
                    else
                        return "";
                }
                else
                    return base.MainText;
            }
            set
            {
                if (IsCustomType())
                {
                    SetMainText(value);
                }
                else
                    base.MainText = value;
            }
        }

        /// <summary>
        /// This follows the same routing as MainText. Hiding keeps the old text in the custom
        /// label.
        /// </summary>
        public string SubText1
        {
            get
            {
                if (IsCustomType())
                {
                    if (subText1 != null)
                        return subText1.Text;
                    else
                        return "";
                }
                else
                    return base.SubText1;
            }
            set
            {
                if (IsCustomType())
                    SetSubText1(value);
                else
                    base.SubText1 = value;
            }
        }

        /// <summary>
        /// This follows the same routing. The presence of a visible, non-empty SubText2 decides
        /// whether SubText1 is drawn at half width.
        /// </summary>
        public string SubText2
        {
            get
            {
                if (IsCustomType())
                {
                    if (subText2 != null)
                        return subText2.Text;
                    else
                        return "";
                }
                else
                    return base.SubText2;
            }
            set
            {
                if (IsCustomType())
                    SetSubText2(value);
                else
                    base.SubText2 = value;
            }
        }

        /// <summary>
        /// The getter returns 0 until the bar exists. The value is passed to the bar without being
        /// checked against its range here.
        /// </summary>
        public uint ProgressBarCurrentValue
        {
            get
            {
                if (progressBar != null)
                    return progressBar.CurrentValue;
                else
                    return 0;
            }
            set
            {
                // Setting any value, including 0, creates the bar if needed and shows it.
                SetProgressBar(true, value);
            }
        }

        public bool StateProgressBarEnabled
        {
            get { return base.StateProgressBarEnabled; }
            set
            {
                // Only false is acted on. Setting true does nothing by itself; the bar appears
                // when ProgressBarCurrentValue is set.
                if (!value)
                    SetProgressBar(false, 0);
            }
        }

        /// <summary>
        /// The base item is told first so that its own visuals follow. The override then restyles
        /// only the labels created by this class.
        /// </summary>
        public bool StateFocused
        {
            get { return base.StateFocused; }
            set
            {
                // The field is set before SetStateFocused, which reads it and not the parameter.
                bStateFocused = value;
                base.StateFocused = value;
                SetStateFocused(value);
            }
        }

        /// <summary>
        /// The shadow is created at the tile's natural width. RelayoutOverlay replaces that width
        /// with the laid-out SizeWidth on each layout pass.
        /// </summary>
        private void RenderOverlayShadow()
        {
            if (overlayShadow == null)
            {
                overlayShadow = new SAFImageView();
                overlayShadow.Size2D = new Size2D(NaturalSize2D.Width, OSDDefines.OVERLAY_SHADOW_H);
                // The shadow ends where the 86 px information area begins. Its top is at H-86-102.
                overlayShadow.Position = new Position(0, NaturalSize2D.Height - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_SHADOW_H, 0);
                overlayShadow.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                // The image path goes two directories up from the shared image path into a content
                // folder. The other decoration images below use the same pattern.
                overlayShadow.ResourceUrl =$"{UBResourceManager.GetSharedImagePath()}../../content/ub_imageitem_white_bg_normal_multiline_dim.png";
                overlayShadow.Border = new Tizen.NUI.Rectangle(5, 5, 0, 0);
                // The shadow is created hidden. SetTextOverLay shows it once a caption is set.
                overlayShadow.Hide();
                Add(overlayShadow);
            }
        }
        private void RenderOverlay()
        {
            if (overlay == null)
            {
                overlay = new SAFTextLabel();
                overlay.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                // The overlay text sits 10 px above the information area: y=H-86-10-36.
                overlay.Position2D = new Position2D(OSDDefines.OVERLAY_X, Size2D.Height - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_BOTTOM_GAP - OSDDefines.OVERLAY_H);
                // For a tile 300 wide, the caption is 300-2*14=272 wide. RelayoutOverlay
                // recomputes only the width and y, so x stays at 14.
                overlay.Size2D = new Size2D(Size2D.Width - OSDDefines.OVERLAY_X * 2, OSDDefines.OVERLAY_H);
                overlay.HorizontalAlignment = HorizontalAlignment.Begin;
                overlay.VerticalAlignment = VerticalAlignment.Center;
                // The point size follows bEnlarge at creation. UpdateAllTextSize changes it later.
                overlay.PointSize = GetFontSize("R_WHITETEXT_BODY3");
                overlay.FontFamily = "QuavilorOneUI_600";
                overlay.Text = "";
                // The scroll speed is 50 px per second, with a 50 px gap, a 1 s pause between
                // loops and an immediate stop. A loop count of 0 keeps scrolling until it is
                // disabled.
                overlay.AutoScrollSpeed = 50; //px per second
                overlay.AutoScrollLoopDelay = 1.0f;
                overlay.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                overlay.AutoScrollGap = 50;
                overlay.AutoScrollLoopCount = 0;
                overlay.Hide();
                Add(overlay);
            }
        }
        /// <summary>
        /// All three badge pieces are created hidden at the top edge. SetDVRDate sets their x
        /// positions once the label width is known.
        /// </summary>
        private void RenderDVRShadow()
        {
            if (dvrShadowLeft == null)
            {
                dvrShadowLeft = new SAFImageView();
                dvrShadowLeft.Size2D = new Size2D(OSDDefines.LEFT_DVR_SHADOW_W, OSDDefines.DVR_SHADOW_H);
                dvrShadowLeft.Position = new Position(0.0f, OSDDefines.DVR_SHADOW_Y, 0);
                dvrShadowLeft.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                dvrShadowLeft.ResourceUrl = $"{UBResourceManager.GetSharedImagePath()}../../content/ub_imageitem_dvr_badge_left.png";
                dvrShadowLeft.Hide();
                Add(dvrShadowLeft);
            }

            if (dvrShadowMiddle == null)
            {
                dvrShadowMiddle = new SAFImageView();
                // The middle piece starts with zero width. UpdateDVRShadow and RelayoutDVRDate
                // stretch it to the width of the label text.
                dvrShadowMiddle.Size2D = new Size2D(0, OSDDefines.DVR_SHADOW_H);
                dvrShadowMiddle.Position = new Position(0.0f, OSDDefines.DVR_SHADOW_Y, 0);
                dvrShadowMiddle.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                dvrShadowMiddle.ResourceUrl = $"{UBResourceManager.GetSharedImagePath()}../../content/ub_imageitem_dvr_badge_center.png";
                dvrShadowMiddle.Hide();
                Add(dvrShadowMiddle);
            }

            if (dvrShadowRight == null)
            {
                dvrShadowRight = new SAFImageView();
                dvrShadowRight.Size2D = new Size2D(OSDDefines.RIGHT_DVR_SHADOW_W, OSDDefines.DVR_SHADOW_H);
                // The right cap is fixed at W-14. For a tile 300 wide it sits at 286.
                dvrShadowRight.Position = new Position((float)Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W, OSDDefines.DVR_SHADOW_Y, 0);
                dvrShadowRight.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                dvrShadowRight.ResourceUrl = $"{UBResourceManager.GetSharedImagePath()}../../content/ub_imageitem_dvr_badge_right.png";
                dvrShadowRight.Hide();
                Add(dvrShadowRight);
            }
        }

        /// <summary>
        /// Only the left and middle pieces move here. The right cap keeps its position from
        /// creation until RelayoutDVRDate runs.
        /// </summary>
        private void UpdateDVRShadow()
        {
            if (dvrDate != null)
            {
                int dvrDateWidth = dvrDate.NaturalSize2D.Width;

                // The badge is three pieces laid right to left. For a tile 300 wide with text 80
                // wide, the left piece sits at 300-14-80-12=194, the middle piece at 206 with
                // width 80, and the right piece at 286.
                if (dvrShadowLeft != null)
                    dvrShadowLeft.PositionX = (float)Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - dvrDateWidth - OSDDefines.LEFT_DVR_SHADOW_W;
                if (dvrShadowMiddle != null)
                {
                    dvrShadowMiddle.SizeWidth = dvrDateWidth;
                    dvrShadowMiddle.PositionX = (float)Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - dvrDateWidth;
                }
            }
        }

        /// <summary>
        /// The x position starts at 0. SetDVRDate right-aligns the label after its text is set.
        /// </summary>
        private void RenderDVRDate()
        {
            if (dvrDate == null)
            {
                dvrDate = new SAFTextLabel();
                dvrDate.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                dvrDate.HorizontalAlignment = HorizontalAlignment.End;
                dvrDate.VerticalAlignment = VerticalAlignment.Center;
                dvrDate.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                dvrDate.HeightResizePolicy = ResizePolicyType.UseAssignedSize;
                dvrDate.Position = new Position(0.0f, OSDDefines.DVR_Y, 0);
                // WidthResizePolicy is UseNaturalSize, so the label width follows the text, and
                // only the height of 36 here takes effect.
                dvrDate.Size2D = new Size2D(NaturalSize2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W * 2, OSDDefines.DVR_H);
                dvrDate.PointSize = GetFontSize("R_WHITETEXT_BODY3");
                dvrDate.FontFamily = "QuavilorOneUI_600";
                dvrDate.Text = "";
                dvrDate.Hide();
                Add(dvrDate);
            }
        }

        /// <summary>
        /// The poster image is a child of the grey background view. With ParentOrigin, PivotPoint
        /// and PositionUsesPivotPoint all on the centre, a position of 0,0 centres the image inside
        /// that view.
        /// </summary>
        private void RenderPosterImage()
        {
            UBFLogger.Log("RenderPosterImage function in");
            if (posterBgView == null)
            {
                posterBgView = new View();
                posterBgView.Position2D = new Position2D(2, 2);

                // ConvertStyle returns this name only when the raw style already is
                // "C_ImageItem_WhiteSingleline02", because only the two custom names are changed.
                if (ConvertStyle(itemStyle) == "C_ImageItem_WhiteSingleline02")
                {
                    // The grey background is inset 2 px on each side. Singleline leaves 6 px of
                    // height in total.
                    posterBgView.Size2D = new Size2D((int)SizeWidth - 4, (int)SizeHeight - 6);
                }
                else if (ConvertStyle(itemStyle) == "C_ImageItem_WhiteMultiline02")
                {
                    // Multiline keeps 88 px clear: 2 px top inset plus the 86 px information area
                    // (INFORMATION_H). A 300x400 tile gives a 296x312 background. Styles other
                    // than these two leave the size unset.
                    posterBgView.Size2D = new Size2D((int)SizeWidth - 4, (int)SizeHeight - 88);
                }

                posterBgView.BackgroundColor = new Color(0.8f, 0.8f, 0.8f, 1.0f);
                posterBgView.Hide();
                Add(posterBgView);
            }

            if (posterImage == null)
            {
                posterImage = new SAFImageView();
                posterImage.Position2D = new Position2D(0, 0);
                // With natural size and FitWithAspectRatio, the image keeps its proportions and is
                // centred, not stretched to the background.
                posterImage.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                posterImage.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                posterImage.SizeScalePolicy = SizeScalePolicyType.FitWithAspectRatio;
                posterImage.PositionUsesPivotPoint = true;
                posterImage.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
                posterImage.PivotPoint = Tizen.NUI.PivotPoint.Center;
                // This handler applies the default image if the poster fails to load. Dispose
                // detaches it before the view is disposed.
                posterImage.ResourceReady += OnPosterImageResourceReady;
                posterBgView.Add(posterImage);
                posterImage.Hide();
            }
            UBFLogger.Log("RenderPosterImage function out");
        }

        private void RenderSubImage()
        {
            // The file check runs on every call. It decides between the plain logo background and
            // the 9-patch one with a 7 px border.
            if (ImageExist)
            {
                // Both branches create the logo and its background together, inside the same null
                // check. This is why SetSubImage only tests subImage before calling here.
                if (subImageBG == null)
                {
                    subImageBG = new SAFImageView();
                    if (itemStyle == styleOneXOne)
                    {
                        subImageBG.Size2D = new Size2D(OSDDefines.ONEXONE_SUBIMAGE_BG_W, OSDDefines.ONEXONE_SUBIMAGE_BG_H);
                        // For a tile 400 tall, the 68 px background's top is at 400-12-68=320, and
                        // its x is 12.
                        subImageBG.Position = new Position(OSDDefines.SUB_IMAGE_LEFT_GAP, Size2D.Height - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.ONEXONE_SUBIMAGE_BG_H, 0);
                    }
                    else
                    {
                        subImageBG.Size2D = new Size2D(OSDDefines.FOURXTHREE_SUBIMAGE_BG_W, OSDDefines.FOURXTHREE_SUBIMAGE_BG_H);
                        subImageBG.Position = new Position(OSDDefines.SUB_IMAGE_LEFT_GAP, Size2D.Height - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.FOURXTHREE_SUBIMAGE_BG_H, 0);
                    }
                    subImageBG.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    subImageBG.ResourceUrl =$"{UBResourceManager.GetSharedImagePath()}../../content/source_logo_white_bg.png";
                    subImageBG.BorderOnly = true;
                    subImageBG.Hide();
                    Add(subImageBG);

                    if (subImage == null)
                    {
                        subImage = new SAFImageView();
                        if (itemStyle == styleOneXOne)
                        {
                            subImage.Size2D = new Size2D(OSDDefines.ONEXONE_SUBIMAGE_W, OSDDefines.ONEXONE_SUBIMAGE_H);
                            // The logo is centred in its background: (68-60)/2=4 on both axes for
                            // 1x1, and (86-72)/2=7 and (68-54)/2=7 for 4x3.
                            subImage.Position = new Position(((float)OSDDefines.ONEXONE_SUBIMAGE_BG_W - OSDDefines.ONEXONE_SUBIMAGE_W) / 2, ((float)OSDDefines.ONEXONE_SUBIMAGE_BG_H - OSDDefines.ONEXONE_SUBIMAGE_H) / 2, 0);
                        }
                        else
                        {
                            subImage.Size2D = new Size2D(OSDDefines.FOURXTHREE_SUBIMAGE_W, OSDDefines.FOURXTHREE_SUBIMAGE_H);
                            subImage.Position = new Position(((float)OSDDefines.FOURXTHREE_SUBIMAGE_BG_W - OSDDefines.FOURXTHREE_SUBIMAGE_W) / 2, ((float)OSDDefines.FOURXTHREE_SUBIMAGE_BG_H - OSDDefines.FOURXTHREE_SUBIMAGE_H) / 2, 0);
                        }
                        subImage.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                        subImage.Hide();
                        subImageBG.Add(subImage);
                    }
                }
            }
            else
            {
                if (subImageBG == null)
                {
                    subImageBG = new SAFImageView();
                    if (itemStyle == styleOneXOne)
                    {
                        // The 1x1 background is sized from the logo plus the 7 px margin on each
                        // side: 60+14=74.
                        subImageBG.Size2D = new Size2D(OSDDefines.ONEXONE_SUBIMAGE_W + OSDDefines.SUB_IMAGE_BG_MARGIN * 2, OSDDefines.ONEXONE_SUBIMAGE_H + OSDDefines.SUB_IMAGE_BG_MARGIN * 2);
                        subImageBG.Border = new Tizen.NUI.Rectangle(OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN);
                        // For a tile 400 tall, this gives x=7 and y=400-12-68=320. The 74 px box
                        // therefore extends to y=394.
                        subImageBG.Position = new Position(OSDDefines.SUB_IMAGE_BG_MARGIN, Size2D.Height - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.ONEXONE_SUBIMAGE_BG_H, 0);
                    }
                    else
                    {
                        // The 4x3 background keeps the 86x68 size in both branches, and only this
                        // branch adds the 7 px border.
                        subImageBG.Size2D = new Size2D(OSDDefines.FOURXTHREE_SUBIMAGE_BG_W, OSDDefines.FOURXTHREE_SUBIMAGE_BG_H);
                        subImageBG.Border = new Tizen.NUI.Rectangle(OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN);
                        subImageBG.Position = new Position(OSDDefines.SUB_IMAGE_LEFT_GAP, Size2D.Height - OSDDefines.SUB_IMAGE_BOTTOM_GAP - OSDDefines.FOURXTHREE_SUBIMAGE_BG_H, 0);
                    }
                    subImageBG.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    subImageBG.ResourceUrl =$"{UBResourceManager.GetSharedImagePath()}../../content/source_logo_white_bg_9patch.png";
                    subImageBG.BorderOnly = true;
                    subImageBG.Hide();
                    Add(subImageBG);

                    if (subImage == null)
                    {
                        subImage = new SAFImageView();
                        if (itemStyle == styleOneXOne)
                        {
                            subImage.Size2D = new Size2D(OSDDefines.ONEXONE_SUBIMAGE_W, OSDDefines.ONEXONE_SUBIMAGE_H);
                            // Inside the 9-patch background, the logo is offset by the border
                            // margin instead of being centred.
                            subImage.Position = new Position(OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN, 0);
                        }
                        else
                        {
                            subImage.Size2D = new Size2D(OSDDefines.FOURXTHREE_SUBIMAGE_W, OSDDefines.FOURXTHREE_SUBIMAGE_H);
                            subImage.Position = new Position(OSDDefines.SUB_IMAGE_BG_MARGIN, OSDDefines.SUB_IMAGE_BG_MARGIN, 0);
                        }
                        subImage.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                        subImage.Hide();
                        subImageBG.Add(subImage);
                    }
                }
            }
        }

        /// <summary>
        /// The main text shifts right by the reserved logo width. For a tile 300 wide without a
        /// logo, x=12 and width=276; with a 4x3 logo, x=104 and width=184. For a tile 400 tall,
        /// y=400-36-44=320.
        /// </summary>
        private void RenderMainText()
        {
            if (mainText == null)
            {
                mainText = new SAFTextLabel();
                mainText.HorizontalAlignment = HorizontalAlignment.Begin;
                mainText.VerticalAlignment = VerticalAlignment.Center;
                mainText.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                int subImageWidth = GetSubImageWidth();
                mainText.Position = new Position(OSDDefines.SUB_IMAGE_LEFT_GAP + subImageWidth, Size2D.Height - OSDDefines.MAIN_TEXT_BOTTOM_GAP - OSDDefines.MAIN_TEXT_H, 0);
                mainText.Size2D = new Size2D(Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth, OSDDefines.MAIN_TEXT_H);
                mainText.PointSize = GetFontSize("R_BLACKTEXT_CALLOUT1");
                mainText.FontFamily = "QuavilorOneUI_600";
                mainText.Text = "";
                mainText.AutoScrollSpeed = 50; //px per second
                mainText.AutoScrollLoopDelay = 1.0f;
                mainText.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                mainText.AutoScrollGap = 50;
                mainText.AutoScrollLoopCount = 0;
                mainText.Hide();
                Add(mainText);
            }
        }
        /// <summary>
        /// SubText1 is created at full row width. RelayoutSubText1 and SetSubText2 narrow it to
        /// half while SubText2 is visible with text.
        /// </summary>
        private void RenderSubText1()
        {
            if (subText1 == null)
            {
                subText1 = new SAFTextLabel();
                subText1.HorizontalAlignment = HorizontalAlignment.Begin;
                subText1.VerticalAlignment = VerticalAlignment.Center;
                subText1.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                int subImageWidth = GetSubImageWidth();
                // For a tile 400 tall, the row's top is at 400-28-8=364.
                subText1.Position = new Position(OSDDefines.SUB_IMAGE_LEFT_GAP + subImageWidth, Size2D.Height - OSDDefines.SUB_TEXT_H - OSDDefines.SUB_TEXT_BOTTOM_GAP, 0);
                subText1.Size2D = new Size2D(Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth, OSDDefines.SUB_TEXT_H);
                subText1.PointSize = GetFontSize("R_BLACKTEXT_CAPTION");
                subText1.FontFamily = "QuavilorOneUI_400";
                subText1.Text = "";
                subText1.AutoScrollSpeed = 50; //px per second
                subText1.AutoScrollLoopDelay = 1.0f;
                subText1.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                subText1.AutoScrollGap = 50;
                subText1.AutoScrollLoopCount = 0;
                subText1.Hide();
                Add(subText1);
            }
        }
        private void RenderSubText2()
        {
            if (subText2 == null)
            {
                subText2 = new SAFTextLabel();
                // SubText2 is end-aligned, so short text hugs the right edge of the right half.
                subText2.HorizontalAlignment = HorizontalAlignment.End;
                subText2.VerticalAlignment = VerticalAlignment.Center;
                subText2.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                int subImageWidth = GetSubImageWidth();
                // SubText2 takes the right half of the text row and leaves a 2 px gap. For a tile
                // 300 wide with no sub image, half=(300-24-2)/2=137 and x=300-12-137=151. SubText1
                // at x=12 with width 137 ends at 149.
                subText2.Position = new Position(Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP - (Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth - 2) / 2, Size2D.Height - OSDDefines.SUB_TEXT_H - OSDDefines.SUB_TEXT_BOTTOM_GAP, 0);
                subText2.Size2D = new Size2D((Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth - 2) / 2, OSDDefines.SUB_TEXT_H);
                subText2.PointSize = GetFontSize("R_BLACKTEXT_CAPTION");
                subText2.FontFamily = "QuavilorOneUI_400";
                subText2.Text = "";
                subText2.AutoScrollSpeed = 50; //px per second
                subText2.AutoScrollLoopDelay = 1.0f;
                subText2.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                subText2.AutoScrollGap = 50;
                subText2.AutoScrollLoopCount = 0;
                subText2.Hide();
                Add(subText2);
            }
        }

        /// <summary>
        /// The range is read only here, so later changes to the base minimum or maximum do not
        /// reach an existing bar.
        /// </summary>
        private void RenderProgressBar()
        {
            if (progressBar == null)
            {
                progressBar = new SAFProgressBar("C_ProgressBar_Black");
                progressBar.WidthResizePolicy = ResizePolicyType.Fixed;
                progressBar.HeightResizePolicy = ResizePolicyType.Fixed;
                progressBar.PositionUsesPivotPoint = true;
                progressBar.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                progressBar.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
                // The bar sits 4 px above the information area: y=H-86-4-3.
                progressBar.Position = new Position(OSDDefines.PROGRESS_BAR_X, Size2D.Height - OSDDefines.INFORMATION_H - OSDDefines.PROGRESS_BAR_BOTTOM_GAP - OSDDefines.PROGRESS_BAR_H, 0);
                progressBar.Size2D = new Size2D(Size2D.Width - OSDDefines.PROGRESS_BAR_X * 2, OSDDefines.PROGRESS_BAR_H);
                // The range comes from the base item's nullable values, defaulting to 0..100. It
                // is read once, when the bar is created.
                progressBar.MaxValue = ProgressBarMaxValue.HasValue ? (uint)ProgressBarMaxValue.Value : 100;
                progressBar.MinValue = ProgressBarMinValue.HasValue ? (uint)ProgressBarMinValue.Value : 0;
                // Raising the bar to the top keeps it drawn above the siblings that were added
                // before it.
                progressBar.RaiseToTop();
                progressBar.Hide();
                Add(progressBar);
            }
        }

        /// <summary>
        /// Each relayout helper does nothing when its child does not exist yet, so this is safe to
        /// run before any value has been set.
        /// </summary>
        private void OnRelayout(object sender, EventArgs e)
        {
            RelayoutPosterImage();
            RelayoutOverlay();
            RelayoutDVRDate();
            RelayoutSubImage();
            RelayoutMainText();
            RelayoutSubText1();
            RelayoutSubText2();
            RelayoutProgressBar();

            // Colours, sizes and scrolling are reapplied after every layout pass. Whether a label
            // scrolls depends on its width compared with its natural width, and both change with
            // layout.
            OnHighContrastChanged(IntPtr.Zero, IntPtr.Zero);
            OnEnlargeChanged(IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Only the y and width are updated. The x positions set at creation stay in effect.
        /// </summary>
        private void RelayoutOverlay()
        {
            if (overlayShadow != null)
            {
                overlayShadow.SizeWidth = SizeWidth;
                overlayShadow.PositionY = SizeHeight - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_SHADOW_H;
            }

            if (overlay != null)
            {
                overlay.PositionY = SizeHeight - OSDDefines.INFORMATION_H - OSDDefines.OVERLAY_BOTTOM_GAP - OSDDefines.OVERLAY_H;
                overlay.SizeWidth = SizeWidth - OSDDefines.OVERLAY_X * 2;
            }
        }

        /// <summary>
        /// Unlike UpdateDVRShadow, this also moves the right cap. A change in tile width therefore
        /// moves all three pieces and the label together.
        /// </summary>
        private void RelayoutDVRDate()
        {
            if (dvrDate != null)
            {
                int dvrDateWidth = dvrDate.NaturalSize2D.Width;
                dvrDate.PositionX = (float)Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - dvrDateWidth;

                if (dvrShadowLeft != null)
                    dvrShadowLeft.PositionX = (float)Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - dvrDateWidth - OSDDefines.LEFT_DVR_SHADOW_W;
                if (dvrShadowMiddle != null)
                {
                    dvrShadowMiddle.SizeWidth = dvrDateWidth;
                    dvrShadowMiddle.PositionX = (float)Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - dvrDateWidth;
                }
                if (dvrShadowRight != null)
                    dvrShadowRight.PositionX = (float)Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W;
            }
        }

        /// <summary>
        /// The background is resized only for the two known stock styles. Any other style keeps
        /// whatever size it had before.
        /// </summary>
        private void RelayoutPosterImage()
        {
            if (posterBgView != null)
            {
                if (ConvertStyle(itemStyle) == "C_ImageItem_WhiteSingleline02")
                {
                    posterBgView.Size2D = new Size2D((int)SizeWidth - 4, (int)SizeHeight - 6);
                }
                else if (ConvertStyle(itemStyle) == "C_ImageItem_WhiteMultiline02")
                {
                    posterBgView.Size2D = new Size2D((int)SizeWidth - 4, (int)SizeHeight - 88);
                }
                posterBgView.Position2D = new Position2D(2, 2);
            }
            // The image is reset to the centre of its parent. Its size still comes from its
            // natural size.
            if (posterImage != null)
            {
                posterImage.Position2D = new Position2D(0, 0);
            }
        }

        /// <summary>
        /// Both branches set the same y. Only the vertical position follows the tile height; the x
        /// position and size stay as created.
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
        /// GetSubImageWidth is read again on each pass, so showing or hiding the logo shifts the
        /// main text on the next layout.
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

        private void RelayoutSubText1()
        {
            if (subText1 != null)
            {
                int subImageWidth = GetSubImageWidth();
                // SubText1 is shrunk to half width only while subText2 holds text. Otherwise it
                // spans the whole row.
                if (subText2 != null && subText2.Visibility && subText2.Text != null && subText2.Text.Length > 0)
                    subText1.SizeWidth = (SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth - 2) / 2;
                else
                    subText1.SizeWidth = SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth;
                subText1.PositionX = OSDDefines.SUB_IMAGE_LEFT_GAP + subImageWidth;
                subText1.PositionY = SizeHeight - OSDDefines.SUB_TEXT_BOTTOM_GAP - OSDDefines.SUB_TEXT_H;
            }
        }
        /// <summary>
        /// SubText2 is always placed in the right half, whether or not SubText1 exists or holds
        /// text.
        /// </summary>
        private void RelayoutSubText2()
        {
            if (subText2 != null)
            {
                int subImageWidth = GetSubImageWidth();
                subText2.PositionY = SizeHeight - OSDDefines.SUB_TEXT_BOTTOM_GAP - OSDDefines.SUB_TEXT_H;
                // For a tile 300 wide with a 1x1 logo, half=(300-24-74-2)/2=100, so
                // x=300-12-100=188.
                subText2.PositionX = SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP - (SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth - 2) / 2;
                subText2.SizeWidth = (SizeWidth - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - subImageWidth - 2) / 2;
            }
        }

        private void RelayoutProgressBar()
        {
            if (progressBar != null)
            {
                progressBar.PositionY = (float)(Size2D.Height - OSDDefines.INFORMATION_H - OSDDefines.PROGRESS_BAR_BOTTOM_GAP - OSDDefines.PROGRESS_BAR_H);
                progressBar.SizeWidth = Size2D.Width - OSDDefines.PROGRESS_BAR_X * 2;
            }
        }

        /// <summary>
        /// Null and the empty string both hide the caption. The label keeps its last text in that
        /// case.
        /// </summary>
        private void SetTextOverLay(string text)
        {
            if (text == null || text == "")
            {
                overlayShadow?.Hide();
                overlay?.Hide();
            }
            else
            {
                // The shadow and the label are created together, so checking overlay alone is
                // enough. The shadow is still null-checked when shown.
                if (overlay == null)
                {
                    RenderOverlayShadow();
                    RenderOverlay();
                }
                overlay.Text = text;

                overlayShadow?.Show();
                overlay.Show();
            }
        }

        /// <summary>
        /// Clearing the text on the empty path matters here: UpdateAllTextSize calls this method
        /// again with the label's text, and an empty text keeps a hidden badge hidden.
        /// </summary>
        private void SetDVRDate(string text)
        {
            if (text == null || text == "")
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
                    // The shadow pieces are created before the label, so they are added to the
                    // tile first and the label is drawn above them.
                    RenderDVRShadow();
                    RenderDVRDate();
                }

                dvrDate.Text = text;
                // The label is right-aligned with a 14 px inset. NaturalSize2D is read after the
                // text is set, so it is the width of the new text.
                dvrDate.PositionX = (float)Size2D.Width - OSDDefines.RIGHT_DVR_SHADOW_W - dvrDate.NaturalSize2D.Width;
                UpdateDVRShadow();

                dvrShadowLeft?.Show();
                dvrShadowMiddle?.Show();
                dvrShadowRight?.Show();
                dvrDate?.Show();
            }
        }

        /// <summary>
        /// This is called only from the TV_18 poster branch of UBMainImageURL.
        /// </summary>
        private void setPosterImageURL(string url)
        {
            if (url == null || url == "")
            {
                posterBgView?.Hide();
                posterImage?.Hide();
                // The URL is cleared after hiding so the view drops its image.
                if (posterImage != null)
                    posterImage.ResourceUrl = url;
            }
            else
            {
                if (posterImage == null)
                {
                    // RenderPosterImage creates the background view as well, and it must exist
                    // before the image is added to it.
                    RenderPosterImage();
                }
                // If this load fails, OnPosterImageResourceReady can switch the view to
                // defaultImageURL.
                posterImage.ResourceUrl = url;


                posterBgView?.Show();
                posterImage.Show();
            }


        }
        /// <summary>
        /// This is used only for the custom styles. bSubImageEnabled has already been set by the
        /// caller, so the relayout calls below use the new offset.
        /// </summary>
        private void SetSubImage(string url)
        {
            if (url == null || url == "")
            {
                subImageBG?.Hide();
                subImage?.Hide();
                if (subImage != null)
                    subImage.ResourceUrl = url;
            }
            else
            {
                if (subImage == null)
                {
                    RenderSubImage();
                }

                // When ImageExist is true, the logo is centred in a plain background; otherwise it
                // is offset by the 7 px border of the 9-patch background.
                subImage.ResourceUrl = url;

                subImageBG?.Show();
                subImage.Show();
            }

            // The three text rows move right or left by the sub image width, so they are laid out
            // again whether the image was shown or hidden.
            RelayoutMainText();
            RelayoutSubText1();
            RelayoutSubText2();
        }

        /// <summary>
        /// An empty value hides the label without clearing it. The MainText getter then still
        /// returns the previous text.
        /// </summary>
        private void SetMainText(string text)
        {
            if (text == null || text == "")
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

        /// <summary>
        /// This works like SetMainText: creating the label on first use, then showing it, or hiding
        /// it with its text kept.
        /// </summary>
        private void SetSubText1(string text)
        {
            if (text == null || text == "")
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
        /// An empty value hides SubText2 but keeps its text. This is why RelayoutSubText1 checks
        /// Visibility as well as Text before halving SubText1.
        /// </summary>
        private void SetSubText2(string text)
        {
            if (text == null || text == "")
            {
                subText2?.Hide();
                if (subText1 != null)
                {
                    // Before the first layout Size2D can be 0, and the width would then come out
                    // negative, so it is only applied when positive.
                    if ((Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - GetSubImageWidth()) > 0)
                        subText1.SizeWidth = Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - GetSubImageWidth();
                }

            }
            else
            {
                if (subText2 == null)
                {
                    RenderSubText2();
                }

                subText2.Text = text;
                subText2.Show();
                // This is the same guard for the zero-size case: the half width is only applied
                // once the tile has a width.
                if (subText1 != null && Size2D.Width > 0)
                    subText1.SizeWidth = ((float)Size2D.Width - OSDDefines.SUB_IMAGE_LEFT_GAP * 2 - GetSubImageWidth() - 2) / 2;
            }
        }

        /// <summary>
        /// With bShow false, only an existing bar is hidden and its value is left as it was. With
        /// bShow true, the bar is created on first use.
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
        /// Focus changes colour, outline and scrolling, so all three are refreshed. The parameter
        /// is not read; bStateFocused is set by the caller first.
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
        /// The reserved width is the logo background plus 6 px: 86+6=92 for 4x3 and 68+6=74
        /// otherwise. Text then starts at 12+92=104. When no sub image URL is set, the width is 0
        /// and text starts at the 12 px gap.
        /// </summary>
        private int GetSubImageWidth()
        {
            int size = 0;
            if (bSubImageEnabled)
            {
                if (itemStyle == styleFourXThree)
                {
                    size = 92;
                }
                else
                {
                    size = 74;
                }
            }
            return size;
        }
        /// <summary>
        /// Both widths are re-read on each call. The result depends on the current point size and
        /// on the latest relayout.
        /// </summary>
        private void UpdateOverlayScroll()
        {
            if (overlay != null)
            {
                // Auto scroll is always off under high contrast or enlarged text. Otherwise it
                // runs only while focused and only when the text is wider than its box.
                if (bHighContrast || bEnlarge)
                {
                    overlay.EnableAutoScroll = false;
                }
                else
                {
                    if (bStateFocused)
                    {
                        float naturalWidth = overlay.NaturalSize2D.Width;
                        float width = overlay.SizeWidth;

                        if (naturalWidth > width)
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
        /// This applies the same rule as UpdateOverlayScroll to the main text: no scroll under high
        /// contrast or enlarge, and otherwise scrolling only while focused and too wide.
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
                        float width = mainText.SizeWidth;
                        if (naturalWidth > width)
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
        /// This is the same rule for SubText1, whose width drops to half while SubText2 is visible,
        /// so it can start scrolling when SubText2 appears.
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
                        float width = subText1.SizeWidth;

                        if (naturalWidth > width)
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
        /// This is the same rule for SubText2, measured against its half-row width.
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
                        float width = subText2.SizeWidth;
                        if (naturalWidth > width)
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
        /// The overlay and the badge share the white style, and both sub text rows share the
        /// caption style, so each pair always gets the same colour.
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
        /// Only the main text colour depends on focus. The other two styles return the same colour
        /// in both states. Any unknown style gets opaque black.
        /// </summary>
        private Color GetFontColor(string style)
        {
            switch (style)
            {
                case "R_BLACKTEXT_CALLOUT1":
                    if (bStateFocused)
                    {
                        // The main text is drawn fully opaque while focused and at 0x262626 while
                        // unfocused. The other styles return the same colour for both states.
                        return Utility.Hex2Color(0x000000, 1.0f);
                    }
                    else
                    {
                        return Utility.Hex2Color(0x262626, 1.0f);
                    }
                case "R_WHITETEXT_BODY3":
                    if (bStateFocused)
                        return Utility.Hex2Color(0xFFFFFF, 0.9f);
                    else
                        return Utility.Hex2Color(0xFFFFFF, 0.9f);
                case "R_BLACKTEXT_CAPTION":
                    if (bStateFocused)
                        return Utility.Hex2Color(0x262626, 0.8f);
                    else
                        return Utility.Hex2Color(0x262626, 0.8f);
            }
            return Utility.Hex2Color(0x000000, 1.0f);
        }
        /// <summary>
        /// GetOutLineColor is called twice for each label, once to test and once to apply. Both
        /// calls read the same unchanged flag, so they agree.
        /// </summary>
        private void UpdateAllTextOutLine()
        {
            if (mainText != null)
            {
                // The black styles always return null here, so the main text and the sub text rows
                // always have their outline disabled.
                if (GetOutLineColor("R_BLACKTEXT_CALLOUT1") != null)
                {
                    mainText.SetOutLine(GetOutLineColor("R_BLACKTEXT_CALLOUT1"));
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
                    overlay.SetOutLine(GetOutLineColor("R_WHITETEXT_BODY3"));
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
                    dvrDate.SetOutLine(GetOutLineColor("R_WHITETEXT_BODY3"));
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
                    subText1.SetOutLine(GetOutLineColor("R_BLACKTEXT_CAPTION"));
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
                    subText2.SetOutLine(GetOutLineColor("R_BLACKTEXT_CAPTION"));
                }
                else
                {
                    subText2.OutLineDisable();
                }
            }
        }
        /// <summary>
        /// Only the white text styles get an outline, and only while unfocused. A null return means
        /// the caller turns the outline off.
        /// </summary>
        private Color GetOutLineColor(string style)
        {
            switch (style)
            {
                case "R_BLACKTEXT_CALLOUT1":
                    return null;
                case "R_WHITETEXT_BODY3":
                    if (!bStateFocused)
                        return Utility.Hex2Color(0x223036, 0.25f);
                    else
                        return null;
                case "R_BLACKTEXT_CAPTION":
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Text that is hidden still gets the new size, so it is already correct when it is shown
        /// again.
        /// </summary>
        private void UpdateAllTextSize()
        {
            if (overlay != null)
            {
                overlay.PointSize = GetFontSize("R_WHITETEXT_BODY3");
                // Enlarge raises the label heights: 36 to 42 for white text, and 28 to 34 for the
                // sub texts. The main text keeps its 44 px height.
                overlay.SizeHeight = bEnlarge ? 42 : 36;
            }
            if (dvrDate != null)
            {
                dvrDate.PointSize = GetFontSize("R_WHITETEXT_BODY3");
                dvrDate.SizeHeight = bEnlarge ? 42 : 36;
                // Changing the point size changes the label's natural width. Calling SetDVRDate
                // again re-runs the right-alignment and the shadow sizing for the new width.
                SetDVRDate(dvrDate.Text);
            }
            if (mainText != null)
            {
                // The main text height is left at 44 px in both states. Only its point size
                // changes, from 26 to 32.
                mainText.PointSize = GetFontSize("R_BLACKTEXT_CALLOUT1");
            }

            if (subText1 != null)
            {
                subText1.PointSize = GetFontSize("R_BLACKTEXT_CAPTION");
                subText1.SizeHeight = bEnlarge ? 34 : 28;
            }
            if (subText2 != null)
            {
                subText2.PointSize = GetFontSize("R_BLACKTEXT_CAPTION");
                subText2.SizeHeight = bEnlarge ? 34 : 28;
            }
        }
        /// <summary>
        /// An unknown style name yields a point size of 0.
        /// </summary>
        private int GetFontSize(string style)
        {
            int size = 0;
            switch (style)
            {
                case "R_BLACKTEXT_CALLOUT1":
                    // Enlarge raises each point size by five or six: 26 to 32, 24 to 29 and 20 to
                    // 24.
                    size = bEnlarge ? 32 : 26;
                    break;
                case "R_WHITETEXT_BODY3":
                    size = bEnlarge ? 29 : 24;
                    break;
                case "R_BLACKTEXT_CAPTION":
                    size = bEnlarge ? 24 : 20;
                    break;
            }
            return size;
        }

        /// <summary>
        /// This hides the base Dispose with new, so it runs only when called through a UBImageItem
        /// reference. Each child is removed from its parent before it is disposed. The poster
        /// handler is detached first. The disposed flag makes repeat calls return at once.
        /// </summary>
        public new void Dispose()
        {
            if (disposed)
            {
                return;
            }
            // Each direct child is removed from the tile before it is disposed. The nested poster
            // image and logo are removed from their own parent views first.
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
            if (overlayShadow != null)
            {
                Remove(overlayShadow);
                overlayShadow.Dispose();
                overlayShadow = null;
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
            if (posterBgView != null)
            {
                if (posterImage != null)
                {
                    // The handler is detached before the view is disposed, so a late ResourceReady
                    // cannot call into this item.
                    posterImage.ResourceReady -= OnPosterImageResourceReady;
                    posterBgView.Remove(posterImage);
                    posterImage.Dispose();
                    posterImage = null;
                }
                Remove(posterBgView);
                posterBgView.Dispose();
                posterBgView = null;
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
            // A new delegate for the same method on this instance compares equal to the one added,
            // so this removes the handler added by the string constructor.
            Relayout -= new EventHandler(OnRelayout);

            // The same delegate instances that were registered in InitAccessibility are passed
            // back here.
            Vconf.IgnoreKeyChanged(UBCommonDefine.VCONF_DB_MENU_HIGHCONTRAST, highContrastChangeCB);
            Vconf.IgnoreKeyChanged(UBCommonDefine.VCONF_DB_MENU_FOCUSZOOM, enlargeChangeCB);

            // This condition is the negation of the poster branch in UBMainImageURL, the only
            // branch that subscribes OnImageStatusChanged.
            if ((DeviceInfo.Instance.ETVType != TVType.TV_18) || !isNeedPosterEffect)
            {
                MainImageLoadingStatusChangedEvent -= OnImageStatusChanged;
            }

            // The base cleanup runs last, after all the children this class added have been
            // removed.
            base.Dispose(DisposeTypes.Explicit);
        }

        /// <summary>
        /// This drops the loaded image but keeps uBMainImageURL, so Reload can restore it. A second
        /// Release before Reload does nothing.
        /// </summary>
        public void Release()
        {
            if (isRelease)
            {
                return;
            }

            isRelease = true;
            // This is the same branch condition as in the UBMainImageURL setter, so the image that
            // is cleared is the one that was actually loaded.
            if ((DeviceInfo.Instance.ETVType == TVType.TV_18) && isNeedPosterEffect)
            {
                // posterImage is null if no non-empty URL has reached the poster path yet. There
                // is then nothing to clear.
                if (posterImage != null)
                    posterImage.ResourceUrl = "";
            }
            else
            {
                base.MainImageURL = "";
            }
        }

        /// <summary>
        /// Reload acts only after a Release. With an empty stored URL it just clears the released
        /// state.
        /// </summary>
        public void Reload()
        {
            UBFLogger.Log("Reload function in,isRealease =" + isRelease.ToString());
            if (!isRelease)
            {
                return;
            }

            isRelease = false;
            UBFLogger.Log("uBMainImageURL =" + uBMainImageURL);
            // A null or empty stored URL leaves the view without an image. The released flag is
            // still cleared above.
            if (uBMainImageURL != null && uBMainImageURL != "")
            {
                // The fallback flag is reset so a failed reload can still switch to the default
                // image.
                useDefaultImage = false;

                if ((DeviceInfo.Instance.ETVType == TVType.TV_18) && isNeedPosterEffect)
                {
                    // Assigning the stored URL starts a new load, so a failure here goes through
                    // OnPosterImageResourceReady again.
                    posterImage.ResourceUrl = uBMainImageURL;
                }
                else
                {
                    base.MainImageURL = uBMainImageURL;
                }
            }
        }

        /// <summary>
        /// Only the Failed status is acted on. Other loading states pass through without any
        /// effect.
        /// </summary>
        private void OnImageStatusChanged(object sender, MainImageLoadingStatusChangedEventArgs e)
        {
            ImageView.LoadingStatusType loadingStatus = e.LoadingStatusType;

            if (loadingStatus == ImageView.LoadingStatusType.Failed)
            {
                SAFLogger.E("Loading Image fail");
                SAFLogger.E("defaultImageURL is " + defaultImageURL);
                SAFLogger.E("useDefaultImage is " + useDefaultImage.ToString());
                if (useDefaultImage)
                {
                    SAFLogger.E("already use default image, do not set again");
                    return;
                }

                if (defaultImageURL == null)
                {
                    SAFLogger.E("defaultImageURL is null, can not set default image");
                    return;
                }

                SAFLogger.E("set default image");
                // The flag is set before the default URL is assigned. If the default also fails,
                // the next Failed event returns early instead of reassigning it again and again.
                useDefaultImage = true;
                // Setting the base URL starts another load. If it fails, the early return above
                // stops a second fallback.
                base.MainImageURL = defaultImageURL;
            }
        }

        private void OnPosterImageResourceReady(object sender, ImageView.ResourceReadyEventArgs e)
        {
            // Anything other than a SAFImageView sender is ignored.
            if ((sender as SAFImageView) == null)
            {
                return;
            }

            // The status is read from the view that raised the event. On a failure it is replaced
            // with defaultImageURL, at most once per URL.
            ImageView.LoadingStatusType loadingStatus = (sender as SAFImageView).LoadingStatus;

            if (loadingStatus == ImageView.LoadingStatusType.Failed)
            {
                SAFLogger.E("Loading Image fail");
                SAFLogger.E("defaultImageURL is " + defaultImageURL);
                SAFLogger.E("useDefaultImage is " + useDefaultImage.ToString());
                if (useDefaultImage)
                {
                    SAFLogger.E("already use default image, do not set again");
                    return;
                }

                if (defaultImageURL == null)
                {
                    SAFLogger.E("defaultImageURL is null, can not set default image");
                    return;
                }

                SAFLogger.E("set default image");
                // This has the same once-only guard as OnImageStatusChanged, but here it applies
                // to the poster view.
                useDefaultImage = true;
                posterImage.ResourceUrl = defaultImageURL;
            }
        }
    }
}
