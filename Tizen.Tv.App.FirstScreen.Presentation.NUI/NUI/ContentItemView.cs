/*
 * Builds a content tile from layered NUI views: a container holding a focused layer and an
 * unfocused layer, each with shadow, background and gradient, plus a dim overlay, and an arrow
 * indicator under the tile that slides in and out with one shared animation. BindData picks
 * background images with fallbacks, decides whether the indicator is used, and reads the element's
 * UI extension JSON to show the dim overlay and, lazily created, a percent label and progress
 * image. Focus changes swap the two layers and animate the indicator. DisposeItem releases the
 * animation before the views, and static methods give fixed tile sizes.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Newtonsoft.Json.Linq;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class ContentItemView : TileView
    {
        // OnFocused is the elements that make an effect in case that the focus is moved to an item.
        protected FSView remindView = null;
        private FSView focusedBase = null;
        private FSEdenImageView focusedShadow = null;    //  Shadow
        private FSEdenImageView focusedBackground = null;    //  background image
        protected FSEdenImageView focusedGradient = null; //  Gradient

        // OnUnfocused is the elements that are shown when the focus is moved to another item.
        private FSView unfocusedBase = null;
        private FSEdenImageView unfocusedShadow = null;  //  Shadow
        private FSEdenImageView unfocusedBackground = null;  //  background image
        protected FSEdenImageView unfocusedGradient = null;   //  Gradient

        // Right-upper Indicator
        protected FSEdenImageView indicator = null;

        // Dimmed background
        private FSView dimView = null;

        private FSTextLabel percent = null;
        private FSEdenImageView progressImage = null;
        /// <summary>
        /// Set by BindData from the model; OnFocused shows the indicator only when this is true.
        /// </summary>
        private bool menuExists = false;

        /// <summary>
        /// Asked in OnFocused whether tiles are being moved, which suppresses the indicator.
        /// </summary>
        private readonly LauncherView launcherView = null;

        // Indicator Animation
        private AnimationExtension indicatorAnimation = null;

        public ContentItemView(LauncherView launcherView)
            : base()
        {
            this.launcherView = launcherView;

            // Anchored with its top centre at the tile's bottom centre, so it hangs below the
            // tile; the y offset of -3 pulls it up by 3.
            indicator = new FSEdenImageView();
            indicator.PositionUsesPivotPoint = true;
            indicator.ParentOrigin = ParentOrigin.BottomCenter;
            indicator.PivotPoint = PivotPoint.TopCenter;
            indicator.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            indicator.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            indicator.Position = new Position(0, -3, 0);
            indicator.Scale = new Vector3(0.6802721f, 0.6802721f, 1); // 100 -> 68.02721
            indicator.Hide();
            Add(indicator);

            // onFocused items
            remindView = new FSView();
            remindView.PositionUsesPivotPoint = true;
            remindView.ParentOrigin = ParentOrigin.Center;
            remindView.PivotPoint = PivotPoint.Center;
            remindView.WidthResizePolicy = ResizePolicyType.FillToParent;
            remindView.HeightResizePolicy = ResizePolicyType.FillToParent;
            Add(remindView);

            focusedBase = new FSView();
            focusedBase.PositionUsesPivotPoint = true;
            focusedBase.ParentOrigin = ParentOrigin.Center;
            focusedBase.PivotPoint = PivotPoint.Center;
            focusedBase.WidthResizePolicy = ResizePolicyType.SizeRelativeToParent;
            focusedBase.HeightResizePolicy = ResizePolicyType.SizeRelativeToParent;
            // Paired with SizeModeFactor 1.47 below: the layer is laid out at 1.47 times the
            // parent and scaled by about 1/1.47, so it appears at the parent's size, e.g. a 245
            // wide parent gives 360.15 scaled back to about 245.
            focusedBase.Scale = new Vector3(0.6802721f, 0.6802721f, 1);
            focusedBase.SizeModeFactor = new Vector3(1.47f, 1.47f, 1);
            remindView.Add(focusedBase);
            focusedBase.Hide();

            focusedShadow = new FSEdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_F_9);
            focusedShadow.PositionUsesPivotPoint = true;
            focusedShadow.ParentOrigin = ParentOrigin.Center;
            focusedShadow.PivotPoint = PivotPoint.Center;
            // With SizeFixedOffsetFromParent the factor is added to the parent's size, so the
            // focused shadow is 16 wider and 38 taller than the layer, e.g. 100x50 becomes 116x88.
            focusedShadow.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            focusedShadow.HeightResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            focusedShadow.SizeModeFactor = new Vector3(16, 38, 0);
            focusedBase.Add(focusedShadow);

            focusedBackground = new FSEdenImageView();
            focusedBackground.PositionUsesPivotPoint = true;
            focusedBackground.ParentOrigin = ParentOrigin.Center;
            focusedBackground.PivotPoint = PivotPoint.Center;
            focusedBackground.WidthResizePolicy = ResizePolicyType.FillToParent;
            focusedBackground.HeightResizePolicy = ResizePolicyType.FillToParent;
            focusedBase.Add(focusedBackground);

            focusedGradient = new FSEdenImageView(GUIDef.LAUNCHER_TILE_GRADIENT_F);
            focusedGradient.PositionUsesPivotPoint = true;
            focusedGradient.ParentOrigin = ParentOrigin.Center;
            focusedGradient.PivotPoint = PivotPoint.Center;
            focusedGradient.WidthResizePolicy = ResizePolicyType.FillToParent;
            focusedGradient.HeightResizePolicy = ResizePolicyType.FillToParent;
            focusedBase.Add(focusedGradient);

            // onUnFocused items
            unfocusedBase = new FSView();
            unfocusedBase.PositionUsesPivotPoint = true;
            unfocusedBase.ParentOrigin = ParentOrigin.Center;
            unfocusedBase.PivotPoint = PivotPoint.Center;
            unfocusedBase.WidthResizePolicy = ResizePolicyType.FillToParent;
            unfocusedBase.HeightResizePolicy = ResizePolicyType.FillToParent;
            remindView.Add(unfocusedBase);

            unfocusedShadow = new FSEdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_N_9);
            unfocusedShadow.PositionUsesPivotPoint = true;
            unfocusedShadow.ParentOrigin = ParentOrigin.Center;
            unfocusedShadow.PivotPoint = PivotPoint.Center;
            unfocusedShadow.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            unfocusedShadow.HeightResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            // The unfocused shadow extends only 8 in each direction, less than the focused one.
            unfocusedShadow.SizeModeFactor = new Vector3(8, 8, 0);
            unfocusedBase.Add(unfocusedShadow);

            unfocusedBackground = new FSEdenImageView();
            unfocusedBackground.PositionUsesPivotPoint = true;
            unfocusedBackground.ParentOrigin = ParentOrigin.Center;
            unfocusedBackground.PivotPoint = PivotPoint.Center;
            unfocusedBackground.WidthResizePolicy = ResizePolicyType.FillToParent;
            unfocusedBackground.HeightResizePolicy = ResizePolicyType.FillToParent;
            unfocusedBase.Add(unfocusedBackground);

            unfocusedGradient = new FSEdenImageView(GUIDef.LAUNCHER_TILE_GRADIENT_N);
            unfocusedGradient.PositionUsesPivotPoint = true;
            unfocusedGradient.ParentOrigin = ParentOrigin.Center;
            unfocusedGradient.PivotPoint = PivotPoint.Center;
            unfocusedGradient.WidthResizePolicy = ResizePolicyType.FillToParent;
            unfocusedGradient.HeightResizePolicy = ResizePolicyType.FillToParent;
            unfocusedBase.Add(unfocusedGradient);

            dimView = new FSView();
            dimView.PositionUsesPivotPoint = true;
            dimView.ParentOrigin = ParentOrigin.Center;
            dimView.PivotPoint = PivotPoint.Center;
            dimView.WidthResizePolicy = ResizePolicyType.FillToParent;
            dimView.HeightResizePolicy = ResizePolicyType.FillToParent;
            // Black at 40% opacity darkens the layers beneath when the extension asks for dimming.
            dimView.BackgroundColor = new Color(0, 0, 0, 0.40f);
            dimView.Hide();
            remindView.Add(dimView);

            // Indicator Animation
            indicatorAnimation = new AnimationExtension(333);
            indicatorAnimation.EndAction = Animation.EndActions.StopFinal;
            indicatorAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            // The handler hides the indicator when a slide ends while the tile is unfocused.
            indicatorAnimation.Finished += OnIndicatorAnimationFinished;
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            Logger.Debug("ContentitemView OnFocused");
            // The indicator appears only for tiles with a menu and only outside moving mode.
            if (menuExists && !launcherView.IsMovingMode())
            {
                ShowIndicator();
            }

            // Focused layer and its shadow become visible and the unfocused layer is hidden before
            // the base focus handling runs.
            focusedBase.Show();
            unfocusedBase.Hide();
            focusedShadow.Show();
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
        }

        /// Make the indicator disappear when the tile starts moving
        internal virtual void StartMove()
        {
            // Hides at once, with no slide, while the tile is moving.
            indicator.Hide();
        }

        /// Make the indicator appear the the tile finishes moving
        internal virtual void FinishMove()
        {
            ShowIndicator();
        }

        /// Make the indicator appear
        /// The indicator is shown by sliding up(PositionY: -16 -> -3)
        private void ShowIndicator()
        {
            // Resetting the start to -16 makes every slide begin from the same place even if a
            // previous slide was cut off midway.
            indicator.PositionY = -16;
            indicator.Show();

            // A running slide is stopped and the animation cleared so the new target is the only
            // one animated.
            if (indicatorAnimation.State == Animation.States.Playing)
            {
                indicatorAnimation.Stop(Animation.EndActions.Cancel);
            }
            indicatorAnimation.Clear();
            indicatorAnimation.AnimationToExtension(indicator, "PositionY", -3, 0, 333, null);
            indicatorAnimation.Play();
        }

        /// The indicator disappears with the animation
        /// When the indicator disappears, a sliding animation is played.
        /// (PositionY: -3 -> -16)
        private void HideIndicator()
        {
            // The indicator stays visible during the slide down to -16;
            // OnIndicatorAnimationFinished hides it afterwards if the tile is not focused.
            indicator.PositionY = -3;
            if (indicatorAnimation.State == Animation.States.Playing)
            {
                indicatorAnimation.Stop(Animation.EndActions.Cancel);
            }
            indicatorAnimation.Clear();
            indicatorAnimation.AnimationToExtension(indicator, "PositionY", -16, 0, 333, null);
            indicatorAnimation.Play();
        }

        /// Unfocuses a tile.
        /// <param name="tile">The tile to be unfocused</param>
        /// <param name = "selected" > If true then the tile will remain in selected state otherwise it will be unfocused only</param>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            // The base always receives false; the selected flag only affects the layers here.
            base.OnUnfocused(tile, false);

            focusedShadow.Hide();
            // A selected tile keeps its focused layer shown, only without the focused shadow.
            if (!selected)
            {
                focusedBase.Hide();
                unfocusedBase.Show();
            }

            HideIndicator();
        }

        private void OnIndicatorAnimationFinished(object sender, EventArgs e)
        {
            // The indicator is hidden when it is not focused.
            if (!Focused)
            {
                indicator.Hide();
            }
        }

        /// <summary>
        /// Returns the first argument that is neither null nor empty, e.g. (null, "", "a.png")
        /// gives "a.png"; if none qualifies it falls back to GUIDef.IMG_LAU6.
        /// </summary>
        protected static string FirstNonEmpty(params string[] str)
        {
            foreach (string s in str)
            {
                if (s != null && s != string.Empty)
                {
                    return s;
                }
            }
            return GUIDef.IMG_LAU6;
        }

        public override void BindData(TileViewModel data)
        {
            // Name becomes the tile ID, or null when the model has no tile.
            Name = data.Tile?.ID;
            var baseElem = data.CurrentElement;
            base.BindData(data);
            // When Logger.Assert reports false for a missing element, binding stops here and the
            // images, indicator and dim state from any earlier binding are left as they were.
            if (!Logger.Assert(baseElem != null, "tile element should not be null")) { return; }

            menuExists = data.HasMenuItem();
            if (menuExists)
            {
                // The arrow image is set only for tiles with a menu; without one the indicator
                // keeps whatever image it already had.
                indicator.SetImage(GUIDef.LAUNCHER_TILE_INDICATOR_ARROW, null);
            }

            // Focused and unfocused backgrounds use mirrored fallback orders, e.g. an element with
            // only UnfocusedIcon set shows that icon in both layers.
            focusedBackground.SetImage(FirstNonEmpty(baseElem.FocusedBackground, baseElem.UnfocusedBackground, baseElem.FocusedIcon, baseElem.UnfocusedIcon), data.Tile);
            unfocusedBackground.SetImage(FirstNonEmpty(baseElem.UnfocusedBackground, baseElem.FocusedBackground, baseElem.UnfocusedIcon, baseElem.FocusedIcon), data.Tile);

            // The JSON is mapped onto ContentLauncherExtension; a missing extension leaves ext
            // null and the tile undimmed.
            var ext = baseElem.UiExtension?.ToObject<ContentLauncherExtension>();
            bool isDim = ext?.dim ?? false;
            if (isDim)
            {
                // Raised above its siblings in the container so the dim covers both background
                // layers.
                dimView.RaiseToTop();
                dimView.Show();
            }
            else
            {
                dimView.Hide();
            }

            // Percent text and progress image appear only on a dimmed tile with a non-empty value;
            // otherwise they are hidden if they were created earlier.
            if (isDim && ext != null && ext.percent != null && ext?.percent != string.Empty)
            {
                ShowPercent(ext.percent);
            }
            else
            {
                percent?.Hide();
            }

            if (isDim && ext != null && ext.progress_image != null && ext?.progress_image != string.Empty)
            {
                ShowProgressImage(ext.progress_image, data.Tile);
            }
            else
            {
                progressImage?.Hide();
            }
        }

        /// <summary>
        /// The label is created and added on first use and reused by later bindings, centred over
        /// the tile.
        /// </summary>
        private void ShowPercent(string percentage)
        {
            if (percent == null)
            {
                percent = new FSTextLabel();
                percent.PositionUsesPivotPoint = true;
                percent.PivotPoint = PivotPoint.Center;
                percent.ParentOrigin = ParentOrigin.Center;
                percent.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                percent.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                percent.Position = new Position(0, 0, 0);
                percent.PointSize = (float)GUIDef.FONT_SIZE_20;
                percent.TextColor = Color.White;
                percent.FontFamily = "QuavilorOneUI_400";
                percent.HorizontalAlignment = HorizontalAlignment.Center;
                percent.VerticalAlignment = VerticalAlignment.Center;

                remindView.Add(percent);
            }
            percent.Text = percentage;
            percent.Show();
        }

        /// <summary>
        /// Created on first use like the percent label, then only its image is replaced by later
        /// bindings.
        /// </summary>
        private void ShowProgressImage(String url, Tile tile)
        {
            if (progressImage == null)
            {
                progressImage = new FSEdenImageView();
                progressImage.PositionUsesPivotPoint = true;
                progressImage.PivotPoint = PivotPoint.Center;
                progressImage.ParentOrigin = ParentOrigin.Center;
                progressImage.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                progressImage.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                progressImage.Position = new Position(0, 0, 0);

                remindView.Add(progressImage);
            }
            progressImage.SetImage(url, tile);
            progressImage.Show();
        }

        /// <summary>
        /// Returns the container that holds the focused, unfocused and dim layers.
        /// </summary>
        internal override View GetRemindView()
        {
            return remindView;
        }

        public override void DisposeItem()
        {
            // The Finished handler is detached before the views are disposed, so a late animation
            // end cannot touch a disposed indicator.
            bool anim = indicatorAnimation != null;
            if (anim)
            {
                indicatorAnimation.Clear();
                indicatorAnimation.Finished -= OnIndicatorAnimationFinished;
                indicatorAnimation.Dispose();
                indicatorAnimation = null;
            }
            // Inner layers are released before the bases that contain them, and the container last
            // among the layered views.
            DisposeAndErase(ref focusedGradient);
            DisposeAndErase(ref focusedBackground);
            DisposeAndErase(ref focusedShadow);
            DisposeAndErase(ref focusedBase);
            DisposeAndErase(ref unfocusedGradient);
            DisposeAndErase(ref unfocusedBackground);
            DisposeAndErase(ref unfocusedShadow);
            DisposeAndErase(ref unfocusedBase);
            DisposeAndErase(ref remindView);
            DisposeAndErase(ref indicator);
            DisposeAndErase(ref dimView);

            // Uses the label type's own truth test, so a label never created by ShowPercent is
            // skipped.
            if (percent)
            {
                DisposeAndErase(ref percent);
            }

            if (progressImage)
            {
                DisposeAndErase(ref progressImage);
            }
            base.DisposeItem();
        }

        /// <summary>
        /// Returns (selected width, focused width), here (209, 245), disposing the temporary sizes
        /// after reading them.
        /// </summary>
        public static Tuple<int, int> GetMenuWidth()
        {
            var selected = GetSelectedSize();
            var focused = GetFocusedSize();
            var ret = new Tuple<int, int>(selected.Width, focused.Width);
            selected.Dispose();
            selected = null;
            focused.Dispose();
            focused = null;
            return ret;
        }

        /// <summary>
        /// Fixed sizes: unfocused 167x94, selected 209x118 and focused 245x138, so a selected tile
        /// sits between the other two.
        /// </summary>
        public static Size2D GetUnfocusedSize()
        {
            return new Size2D(167, 94);
        }

        public static Size2D GetFocusedSize()
        {
            return new Size2D(245, 138);
        }

        public static Size2D GetSelectedSize()
        {
            return new Size2D(209, 118);
        }
        /// <summary>
        /// Shape of the element's UiExtension JSON: dim turns on the overlay, and percent and
        /// progress_image are used only when dim is true.
        /// </summary>
        internal class ContentLauncherExtension
        {
            public bool dim { get; set; }

            public string percent { get; set; }

            public string progress_image { get; set; }
        }
    }
}
