/*
 * Draws one launcher content tile as stacked NUI layers: a focused layer, an unfocused layer, a
 * translucent dim overlay, and optional percent text and progress image, all held in remindView,
 * plus an arrow indicator hung below the tile. BindData picks each layer's image from the tile
 * element and reads the dim, percent and progress settings from the element's UI extension.
 * OnFocused and OnUnfocused swap the visible layer and slide the indicator in or out through one
 * shared animation. Its completion handler hides the arrow when the tile is not focused.
 * DisposeItem releases the animation first, then every created view, before the base cleanup runs.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.Edenview.NUI;

/// <summary>
/// Edenview component. This namespace contains NUI implementation of Edenview component using TV profile.
/// </summary>
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Itemview for launcher, uses Image class to create an item given image path.
    /// </summary>
    internal class ContentItemView : TileView
    {
        //ported over packge.json (here it is config.xml)  member variable
        internal class ContentLauncherExtension
        {
            /// <summary>
            /// Filled by ToObject from the tile element's UiExtension in BindData; dim stays false
            /// and the strings stay null when the extension does not set them.
            /// </summary>
            public bool dim
            {
                get;set;
            }
            public string percent
            {
                get; set;
            }
            public string progress_image
            {
                get; set;
            }

        };

        // Durian dependent member variables
        protected View remindView = null;
        /// <summary>
        /// The focused and unfocused bases each hold a shadow, a background and a gradient; only
        /// one base is shown at a time, and focus changes switch between them.
        /// </summary>
        private View focusedBase = null;
        private EdenImageView focusedShadow = null;
        private EdenImageView focusedBackground = null;
        protected EdenImageView focusedGradient = null;
        private View unfocusedBase = null;
        private EdenImageView unfocusedShadow = null;
        private EdenImageView unfocusedBackground = null;
        protected EdenImageView unfocusedGradient = null;
        protected EdenImageView indicator = null;
        /// <summary>
        /// Percent and progressImage start null and are only created the first time a bound tile
        /// needs them.
        /// </summary>
        private View dimView = null;
        private TextLabel percent = null;
        private EdenImageView progressImage = null;

        /// <summary>
        /// Set from the model in BindData and read by OnFocused to decide whether the arrow slides
        /// in; it only changes when THE_WALL_FLAG is false, so otherwise it keeps the value from an
        /// earlier bind.
        /// </summary>
        private bool menuExists = false;
        /// <summary>
        /// Used here only to ask whether the launcher is in moving mode, which suppresses the arrow
        /// on focus.
        /// </summary>
        private readonly LauncherView launcherView = null;

        // for hide/show indicator animation
        private AnimationExtension indicatorAnimation = null;

        /// <summary>
        /// Builds the whole view tree once per recycled item; BindData only swaps images and
        /// visibility, so the layers here must exist before any bind or focus call.
        /// </summary>
        public ContentItemView(LauncherView launcherView)
        {
            this.launcherView = launcherView;

            // The arrow is anchored at the tile's bottom centre with its top centre as pivot, so
            // it hangs just below the tile; the y of -3 pulls it up slightly and it starts hidden.
            indicator = new EdenImageView();
            indicator.PositionUsesPivotPoint = true;
            indicator.ParentOrigin = ParentOrigin.BottomCenter;
            indicator.PivotPoint = PivotPoint.TopCenter;
            indicator.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            indicator.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            indicator.Position = new Position(0.0f, -3.0f, 0.0f);
            // 0.6802721 equals 1/1.47, the reciprocal of the size factor given to focusedBase
            // below.
            indicator.Scale = new Vector3(0.6802721f, 0.6802721f, 1.00f);
            indicator.Hide();
            Add(indicator);

            // Create remindView
            remindView = new View();
            // remindView fills the tile and parents every state layer, so hiding or raising within
            // it never touches the indicator.
            remindView.PositionUsesPivotPoint = true;
            remindView.ParentOrigin = ParentOrigin.Center;
            remindView.PivotPoint = PivotPoint.Center;
            remindView.WidthResizePolicy = ResizePolicyType.FillToParent;
            remindView.HeightResizePolicy = ResizePolicyType.FillToParent;
            Add(remindView);

            // Create Resources of focused state
            focusedBase = new View();
            focusedBase.PositionUsesPivotPoint = true;
            focusedBase.ParentOrigin = ParentOrigin.Center;
            focusedBase.PivotPoint = PivotPoint.Center;
            // The scale below is the reciprocal of this factor (1.47 × 0.6802721 ≈ 1.0).
            focusedBase.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            focusedBase.HeightResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            focusedBase.Scale = new Vector3(0.6802721f, 0.6802721f, 1.00f);
            // this is gui rescaling value. default 180/122 = 1.475
            focusedBase.SizeModeFactor = new Vector3(1.47f, 1.47f, 1.00f);
            remindView.Add(focusedBase);
            // The tile starts in the unfocused look; OnFocused shows this base and hides the
            // unfocused one.
            focusedBase.Hide();

            {
                focusedShadow = new EdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_F_9);
                focusedShadow.PositionUsesPivotPoint = true;
                focusedShadow.ParentOrigin = ParentOrigin.Center;
                focusedShadow.PivotPoint = PivotPoint.Center;
                focusedShadow.WidthResizePolicy = ResizePolicyType.DimensionDependency;
                focusedShadow.HeightResizePolicy = ResizePolicyType.DimensionDependency;
                // The focused shadow gets a larger factor (16, 38) than the unfocused one (8, 8).
                focusedShadow.SizeModeFactor = new Vector3(16.0f, 38.0f, 0.0f);
                focusedBase.Add(focusedShadow);

                focusedBackground = new EdenImageView();
                focusedBackground.PositionUsesPivotPoint = true;
                focusedBackground.ParentOrigin = ParentOrigin.Center;
                focusedBackground.PivotPoint = PivotPoint.Center;
                focusedBackground.WidthResizePolicy = ResizePolicyType.FillToParent;
                focusedBackground.HeightResizePolicy = ResizePolicyType.FillToParent;
                focusedBase.Add(focusedBackground);

                focusedGradient = new EdenImageView(GUIDef.LAUNCHER_TILE_GRADIENT_F);
                focusedGradient.PositionUsesPivotPoint = true;
                focusedGradient.ParentOrigin = ParentOrigin.Center;
                focusedGradient.PivotPoint = PivotPoint.Center;
                focusedGradient.WidthResizePolicy = ResizePolicyType.FillToParent;
                focusedGradient.HeightResizePolicy = ResizePolicyType.FillToParent;
                focusedBase.Add(focusedGradient);
            }

            // Create Resources of unfocused state
            unfocusedBase = new View();
            unfocusedBase.PositionUsesPivotPoint = true;
            unfocusedBase.ParentOrigin = ParentOrigin.Center;
            unfocusedBase.PivotPoint = PivotPoint.Center;
            unfocusedBase.WidthResizePolicy = ResizePolicyType.FillToParent;
            unfocusedBase.HeightResizePolicy = ResizePolicyType.FillToParent;
            remindView.Add(unfocusedBase);

            {
                unfocusedShadow = new EdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_N_9);
                unfocusedShadow.PositionUsesPivotPoint = true;
                unfocusedShadow.ParentOrigin = ParentOrigin.Center;
                unfocusedShadow.PivotPoint = PivotPoint.Center;
                unfocusedShadow.WidthResizePolicy = ResizePolicyType.DimensionDependency;
                unfocusedShadow.HeightResizePolicy = ResizePolicyType.DimensionDependency;
                unfocusedShadow.SizeModeFactor = new Vector3(8.0f, 8.0f, 0.0f);
                unfocusedBase.Add(unfocusedShadow);

                unfocusedBackground = new EdenImageView();
                unfocusedBackground.PositionUsesPivotPoint = true;
                unfocusedBackground.ParentOrigin = ParentOrigin.Center;
                unfocusedBackground.PivotPoint = PivotPoint.Center;
                unfocusedBackground.WidthResizePolicy = ResizePolicyType.FillToParent;
                unfocusedBackground.HeightResizePolicy = ResizePolicyType.FillToParent;
                unfocusedBase.Add(unfocusedBackground);

                unfocusedGradient = new EdenImageView(GUIDef.LAUNCHER_TILE_GRADIENT_N);
                unfocusedGradient.PositionUsesPivotPoint = true;
                unfocusedGradient.ParentOrigin = ParentOrigin.Center;
                unfocusedGradient.PivotPoint = PivotPoint.Center;
                unfocusedGradient.WidthResizePolicy = ResizePolicyType.FillToParent;
                unfocusedGradient.HeightResizePolicy = ResizePolicyType.FillToParent;
                unfocusedBase.Add(unfocusedGradient);
            }

            dimView = new View();
            dimView.PositionUsesPivotPoint = true;
            dimView.ParentOrigin = ParentOrigin.Center;
            dimView.PivotPoint = PivotPoint.Center;
            dimView.WidthResizePolicy = ResizePolicyType.FillToParent;
            dimView.HeightResizePolicy = ResizePolicyType.FillToParent;
            // Black at 40% alpha, drawn over the tile's images when the extension asks for
            // dimming.
            dimView.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.40f);
            dimView.Hide();
            remindView.Add(dimView);

            // One animation object is reused for both slide directions, so show and hide must stop
            // and clear it before adding their own animator.
            indicatorAnimation = new AnimationExtension(333);
            // With StopFinal, a slide stopped early still lands on its end value instead of
            // staying partway.
            indicatorAnimation.EndAction = Animation.EndActions.StopFinal;
            indicatorAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            // This handler runs after both the show and the hide slides; it hides the arrow only
            // when focus is gone.
            indicatorAnimation.Finished += OnIndicatorAnimationFinished;
            return;

        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {

            FSLogger.Debug("ContentitemView OnFocused");
            // The arrow appears only for tiles with menu items and not while tiles are being
            // moved.
            if (menuExists && !launcherView.IsMovingMode())
            {
                ShowIndicator();
            }

            focusedBase.Show();
            unfocusedBase.Hide();
            focusedShadow.Show();

            // The local layers are switched before the base focus handling runs; buttonText is not
            // passed on.
            base.OnFocused(tile, ttsMode, groupCount, groupTile);

            return;
        }

        /// <summary>
        /// Hides the arrow immediately, with no slide, when a move begins.
        /// </summary>
        internal virtual void StartMove()
        {
            indicator.Hide();
        }

        internal virtual void FinishMove()
        {
            // Slides the arrow back in when a move ends; if the tile is not focused by then, the
            // finished handler hides it again.
            ShowIndicator();
        }

        private void ShowIndicator()
        {
            // Slides from y -16 up to -3, the resting position set in the constructor; the start
            // value is set directly so each slide begins at the same place.
            indicator.PositionY = -16.0f;
            indicator.Show();
            // A slide still running in either direction is stopped and cleared so two animators
            // never drive PositionY at once.
            if (indicatorAnimation.State == Animation.States.Playing)
            {
                indicatorAnimation.Stop(0);
            }
            indicatorAnimation.Clear();
            indicatorAnimation.AnimationToExtension(indicator, "PositionY", -3, 0, 333);
            indicatorAnimation.Play();
        }

        private void HideIndicator()
        {
            // Reverse of ShowIndicator: slides from -3 down to -16; the arrow stays visible until
            // the finished handler hides it.
            indicator.PositionY = -3.0f;
            if (indicatorAnimation.State == Animation.States.Playing)
            {
                indicatorAnimation.Stop(0);
            }
            indicatorAnimation.Clear();
            indicatorAnimation.AnimationToExtension(indicator, "PositionY", -16, 0, 333);
            indicatorAnimation.Play();
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            // Base always gets false here, whatever the caller passed.
            base.OnUnfocused(tile, false);//one more case(long pressed), but not essential

            focusedShadow.Hide();
            // When unfocused because of a selection, the focused base stays visible and only its
            // shadow is hidden.
            if (selected == false)
            {
                focusedBase.Hide();
                unfocusedBase.Show();
            }
            else
            {
            }

            // Runs even for tiles with no menu; the hidden arrow just slides and stays hidden.
            HideIndicator();

            return;
        }

        private void OnIndicatorAnimationFinished(object sender, EventArgs e)
        {
            // Keeps the arrow visible when the slide that just finished was a show on a focused
            // tile.
            if (!Focused)
            {
                indicator.Hide();
            }
        }

        /// <summary>
        /// This method returns first string which is not empty
        /// </summary>
        protected static string FirstNonEmpty(params string[] str)
        {
            // Null and empty strings are both skipped; for ("", null, "a.png") the loop returns
            // "a.png".
            foreach (string item in str)
            {
                if (item != null && item.Length > 0)
                {
                    return item;
                }
            }

            // When no argument qualifies, including an empty argument list, a fixed fallback image
            // is returned, so callers never get null or empty.
            return GUIDef.IMG_LAU6;
        }

        /// <summary>
        /// An override method of class View.
        /// If the method is triggered, the view should be created with virtual information.
        /// </summary>
        public override void BindData(TileViewModel data)
        {

            // real data
            Name = data.Tile?.ID;
           // The element is read before base.BindData runs and checked only afterwards, so the
           // base binding still happens for a tile with no current element.
           TileElement  tileElement = data.CurrentElement;
            // the child's mandatory method
            base.BindData(data);

            // Without an element the images and the dim and progress state are left as they were
            // from any earlier bind.
            if (tileElement == null)
            {
                // Logged, and binding stops here since the SetImage calls below need the element.
                FSLogger.Exception(new Exception("tile element should not be null"));
                return;
            }
            // When THE_WALL_FLAG is true, menuExists and the arrow image are not touched here.
            if (GUIDef.THE_WALL_FLAG == false)
            {
                menuExists = data.HasMenuItem();
                if (menuExists)
                {
                    indicator.SetImage(GUIDef.LAUNCHER_TILE_INDICATOR_ARROW, null);
                }
            }

            // The focused background prefers focused art, then falls back to unfocused art, then
            // to the icons, so a tile with only an unfocused icon still shows that icon.
            focusedBackground.SetImage(FirstNonEmpty(tileElement.FocusedBackground,
                                                 tileElement.UnfocusedBackground,
                                                 tileElement.FocusedIcon,
                                                 tileElement.UnfocusedIcon),data.Tile);

            // Mirror order of the focused case: unfocused art comes first, with the focused
            // variants as fallback.
            unfocusedBackground.SetImage(FirstNonEmpty(tileElement.UnfocusedBackground,
                                                       tileElement.FocusedBackground,
                                                       tileElement.UnfocusedIcon,
                                                       tileElement.FocusedIcon),data.Tile);
            // A missing extension or a failed parse leaves launcherExtension null, and isdim then
            // defaults to false.
            ContentLauncherExtension launcherExtension = tileElement.UiExtension?.ToObject<ContentLauncherExtension>();
            bool isdim = launcherExtension?.dim??false;

            
            if (isdim)
            {
                // Raised so the dim overlay covers both bases; percent and progress image are
                // raised after it, so they sit above the overlay.
                dimView.RaiseToTop();
                dimView.Show();
            }
            else
            {
                dimView.Hide();
            }

            // Percent text appears only on a dimmed tile with a value other than null, empty or
            // "0"; for example "45" is shown and "0" hides the label.
            if (isdim && launcherExtension != null && launcherExtension.percent != null && launcherExtension?.percent != string.Empty
                && launcherExtension?.percent != "0")
            {
                /* text representation */
                ShowPercent(launcherExtension.percent);
            }
            else
            {
                /* hide node */
                percent?.Hide();
            }

            // The progress image follows the same rule without the "0" check; it is raised after
            // the percent label, so it ends up above it when both show.
            if (isdim && launcherExtension !=null && launcherExtension.progress_image != null && launcherExtension?.progress_image != string.Empty)
            {
                /* image representation */
                ShowProgressImage(launcherExtension.progress_image, data.Tile);
            }
            else
            {
                /* hide node */
                progressImage?.Hide();
            }
        }

        /// <summary>
        /// Creates the centred label lazily on first use and reuses it after that; each call sets
        /// the text and raises the label to the top of remindView.
        /// </summary>
        private void ShowPercent(string percentage)
        {
            if (percent == null)
            {
                percent = new TextLabel();
                percent.PositionUsesPivotPoint = true;
                percent.PivotPoint = PivotPoint.Center;
                percent.ParentOrigin = ParentOrigin.Center;
                percent.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                percent.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                percent.Position = new Position(0.0f, 0.0f, 0.0f);
                percent.PointSize = GUIDef.FONT_SIZE_20;
                percent.TextColor = Color.White;
                percent.FontFamily = "QuavilorOneUI_400";
                percent.HorizontalAlignment = HorizontalAlignment.Center;
                percent.VerticalAlignment = VerticalAlignment.Center;
                remindView.Add(percent);
            }

            percent.Text = percentage;
            percent.RaiseToTop();
            percent.Show();
        }

        /// <summary>
        /// Same lazy pattern as ShowPercent, for an image centred at its natural size.
        /// </summary>
        private void ShowProgressImage(string url, Tile tile)
        {
            if (progressImage == null)
            {
                progressImage = new EdenImageView();
                progressImage.PositionUsesPivotPoint = true;
                progressImage.PivotPoint = PivotPoint.Center;
                progressImage.ParentOrigin = ParentOrigin.Center;
                progressImage.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                progressImage.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                progressImage.Position = new Position(0.0f, 0.0f, 0.0f);
                remindView.Add(progressImage);
            }

            progressImage.SetImage(url,tile);
            progressImage.RaiseToTop();
            progressImage.Show();
        }

        /// <summary>
        /// Hands the base class the container that holds all state layers.
        /// </summary>
        internal override View GetRemindView()
        {
            return remindView;
        }

        /// <summary>
        /// This method defines the logic when an item reaches highest LRU order, and is recycled completely.
        /// </summary>
        public override void DisposeItem()
        {
            // The Finished handler is removed before disposal so a pending completion cannot reach
            // the indicator after it is disposed.
            if (indicatorAnimation != null)
            {
                indicatorAnimation.Clear();
                indicatorAnimation.Finished -= OnIndicatorAnimationFinished;
                indicatorAnimation.Dispose();
                indicatorAnimation = null;
            }

            // Inside each base, the children are disposed before the base itself.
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

            // The handle's boolean test skips the lazily created views that were never made.
            if (percent)
            {
                DisposeAndErase(ref percent);
            }

            if (progressImage)
            {
                DisposeAndErase(ref progressImage);
            }

            // Base disposal runs last, after every view created here is released.
            base.DisposeItem();
            return;
        }

        /// <summary>
        /// Returns (selected width, focused width) from the fixed sizes below, which is (209, 245).
        /// </summary>
        public static Tuple<int,int> GetMenuWidth()  
        {
            Size2D selectedSize = GetSelectedSize();
            Size2D focusedSize = GetFocusedSize();
            Tuple<int, int> sizeTuple = new Tuple<int, int>( selectedSize.Width, focusedSize.Width); ; 

            // The widths are read into the tuple before the native Size2D objects are disposed.
            selectedSize.Dispose();
            selectedSize = null;
            focusedSize.Dispose();
            focusedSize = null;
            return sizeTuple;
        }

        /// <summary>
        /// This method gets the width of this component.
        /// </summary>
        public static Size2D GetUnfocusedSize()
        {
            // Fixed pixel sizes per state: unfocused 167×94, focused 245×138, selected 209×118;
            // 167 × 1.47 ≈ 245, the same factor used on focusedBase.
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
    }

}
