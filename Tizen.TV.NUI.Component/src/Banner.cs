using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Banner Control
    /// </summary>
    /**
     * @brief  This is a class of banner template function.
     *  Responding to the user's request, banner show the key point is a simple interface design.
     *  Show the relevant news in graphic form in the form, users can clearly know what is being
     *  promoted and increase the user to view the enthusiasm of the entry.
     *  At present, choose the next banner including upper and lower figures, covering text,
     *  advertising and music 5 styles.
     *  Support advertising and music styles to add the sides of the text buttons
     *  to jump to detailed instructions, you can choose jump in a preview or full screen mode.
     *  Children are not recommended for the banner.
     * @since_tizen 10 (API level 10)
     */
    public class Banner : Control
    {
        #region BannerEventArgs
        /// <summary>
        /// Event argument type of the event which issued by Banner
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Event argument type of the event which issued by Banner
         * @details Users can get detailed information of event by issued event.
         * @since_tizen 10 (API level 10)
         */
        public class BannerEventArgs : EventArgs
        {
            /// <summary>
            /// Gets and sets BannerEventType in the event
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief Banner event type
             * @since_tizen 10 (API level 10)
             */
            public BannerEventType EventType { get; set; }
            /// <summary>
            /// Event parameters. [0] and [1] are indexs of focus item group and item.
            /// For Focus Change event, [2] and [3] are indexs of target item group and item.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief Event parameters. [0] and [1] are indexs of focus item group and item.
             * @details For Focus Change event, [2] and [3] are indexs of target item group and item.
             * @since_tizen 10 (API level 10)
             */
            public int[] param = new int[4];
        }
        #endregion // BannerEventArgs

        #region Attributes
        /// <summary>
        /// Banner Attributes Class
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief This is a attribute class for Banner.
         * @details This class resides in Banner component.
         * This class has the banner item spacing, mask stroke color, mask stroke width,
         * mask image attribute and border, focus item scale factor,
         * normal item scale factor, text font size, remind timer interval, loop remind
         * timer interval, remind action duration and so on..
         * @since_tizen 10 (API level 10)
         */
        public new class Attributes : Control.Attributes
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Attributes"/> class.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            public Attributes() : base()
            {
                RemindTimerInterval = 15000;
                LoopRemindTimerInterval = 5000;
                RemindBreathInDuration = 500;
                RemindBreathOutDuration = 668;
                RemindIntervalDuration = 83;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Attributes"/> class with parent.
            /// </summary>
            /// <since_tizen> 10 (API level 10) </since_tizen>
            /**
             * @brief Constructor with the given parameter.
             * @since_tizen 10 (API level 10)
             * @param[in] attrs - attribute to be applied
             */
            public Attributes(Banner.Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                    return;

                NormalItemSpacing = attrs.NormalItemSpacing;
                FocusItemSpacing = attrs.FocusItemSpacing;

                if (attrs.NormalMaskStrokeColor != null)
                    NormalMaskStrokeColor = new Color(attrs.NormalMaskStrokeColor.R, attrs.NormalMaskStrokeColor.G, attrs.NormalMaskStrokeColor.B, attrs.NormalMaskStrokeColor.A);

                NormalMaskStrokeWidth = attrs.NormalMaskStrokeWidth;

#pragma warning disable 0618
                NormalMaskImageURL = attrs.NormalMaskImageURL;
                if (attrs.NormalMaskImageBorder != null)
                    NormalMaskImageBorder = new Rectangle(attrs.NormalMaskImageBorder.X, attrs.NormalMaskImageBorder.Y, attrs.NormalMaskImageBorder.Width, attrs.NormalMaskImageBorder.Height);
#pragma warning restore 0618
                if (attrs.NormalMaskImageAttrs != null)
                    NormalMaskImageAttrs = attrs.NormalMaskImageAttrs.Clone() as ImageAttributes;

                if (attrs.FocusMaskStrokeColor != null)
                    FocusMaskStrokeColor = new Color(attrs.FocusMaskStrokeColor.R, attrs.FocusMaskStrokeColor.G, attrs.FocusMaskStrokeColor.B, attrs.FocusMaskStrokeColor.A);

                FocusMaskStrokeWidth = attrs.FocusMaskStrokeWidth;

#pragma warning disable 0618
                FocusMaskImageURL = attrs.FocusMaskImageURL;
                if (attrs.FocusMaskImageBorder != null)
                    FocusMaskImageBorder = new Rectangle(attrs.FocusMaskImageBorder.X, attrs.FocusMaskImageBorder.Y, attrs.FocusMaskImageBorder.Width, attrs.FocusMaskImageBorder.Height);
#pragma warning restore 0618
                if (attrs.FocusMaskImageAttrs != null)
                    FocusMaskImageAttrs = attrs.FocusMaskImageAttrs.Clone() as ImageAttributes;

                FocusItemScaleFactor = attrs.FocusItemScaleFactor;
                NormalItemScaleFactor = attrs.NormalItemScaleFactor;

                if (attrs.TextAttrs != null)
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;

                RemindTimerInterval = attrs.RemindTimerInterval;
                LoopRemindTimerInterval = attrs.LoopRemindTimerInterval;
                RemindBreathOutDuration = attrs.RemindBreathOutDuration;
                RemindBreathInDuration = attrs.RemindBreathInDuration;
                RemindIntervalDuration = attrs.RemindIntervalDuration;
            }

            /// <summary>
            /// The spacing between normal items of Banner.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The spacing between normal items of Banner.
             * @since_tizen 10 (API level 10)
             */
            public int? NormalItemSpacing = null;

            /// <summary>
            /// The spacing between focus items of Banner.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The spacing between focus items of Banner.
             * @since_tizen 10 (API level 10)
             */
            public int? FocusItemSpacing = null;

            /// <summary>
            /// The stroke color of normal item's mask.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The stroke color of normal item's mask.
             * @since_tizen 10 (API level 10)
             */
            public Color NormalMaskStrokeColor = null;

            /// <summary>
            /// The stroke width of normal item's mask.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The stroke width of normal item's mask.
             * @since_tizen 10 (API level 10)
             */
            public float? NormalMaskStrokeWidth = null;

            /// <summary>
            /// The URL of normal item's mask image.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /// <deprecated version="10">
            /// It will be deprecated! Please use NormalMaskImageAttrs instead!
            /// </deprecated>
            [Obsolete("Please do not use! This will be deprecated! Please use NormalMaskImageAttrs instead!")]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string NormalMaskImageURL;

            /// <summary>
            /// The border of normal item's mask image. This is 9-patch image's setting.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /// <deprecated version="10">
            /// It will be deprecated! Please use NormalMaskImageAttrs instead!
            /// </deprecated>
            [Obsolete("Please do not use! This will be deprecated! Please use NormalMaskImageAttrs instead!")]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Rectangle NormalMaskImageBorder = null;

            /// <summary>
            /// Normal item's mask image attributes.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief Normal item's mask image attributes.
             * @since_tizen 10 (API level 10)
             */
            public ImageAttributes NormalMaskImageAttrs;

            /// <summary>
            /// The stroke color of focus item's mask.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The stroke color of focus item's mask.
             * @since_tizen 10 (API level 10)
             */
            public Color FocusMaskStrokeColor = null;

            /// <summary>
            /// The stroke width of focus item's mask.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The stroke width of focus item's mask.
             * @since_tizen 10 (API level 10)
             */
            public float? FocusMaskStrokeWidth = null;

            /// <summary>
            /// The URL of focus item's mask image.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /// <deprecated version="10">
            /// It will be deprecated! Please use FocusMaskImageAttrs instead!
            /// </deprecated>
            [Obsolete("Please do not use! This will be deprecated! Please use FocusMaskImageAttrs instead!")]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string FocusMaskImageURL;

            /// <summary>
            /// The border of focus item's mask image. This is 9-patch image's setting.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /// <deprecated version="10">
            /// It will be deprecated! Please use FocusMaskImageAttrs instead!
            /// </deprecated>
            [Obsolete("Please do not use! This will be deprecated! Please use FocusMaskImageAttrs instead!")]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Rectangle FocusMaskImageBorder = null;

            /// <summary>
            /// focus item's mask image attributes.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief focus item's mask image attributes.
             * @since_tizen 10 (API level 10)
             */
            public ImageAttributes FocusMaskImageAttrs;

            /// <summary>
            /// The scale factor of focus item.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The scale factor of focus item.
             * @since_tizen 10 (API level 10)
             */
            public float? FocusItemScaleFactor = null;

            /// <summary>
            /// The scale factor of normal item.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The scale factor of normal item.
             * @since_tizen 10 (API level 10)
             */
            public float? NormalItemScaleFactor = null;

            /// <summary>
            /// The attributes of item text.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The attributes of item text.
             * @since_tizen 10 (API level 10)
             */
            public TextAttributes TextAttrs;

            /// <summary>
            /// The idle time interval to remind user navigator.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The idle time interval to remind user navigator(milliseconds
             *        interval).
             * @since_tizen 10 (API level 10)
             */
            public uint RemindTimerInterval;

            /// <summary>
            /// The time interval of repeated remind actions.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The time interval of repeated remind actions.
             * @since_tizen 10 (API level 10)
             */
            public uint LoopRemindTimerInterval;

            /// <summary>
            /// The breath out motion duration of the remind motion.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The breath out motion duration of the remind motion.
             * @details This is Navigation remind effect.
             * @since_tizen 10 (API level 10)
             */
            public int RemindBreathOutDuration;

            /// <summary>
            /// The breath in motion duration of the remind motion.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The breath in motion duration of the remind motion.
             * @details This is Navigation remind effect.
             * @since_tizen 10 (API level 10)
             */
            public int RemindBreathInDuration;

            /// <summary>
            /// The idle time between remind motions.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The idle time between remind motions.
             * @since_tizen 10 (API level 10)
             */
            public int RemindIntervalDuration;

            /// <summary>
            /// Clone Attributes Areas.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief Clone Attributes Areas.
             * @since_tizen 10 (API level 10)
             */
            public override Control.Attributes Clone()
            {
                return new Banner.Attributes(this);
            }
        }
        #endregion // Attributes

        private float topPadding = 0;
        private BannerViewBridge bridge = null;
        private List<BannerItem> itemList = new List<BannerItem>();
        private List<LayoutItem> layoutItemList = new List<LayoutItem>();
        private int focusGroupIndex = -1;
        private int focusItemIndex = -1;
        private View focusItemView = null;
        private AnimationPlayer focusInOutAni = null;
        private AnimationPlayer appearAni = null;
        private bool flagAppearAni = false;
        private int? normalItemSpacing;
        private int? focusItemSpacing;
        private float? normalItemScaleFactor;
        private float? focusItemScaleFactor;
        private Color normalMaskStrokeColor;
        private float? normalMaskStrokeWidth;
        private Color focusMaskStrokeColor;
        private float? focusMaskStrokeWidth;
        private string normalMaskImageURL;
        private Rectangle normalMaskImageBorder;
        private string focusMaskImageURL;
        private Rectangle focusMaskImageBorder;
        private ImageAttributes normalMaskImageAttrs;
        private ImageAttributes focusMaskImageAttrs;
        private float? textFontSize;
        private Timer scrollTimer = null;
        private bool flagLoop = true;
        private bool flagAutoScroll = true;
        private bool flagRemind = false;
        private bool flagMask = true;
        private bool flagNormalText = true;
        private bool flagFocusText = true;
        private bool flagPressFeedback = true;

        private View itemGroup;
        private float textSpacing;
        private EventHandler<BannerEventArgs> bannerEventHandlers;
        private AnimationPlayer selectedAni;
        private AnimationPlayer returnedAni;
        private Timer remindTimer;
        private Timer loopRemindTimer;
        private AnimationPlayer remindAni;
        private PanGestureDetector panGestureDetector;
        private TapGestureDetector tapGestureDetector;
        #region structures
        private class BannerItem
        {
            public int groupIndex;
            public int itemIndex;
        }

        private class LayoutItem : Control
        {
            public View content;
            public ImageView maskBG;
            public View currentView;
            public View bufferView;
            public TextLabel currentText;
            public TextLabel bufferText;
            public int currentViewType = 0;
            public int bufferViewType = 0;
            public BannerItem attachedItem;
            public BannerItem bufferedItem;
            public int layoutIndex;
            private AnimationPlayer flipAni;
            private AnimationPlayer textOpacityAni;
            public Rect rect = new Rect(0, 0, 0, 0);

            private bool flagTextEnabled = true;

            public LayoutItem()
            {
                ParentOrigin = ParentOrigin.Center;
                PivotPoint = PivotPoint.Center;
                PositionUsesPivotPoint = true;

                Opacity = 0.0f;

                content = new View()
                {
                    Name = "Content",
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center,
                    PositionUsesPivotPoint = true,
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                    ClippingMode = ClippingModeType.ClipToBoundingBox
                };
                Add(content);

                maskBG = new ImageView()
                {
                    Name = "Mask",
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center,
                    PositionUsesPivotPoint = true,
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent
                };
                Add(maskBG);
                maskBG.Hide();

                currentText = new TextLabel()
                {
                    Name = "CenterText",
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    PositionUsesPivotPoint = true,
                    WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                    HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Opacity = 0.0f,
                    MatchSystemLanguageDirection = true
                };
                Add(currentText);

                bufferText = new TextLabel()
                {
                    Name = "CenterText",
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    PositionUsesPivotPoint = true,
                    WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                    HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Opacity = 0.0f,
                    MatchSystemLanguageDirection = true
                };
                Add(bufferText);
            }

            protected override void Dispose(DisposeTypes type)
            {
                TNLog.I($"[{Name}] Dispose type {type}");
                if (disposed)
                    return;

                if (type == DisposeTypes.Explicit)
                {
                    if (flipAni != null)
                    {
                        flipAni.Finished -= OnFlipAniFinished;
                        flipAni.Stop(AnimationPlayer.EndActions.Cancel);
                        flipAni.Dispose();
                        flipAni = null;
                    }

                    if (textOpacityAni != null)
                    {
                        textOpacityAni.Stop(AnimationPlayer.EndActions.Cancel);
                        textOpacityAni.Dispose();
                        textOpacityAni = null;
                    }

                    if (maskBG != null)
                    {
                        this.Remove(maskBG);
                        maskBG.Dispose();
                        maskBG = null;
                    }
                    if (currentText != null)
                    {
                        this.Remove(currentText);
                        currentText.Dispose();
                        currentText = null;
                    }
                    if (bufferText != null)
                    {
                        this.Remove(bufferText);
                        bufferText.Dispose();
                        bufferText = null;
                    }
                    if (content != null)
                    {
                        this.Remove(content);
                        content.Dispose();
                        content = null;
                    }
                }

                base.Dispose(type);
            }

            /// <summary>
            /// Cross-fades the slot from currentView to bufferView with a horizontal slide. The
            /// sign of offset follows the direction of travel, and direct mirrors it in
            /// right-to-left layouts. When one side is missing, the whole slot's opacity is
            /// animated instead, so that an empty slot fades in or out.
            /// </summary>
            public void PlayFlipAni(bool rightDir)
            {
                if (currentView == null && bufferView == null)
                    return;

                if (flipAni == null)
                {
                    flipAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                    {
                        DefaultAnimationCurve = AnimationCurve.SinInOut
                    };
                    flipAni.Finished += OnFlipAniFinished;
                }
                // Any flip still running is finished first, so that current and buffer are swapped
                // before the new flip starts. Otherwise the new flip would run against stale
                // views.
                StopFocusChangeAni();

                TNLog.D($"[{Name}] +++++++++++++ currentView: [{currentView}] bufferView: [{bufferView}] Opacity: {Opacity}");
                // The mask stays above both content views while they move.
                maskBG.RaiseToTop();

                float offset = rightDir ? -30 : 30;
                float direct = SystemProperty.Instance.UIDirection == UIDirection.LTR ? 1 : -1;

                flipAni.Clear();
                if (currentView != null)
                {
                    flipAni.AnimateTo(currentView, "PositionX", offset * direct, 0, 833);
                    if (bufferView != null)
                    {
                        flipAni.AnimateTo(currentView, "Opacity", 0.0f, 0, 500);
                    }
                    else
                    {
                        flipAni.AnimateTo(this, "Opacity", 0.0f, 0, 833);
                    }
                }
                if (currentText != null)
                {
                    currentText.RaiseToTop();
                    flipAni.AnimateTo(currentText, "PositionX", offset * direct, 0, 833);
                    flipAni.AnimateTo(currentText, "Opacity", 0.0f, 0, 500);
                }

                if (bufferView != null)
                {
                    bufferView.LowerToBottom();
                    // The incoming view starts on the opposite side and slides to 0, starting 67
                    // ms after the outgoing view begins to leave.
                    bufferView.PositionX = -offset * direct;
                    flipAni.AnimateTo(bufferView, "PositionX", 0.0f, 67, 900);
                    if (currentView != null)
                    {
                        flipAni.AnimateTo(bufferView, "Opacity", 1.0f, 67, 900);
                    }
                    else
                    {
                        bufferView.Opacity = 1.0f;
                        flipAni.AnimateTo(this, "Opacity", 1.0f, 67, 900);
                    }
                }
                if (bufferText != null)
                {
                    if (flagTextEnabled)
                    {
                        bufferText.PositionX = -offset * direct;
                        flipAni.AnimateTo(bufferText, "PositionX", 0.0f, 67, 900);
                        flipAni.AnimateTo(bufferText, "Opacity", 1.0f, 67, 900);
                    }
                    else
                    {
                        bufferText.PositionX = 0;
                    }
                }

                flipAni.Play();
            }

            public void StopFocusChangeAni()
            {
                if (flipAni != null && flipAni.State == AnimationPlayer.States.Playing)
                {
                    // StopFinal together with a manual finish call applies the swap at once.
                    // Clearing first keeps the finish call from animating anything left over.
                    flipAni.Stop(AnimationPlayer.EndActions.StopFinal);
                    flipAni.Clear();
                    OnFlipAniFinished(flipAni, new EventArgs());
                }
            }

            /// <summary>
            /// Swaps the current and buffer pairs for view, text and item. The old view is taken
            /// out of content but is not unloaded, so it can be reused as the next buffer.
            /// </summary>
            private void OnFlipAniFinished(object sender, EventArgs e)
            {
                View view = currentView;
                currentView = bufferView;
                bufferView = view;
                if (bufferView != null)
                {
                    // The old view is only detached here. LoadBufferItem adds it back when the
                    // same item is buffered again.
                    content.Remove(bufferView);
                }

                TextLabel text = currentText;
                currentText = bufferText;
                bufferText = text;
                BannerItem item = attachedItem;
                attachedItem = bufferedItem;
                bufferedItem = item;
                TNLog.D($"[{Name}] ------- currentView: [{currentView}] bufferView: [{bufferView}]");
            }

            public bool EnableText
            {
                set
                {
                    TNLog.D($"[{Name}] value: {value}");

                    // This return makes repeated sets a no-op, so a running fade is not restarted.
                    if (flagTextEnabled == value)
                        return;

                    flagTextEnabled = value;

                    if (currentText != null)
                    {
                        if (textOpacityAni == null)
                        {
                            textOpacityAni = new AnimationPlayer(500, AnimatorType.NUIAnimator)
                            {
                                DefaultAnimationCurve = AnimationCurve.SinInOut
                            };
                        }
                        else if (textOpacityAni.State == AnimationPlayer.States.Playing)
                        {
                            textOpacityAni.Stop(AnimationPlayer.EndActions.Cancel);
                        }

                        textOpacityAni.Clear();
                        textOpacityAni.AnimateTo(currentText, "Opacity", value ? 1f : 0f);
                        textOpacityAni.Play();
                    }
                }
            }
        }
        #endregion // structures

        #region enums

        /// <summary>
        /// The BannerEvent type
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief The BannerEvent type
         * @since_tizen 10 (API level 10)
         */
        public enum BannerEventType
        {
            /// <summary>
            /// The event type of focus changed
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            FocusChange,
            /// <summary>
            /// The event type of item selected
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            ItemSelected,
            /// <summary>
            /// The event type of the pointer over an item
            /// </summary>
            Hover
        }

        /// <summary>
        /// The motion type of Banner
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief The motion type of Banner
         * @since_tizen 10 (API level 10)
         */
        public enum BannerMotionType
        {
            /// <summary>
            /// The press feedback motion which contains stroke zoom, text fade out and in, background blink.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The press feedback motion which contains stroke zoom, text fade out and in,
             *  background blink.
             * @since_tizen 10 (API level 10)
             */
            PRESS_FEEDBACK,
            /// <summary>
            /// The selected action which contains wiper action, advertize or music text fade out!
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The selected action which contains wiper action, advertize or music text fade
             *  out!
             * @since_tizen 10 (API level 10)
             */
            SELECT,
            /// <summary>
            /// The returned action of other component LongPress!
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            /**
             * @brief The returned action of other component LongPress!
             * @since_tizen 10 (API level 10)
             */
            RETURN
        }
        #endregion

        /// <summary>
        /// The offset height to the top of banner. After the screen rotates from portrait to
        /// landscape, you need to set the top offset.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief The offset height to the top of banner.
         * @since_tizen 10 (API level 10)
         */
        public float ListPositionY
        {
            get
            {
                return topPadding;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                topPadding = value;

                if (itemGroup != null)
                {
                    itemGroup.PositionY = value;
                }
            }
        }

        /// <summary>
        /// The height of text.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief The height of text.
         * @since_tizen 10 (API level 10)
         */
        public float TextSpacing
        {
            get
            {
                return textSpacing;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                textSpacing = value;

                foreach (LayoutItem li in layoutItemList)
                {
                    li.currentText.PositionY = value;
                    li.bufferText.PositionY = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the spacing between normal items of Banner
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>When access to this property before it is set
        /// and the default value will be returned</remarks>
        /**
         * @brief The spacing between normal items of Banner.
         * @since_tizen 10 (API level 10)
         */
        public int NormalItemSpacing
        {
            get
            {
                return normalItemSpacing ?? 0;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                normalItemSpacing = value;
            }
        }

        /// <summary>
        /// Gets and sets the focus item space of Banner
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>When access to this property before it is set
        /// and the default value will be returned</remarks>
        /**
         * @brief The spacing between focus item of Banner.
         * @since_tizen 10 (API level 10)
         */
        public int FocusItemSpacing
        {
            get
            {
                return focusItemSpacing ?? 0;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                focusItemSpacing = value;
            }
        }

        /// <summary>
        /// Gets and sets the scale factor of focus item
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>When access to this property before it is set
        /// and the default value will be returned</remarks>
        /**
         * @brief The scale factor of focus item.
         * @since_tizen 10 (API level 10)
         */
        public float FocusItemScaleFactor
        {
            get
            {
                return focusItemScaleFactor ?? 1.0f;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                focusItemScaleFactor = value;
            }
        }

        /// <summary>
        /// Gets and sets the scale factor of normal item
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>When access to this property before it is set
        /// and the default value will be returned</remarks>
        /**
         * @brief The scale factor of normal item.
         * @since_tizen 10 (API level 10)
         */
        public float NormalItemScaleFactor
        {
            get
            {
                return normalItemScaleFactor ?? 1.0f;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                normalItemScaleFactor = value;
            }
        }

        /// <summary>
        /// Gets and sets whether the mask is need
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// Default value is <c>true</c>
        /// </remarks>
        /**
         * @brief Whether the mask is need.
         * @since_tizen 10 (API level 10)
         */
        public bool EnableMask
        {
            get
            {
                return flagMask;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagMask = value;

                for (int i = 0; i < layoutItemList.Count; i++)
                {
                    LayoutItem layoutItem = layoutItemList[i];
                    if (layoutItem != null)
                    {
                        if (value)
                        {
                            layoutItem.maskBG.Show();
                        }
                        else
                        {
                            layoutItem.maskBG.Hide();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets whether the press feedback effect is need
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// Default value is <c>true</c>
        /// </remarks>
        /**
         * @brief Whether the press feedback effect is need.
         * @since_tizen 10 (API level 10)
         */
        public bool EnableSelectMotion
        {
            get
            {
                return flagPressFeedback;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagPressFeedback = value;
            }
        }

        /// <summary>
        /// Gets and sets whether the navigation remind effect is need
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// Default value is <c>false</c>
        /// </remarks>
        /**
         * @brief Whether the navigation remind effect is need.
         * @details Navigation remind effect.
         * @since_tizen 10 (API level 10)
         */
        public bool EnableRemind
        {
            get
            {
                return flagRemind;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagRemind = value;
            }
        }

        /// <summary>
        /// Gets whether the auto scroll is enabled
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// Default value is <c>true</c>
        /// </remarks>
        /**
         * @brief Whether the auto scroll is enabled.
         * @since_tizen 10 (API level 10)
         */
        public bool EnableAutoScroll
        {
            get
            {
                return flagAutoScroll;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagAutoScroll = value;

                if (scrollTimer != null)
                {
                    if (value)
                    {
                        scrollTimer.Start();
                    }
                    else
                    {
                        scrollTimer.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// The interval time of auto scroll!
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief The interval of auto scroll.
         * @since_tizen 10 (API level 10)
         */
        public uint ScrollTimeInterval
        {
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                if (value == 0)
                    return;

                if (scrollTimer == null)
                {
                    scrollTimer = new Timer(value);
                    scrollTimer.Tick += OnScrollTimerTick;
                }
                else if (scrollTimer.Interval != value)
                {
                    scrollTimer.Interval = value;
                }

                if (flagAutoScroll)
                {
                    scrollTimer.Start();
                }
            }
        }

        /// <summary>
        /// Gets and sets whether the loop navigation effect is need
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// Default value is <c>true</c>
        /// </remarks>
        /**
         * @brief Whether the loop navigation effect is need.
         * @since_tizen 10 (API level 10)
         */
        public bool EnableLoop
        {
            get
            {
                return flagLoop;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagLoop = value;
            }
        }

        /// <summary>
        /// Set the index of focus item
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Sets the index of Focus Item.
         * @since_tizen 10 (API level 10)
         * @param[in] itemIndex - The index of Focus item in the Item group.
         * @param[in] groupIndex - The index of the Focus Item Group.
         */
        public void SetFoucsItemIndex(int itemIndex, int groupIndex = 0)
        {
            TNLog.I($"Set Focus to item {itemIndex} of group {groupIndex}, IsFocused: {IsFocused}");

            // The index is checked against the bridge's counts. Without a bridge the call is
            // ignored.
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                TNLog.W($"Invalid item index {itemIndex} group index {groupIndex}");
                return;
            }

            if (groupIndex == focusGroupIndex && itemIndex == focusItemIndex)
            {
                TNLog.W($"Already focused");
                return;
            }

            // The flip direction comes from ordering by group and then by item, not from the
            // shortest path around the loop.
            bool rightDir = true;
            if (groupIndex < focusGroupIndex)
            {
                rightDir = false;
            }
            else if (groupIndex == focusGroupIndex)
            {
                if (itemIndex < focusItemIndex)
                {
                    rightDir = false;
                }
            }

            SetFocus(groupIndex, itemIndex, rightDir);
        }

        /// <summary>
        /// Gets the index of Focus Item
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <param name="groupIndex">The index of the Focus Item Group.</param>
        /// <param name="itemIndex">The index of Focus item in the Item group.</param>
        /**
         * @brief Gets the index of Focus Item.
         * @since_tizen 10 (API level 10)
         * @param[out] itemIndex - The index of Focus item in the Item group.
         * @param[out] groupIndex - The index of the Focus Item Group.
         */
        public void GetFocusItemIndex(out int groupIndex, out int itemIndex)
        {
            groupIndex = focusGroupIndex;
            itemIndex = focusItemIndex;
        }

        /// <summary>
        /// The size of font.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief The size of font.
         * @since_tizen 10 (API level 10)
         */
        public float TextFontSize
        {
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                textFontSize = value;

                for (int i = 0; i < layoutItemList.Count; i++)
                {
                    LayoutItem layoutItem = layoutItemList[i];
                    if (layoutItem != null)
                    {
                        if (layoutItem.currentText != null)
                        {
                            layoutItem.currentText.PointSize = value;
                        }
                        if (layoutItem.bufferText != null)
                        {
                            layoutItem.bufferText.PointSize = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets whether the text need or not
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// Default value is <c>true</c>
        /// </remarks>
        /**
         * @brief Whether the text need or not for normal item.
         * @since_tizen 10 (API level 10)
         */
        public bool EnableNormalItemText
        {
            get
            {
                return flagNormalText;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagNormalText = value;

                // The loop starts at 1 because slot 0 is the focused slot, whose text is
                // controlled by EnableFocusItemText.
                for (int i = 1; i < layoutItemList.Count; i++)
                {
                    LayoutItem layoutItem = layoutItemList[i];
                    if (layoutItem != null)
                    {
                        layoutItem.EnableText = value;

                        if (layoutItem.currentView is Control view) { view.StateVoiceTouchEnable = value; }
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets whether the text need or not
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// Default value is <c>true</c>
        /// </remarks>
        /**
         * @brief Whether the text need or not for focus item.
         * @since_tizen 10 (API level 10)
         */
        public bool EnableFocusItemText
        {
            get
            {
                return flagFocusText;
            }
            set
            {
                TNLog.I($"[{Name}] value: {value}");
                flagFocusText = value;

                if (layoutItemList.Count == 0)
                    return;

                LayoutItem layoutItem = layoutItemList[0];
                if (layoutItem != null)
                {
                    layoutItem.EnableText = value;
                }
            }
        }

        /// <summary>
        /// Update banner
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <deprecated version="10">
        /// It will be deprecated! Please use PlayMotion() instead!
        /// </deprecated>
        /**
         * @brief Update banner.
         * @since_tizen 10 (API level 10)
         */
        [Obsolete("Please do not use! This will be deprecated! Please use PlayMotion() instead!")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Select()
        {
        }

        /// <summary>
        /// Play MotionAction
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <param name="motionType">The Motion Type of Banner</param>
        /**
         * @brief Play MotionAction
         * @since_tizen 10 (API level 10)
         * @param[in] motionType - The motion type for the action
         */
        public void PlayAnimation(BannerMotionType motionType)
        {
            TNLog.I($"isFocused:{IsFocused} motionType:{motionType} itemIndex: {focusItemIndex} groupIndex: {focusGroupIndex}");

            if (motionType is BannerMotionType.PRESS_FEEDBACK)
            {
                PlayPressFeedbackAni();
            }
            else if (motionType is BannerMotionType.SELECT)
            {
                PlaySelectAni();
            }
            else if (motionType is BannerMotionType.RETURN)
            {
                PlayReturnAni();
            }
        }

        /// <summary>
        /// Update items
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Update items.
         * @since_tizen 10 (API level 10)
         * @param[in] itemIndex - The index of the to be updated item which in the item group
         * @param[in] groupIndex - The index of the item group
         */
        public void UpdateItem(int itemIndex, int groupIndex = 0)
        {
            TNLog.I($"Update item {itemIndex} of group {groupIndex}");

            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                TNLog.W($"Invalid item index {itemIndex} in group {groupIndex}");
                return;
            }

            foreach (var layoutItem in layoutItemList)
            {
                if (layoutItem.attachedItem == null)
                {
                    continue;
                }

                if (layoutItem.attachedItem.groupIndex == groupIndex && layoutItem.attachedItem.itemIndex == itemIndex)
                {
                    bridge.UpdateItem(groupIndex, itemIndex, layoutItem.currentView);
                }
            }
        }

        /// <summary>
        /// This is a Banner event. You can get the information via
        /// this event provided.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Occurs when banner event.
         * @details You can get the information via
         * this event provided.
         * @since_tizen 10 (API level 10)
         */
        #region Event
        public event EventHandler<BannerEventArgs> BannerEvent
        {
            add
            {
                bannerEventHandlers += value;
            }
            remove
            {
                bannerEventHandlers -= value;
            }
        }
        #endregion // Event

        /// <summary>
        /// Set the BannerViewBridge to the Banner
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Set the BannerViewBridge to the Banner
         * @since_tizen 10 (API level 10)
         */
        public void SetBridge(BannerViewBridge bridge)
        {
            if (bridge == null)
                return;

            this.bridge = bridge;

            int groupCount = bridge.GetGroupCount();
            for (int i = 0; i < groupCount; i++)
            {
                int itemCount = bridge.GetItemCount(i);
                BannerItem item = null;
                for (int j = 0; j < itemCount; j++)
                {
                    item = new BannerItem();
                    item.groupIndex = i;
                    item.itemIndex = j;
                    itemList.Add(item);
                }
            }

            if (attrs != null)
            {
                InitializeLayout();
                Load();
                Appear(flagAppearAni, 0, 1, + 0.96f, 1);
            }

            bridge.DataChangeEvent += OnDataChange;
        }

        /// <summary>
        /// Retrieve the BannerViewBridge from the MenuBanner
        /// </summary>
        /// <returns>BannerViewBridge - The Banner View Bridge</returns>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Retrieve the BannerViewBridge from the MenuBanner
         * @since_tizen 10 (API level 10)
         */
        public BannerViewBridge GetBridge()
        {
            return bridge;
        }

        /// <summary>
        /// Moves focus
        /// </summary>
        /// <param name="direction">Direction - The direction of Focus change</param>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Moves focus
         * @since_tizen 10 (API level 10)
         * @param[in] direction - The direction to move the focus to
         */
        public void MoveFocus(Direction direction)
        {
            TNLog.I($"[{Name}] direction: {direction}");

            // Navigation needs at least two items. With 0 or 1 item, keys and pans do nothing.
            if (itemList.Count <= 1)
            {
                TNLog.W($"[{Name}] Don't support move focus, items count: {itemList.Count}");
                return;
            }

            // Keys are mirrored in right-to-left layouts, so that Left still moves toward the
            // visually left neighbour.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                if (Direction.Left == direction)
                {
                    direction = Direction.Right;
                }
                else if (Direction.Right == direction)
                {
                    direction = Direction.Left;
                }
            }

            int index = GetItemIndexInList(focusGroupIndex, focusItemIndex);
            if (index == -1)
            {
                // When there is no valid current focus, the first item of group 0 is focused.
                SetFocus(0, 0);
            }
            else if (Direction.Left == direction)
            {
                // Without looping, focus stops at either end of the list.
                if (index - 1 >= 0 || flagLoop)
                {
                    index = (index - 1 + itemList.Count) % itemList.Count;
                    SetFocus(itemList[index].groupIndex, itemList[index].itemIndex, false);
                }
            }
            else if (Direction.Right == direction)
            {
                if (index + 1 < itemList.Count || flagLoop)
                {
                    index = (index + 1) % itemList.Count;
                    SetFocus(itemList[index].groupIndex, itemList[index].itemIndex);
                }
            }
        }

        /// <summary>
        /// Gets banner content.
        /// </summary>
        /// <param name="index">
        /// Index of banner. 0 indicates focused item, values greater than 0 are to the right
        /// items, values less than 0 are to the left items of banner.
        /// </param>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Gets banner content
         * @since_tizen 10 (API level 10)
         * @param[in] index - Index of banner. 0 indicates focused item, values greater than 0 are to
         *  the right items, values less than 0 are to the left items of banner.
         */
        public View GetLayoutView(int index)
        {
            TNLog.I($"[{Name}] index: {index}");

            // Maps a signed slot offset onto layoutItemList, which is stored as [centre, L1, R1,
            // L2, R2, ...]. For example, index 0 gives 0, index 2 gives 4 (R2) and index -2 gives
            // 3 (L2). An index past the built slots returns null.
            int i = index >= 0 ? 2*index : 2*(-index) - 1;
            if (i < layoutItemList.Count)
            {
                LayoutItem layoutItem = layoutItemList[i];
                if (layoutItem != null)
                {
                    return layoutItem.content;
                }
            }

            return null;
        }

        /// <summary>
        /// Show View with animation.
        /// </summary>
        /// <param name="opacityMotionCurve">Specifies an animation curve for opacity motion.(Default : AnimationCurve.SinInOut70)</param>
        /// <param name="opacityStartTime">The start time of opacity animation from 0ms to 1000ms. (Default : 0ms)</param>
        /// <param name="opacityDuration">The duration time of opacity animation from 0ms to 1000ms. (Default : 500ms)</param>
        /// <param name="opacityStart">The animation starting value of opacity. (Default : 0, from 0 to 1)</param>
        /// <param name="opacityEnd">The animation ending value of opacity. (Default : 1, from 0 to 1)</param>
        /// <param name="scaleMotionCurve">Specifies an animation curve for scale motion.(Default : AnimationCurve.SinInOut70)</param>
        /// <param name="scaleStartTime">The start time of scale animation from 0ms to 1000ms. (Default : 0ms)</param>
        /// <param name="scaleDuration">The duration time of scale animation from 0ms to 1000ms. (Default : 1000ms)</param>
        /// <param name="scaleStart">The animation starting value of scale vector. (Default : { 0.7f, 0.7f, 1f }, from 0.7f to 1)</param>
        /// <param name="scaleEnd">The animation ending value of scale vector. (Default : { 1f,　1f, 1f }, from 1.0f to 1)</param>
        /// <exception cref="InvalidOperationException">Thrown when this View and the Parent do not exist. </exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when the opacityStartTime is out of the range (from 0ms to 1000ms) or opacityDuration is out of the range (from 0ms to 1000ms)
        /// or curMotion type is incorrect or scaleStartTime is out of the range (from 0ms to 1000ms) or scaleDuration is out of the range (from 0ms to 1000ms).</exception>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Show View with animation.
         * @since_tizen 10 (API level 10)
         * @param[in] opacityMotionCurve - Specifies an animation curve for opacity motion.(Default : AnimationCurve.SinInOut70)
         * @param[in] opacityStartTime - The start time of opacity animation from 0ms to 1000ms. (Default : 0ms)
         * @param[in] opacityDuration - The duration time of opacity animation from 0ms to 1000ms. (Default : 500ms)
         * @param[in] opacityStart - The animation starting value of opacity. (Default : 0, from 0 to 1)
         * @param[in] opacityEnd - The animation ending value of opacity. (Default : 1, from 0 to 1)
         * @param[in] scaleMotionCurve - Specifies an animation curve for scale motion.(Default : AnimationCurve.SinInOut70)
         * @param[in] scaleStartTime - The start time of scale animation from 0ms to 1000ms. (Default : 0ms fropm 0ms to 1000ms)
         * @param[in] scaleDuration - The duration time of scale animation from 0ms to 1000ms. (Default : 1000ms)
         * @param[in] scaleStart - The animation starting value of scale vector. (Default : { 0.7f, 0.7f, 1f }, from 0.7 to 1)
         * @param[in] scaleEnd - The animation ending value of scale vector. (Default : { 1f,　1f, 1f })
         * @exception System.InvalidOperationException Thrown when this View and the Parent do not exist.
         * @exception System.ArgumentOutOfRangeException Thrown when the opacityStartTime is out of the range (from 0ms to 1000ms) or opacityDuration is out of the range (from 0ms to 1000ms)
         * or curMotion type is incorrect or scaleStartTime is out of the range (from 0ms to 1000ms) or scaleDuration is out of the range (from 0ms to 1000ms).
         */
        public override void ShowWithAnimation(string opacityMotionCurve = "SinInOut70", int opacityStartTime = 0, int opacityDuration = 1000, float opacityStart = 0, float opacityEnd = 1, string scaleMotionCurve = "SinInOut70", int scaleStartTime = 0, int scaleDuration = 1000, float scaleStart = 0.96f, float scaleEnd = 1)
        {
            TNLog.I($"[{Name}] opacityStart: {opacityStart} opacityEnd: {opacityEnd} scaleStart: {scaleStart} scaleEnd: {scaleEnd}");
            // The base animation runs with equal start and end values, so the visible motion comes
            // from Appear below.
            base.ShowWithAnimation("Basic", 0, 700, 1, 1, "Elastic", 0, 700, 1, 1);
            Appear(true, opacityStart, opacityEnd, scaleStart, scaleEnd);
        }

        /// <summary>
        /// Hide View with animation.
        /// </summary>
        /// <param name="opacityMotionCurve">Specifies an animation curve for opacity motion.(Default : AnimationCurve.Basic)</param>
        /// <param name="opacityStartTime">The start time of opacity animation from 0ms to 1000ms. (Default : 0ms)</param>
        /// <param name="opacityDuration">The duration time of animation from 0ms to 1000ms. (Default : 500ms)</param>
        /// <param name="opacityStart">The animation starting value of opacity. (Default : 1, from 0 to 1)</param>
        /// <param name="opacityEnd">The animation ending value of opacity. (Default : 0, from 0 to 1)</param>
        /// <param name="scaleMotionCurve">Specifies an animation curve for scale motion.(Default : AnimationCurve.Basic)</param>
        /// <param name="scaleStartTime">The start time of scale animation from 0ms to 1000ms. (Default : 0ms)</param>
        /// <param name="scaleDuration">The duration time of animation from 0ms to 1000ms. (Default : 500ms)</param>
        /// <param name="scaleStart">The animation starting value of scale vector. (Default : { 1f, 1f, 1f }, from 1 to 0.7)</param>
        /// <param name="scaleEnd">The animation ending value of scale vector. (Default : { 0.7f,　0.7f, 1f }, from 1 to 0.7)</param>
        /// <param name="autoDestroy">Automatic destruction of View. </param>
        /// <exception cref="InvalidOperationException">Thrown when this View and the Parent do not exist. </exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when the opacityStartTime is out of the range (from 0ms to 1000ms) or opacityDuration is out of the range (from 0ms to 1000ms)
        /// or curMotion type is incorrect or scaleStartTime is out of the range (from 0ms to 1000ms) or scaleDuration is out of the range (from 0ms to 1000ms).</exception>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Hide View with animation.
         * @since_tizen 10 (API level 10)
         * @param[in] opacityMotionCurve - Specifies an animation curve for opacity motion.(Default : AnimationCurve.Basic)
         * @param[in] opacityStartTime - The start time of opacity animation from 0ms to 1000ms. (Default : 0ms)
         * @param[in] opacityDuration - The duration time of animation from 0ms to 1000ms. (Default : 500ms)
         * @param[in] opacityStart - The animation starting value of opacity. (Default : 1, from 0 to 1)
         * @param[in] opacityEnd - The animation ending value of opacity. (Default : 0, from 0 to 1)
         * @param[in] scaleMotionCurve - Specifies an animation curve for scale motion.(Default : AnimationCurve.Basic)
         * @param[in] scaleStartTime - The start time of scale animation from 0ms to 1000ms. (Default : 0ms)
         * @param[in] scaleDuration - The duration time of animation from 0ms to 1000ms. (Default : 500ms)
         * @param[in] scaleStart - The animation starting value of scale vector. (Default : { 1f, 1f, 1f }, from 1 to 0.7)
         * @param[in] scaleEnd - The animation ending value of scale vector. (Default : { 0.7f,　0.7f, 1f }, from 1 to 0.7)
         * @param[in] autoDestroy - Automatic destruction of View.
         * @exception System.InvalidOperationException Thrown when this View and the Parent do not exist.
         * @exception System.ArgumentOutOfRangeException Thrown when the opacityStartTime is out of the range (from 0ms to 1000ms) or opacityDuration is out of the range (from 0ms to 1000ms)
         * or curMotion type is incorrect or scaleStartTime is out of the range (from 0ms to 1000ms), scaleDuration is out of the range (from 0ms to 1000ms).
         */
        public override void HideWithAnimation(string opacityMotionCurve = "Basic", int opacityStartTime = 0, int opacityDuration = 1000, float opacityStart = 1, float opacityEnd = 0, string scaleMotionCurve = "Out", int scaleStartTime = 0, int scaleDuration = 1000, float scaleStart = 1, float scaleEnd = 0.96f, bool autoDestroy = false)
        {
            // The appear animation is jumped to its final values so that the hide animation does
            // not fight a running appear.
            if (appearAni != null && appearAni.State == AnimationPlayer.States.Playing)
            {
                appearAni.Stop(AnimationPlayer.EndActions.StopFinal);
            }

            base.HideWithAnimation(opacityMotionCurve, opacityStartTime, opacityDuration, opacityStart, opacityEnd, scaleMotionCurve, scaleStartTime, scaleDuration, scaleStart, scaleEnd, autoDestroy);
        }

        /// <summary>
        /// OnFocusGained is called when the banner component gains focus
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief OnFocusGained is called when the banner component gains focus.
         * @since_tizen 10 (API level 10)
         */
        public override void OnFocusGained()
        {
            TNLog.I($">>>>>>>>> [{Name}] focusedItem: {focusGroupIndex},{focusItemIndex}");

            // Pending flips are finished first, so that the focus-in animation and the FocusChange
            // call use the final currentView.
            foreach (var layoutItem in layoutItemList)
            {
                layoutItem.StopFocusChangeAni();
            }
            PlayFocusInOutAni(true);

            if (IsItemIndexValid(focusGroupIndex, focusItemIndex))
            {
                if (bridge != null && focusItemView != null)
                {
                    bridge.FocusChange(focusGroupIndex, focusItemIndex, focusItemView, true);
                }
            }

            ResetRemindTimer();
        }

        /// <summary>
        /// OnFocusLost is called when the banner component loses focus
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief OnFocusLost is called when the banner component loses focus.
         * @since_tizen 10 (API level 10)
         */
        public override void OnFocusLost()
        {
            TNLog.I($"[{Name}] <<<<<<<<<");

            // Remind timers and animations are stopped so that idle reminders run only while the
            // banner is focused.
            if (remindTimer != null)
            {
                remindTimer.Stop();
            }
            if (loopRemindTimer != null)
            {
                loopRemindTimer.Stop();
            }
            if (remindAni != null && remindAni.State == AnimationPlayer.States.Playing)
            {
                remindAni.Stop(AnimationPlayer.EndActions.Cancel);
            }
            if (selectedAni != null && selectedAni.State == AnimationPlayer.States.Playing)
            {
                selectedAni.Stop(AnimationPlayer.EndActions.StopFinal);
            }
            if (returnedAni != null && returnedAni.State == AnimationPlayer.States.Playing)
            {
                returnedAni.Stop(AnimationPlayer.EndActions.StopFinal);
            }

            foreach (var layoutItem in layoutItemList)
            {
                layoutItem.StopFocusChangeAni();
            }
            PlayFocusInOutAni(false);

            if (IsItemIndexValid(focusGroupIndex, focusItemIndex))
            {
                if (bridge != null && focusItemView != null)
                {
                    bridge.FocusChange(focusGroupIndex, focusItemIndex, focusItemView, false);
                }
            }
        }

        /// <summary>
        /// Disposes the banner and any children on which it
        /// depends. Do not call Dispose of BannerView base class because
        /// It is called inside this Dispose function.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <param name="type">Dispose type</param>
        /**
         * @brief Disposes the banner and any children on which it
         * depends. Do not call Dispose of BannerView base class because
         * It is called inside this Dispose function.
         * @since_tizen 10 (API level 10)
         */
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
                return;

            if (type == DisposeTypes.Explicit)
            {
                // Release your own managed resources here.
                // You should release all of your own disposable objects here.
                if (bridge != null)
                {
                    bridge.DataChangeEvent -= OnDataChange;
                }

                UIDirectionChangedEvent -= OnUIDirectionChagned;

                if (panGestureDetector != null)
                {
                    panGestureDetector.Detected -= OnPanGestureDetected;
                    panGestureDetector.Dispose();
                    panGestureDetector = null;
                }

                if (tapGestureDetector != null)
                {
                    tapGestureDetector.Detected -= OnTapGestureDetected;
                    tapGestureDetector.Dispose();
                    tapGestureDetector = null;
                }

                if (loopRemindTimer != null)
                {
                    loopRemindTimer.Tick -= OnLoopReminderTimer;
                    loopRemindTimer.Stop();
                    loopRemindTimer.Dispose();
                    loopRemindTimer = null;
                }

                if (remindTimer != null)
                {
                    remindTimer.Tick -= OnReminderTimer;
                    remindTimer.Stop();
                    remindTimer.Dispose();
                    remindTimer = null;
                }

                if (remindAni != null)
                {
                    remindAni.Finished -= OnRemindAniFinished;
                    remindAni.Stop(AnimationPlayer.EndActions.Cancel);
                    remindAni.Dispose();
                    remindAni = null;
                }

                if (selectedAni != null)
                {
                    selectedAni.Stop(AnimationPlayer.EndActions.Cancel);
                    selectedAni.Dispose();
                    selectedAni = null;
                }

                if (returnedAni != null)
                {
                    returnedAni.Stop(AnimationPlayer.EndActions.Cancel);
                    returnedAni.Dispose();
                    returnedAni = null;
                }

                if (scrollTimer != null)
                {
                    scrollTimer.Tick -= OnScrollTimerTick;
                    scrollTimer.Stop();
                    scrollTimer.Dispose();
                    scrollTimer = null;
                }

                if (focusInOutAni != null)
                {
                    focusInOutAni.Stop(AnimationPlayer.EndActions.Cancel);
                    focusInOutAni.Dispose();
                    focusInOutAni = null;
                }

                if (appearAni != null)
                {
                    appearAni.Stop(AnimationPlayer.EndActions.Cancel);
                    appearAni.Dispose();
                    appearAni = null;
                }

                // Both views of each slot are handed back to the bridge through UnloadItem before
                // the slot itself is disposed.
                foreach (LayoutItem layoutItem in layoutItemList)
                {
                    UnloadItem(layoutItem);
                    UnloadBufferItem(layoutItem);
                    if (itemGroup != null)
                    {
                        itemGroup.Remove(layoutItem);
                    }
                    layoutItem.Dispose();
                }
                layoutItemList.Clear();

                if (itemGroup != null)
                {
                    this.Remove(itemGroup);
                    itemGroup.Dispose();
                    itemGroup = null;
                }
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Update Control attributes.
        /// </summary>
        /// <remarks>This is called automatically by the Control Set with the given
        /// attributes.</remarks>
        /// <since_tizen> 10 </since_tizen>
        /// <param name="attrs">Style element (attribute) to be applied on BannerView.</param>
        /**
         * @brief Update Control attributes.
         * @since_tizen 10 (API level 10)
         */
        /// @cond internal
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.D($"[{Name}] Width: {SizeWidth} Height: {SizeHeight}");
            // The first update stores the attributes. Values already set through properties take
            // precedence over those attributes. The layout is built here only if SetBridge already
            // ran; otherwise SetBridge builds it.
            if (this.attrs == null)
            {
                // Attr is not set, just set attribute
                this.attrs = attrs;

                Banner.Attributes BannerAttrs = attrs as Banner.Attributes;
                if (BannerAttrs != null)
                {
                    if (normalItemSpacing == null && BannerAttrs.NormalItemSpacing != null)
                    {
                        normalItemSpacing = BannerAttrs.NormalItemSpacing;
                    }

                    if (focusItemSpacing == null && BannerAttrs.FocusItemSpacing != null)
                    {
                        focusItemSpacing = BannerAttrs.FocusItemSpacing;
                    }

                    if (normalItemScaleFactor == null && BannerAttrs.NormalItemScaleFactor != null)
                    {
                        normalItemScaleFactor = BannerAttrs.NormalItemScaleFactor;
                    }

                    if (focusItemScaleFactor == null && BannerAttrs.FocusItemScaleFactor != null)
                    {
                        focusItemScaleFactor = BannerAttrs.FocusItemScaleFactor;
                    }

                    if (normalMaskStrokeColor == null && BannerAttrs.NormalMaskStrokeColor != null)
                    {
                        normalMaskStrokeColor = BannerAttrs.NormalMaskStrokeColor;
                    }

                    if (normalMaskStrokeWidth == null && BannerAttrs.NormalMaskStrokeWidth != null)
                    {
                        normalMaskStrokeWidth = BannerAttrs.NormalMaskStrokeWidth;
                    }

                    normalMaskImageURL = BannerAttrs.NormalMaskImageURL;
                    normalMaskImageBorder = BannerAttrs.NormalMaskImageBorder;
                    normalMaskImageAttrs = BannerAttrs.NormalMaskImageAttrs;

                    if (focusMaskStrokeColor == null && BannerAttrs.FocusMaskStrokeColor != null)
                    {
                        focusMaskStrokeColor = BannerAttrs.FocusMaskStrokeColor;
                    }

                    if (focusMaskStrokeWidth == null && BannerAttrs.FocusMaskStrokeWidth != null)
                    {
                        focusMaskStrokeWidth = BannerAttrs.FocusMaskStrokeWidth;
                    }

                    focusMaskImageURL = BannerAttrs.FocusMaskImageURL;
                    focusMaskImageBorder = BannerAttrs.FocusMaskImageBorder;
                    focusMaskImageAttrs = BannerAttrs.FocusMaskImageAttrs;

                    if (textFontSize == null && BannerAttrs.TextAttrs != null)
                    {
                        textFontSize = BannerAttrs.TextAttrs.PointSize;
                    }

                    if (bridge != null)
                    {
                        InitializeLayout();
                        Load();
                        Appear(flagAppearAni, 0, 1, + 0.96f, 1);
                    }
                }
            }
            else
            {
                // Update attr set by user
                Banner.Attributes currentAttrs = this.attrs as Banner.Attributes;
                Banner.Attributes oldAttrs = currentAttrs;
                Banner.Attributes newAttrs = attrs as Banner.Attributes;
                if (currentAttrs != null && newAttrs != null)
                {
                    // On later updates, only the first changed mask source in each group is
                    // applied, checked in the order attrs, URL, stroke. Slot 0 gets the focus mask
                    // only while the banner is focused; otherwise it is grouped with the normal
                    // slots.
                    if (flagMask && layoutItemList.Count > 0)
                    {
                        if (newAttrs.FocusMaskImageAttrs != null && newAttrs.FocusMaskImageAttrs.ResourceURL != null)
                        {
                            TNLog.D($"Update focusMaskImageAttrs.ResourceURL: {newAttrs.FocusMaskImageAttrs.ResourceURL} Opacity: {newAttrs.FocusMaskImageAttrs.Opacity}");
                            oldAttrs.FocusMaskImageAttrs = focusMaskImageAttrs = newAttrs.FocusMaskImageAttrs;
                            if (IsFocused)
                            {
                                ApplyAttributes(layoutItemList[0].maskBG, focusMaskImageAttrs);
                            }
                        }
                        else if (newAttrs.FocusMaskImageURL != null && !newAttrs.FocusMaskImageURL.Equals(oldAttrs.FocusMaskImageURL))
                        {
                            TNLog.D($"Update FocusMaskImageURL: {newAttrs.FocusMaskImageURL}");
                            oldAttrs.FocusMaskImageURL = focusMaskImageURL = newAttrs.FocusMaskImageURL;
                            oldAttrs.FocusMaskImageBorder = focusMaskImageBorder = newAttrs.FocusMaskImageBorder;
                            if (IsFocused)
                            {
                                layoutItemList[0].maskBG.ResourceUrl = focusMaskImageURL;
                                layoutItemList[0].maskBG.Border = focusMaskImageBorder;
                            }
                        }
                        else if ((newAttrs.FocusMaskStrokeColor != null && !newAttrs.FocusMaskStrokeColor.Equals(oldAttrs.FocusMaskStrokeColor)) ||
                            (newAttrs.FocusMaskStrokeWidth != null && !newAttrs.FocusMaskStrokeWidth.Equals(oldAttrs.FocusMaskStrokeWidth)))
                        {
                            oldAttrs.FocusMaskStrokeColor = focusMaskStrokeColor = newAttrs.FocusMaskStrokeColor;
                            oldAttrs.FocusMaskStrokeWidth = focusMaskStrokeWidth = newAttrs.FocusMaskStrokeWidth;
                            if (IsFocused)
                            {
                                PropertyMap focusBG = new PropertyMap();
                                PropertyMap prop = focusBG.Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.Border)).
                                    Add(BorderVisualProperty.Color, new PropertyValue(focusMaskStrokeColor)).
                                    Add(BorderVisualProperty.Size, new PropertyValue(focusMaskStrokeWidth ?? 1f));
                                layoutItemList[0].maskBG.Image = focusBG;
                            }
                        }

                        // When the banner is focused, slot 0 shows the focus mask, so normal masks
                        // start from slot 1.
                        int index = IsFocused ? 1 : 0;
                        if (newAttrs.NormalMaskImageAttrs != null && newAttrs.NormalMaskImageAttrs.ResourceURL != null)
                        {
                            TNLog.D($"Update normalMaskImageAttrs.ResourceURL: {newAttrs.NormalMaskImageAttrs.ResourceURL} Opacity: {newAttrs.NormalMaskImageAttrs.Opacity}");
                            oldAttrs.NormalMaskImageAttrs = normalMaskImageAttrs = newAttrs.NormalMaskImageAttrs;
                            for (int i = index; i < layoutItemList.Count; i++)
                            {
                                ApplyAttributes(layoutItemList[i].maskBG, normalMaskImageAttrs);
                            }
                        }
                        else if (newAttrs.NormalMaskImageURL != null && !newAttrs.NormalMaskImageURL.Equals(oldAttrs.NormalMaskImageURL))
                        {
                            TNLog.D($"Update NormalMaskImageURL: {newAttrs.NormalMaskImageURL}");
                            oldAttrs.NormalMaskImageURL = normalMaskImageURL = newAttrs.NormalMaskImageURL;
                            oldAttrs.NormalMaskImageBorder = normalMaskImageBorder = newAttrs.NormalMaskImageBorder;
                            for (int i = index; i < layoutItemList.Count; i++)
                            {
                                layoutItemList[i].maskBG.ResourceUrl = normalMaskImageURL;
                                layoutItemList[i].maskBG.Border = normalMaskImageBorder;
                            }
                        }
                        else if ((newAttrs.NormalMaskStrokeColor != null && !newAttrs.NormalMaskStrokeColor.Equals(oldAttrs.NormalMaskStrokeColor)) ||
                            (newAttrs.NormalMaskStrokeWidth != null && !newAttrs.NormalMaskStrokeWidth.Equals(oldAttrs.NormalMaskStrokeWidth)))
                        {
                            oldAttrs.NormalMaskStrokeColor = normalMaskStrokeColor = newAttrs.NormalMaskStrokeColor;
                            oldAttrs.NormalMaskStrokeWidth = normalMaskStrokeWidth = newAttrs.NormalMaskStrokeWidth;
                            for (int i = index; i < layoutItemList.Count; i++)
                            {
                                PropertyMap normalBG = new PropertyMap();
                                PropertyMap prop = normalBG.Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.Border)).
                                    Add(BorderVisualProperty.Color, new PropertyValue(normalMaskStrokeColor)).
                                    Add(BorderVisualProperty.Size, new PropertyValue(normalMaskStrokeWidth ?? 1f));
                                layoutItemList[i].maskBG.Image = normalBG;
                            }
                        }
                    }

                    if (newAttrs.TextAttrs != null)
                    {
                        foreach (var layoutItem in layoutItemList)
                        {
                            // The stored font size is written into the shared TextAttrs, so it
                            // overrides any PointSize in the new attributes.
                            newAttrs.TextAttrs.PointSize = textFontSize;
                            ApplyAttributes(layoutItem.currentText, newAttrs.TextAttrs);
                            ApplyAttributes(layoutItem.bufferText, newAttrs.TextAttrs);
                        }
                    }
                }
            }
        }
        /// @endcond

        private void InitializeLayout()
        {
            // Slots are built once. Both a bridge and attributes are required, and the normal size
            // of item (0,0) is used for every slot.
            if (bridge == null || attrs == null || bridge.GetGroupCount() == 0)
                return;

            if (layoutItemList.Count != 0)
                return;

            TNLog.I($"[{Name}] Create layout items.");
            Size size = bridge.GetNormalSize(0, 0);
            float width = 0;
            float offset = 0;

            int i = 0;
            // The spacing depends on focus at the time the slots are built. PlayFocusInOutAni
            // recomputes rect.X later whenever focus changes.
            float itemSpacing = IsFocused ? focusItemSpacing ?? 0 : normalItemSpacing ?? 0;
            TNLog.I($"[{Name}] itemSpacing: {itemSpacing}.focusItemSpacing: {focusItemSpacing} normalItemSpacing: {normalItemSpacing}");
            // Slot pairs are added until the summed slot widths and spacing reach the banner
            // width, so there is always a centre slot and often pairs on both sides. If SizeWidth
            // is 0 or smaller, only the centre slot is created.
            do
            {
                if (i == 0)
                {
                    LayoutItem layoutItem = new LayoutItem()
                    {
                        Name = "LayoutItem-M",
                        Size = size
                    };
                    InitLayoutItem(layoutItem);
                    layoutItem.EnableText = flagFocusText;
                    itemGroup.Add(layoutItem);
                    layoutItem.rect.Width = size.Width;
                    layoutItem.rect.Height = size.Height;
                    layoutItemList.Add(layoutItem);

                    width += size.Width;
                    layoutItem.layoutIndex = 0;

                    // Each slot is attached to the tap detector so that OnTapGestureDetected
                    // receives the LayoutItem and can read its layoutIndex.
                    tapGestureDetector.Attach(layoutItem);

                    if (IsFocused)
                    {
                        if (flagMask)
                        {
                            if (focusMaskImageAttrs != null)
                            {
                                ApplyAttributes(layoutItem.maskBG, focusMaskImageAttrs);
                            }
                            else if (focusMaskImageURL != null)
                            {
                                layoutItem.maskBG.ResourceUrl = focusMaskImageURL;
                                layoutItem.maskBG.Border = focusMaskImageBorder;
                            }
                            else if (focusMaskStrokeColor != null)
                            {
                                PropertyMap focusBG = new PropertyMap();
                                PropertyMap prop = focusBG.Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.Border)).
                                    Add(BorderVisualProperty.Color, new PropertyValue(focusMaskStrokeColor)).
                                    Add(BorderVisualProperty.Size, new PropertyValue(focusMaskStrokeWidth ?? 1f));
                                layoutItem.maskBG.Image = focusBG;
                            }
                        }

                        // This extra offset pushes the neighbours out by half the growth of each
                        // scaled item, so they do not overlap. For example, with a width of 400,
                        // focus scale 1.2 and normal scale 1.0, the offset is (int)(400*0.2/2) =
                        // 40.
                        offset = (int)(size.Width*(FocusItemScaleFactor-1)/2);
                        offset += (int)(size.Width*(NormalItemScaleFactor-1)/2);
                        TNLog.D($"[{Name}] offset: {offset}.");
                    }
                }
                else
                {
                    LayoutItem layoutItemL = new LayoutItem()
                    {
                        Name = "LayoutItem-L"+i,
                        Size = size
                    };
                    InitLayoutItem(layoutItemL);
                    layoutItemL.EnableText = flagNormalText;
                    itemGroup.Add(layoutItemL);
                    layoutItemL.rect.Width = size.Width;
                    layoutItemL.rect.Height = size.Height;
                    // The left slots sit at negative X and the right slots at positive X. For
                    // example, with width 400, spacing 20, offset 40 and i = 1, X is -460 on the
                    // left and +460 on the right.
                    layoutItemL.rect.X = -(size.Width + itemSpacing)*i - offset;
                    layoutItemList.Add(layoutItemL);

                    width += size.Width;
                    layoutItemL.layoutIndex = -i;
                    tapGestureDetector.Attach(layoutItemL);

                    LayoutItem layoutItemR = new LayoutItem()
                    {
                        Name = "LayoutItem-R"+i,
                        Size = size
                    };
                    InitLayoutItem(layoutItemR);
                    layoutItemR.EnableText = flagNormalText;
                    itemGroup.Add(layoutItemR);
                    layoutItemR.rect.Width = size.Width;
                    layoutItemR.rect.Height = size.Height;
                    layoutItemR.rect.X = (size.Width + itemSpacing)*i + offset;
                    layoutItemList.Add(layoutItemR);

                    width += size.Width;
                    layoutItemR.layoutIndex = i;
                    tapGestureDetector.Attach(layoutItemR);
                }
                i++;

                width += itemSpacing * 2;
            } while (width < SizeWidth);
        }

        private void InitLayoutItem(LayoutItem layoutItem)
        {
            if (layoutItem == null || bridge == null || attrs == null)
                return;

            Banner.Attributes BannerAttrs = attrs as Banner.Attributes;
            if (BannerAttrs != null)
            {
                if (flagMask)
                {
                    if (normalMaskImageAttrs != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] normalMaskImageAttrs..ResourceURL: {normalMaskImageAttrs.ResourceURL} Opacity: {normalMaskImageAttrs.Opacity}");
                        ApplyAttributes(layoutItem.maskBG, normalMaskImageAttrs);
                    }
                    else if (normalMaskImageURL != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] normalMaskImageURL: {normalMaskImageURL}");
                        layoutItem.maskBG.ResourceUrl = normalMaskImageURL;
                        layoutItem.maskBG.Border = normalMaskImageBorder;
                    }
                    else if (normalMaskStrokeColor != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] NormalMaskStroke Color: ({normalMaskStrokeColor.R}, {normalMaskStrokeColor.G}, {normalMaskStrokeColor.B}, {normalMaskStrokeColor.A}) Width: {normalMaskStrokeWidth}");
                        PropertyMap normalBG = new PropertyMap();
                        PropertyMap prop = normalBG.Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.Border)).
                            Add(BorderVisualProperty.Color, new PropertyValue(normalMaskStrokeColor)).
                            Add(BorderVisualProperty.Size, new PropertyValue(normalMaskStrokeWidth ?? 1f));
                        layoutItem.maskBG.Image = normalBG;
                    }
                    layoutItem.maskBG.Show();
                }

                layoutItem.currentText.PositionY = textSpacing;
                layoutItem.bufferText.PositionY = textSpacing;

                if (BannerAttrs.TextAttrs != null)
                {
                    // This writes into the attributes object itself, so every slot gets the same
                    // font size.
                    BannerAttrs.TextAttrs.PointSize = textFontSize;
                    ApplyAttributes(layoutItem.currentText, BannerAttrs.TextAttrs);
                    ApplyAttributes(layoutItem.bufferText, BannerAttrs.TextAttrs);
                }
            }
        }

        private void Initialize()
        {
            // Side slots that extend past the banner's edges are clipped.
            ClippingMode = ClippingModeType.ClipToBoundingBox;

            // Set Item Group
            itemGroup = new View()
            {
                Name = "ItemGroup",
                ParentOrigin = ParentOrigin.TopCenter,
                PivotPoint = PivotPoint.TopCenter,
                PositionUsesPivotPoint = true,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FitToChildren
            };
            Add(itemGroup);

            UIDirectionChangedEvent += OnUIDirectionChagned;

            // Set Horizontal PanGesture for navigator
            panGestureDetector = new PanGestureDetector();
            panGestureDetector.AddDirection(PanGestureDetector.DirectionHorizontal);
            panGestureDetector.Attach(itemGroup);
            panGestureDetector.Detected += OnPanGestureDetected;

            // Set TapGesture for layout items
            tapGestureDetector = new TapGestureDetector();
            tapGestureDetector.Detected += OnTapGestureDetected;
        }

        private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            if (e.PanGesture.State == Gesture.StateType.Started)
            {
            }
            else if (e.PanGesture.State == Gesture.StateType.Finished)
            {
                TNLog.I($"*Pan* State:{e.PanGesture.State} Displacement.x:{e.PanGesture.Displacement.X} " +
                    $"Velocity.x:{e.PanGesture.Velocity.X} ScreenPosition.x:{e.PanGesture.ScreenPosition.X}");

                // A leftward swipe (negative velocity) moves focus to the next item, the same way
                // a left-to-right carousel is dragged. A velocity of exactly zero does nothing.
                if (e.PanGesture.Velocity.X < 0)
                {
                    MoveFocus(Direction.Right);
                }
                else if (e.PanGesture.Velocity.X > 0)
                {
                    MoveFocus(Direction.Left);
                }
            }
        }

        private void OnTapGestureDetected(object source, TapGestureDetector.DetectedEventArgs e)
        {
            if (e.View is LayoutItem layoutItem)
            {
                TNLog.I($"*Tap* {layoutItem.Name} layoutItem.layoutIndex: {layoutItem.layoutIndex}");

                int index = GetItemIndexInList(focusGroupIndex, focusItemIndex);
                // The layoutIndex of the tapped slot is a signed offset from the focused item, and
                // adding itemList.Count keeps the sum non-negative before the modulo. With 5
                // items, focus at 0 and a tap on L1 (-1), this gives (0 - 1 + 5) % 5 = 4, so the
                // tap wraps to the last item whatever the loop flag says.
                index = (index + layoutItem.layoutIndex + itemList.Count) % itemList.Count;
                int groupIndex = itemList[index].groupIndex;
                int itemIndex = itemList[index].itemIndex;
                TouchFocusManager.Instance.SetFocus(this, groupIndex, itemIndex);

                BannerEventArgs eventArgs = new BannerEventArgs();
                eventArgs.EventType = BannerEventType.ItemSelected;
                eventArgs.param[0] = groupIndex;
                eventArgs.param[1] = itemIndex;
                bannerEventHandlers?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// Called when Banner's OnKey event is triggered to the special BannerView
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <param name="key">The key event to be processed.</param>
        /**
         * @brief Called when Banner's OnKey event is triggered to the special BannerView
         * @since_tizen 10 (API level 10)
         * @param[in] key - The key event to be processed
         */
        public override bool OnKey(Key key)
        {
            if (key.State != Key.StateType.Down)
                return false;

            switch (key.KeyPressedName)
            {
                case "Return":
                    // Selection by the Return key is only reported while the press feedback effect
                    // is enabled. The key is never consumed, because OnKey always returns false.
                    if (flagPressFeedback)
                    {
                        AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                        PlayPressFeedbackAni();

                        BannerEventArgs eventArgs = new BannerEventArgs();
                        eventArgs.EventType = BannerEventType.ItemSelected;
                        eventArgs.param[0] = focusGroupIndex;
                        eventArgs.param[1] = focusItemIndex;
                        bannerEventHandlers?.Invoke(this, eventArgs);
                    }
                    break;
            }

            return false;
        }

        private bool IsGroupIndexValid(int groupIndex)
        {
            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return false;
            }

            int groupCount = bridge.GetGroupCount();
            return groupIndex >= 0 && groupIndex < groupCount;
        }

        private bool IsItemIndexValid(int groupIndex, int itemIndex)
        {
            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return false;
            }

            if (!IsGroupIndexValid(groupIndex))
            {
                TNLog.W($"Invalid group index {groupIndex}");
                return false;
            }

            int itemCount = bridge.GetItemCount(groupIndex);
            return itemIndex >= 0 && itemIndex < itemCount;
        }

        private int GetItemIndexInList(int groupIndex, int itemIndex)
        {
            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return -1;
            }

            // This fast path assumes itemList is ordered by group and then by item, so that the
            // item's position is the sum of earlier group counts plus itemIndex. If the entry
            // found there does not match, the method returns -1 and the linear scan below is never
            // reached.
            int i = 0;
            int groupCount = bridge.GetGroupCount();
            for (int j = 0; j < groupCount; j++)
            {
                int itemCount = bridge.GetItemCount(j);
                if (j == groupIndex)
                {
                    i = i + itemIndex;
                    if (i >= itemList.Count)
                    {
                        TNLog.W($"Invalid index: {i}, itemList.Count: {itemList.Count} !");
                        return -1;
                    }

                    if (itemList[i].groupIndex != groupIndex || itemList[i].itemIndex != itemIndex)
                    {
                        TNLog.W($"Invalid itemList[{i}].groupIndex: {itemList[i].groupIndex}, "+
                            $"itemList[{i}].itemIndex: {itemList[i].itemIndex} !");
                        return -1;
                    }

                    TNLog.D($"[{Name}] groupIndex: {groupIndex}, itemIndex: {itemIndex} indexInList: {i}/{itemList.Count}");
                    return i;
                }
                i = i + itemCount;
            }

            // This scan runs only when groupIndex was not among the bridge's groups, and it looks
            // for a leftover entry past the counted range.
            for (int j = i; j < itemList.Count; j++)
            {
                if (itemList[j].groupIndex == groupIndex && itemList[j].itemIndex == itemIndex)
                {
                    return j;
                }
            }
            return -1;
        }

        private bool LoadLayoutItems(int groupIndex, int itemIndex)
        {
            TNLog.I($"[{Name}] Reload layout items. groupIndex: {groupIndex}, itemIndex: {itemIndex} layout count: {layoutItemList.Count}");
            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return false;
            }

            if (layoutItemList.Count == 0)
            {
                return false;
            }

            int index = GetItemIndexInList(groupIndex, itemIndex);
            if (index == -1)
            {
                return false;
            }
            TNLog.D($"groupIndex: {groupIndex}, itemIndex: {itemIndex} index: {index}/{itemList.Count}");

            // Looping is turned off for a single item, so that the same item is not loaded into
            // every side slot.
            bool loop = itemList.Count == 1 || !flagLoop ? false : true;

            int j = 0;
            LoadItem(layoutItemList[j++], itemList[index]);
            // Slots are filled in the pair order L1, R1, L2, R2, and j walks layoutItemList in
            // that same order. Neighbour k is wrapped only when looping; otherwise a slot past
            // either end is unloaded. For example, with 5 items, index 0 and looping on, L1 loads
            // item 4 and R1 loads item 1.
            for (int i = 1; i <= layoutItemList.Count/2; i++)
            {
                int k = index - i;
                if (k < 0 && loop)
                {
                    // Adding the count before the modulo keeps k non-negative. For example, with k
                    // = -1 and 5 items, (-1 + 5) % 5 = 4.
                    k = (k + itemList.Count) % itemList.Count;
                }
                TNLog.D($"loop: {loop} L: {k}");
                if (0 <= k)
                {
                    LoadItem(layoutItemList[j++], itemList[k]);
                }
                else
                {
                    UnloadItem(layoutItemList[j++]);
                }

                k = index + i;
                if (k >= itemList.Count && loop)
                {
                    k = k % itemList.Count;
                }
                TNLog.D($"loop: {loop} R: {k}");
                if (k < itemList.Count)
                {
                    LoadItem(layoutItemList[j++], itemList[k]);
                }
                else
                {
                    UnloadItem(layoutItemList[j++]);
                }
            }
            return true;
        }

        private void LoadBufferItems(int groupIndex, int itemIndex)
        {
            TNLog.I($"[{Name}] Reload buffer items. groupIndex: {groupIndex}, itemIndex: {itemIndex} layout count: {layoutItemList.Count}");
            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return;
            }

            if (layoutItemList.Count == 0 || itemList.Count == 0)
            {
                return;
            }

            int index = GetItemIndexInList(groupIndex, itemIndex);
            if (index == -1)
            {
                return;
            }
            TNLog.D($"groupIndex: {groupIndex}, itemIndex: {itemIndex} index: {index}/{itemList.Count}");

            bool loop = itemList.Count == 1 || !flagLoop ? false : true;

            int j = 0;
            LoadBufferItem(layoutItemList[j++], itemList[index]);
            // This uses the same slot order and wrapping as LoadLayoutItems. Here, though, it
            // fills the hidden buffer side, which PlayFlipAni then fades in.
            for (int i = 1; i <= layoutItemList.Count/2; i++)
            {
                int k = index - i;
                if (k < 0 && loop)
                {
                    k = (k + itemList.Count) % itemList.Count;
                }
                TNLog.D($"loop: {loop} L: {k}");
                if (0 <= k)
                {
                    LoadBufferItem(layoutItemList[j++], itemList[k]);
                }
                else
                {
                    UnloadBufferItem(layoutItemList[j++]);
                }

                k = index + i;
                if (k >= itemList.Count && loop)
                {
                    k = k % itemList.Count;
                }
                TNLog.D($"loop: {loop} R: {k}");
                if (k < itemList.Count)
                {
                    LoadBufferItem(layoutItemList[j++], itemList[k]);
                }
                else
                {
                    UnloadBufferItem(layoutItemList[j++]);
                }
            }
        }

        private void Load()
        {
            if (attrs == null)
                return;

            if (bridge.GetGroupCount() == 0)
            {
                return;
            }

            TNLog.I($"[{Name}] Load Items.");
            LoadLayoutItems(focusGroupIndex, focusItemIndex);
            ChangeFocus(focusGroupIndex, focusItemIndex, layoutItemList[0].currentView);
        }

        private void LoadItem(LayoutItem layoutItem, BannerItem item)
        {
            if (layoutItem == null || item == null)
            {
                TNLog.W($"Load {layoutItem} to {item} !");
                return;
            }

            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return;
            }

            // Rebinding the same item is skipped, so a reload keeps views that are already bound.
            if (layoutItem.attachedItem == item)
            {
                TNLog.W($"Item {item.groupIndex},{item.itemIndex} Already attached !");
                return;
            }
            TNLog.D($"[{Name}-{layoutItem.Name}] item groupIndex: {item.groupIndex}, itemIndex: {item.itemIndex}");

            layoutItem.StopFocusChangeAni();

            int viewType = bridge.GetItemType(item.groupIndex, item.itemIndex);
            // Views are reused only between items of the same type; otherwise the old view is
            // unloaded and a new one is requested from the bridge.
            if (layoutItem.currentViewType != viewType)
            {
                UnloadItem(layoutItem);
            }

            if (layoutItem.currentView == null)
            {
                layoutItem.currentView = bridge.GetItemView(item.groupIndex, item.itemIndex);
                if (layoutItem.currentView == null)
                {
                    TNLog.W($"Load item {item.groupIndex},{item.itemIndex} currentView is null !!");
                    return;
                }
                layoutItem.currentViewType = viewType;

                layoutItem.content.Add(layoutItem.currentView);
            }
            else
            {
                bridge.UpdateItem(item.groupIndex, item.itemIndex, layoutItem.currentView);
            }
            layoutItem.maskBG.RaiseToTop();

            layoutItem.currentView.ParentOrigin = ParentOrigin.Center;
            layoutItem.currentView.PivotPoint = PivotPoint.Center;
            layoutItem.currentView.PositionUsesPivotPoint = true;
            // The item view is drawn 60 units wider and 34 units taller than its slot and centred,
            // so it overhangs the slot's edges; the slot's content view clips it to the bounding
            // box.
            layoutItem.currentView.Size = new Size(layoutItem.rect.Width + 60f, layoutItem.rect.Height + 34f);
            if (layoutItem.currentView is Control view)
            {
                view.VoiceIndex.TargetControl = this;
                view.VoiceIndex.IndexOfXAxis = item.groupIndex;
                view.VoiceIndex.IndexOfYAxis = item.itemIndex;
                // Side items lose voice and touch targeting when normal text is hidden.
                if (layoutItem != layoutItemList[0] && !flagNormalText) { view.StateVoiceTouchEnable = false; }
                else { view.StateVoiceTouchEnable = true; }
                TNLog.I($"{string.Format($"[Name : {Name}] item {view.Name} on {layoutItem.Name} StateVoiceTouchEnable set to {view.StateVoiceTouchEnable}")}");
            }
            else
            {
                TNLog.I($"{string.Format($"[Name : {Name}] Item view is not Control class")}");
            }

            string text = bridge.GetTextString(item.groupIndex, item.itemIndex);
            if (text != null)
            {
                layoutItem.currentText.Text = text;
                // The text is shown only if the matching flag (focus or normal) allows it for this
                // item's role.
                if ((item.groupIndex == focusGroupIndex && item.itemIndex == focusItemIndex
                    && flagFocusText) ||
                    ((item.groupIndex != focusGroupIndex || item.itemIndex != focusItemIndex)
                    && flagNormalText))
                {
                    layoutItem.currentText.Opacity = 1.0f;
                }
                else
                {
                    layoutItem.currentText.Opacity = 0.0f;
                }
            }
            else
            {
                layoutItem.currentText.Opacity = 0.0f;
            }

            layoutItem.attachedItem = item;
        }

        private void LoadBufferItem(LayoutItem layoutItem, BannerItem item)
        {
            if (layoutItem == null || item == null)
            {
                TNLog.W($"Load {layoutItem} to {item} !");
                return;
            }

            if (bridge == null)
            {
                TNLog.W("AmbientBannerBridge object is null !");
                return;
            }

            // When the same item is already buffered, its view is added back to content, because
            // the last flip detached it.
            if (layoutItem.bufferedItem == item)
            {
                TNLog.W($"Item {item.groupIndex},{item.itemIndex} Already attached !");
                if (layoutItem.bufferView != null)
                {
                    layoutItem.content.Add(layoutItem.bufferView);
                }
                return;
            }
            TNLog.D($"[{Name}-{layoutItem.Name}] item groupIndex: {item.groupIndex}, itemIndex: {item.itemIndex}");

            layoutItem.StopFocusChangeAni();

            int viewType = bridge.GetItemType(item.groupIndex, item.itemIndex);
            if (layoutItem.bufferViewType != viewType)
            {
                UnloadBufferItem(layoutItem);
            }

            if (layoutItem.bufferView == null)
            {
                layoutItem.bufferView = bridge.GetItemView(item.groupIndex, item.itemIndex);
                if (layoutItem.bufferView == null)
                {
                    TNLog.W($"Load item {item.groupIndex},{item.itemIndex} bufferView is null !!");
                    return;
                }
                layoutItem.bufferViewType = viewType;
            }
            else
            {
                bridge.UpdateItem(item.groupIndex, item.itemIndex, layoutItem.bufferView);
            }
            layoutItem.content.Add(layoutItem.bufferView);

            layoutItem.bufferView.ParentOrigin = ParentOrigin.Center;
            layoutItem.bufferView.PivotPoint = PivotPoint.Center;
            layoutItem.bufferView.PositionUsesPivotPoint = true;
            layoutItem.bufferView.Size = new Size(layoutItem.rect.Width + 60f, layoutItem.rect.Height + 34f);
            // The buffer view starts hidden, and PlayFlipAni fades it in.
            layoutItem.bufferView.Opacity = 0.0f;
            if (layoutItem.bufferView is Control view)
            {
                view.VoiceIndex.TargetControl = this;
                view.VoiceIndex.IndexOfXAxis = item.groupIndex;
                view.VoiceIndex.IndexOfYAxis = item.itemIndex;
                if (layoutItem != layoutItemList[0] && !flagNormalText) { view.StateVoiceTouchEnable = false; }
                else { view.StateVoiceTouchEnable = true; }
                TNLog.I($"{string.Format($"[Name : {Name}] item {view.Name} on {layoutItem.Name} StateVoiceTouchEnable set to {view.StateVoiceTouchEnable}")}");
            }
            else
            {
                TNLog.I($"{string.Format($"[Name : {Name}] Item view is not Control class")}");
            }

            string text = bridge.GetTextString(item.groupIndex, item.itemIndex);
            if (text != null)
            {
                layoutItem.bufferText.Text = text;
            }

            layoutItem.bufferedItem = item;
        }

        private void UnloadItem(LayoutItem layoutItem)
        {
            if (layoutItem != null && layoutItem.currentView != null)
            {
                TNLog.D($"[{Name}-{layoutItem.Name}] currentView: {layoutItem.currentView?.Name}");
                layoutItem.content.Remove(layoutItem.currentView);
                if (layoutItem.attachedItem != null)
                {
                    TNLog.D($"[{Name}] Unload item groupIndex: {layoutItem.attachedItem.groupIndex}, itemIndex: {layoutItem.attachedItem.itemIndex}");
                    // The view is handed back to the bridge only when an item was bound. The slot
                    // then becomes empty, which later makes Appear and the animations skip it.
                    bridge.UnloadItem(layoutItem.attachedItem.groupIndex, layoutItem.attachedItem.itemIndex, layoutItem.currentView);
                    layoutItem.attachedItem = null;
                }
                layoutItem.currentView = null;
            }
        }

        private void UnloadBufferItem(LayoutItem layoutItem)
        {
            if (layoutItem != null && layoutItem.bufferView != null)
            {
                TNLog.D($"[{Name}-{layoutItem.Name}] bufferView: {layoutItem.bufferView?.Name}");
                layoutItem.content.Remove(layoutItem.bufferView);
                if (layoutItem.bufferedItem != null)
                {
                    TNLog.D($"[{Name}] Unload buffered item groupIndex: {layoutItem.bufferedItem.groupIndex}, itemIndex: {layoutItem.bufferedItem.itemIndex}");
                    bridge.UnloadItem(layoutItem.bufferedItem.groupIndex, layoutItem.bufferedItem.itemIndex, layoutItem.bufferView);
                    layoutItem.bufferedItem = null;
                }
                layoutItem.bufferView = null;
            }
        }

        private void Appear(bool flagAni = true,
            float opacityStart = 0, float opacityEnd = 1, float scaleStart = 0.96f, float scaleEnd = 1)
        {
            // When no slots exist yet, the appear animation is saved in a flag so that it can play
            // once the layout is built.
            if (layoutItemList.Count == 0)
            {
                flagAppearAni = true;
                return;
            }

            if (appearAni == null)
            {
                appearAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                {
                    DefaultAnimationCurve = AnimationCurve.SinInOut
                };
            }
            if (appearAni.State == AnimationPlayer.States.Playing)
            {
                return;
            }

            if (focusInOutAni != null && focusInOutAni.State == AnimationPlayer.States.Playing)
            {
                focusInOutAni.Stop(AnimationPlayer.EndActions.StopFinal);
            }

            flagAppearAni = false;
            TNLog.D($"[{Name}] flagAni: {flagAni} opacityStart: {opacityStart} opacityEnd: {opacityEnd} scaleStart: {scaleStart} scaleEnd: {scaleEnd}");
            appearAni.Clear();

            int j = 0;
            LayoutItem layoutItem = layoutItemList[j++];
            float scaleFocus = 1.0f;
            float scaleNormal = 1.0f;
            if (IsFocused)
            {
                if (focusItemScaleFactor != null)
                    scaleFocus = (float)focusItemScaleFactor;
                if (normalItemScaleFactor != null)
                    scaleNormal = (float)normalItemScaleFactor;
            }
            int delay = 0;
            layoutItem.RaiseToTop();
            if (layoutItem.attachedItem != null)
            {
                // For example, with scaleStart 0.96 and focus scale 1.2, the focused slot grows
                // from 1.152 to 1.2 over 1000 ms, and the side slots start after that delay.
                if (!scaleStart.Equals(1))
                {
                    if (flagAni)
                    {
                        layoutItem.Scale = new Vector3((float)scaleFocus * scaleStart, (float)scaleFocus * scaleStart, 1f);
                        appearAni.AnimateTo(layoutItem, "Scale", new Vector3(scaleFocus, scaleFocus, 1), 0, 1000);
                        delay = 1000;
                    }
                    else
                    {
                        layoutItem.Scale = new Vector3(scaleFocus, scaleFocus, 1f);
                    }
                }

                if (!opacityStart.Equals(opacityEnd))
                {
                    if (flagAni)
                    {
                        layoutItem.Opacity = opacityStart;
                        appearAni.AnimateTo(layoutItem, "Opacity", opacityEnd, 0, 1000);
                        delay = 1000;
                    }
                    else
                    {
                        layoutItem.Opacity = opacityEnd;
                    }
                }
            }
            else
            {
                layoutItem.Scale = new Vector3(scaleFocus, scaleFocus, 1f);
            }
            float direct = SystemProperty.Instance.UIDirection == UIDirection.LTR ? 1 : -1;
            for (int i = 1; i <= layoutItemList.Count/2; i++)
            {
                LayoutItem layoutItemL = layoutItemList[j++];
                if (layoutItemL.attachedItem != null)
                {
                    if (flagAni)
                    {
                        // Side slots slide in 180 units from the centre. The offset is mirrored in
                        // right-to-left layouts.
                        layoutItemL.PositionX = (layoutItemL.rect.X + 180) * direct;
                        layoutItemL.Opacity = 0.0f;
                        appearAni.AnimateTo(layoutItemL, "PositionX", layoutItemL.rect.X * direct, delay, delay + 1000);
                        appearAni.AnimateTo(layoutItemL, "Opacity", 1.0f, delay, delay + 1000);
                        if (!scaleNormal.Equals(1))
                        {
                            appearAni.AnimateTo(layoutItemL, "Scale", new Vector3(scaleNormal, scaleNormal, 1), delay, delay + 1000);
                        }
                    }
                    else
                    {
                        layoutItemL.PositionX = layoutItemL.rect.X * direct;
                        layoutItemL.Scale = new Vector3(scaleNormal, scaleNormal, 1f);
                        layoutItemL.Opacity = 1.0f;
                    }
                }
                else
                {
                    layoutItemL.PositionX = layoutItemL.rect.X * direct;
                    layoutItemL.Scale = new Vector3(scaleNormal, scaleNormal, 1f);
                }

                LayoutItem layoutItemR = layoutItemList[j++];
                if (layoutItemR.attachedItem != null)
                {
                    if (flagAni)
                    {
                        layoutItemR.PositionX = (layoutItemR.rect.X - 180) * direct;
                        layoutItemR.Opacity = 0.0f;
                        appearAni.AnimateTo(layoutItemR, "PositionX", layoutItemR.rect.X * direct, delay, delay + 1000);
                        appearAni.AnimateTo(layoutItemR, "Opacity", 1.0f, delay, delay + 1000);
                        if (!scaleNormal.Equals(1))
                        {
                            appearAni.AnimateTo(layoutItemR, "Scale", new Vector3(scaleNormal, scaleNormal, 1), delay, delay + 1000);
                        }
                    }
                    else
                    {
                        layoutItemR.PositionX = layoutItemR.rect.X * direct;
                        layoutItemR.Scale = new Vector3(scaleNormal, scaleNormal, 1f);
                        layoutItemR.Opacity = 1.0f;
                    }
                }
                else
                {
                    layoutItemR.PositionX = layoutItemR.rect.X * direct;
                    layoutItemR.Scale = new Vector3(scaleNormal, scaleNormal, 1f);
                }
            }

            if (flagAni)
            {
                appearAni.Play();
            }
        }

        private void PlayFocusInOutAni(bool focusIn)
        {
            TNLog.D($"focused: {focusIn}");
            if (layoutItemList.Count == 0)
                return;

            if (appearAni != null && appearAni.State == AnimationPlayer.States.Playing)
            {
                appearAni.Stop(AnimationPlayer.EndActions.StopFinal);
            }

            if (focusInOutAni == null)
            {
                focusInOutAni = new AnimationPlayer(850, AnimatorType.NUIAnimator)
                {
                    DefaultAnimationCurve = AnimationCurve.SinInOut
                };
            }
            if (focusInOutAni.State == AnimationPlayer.States.Playing)
            {
                focusInOutAni.Stop(AnimationPlayer.EndActions.StopFinal);
            }

            focusInOutAni.Clear();

            int j = 0;
            LayoutItem layoutItem = layoutItemList[j++];
            float scaleFocus = 1.0f;
            float scaleNormal = 1.0f;
            if (focusIn)
            {
                if (focusItemScaleFactor != null)
                    scaleFocus = (float)focusItemScaleFactor;
                if (normalItemScaleFactor != null)
                    scaleNormal = (float)normalItemScaleFactor;

                if (flagMask)
                {
                    if (focusMaskImageAttrs != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] focusMaskImageAttrs.ResourceURL: {focusMaskImageAttrs.ResourceURL} Opacity: {focusMaskImageAttrs.Opacity}");
                        ApplyAttributes(layoutItem.maskBG, focusMaskImageAttrs);
                    }
                    else if (focusMaskImageURL != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] focusMaskImageURL: {focusMaskImageURL}");
                        layoutItem.maskBG.ResourceUrl = focusMaskImageURL;
                        layoutItem.maskBG.Border = focusMaskImageBorder;
                    }
                    else if (focusMaskStrokeColor != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] FocusMaskStroke Color: ({focusMaskStrokeColor.R}, {focusMaskStrokeColor.G}, {focusMaskStrokeColor.B}, {focusMaskStrokeColor.A}) Width: {focusMaskStrokeWidth}");
                        PropertyMap focusBG = new PropertyMap();
                        PropertyMap prop = focusBG.Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.Border)).
                            Add(BorderVisualProperty.Color, new PropertyValue(focusMaskStrokeColor)).
                            Add(BorderVisualProperty.Size, new PropertyValue(focusMaskStrokeWidth ?? 1f));
                        layoutItem.maskBG.Image = focusBG;
                    }
                }
            }
            else
            {
                if (flagMask)
                {
                    if (normalMaskImageAttrs != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] normalMaskImageAttrs.ResourceURL: {normalMaskImageAttrs.ResourceURL} Opacity: {normalMaskImageAttrs.Opacity}");
                        ApplyAttributes(layoutItem.maskBG, normalMaskImageAttrs);
                    }
                    else if (normalMaskImageURL != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] normalMaskImageURL: {normalMaskImageURL}");
                        layoutItem.maskBG.ResourceUrl = normalMaskImageURL;
                        layoutItem.maskBG.Border = normalMaskImageBorder;
                    }
                    else if (normalMaskStrokeColor != null)
                    {
                        TNLog.D($"[{Name}-{layoutItem.Name}] NormalMaskStroke Color: ({normalMaskStrokeColor.R}, {normalMaskStrokeColor.G}, {normalMaskStrokeColor.B}, {normalMaskStrokeColor.A}) Width: {normalMaskStrokeWidth}");
                        PropertyMap normalBG = new PropertyMap();
                        PropertyMap prop = normalBG.Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.Border)).
                            Add(BorderVisualProperty.Color, new PropertyValue(normalMaskStrokeColor)).
                            Add(BorderVisualProperty.Size, new PropertyValue(normalMaskStrokeWidth ?? 1f));
                        layoutItem.maskBG.Image = normalBG;
                    }
                }
            }

            focusInOutAni.AnimateTo(layoutItem, "Scale", new Vector3(scaleFocus, scaleFocus, 1), 0, 833);

            float offset = 0;
            if (focusIn)
            {
                // This is the same half-growth offset that InitializeLayout uses, but here it is
                // recomputed without scaling when focus is lost.
                offset = (int)(layoutItem.rect.Width*(scaleFocus-1)/2);
                offset += (int)(layoutItem.rect.Width*(scaleNormal-1)/2);
            }

            int itemSpacing = focusIn ? focusItemSpacing ?? 0 : normalItemSpacing ?? 0;
            TNLog.I($"[{Name}] itemSpacing: {itemSpacing}.focusItemSpacing: {focusItemSpacing} normalItemSpacing: {normalItemSpacing} offset: {offset}");
            float direct = SystemProperty.Instance.UIDirection == UIDirection.LTR ? 1 : -1;
            for (int i = 1; i <= layoutItemList.Count/2; i++)
            {
                LayoutItem layoutItemL = layoutItemList[j++];
                // The rect.X values updated here are the resting positions that the appear,
                // select, return and direction-change code read.
                layoutItemL.rect.X = -(layoutItemL.rect.Width + itemSpacing)*i - offset;
                focusInOutAni.AnimateTo(layoutItemL, "PositionX", layoutItemL.rect.X * direct, 17, 850);
                focusInOutAni.AnimateTo(layoutItemL, "Scale", new Vector3(scaleNormal, scaleNormal, 1), 17, 850);

                LayoutItem layoutItemR = layoutItemList[j++];
                layoutItemR.rect.X = (layoutItemR.rect.Width + itemSpacing)*i + offset;
                focusInOutAni.AnimateTo(layoutItemR, "PositionX", layoutItemR.rect.X * direct, 17, 850);
                focusInOutAni.AnimateTo(layoutItemR, "Scale", new Vector3(scaleNormal, scaleNormal, 1), 17, 850);
            }

            focusInOutAni.Play();
        }

        private void PlayPressFeedbackAni()
        {
            if (!flagPressFeedback)
            {
                TNLog.W($"Don't support Press Feedback motion!");
                return;
            }

            if (selectedAni != null && selectedAni.State == AnimationPlayer.States.Playing)
            {
                TNLog.W($"Playing press feedback motion!");
                return;
            }

            if (layoutItemList.Count == 0)
            {
                TNLog.W($"Layout not ready!");
                return;
            }

            if (returnedAni != null && returnedAni.State == AnimationPlayer.States.Playing)
            {
                returnedAni.Stop(AnimationPlayer.EndActions.Cancel);
            }

            LayoutItem layoutItem = layoutItemList[0];
            if (layoutItem.attachedItem != null)
            {
                layoutItem.StopFocusChangeAni();
                if (remindAni != null)
                {
                    remindAni.Stop(AnimationPlayer.EndActions.Cancel);
                }

                if (selectedAni == null)
                {
                    selectedAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                    {
                        DefaultAnimationCurve = AnimationCurve.SinInOut
                    };
                }

                selectedAni.Clear();

                // The focus scale is applied without checking IsFocused, unlike the select and
                // return animations.
                float scaleFocus = focusItemScaleFactor ?? 1.0f;
                layoutItem.Scale = new Vector3(scaleFocus, scaleFocus, 1f);

                // This is a press-in followed by a release: the slot dips to 0.8 opacity and 93%
                // size over 167 ms, then recovers over 414 ms.
                selectedAni.AnimateTo(layoutItem, "Opacity", 0.8f, 0, 167);
                selectedAni.AnimateTo(layoutItem, "Scale", new Vector3(scaleFocus*0.93f, scaleFocus*0.93f, 1), 0, 167);
                selectedAni.AnimateTo(layoutItem, "Opacity", 1.0f, 167, 167+414);
                selectedAni.AnimateTo(layoutItem, "Scale", new Vector3(scaleFocus, scaleFocus, 1), 167, 167+414);

                selectedAni.Play();
            }
        }

        private void PlaySelectAni()
        {
            if (selectedAni != null && selectedAni.State == AnimationPlayer.States.Playing)
            {
                TNLog.W($"Playing press feedback motion!");
                return;
            }

            if (layoutItemList.Count == 0)
            {
                TNLog.W($"Layout not ready!");
                return;
            }

            if (returnedAni != null && returnedAni.State == AnimationPlayer.States.Playing)
            {
                returnedAni.Stop(AnimationPlayer.EndActions.Cancel);
            }

            LayoutItem layoutItem = layoutItemList[0];
            if (layoutItem.attachedItem != null)
            {
                layoutItem.StopFocusChangeAni();
                if (remindAni != null)
                {
                    remindAni.Stop(AnimationPlayer.EndActions.Cancel);
                }

                if (selectedAni == null)
                {
                    selectedAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                    {
                        DefaultAnimationCurve = AnimationCurve.SinInOut
                    };
                }

                selectedAni.Clear();

                float scaleFocus = 1.0f;
                if (IsFocused)
                {
                    if (focusItemScaleFactor != null)
                        scaleFocus = (float)focusItemScaleFactor;
                }

                layoutItem.Opacity = 1.0f;
                selectedAni.AnimateTo(layoutItem, "Opacity", 0.0f, 33, 33+500);
                layoutItem.Scale = new Vector3(scaleFocus, scaleFocus, 1.0f);
                // The focused slot grows to 130% and fades out while its neighbours slide 60 units
                // outward and fade. Together these make up the select motion.
                selectedAni.AnimateTo(layoutItem, "Scale", new Vector3(scaleFocus*1.3f, scaleFocus*1.3f, 1), 33, 33+1833);

                int j = 1;
                float direct = SystemProperty.Instance.UIDirection == UIDirection.LTR ? 1 : -1;
                for (int i = 1; i <= layoutItemList.Count/2; i++)
                {
                    LayoutItem layoutItemL = layoutItemList[j++];
                    if (layoutItemL.attachedItem != null)
                    {
                        selectedAni.AnimateTo(layoutItemL, "PositionX", (layoutItemL.rect.X-60) * direct, 0, 33+1134);
                        selectedAni.AnimateTo(layoutItemL, "Opacity", 0.0f, 0, 500);
                    }

                    LayoutItem layoutItemR = layoutItemList[j++];
                    if (layoutItemR.attachedItem != null)
                    {
                        selectedAni.AnimateTo(layoutItemR, "PositionX", (layoutItemR.rect.X+60) * direct, 0, 33+1134);
                        selectedAni.AnimateTo(layoutItemR, "Opacity", 0.0f, 0, 500);
                    }
                }

                selectedAni.Play();
            }
        }

        private void PlayReturnAni()
        {
            if (layoutItemList.Count == 0)
            {
                TNLog.W($"Layout not ready!");
                return;
            }

            if (returnedAni != null && returnedAni.State == AnimationPlayer.States.Playing)
            {
                TNLog.W($"Playing return motion!");
                return;
            }

            if (selectedAni != null && selectedAni.State == AnimationPlayer.States.Playing)
            {
                selectedAni.Stop(AnimationPlayer.EndActions.Cancel);
            }

            if (focusInOutAni != null && focusInOutAni.State == AnimationPlayer.States.Playing)
            {
                focusInOutAni.Stop(AnimationPlayer.EndActions.StopFinal);
            }

            if (returnedAni == null)
            {
                returnedAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                {
                    DefaultAnimationCurve = AnimationCurve.SinInOut
                };
            }

            returnedAni.Clear();

            int j = 0;
            LayoutItem layoutItem = layoutItemList[j++];
            if (layoutItem.attachedItem != null)
            {
                float scaleFocus = 1.0f;
                float scaleNormal = 1.0f;
                if (IsFocused)
                {
                    if (focusItemScaleFactor != null)
                        scaleFocus = (float)focusItemScaleFactor;
                    if (normalItemScaleFactor != null)
                        scaleNormal = (float)normalItemScaleFactor;
                }

                // The return motion is the reverse of select: the focused slot shrinks back from
                // 130% as it fades in, and the neighbours reappear from 2250 ms.
                layoutItem.Opacity = 0.0f;
                returnedAni.AnimateTo(layoutItem, "Opacity", 1.0f, 500, 1667);
                layoutItem.Scale = new Vector3(scaleFocus*1.3f, scaleFocus*1.3f, 1f);
                returnedAni.AnimateTo(layoutItem, "Scale", new Vector3(scaleFocus, scaleFocus, 1), 0, 1667);

                float direct = SystemProperty.Instance.UIDirection == UIDirection.LTR ? 1 : -1;
                for (int i = 1; i <= layoutItemList.Count/2; i++)
                {
                    LayoutItem layoutItemL = layoutItemList[j++];
                    layoutItemL.PositionX = layoutItemL.rect.X * direct;
                    if (layoutItemL.attachedItem != null)
                    {
                        layoutItemL.Scale = new Vector3(scaleNormal*0.98f, scaleNormal*0.98f, 1f);
                        returnedAni.AnimateTo(layoutItemL, "Scale", new Vector3(scaleNormal, scaleNormal, 1), 2250, 3417);
                        layoutItemL.Opacity = 0.0f;
                        returnedAni.AnimateTo(layoutItemL, "Opacity", 1.0f, 2250, 3417);
                    }

                    LayoutItem layoutItemR = layoutItemList[j++];
                    layoutItemR.PositionX = layoutItemR.rect.X * direct;
                    if (layoutItemR.attachedItem != null)
                    {
                        layoutItemR.Scale = new Vector3(scaleNormal*0.98f, scaleNormal*0.98f, 1f);
                        returnedAni.AnimateTo(layoutItemR, "Scale", new Vector3(scaleNormal, scaleNormal, 1), 2250, 3417);
                        layoutItemR.Opacity = 0.0f;
                        returnedAni.AnimateTo(layoutItemR, "Opacity", 1.0f, 2250, 3417);
                    }
                }

                returnedAni.Play();
            }
        }

        private void ChangeFocus(int toGroupIndex, int toItemIndex, View toItemView)
        {
            ResetRemindTimer();

            if (layoutItemList.Count == 0)
                return;

            if (IsFocused)
            {
                // The bridge is told which view lost focus and which gained it. This is sent only
                // while the banner is focused, and the lost-focus call is skipped when the same
                // view stays focused.
                if (focusItemView != null && focusItemView != toItemView)
                {
                    bridge.FocusChange(focusGroupIndex, focusItemIndex, focusItemView, false);
                }

                if (toItemView != null)
                {
                    bridge.FocusChange(toGroupIndex, toItemIndex, toItemView, true);
                }
            }

            focusItemView = toItemView;

            TNLog.D($"[{Name}] Notify focus changed. from:{focusGroupIndex},{focusItemIndex} to: {toGroupIndex},{toItemIndex}");
            // The event carries the old indices in [0] and [1], so it is raised before the fields
            // are overwritten.
            BannerEventArgs eventArgs = new BannerEventArgs();
            eventArgs.EventType = BannerEventType.FocusChange;
            eventArgs.param[0] = focusGroupIndex;
            eventArgs.param[1] = focusItemIndex;
            eventArgs.param[2] = toGroupIndex;
            eventArgs.param[3] = toItemIndex;
            bannerEventHandlers?.Invoke(this, eventArgs);

            focusGroupIndex = toGroupIndex;
            focusItemIndex = toItemIndex;
        }

        private void SetFocus(int groupIndex, int itemIndex, bool rightDir = true, bool flagResetTimer = true)
        {
            TNLog.D($"[{Name}] Set focus from {focusGroupIndex},{focusItemIndex} to {groupIndex},{itemIndex}, " +
                $"rightDir: {rightDir} flagResetTimer: {flagResetTimer}");
            if (!IsItemIndexValid(groupIndex, itemIndex))
                return;

            if (groupIndex == focusGroupIndex && itemIndex == focusItemIndex)
                return;

            Banner.Attributes BannerAttrs = attrs as Banner.Attributes;
            // With no attributes, focus is only recorded. No animation runs and no event is
            // raised.
            if (BannerAttrs == null)
            {
                this.focusGroupIndex = groupIndex;
                this.focusItemIndex = itemIndex;
            }
            else
            {
                // Restarting the timer pushes back the next automatic scroll after any focus
                // change.
                if (flagAutoScroll && flagResetTimer)
                {
                    TNLog.D($"Start/Reset scrollTimer.. ");
                    if (scrollTimer != null)
                    {
                        scrollTimer.Start();
                    }
                }

                foreach (var layoutItem in layoutItemList)
                {
                    layoutItem.StopFocusChangeAni();
                }

                // The buffer views must be loaded before the flips, because PlayFlipAni animates
                // from current to buffer and swaps them when it finishes.
                LoadBufferItems(groupIndex, itemIndex);
                foreach (var layoutItem in layoutItemList)
                {
                    layoutItem.PlayFlipAni(rightDir);
                }
                // bufferView is read before the flips finish, so it is the view that is about to
                // be focused.
                ChangeFocus(groupIndex, itemIndex, layoutItemList[0].bufferView);
            }
        }

        private bool OnScrollTimerTick(object source, EventArgs e)
        {
            TNLog.D($"[{Name}] ------------- {focusGroupIndex}, {focusItemIndex} ------------------");
            int index = GetItemIndexInList(focusGroupIndex, focusItemIndex);
            // Returning false stops the timer once looping is off and focus has reached the last
            // item.
            if (index + 1 < itemList.Count || flagLoop)
            {
                // MoveFocus mirrors the direction again in right-to-left layouts, so this still
                // moves to the next item in the list.
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    MoveFocus(Direction.Left);
                }
                else
                {
                    MoveFocus(Direction.Right);
                }
                return true;
            }
            return false;
        }

        private void OnUIDirectionChagned(object sender, DirectionChangedEventArgs e)
        {
            TNLog.D($"[{Name}] e.ParentUIDirection: {e.ParentUIDirection} e.OwnUIDirection: {e.OwnUIDirection}");
            if (layoutItemList.Count <= 1)
                return;

            int i = 1;
            float direct = e.ParentUIDirection == UIDirection.LTR ? 1 : -1;
            for (int j = 1; j <= layoutItemList.Count/2; j++)
            {
                LayoutItem layoutItemL = layoutItemList[i++];
                layoutItemL.PositionX = layoutItemL.rect.X * direct;
                LayoutItem layoutItemR = layoutItemList[i++];
                layoutItemR.PositionX = layoutItemR.rect.X * direct;
            }
        }

        private void AddItem(int groupIndex)
        {
            TNLog.D($"groupIndex: {groupIndex}");

            int itemCount = bridge.GetItemCount(groupIndex);
            // An added item is treated as an insert at the last index of its group.
            InsertItem(groupIndex, itemCount - 1);
        }

        private void InsertItem(int groupIndex, int itemIndex)
        {
            TNLog.D($"[{Name}] groupIndex:{groupIndex} itemIndex:{itemIndex} / {itemList.Count}");

            BannerItem item = new BannerItem();
            item.groupIndex = groupIndex;
            int itemCount = bridge.GetItemCount(groupIndex);
            int index = GetItemIndexInList(groupIndex, 0);
            TNLog.D($"Group {groupIndex} start index in list : {index}");
            // When the group has no entries yet, the list is taken as empty. Focus is reset to the
            // first item and the new item is appended.
            if (index == -1)
            {
                focusGroupIndex = 0;
                focusItemIndex = 0;

                item.itemIndex = itemCount - 1;
                itemList.Add(item);
            }
            else
            {
                int j = index + itemIndex;
                item.itemIndex = itemIndex;
                itemList.Insert(j, item);
                // The indices of later items in the same group are shifted up by one. Focus moves
                // with them when it sits at or after the insertion point.
                for (int i = j + 1; i < index + itemCount; i++)
                {
                    itemList[i].itemIndex++;
                }

                if (focusGroupIndex == groupIndex)
                {
                    if (focusItemIndex >= itemIndex)
                    {
                        focusItemIndex++;
                    }
                }
            }
            TNLog.D($"focusGroupIndex: {focusGroupIndex}, focusItemIndex: {focusItemIndex}");

            bool flagNewLayout = layoutItemList.Count == 0;
            InitializeLayout();
            if (layoutItemList.Count == 0)
                return;

            LoadLayoutItems(focusGroupIndex, focusItemIndex);
            ChangeFocus(focusGroupIndex, focusItemIndex, layoutItemList[0].currentView);

            foreach (var layoutItem in layoutItemList)
            {
                if (layoutItem.currentView != null)
                {
                    layoutItem.Opacity = 1.0f;
                }
                else
                {
                    layoutItem.Opacity = 0.0f;
                }
            }

            if (flagNewLayout)
            {
                Appear(flagAppearAni, 0, 1, + 0.96f, 1);
            }
        }

        private void DeleteItem(int groupIndex, int fromItemIndex, int deleteItemNum)
        {
            TNLog.D($"groupIndex: {groupIndex}, fromItemIndex: {fromItemIndex}, deleteItemNum: {deleteItemNum}");

            // This check compares against the total list length, not the size of the group.
            if (fromItemIndex < 0 || fromItemIndex + deleteItemNum > itemList.Count)
                return;

            int index = GetItemIndexInList(groupIndex, fromItemIndex);
            TNLog.D($"Group {groupIndex} start index in list : {index}");
            if (index == -1)
                return;

            int toItemIndex = fromItemIndex + deleteItemNum - 1;
            itemList.RemoveRange(index, deleteItemNum);
            bool flagRemovedLayoutGroup = false;
            // The items after the removed range are renumbered within the group. The entries
            // walked before reaching that group have their group index lowered, on the assumption
            // that the group had emptied.
            for (int i = index; i < itemList.Count; i++)
            {
                BannerItem item = itemList[i];
                if (item.groupIndex == groupIndex)
                {
                    flagRemovedLayoutGroup = true;
                    item.itemIndex = fromItemIndex + i - index;
                }
                else
                {
                    if (!flagRemovedLayoutGroup)
                    {
                        item.groupIndex--;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if (focusGroupIndex == groupIndex)
            {
                if (focusItemIndex > toItemIndex)
                {
                    focusItemIndex -= deleteItemNum;
                }
                else if (focusItemIndex >= fromItemIndex && focusItemIndex <= toItemIndex)
                {
                    focusItemIndex = fromItemIndex;
                }
            }

            if (focusGroupIndex >= bridge.GetGroupCount())
            {
                focusGroupIndex--;
            }

            if (IsGroupIndexValid(focusGroupIndex) && focusItemIndex >= bridge.GetItemCount(focusGroupIndex))
            {
                focusItemIndex = bridge.GetItemCount(focusGroupIndex) - 1;
            }
            TNLog.D($"focusGroupIndex: {focusGroupIndex}, focusItemIndex: {focusItemIndex}");

            // When the list is empty, focus becomes -1,-1 and every slot is unloaded.
            if (itemList.Count == 0)
            {
                focusGroupIndex = -1;
                focusItemIndex = -1;
            }

            if (focusGroupIndex < 0)
            {
                foreach (var layoutItem in layoutItemList)
                {
                    UnloadItem(layoutItem);
                }
            }
            else
            {
                LoadLayoutItems(focusGroupIndex, focusItemIndex);
            }
            ChangeFocus(focusGroupIndex, focusItemIndex, layoutItemList[0].currentView);

            foreach (var layoutItem in layoutItemList)
            {
                if (layoutItem.currentView != null)
                {
                    layoutItem.Opacity = 1.0f;
                }
                else
                {
                    layoutItem.Opacity = 0.0f;
                }
            }
        }

        private void ResetRemindTimer()
        {
            TNLog.D($"[{Name}] Reset remind timer !");
            Banner.Attributes BannerAttrs = attrs as Banner.Attributes;

            // Reminders run only when enabled and when the interval is non-zero.
            if (!flagRemind || BannerAttrs == null || BannerAttrs.RemindTimerInterval == 0)
                return;

            if (remindAni != null)
            {
                remindAni.Stop(AnimationPlayer.EndActions.Cancel);
            }
            if (loopRemindTimer != null)
            {
                loopRemindTimer.Stop();
            }

            if (itemList.Count > 0)
            {
                if (remindTimer == null)
                {
                    remindTimer = new Timer(BannerAttrs.RemindTimerInterval);
                    remindTimer.Tick += OnReminderTimer;
                }
                remindTimer.Start();
            }
        }

        private bool OnReminderTimer(object obj, Timer.TickEventArgs e)
        {
            TNLog.D($"[{Name}] Remind timer time out !");
            if (IsFocused && IsItemIndexValid(focusGroupIndex, focusItemIndex))
            {
                PlayRemindAni(layoutItemList[0]);
            }

            // Returning false makes the idle reminder fire once. After that, OnRemindAniFinished
            // starts the loop timer for repeats.
            return false;
        }

        private bool OnLoopReminderTimer(object obj, Timer.TickEventArgs e)
        {
            if (IsFocused)
            {
                PlayRemindAni(layoutItemList[0]);
            }
            return true;
        }

        private void OnRemindAniFinished(object source, EventArgs e)
        {
            // The loop timer is created only after the first reminder finishes, using
            // LoopRemindTimerInterval.
            remindAni.Clear();
            if (IsFocused)
            {
                if (loopRemindTimer == null)
                {
                    if (attrs is Banner.Attributes BannerAttrs)
                    {
                        loopRemindTimer = new Timer(BannerAttrs.LoopRemindTimerInterval);
                        loopRemindTimer.Tick += OnLoopReminderTimer;
                    }
                }

                if (loopRemindTimer != null)
                {
                    loopRemindTimer.Start();
                }
            }
        }

        private void PlayRemindAni(LayoutItem item)
        {
            if (item == null || item.currentView == null)
            {
                TNLog.W($"[{Name}] Item or item view is null");
                return;
            }

            if (remindAni == null)
            {
                remindAni = new AnimationPlayer(AnimatorType.NUIAnimator);
                remindAni.Finished += OnRemindAniFinished;
            }

            remindAni.Clear();

            if (attrs is Banner.Attributes BannerAttrs)
            {
                float scale = focusItemScaleFactor ?? 1.0f;
                Vector3 originalScale = new Vector3(scale, scale, 1);
                // This is two breaths to 95% size. With the default durations (500 in, 668 out, 83
                // between), one reminder lasts 500+668+83+500+668 = 2419 ms.
                Vector3 remindScale = new Vector3(scale*0.95f, scale*0.95f, 1);
                int delay = 0;
                remindAni.AnimateTo(item, "Scale", remindScale, delay, delay + BannerAttrs.RemindBreathInDuration);
                delay += BannerAttrs.RemindBreathInDuration;
                remindAni.AnimateTo(item, "Scale", originalScale, delay, delay + BannerAttrs.RemindBreathOutDuration);
                delay += (BannerAttrs.RemindBreathOutDuration + BannerAttrs.RemindIntervalDuration);
                remindAni.AnimateTo(item, "Scale", remindScale, delay, delay + BannerAttrs.RemindBreathInDuration);
                delay += BannerAttrs.RemindBreathInDuration;
                remindAni.AnimateTo(item, "Scale", originalScale, delay, delay + BannerAttrs.RemindBreathOutDuration);

                remindAni.Play();
            }
        }

        private void OnDataChange(Object o, BannerViewBridge.DataChangeEventArgs e)
        {
            switch (e.ChangeType)
            {
                case BannerViewBridge.DataChangeEventType.Add:
                    AddItem(e.param[0]);
                    break;
                case BannerViewBridge.DataChangeEventType.Insert:
                    InsertItem(e.param[0], e.param[1]);
                    break;
                case BannerViewBridge.DataChangeEventType.Remove:
                    DeleteItem(e.param[0], e.param[1], e.param[2]);
                    break;
                case BannerViewBridge.DataChangeEventType.Load:
                    break;
            }
        }

        /// <summary>
        /// Banner constructor
        /// </summary>
        /// <param name="attrs">Banner attributes</param>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Banner constructor
         * @since_tizen 10 (API level 10)
         */
        public Banner(Attributes attrs = null) : base(attrs, "Banner")
        {
            Initialize();
        }

        /// <summary>
        /// Banner constructor
        /// </summary>
        /// <param name="style">Banner style</param>
        /// <since_tizen> 10 </since_tizen>
        /**
         * @brief Banner constructor
         * @since_tizen 10 (API level 10)
         */
        public Banner(string style) : base(style, "Banner")
        {
            Initialize();
        }
    }
}
