/*
 * Manages the small markers drawn above an accelerator tile: a plain arrow when the tile has a
 * menu, or an info icon with its own arrow when the element's UI extension sets
 * show_menu_on_focus. BindData records the two flags menuExists and infoIconExists and resets
 * every marker to its hidden pose. ShowIndicator and HideIndicator then animate the relevant
 * marker in or out, or place it at once; both share one animation object. A one-shot one-second
 * timer sets visibleInfoIcon as the info icon grows in. ShowInfoIconAnimation uses that flag to
 * decide whether a click also pops the icon.
 */
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.Tv.App.CoBA.Edenview.NUI.TileView;
using Timer = Tizen.NUI.Timer;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class AcceleratorIndicatorView : TileView
    {
        /// <summary>
        /// Focus enlargement factor shared with subclasses; the plain arrow is scaled by its
        /// inverse, 1 / 1.28 ≈ 0.78.
        /// </summary>
        protected static readonly float FocusScaleRatio = 1.280f;
        /// <summary>
        /// Info icon size in pixels. Its resting PositionY is -(19 + 1) = -20, which puts its
        /// bottom 20 px above the tile's top edge.
        /// </summary>
        protected static readonly float SizeOfInfoIcon = 19.0f;
        /// <summary>
        /// Scale presets: 1.44 for the click pop, 1 for shown and 0 for hidden.
        /// </summary>
        private static readonly Vector3 ScaleRate_infoIcon_1_44 = new Vector3(1.44f, 1.44f, 1.0f);
        private static readonly Vector3 ScaleRate_infoIcon_1 = new Vector3(1.0f, 1.0f, 1.0f);
        private static readonly Vector3 ScaleRate_infoIcon_0 = new Vector3(0.0f, 0.0f, 0.0f);

        private EdenImageView indicator = null;
        private EdenImageView infoIcon = null;
        private EdenImageView infoIconIndicator = null;

        private AnimationExtension indicatorOrInfoIconAnimation = null;
        private AnimationExtension clickedInfoIconAnimation = null;
        /// <summary>
        /// Started by ShowIndicator together with the info icon animation. It fires after 1000 ms,
        /// the point where the icon's scale-up begins in the 1334 ms animation.
        /// </summary>
        private Timer infoIconFlagTimer = new Timer(1000);

        /// <summary>
        /// Set by BindData; ShowIndicator and HideIndicator do nothing while menuExists is false.
        /// </summary>
        private bool menuExists = false;
        private bool infoIconExists = false;
        /// <summary>
        /// True once the info icon has reached or started its full-scale display.
        /// ShowInfoIconAnimation pops the icon only while this is set, and clears it afterwards.
        /// </summary>
        private bool visibleInfoIcon = false;

        public class IndicatorExtension
        {
            public bool show_menu_on_focus { get; set; } = false;
        }

        /// <summary>
        /// Every marker's bottom-centre is anchored to the tile's top-centre. In the hidden pose
        /// the arrows sit 40 px lower with opacity 0 and the info icon has scale 0. In the shown
        /// pose the arrows are at PositionY 0 with opacity 1.
        /// </summary>
        public AcceleratorIndicatorView()
        {
            using (new CheckTime("CT:IndicatorView"))
            {
                indicator = new EdenImageView(GUIDef.ACCELERATOR_TILE_INDICATOR_ARROW);
                indicator.PositionUsesPivotPoint = true;
                indicator.ParentOrigin = ParentOrigin.TopCenter;
                indicator.PivotPoint = PivotPoint.BottomCenter;
                indicator.PositionY = 40;
                indicator.Opacity = 0;
                indicator.Scale = new Vector3(1.0f / FocusScaleRatio, 1.0f / FocusScaleRatio, 1.0f);

                this.Add(indicator);

                infoIcon = new EdenImageView(GUIDef.ACCELERATOR_TILE_INFO_ICON);
                infoIcon.PositionUsesPivotPoint = true;
                infoIcon.ParentOrigin = ParentOrigin.TopCenter;
                infoIcon.PivotPoint = PivotPoint.BottomCenter;
                infoIcon.PositionY = -(SizeOfInfoIcon + 1.0f);
                infoIcon.Opacity = 1.0f;
                infoIcon.Scale = ScaleRate_infoIcon_0;

                this.Add(infoIcon);

                infoIconIndicator = new EdenImageView(GUIDef.ACCELERATOR_TILE_INFO_ICON_ARROW);
                infoIconIndicator.PositionUsesPivotPoint = true;
                infoIconIndicator.ParentOrigin = ParentOrigin.TopCenter;
                infoIconIndicator.PivotPoint = PivotPoint.BottomCenter;
                infoIconIndicator.PositionY = 40;
                infoIconIndicator.Opacity = 0;
                infoIconIndicator.Scale = new Vector3(1f, 1f, 1f);

                this.Add(infoIconIndicator);

                indicatorOrInfoIconAnimation = new AnimationExtension(1334);
                indicatorOrInfoIconAnimation.EndAction = Animation.EndActions.Cancel;
                indicatorOrInfoIconAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

                clickedInfoIconAnimation = new AnimationExtension(600);
                clickedInfoIconAnimation.EndAction = Animation.EndActions.Cancel;

                // Returning false stops the timer after this tick, so it fires once per Start.
                infoIconFlagTimer.Tick += delegate
                {
                    visibleInfoIcon = true;
                    return false;
                };
            }
        }

        /// <summary>
        /// Both animations, the timer and the child views are released before base.DisposeItem. The
        /// timer is set to null so that later calls skip it through their null checks.
        /// </summary>
        public override void DisposeItem()
        {
            using (new CheckTime("CT:Dispose"))
            {
                TileView.DisposeAndEraseAni(ref indicatorOrInfoIconAnimation);
                TileView.DisposeAndEraseAni(ref clickedInfoIconAnimation);
                TileView.DisposeAndErase(ref infoIconIndicator);
                TileView.DisposeAndErase(ref infoIcon);
                TileView.DisposeAndErase(ref indicator);

                if (infoIconFlagTimer != null)
                {
                    infoIconFlagTimer.Stop();
                    infoIconFlagTimer.Dispose();
                    infoIconFlagTimer = null;
                }
                base.DisposeItem();
            }
        }

        /// <summary>
        /// A null model or tile is reported through Assert and leaves the previous flags in place.
        /// </summary>
        public override void BindData(TileViewModel data)
        {
            FSLogger.Debug("BindDate " + (data?.Tile?.ID));

            base.BindData(data);

            if (!FSLogger.Assert(data?.Tile != null, "Parameter data or its Tile should not be null")) { return; }

            var indicatorExtention = data.CurrentElement.UiExtension?.ToObject<IndicatorExtension>();

            menuExists = data.HasMenuItem();
            // A missing extension or key means no info icon.
            infoIconExists = indicatorExtention?.show_menu_on_focus ?? false;

            UpdateIndicatorVisibility();
        }

        /// <summary>
        /// Resets all markers to the hidden pose, then enables only the views for the current case.
        /// A menu plus the extension flag gives the info icon with its arrow, a menu alone gives
        /// the plain arrow, and anything else gives no marker. Enabled views stay invisible until
        /// ShowIndicator moves them.
        /// </summary>
        protected void UpdateIndicatorVisibility()
        {
            this.indicator.PositionY = 40;
            this.indicator.Opacity = 0;

            this.infoIcon.Scale = AcceleratorIndicatorView.ScaleRate_infoIcon_0;
            this.infoIconIndicator.PositionY = 40;
            this.infoIconIndicator.Opacity = 0;

            if (menuExists && infoIconExists)
            {
                this.indicator.Hide();
                this.infoIcon.Show();
                this.infoIconIndicator.Show();
            }
            else if (menuExists)
            {
                this.infoIconIndicator.Hide();
                this.infoIcon.Hide();
                this.indicator.Show();
            }
            else
            {
                this.indicator.Hide();
                this.infoIcon.Hide();
                this.infoIconIndicator.Hide();
            }
        }

        /// <summary>
        /// Runs on click: stops the focus animation and any pending timer, then bounces the info
        /// arrow up 8 px over 233 ms and back down by 600 ms. If the icon was already visible, it
        /// also springs to 1.44 scale on an elastic curve and lifts 6 px before settling. The arrow
        /// is set to PositionY 0 and opacity 1 before playing, which completes a show animation
        /// that the Stop cut short.
        /// </summary>
        public override void ShowInfoIconAnimation()
        {
            indicatorOrInfoIconAnimation.Stop();

            if (infoIconFlagTimer != null)
            {
                infoIconFlagTimer.Stop();
            }

            clickedInfoIconAnimation.Clear();
            clickedInfoIconAnimation.AnimationToExtension(infoIconIndicator, "PositionY", -8.0f, 0, 233);
            clickedInfoIconAnimation.AnimationToExtension(infoIconIndicator, "PositionY", 0.0f, 233, 600);

            if (visibleInfoIcon)
            {
                infoIcon.Scale = AcceleratorIndicatorView.ScaleRate_infoIcon_1;
                clickedInfoIconAnimation.AnimationToExtension(infoIcon, "scale", AcceleratorIndicatorView.ScaleRate_infoIcon_1_44, 0, 600, GUIDef.ALPHAFUNCTION_ELASTIC);
                clickedInfoIconAnimation.AnimationToExtension(infoIcon, "PositionY", -(AcceleratorIndicatorView.SizeOfInfoIcon + 7.0f), 0, 233, GUIDef.ALPHAFUNCTION_BASIC);
                clickedInfoIconAnimation.AnimationToExtension(infoIcon, "PositionY", -(AcceleratorIndicatorView.SizeOfInfoIcon + 1.0f), 233, 600, GUIDef.ALPHAFUNCTION_BASIC);
                // Cleared, so another click before the next ShowIndicator only bounces the arrow.
                visibleInfoIcon = false;
            }

            this.infoIconIndicator.PositionY = 0;
            this.infoIconIndicator.Opacity = 1;

            clickedInfoIconAnimation.Play();
        }

        /// <summary>
        /// With animation, the arrow rises from 40 to 0 and fades in over 333 ms. In the info case
        /// the icon then grows from scale 0 to 1 between 1000 and 1334 ms while the timer marks it
        /// visible. Without animation the final pose is set at once, and visibleInfoIcon becomes
        /// true immediately.
        /// </summary>
        protected override void ShowIndicator(bool withAni)
        {
            // Hide indicator and info icon if there is no menu
            if (!menuExists) { return; }

            // Clear drops the tracks of the previous show or hide, so the shared animation carries
            // only this transition.
            indicatorOrInfoIconAnimation.Clear();

            if (infoIconExists)
            {
                if (withAni)
                {
                    indicatorOrInfoIconAnimation.AnimationToExtension(infoIconIndicator, "PositionY", 0.0f, 0, 333);
                    indicatorOrInfoIconAnimation.AnimationToExtension(infoIconIndicator, "Opacity", 1.0f, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
                    indicatorOrInfoIconAnimation.AnimationToExtension(infoIcon, "scale", AcceleratorIndicatorView.ScaleRate_infoIcon_1, 1000, 1334, GUIDef.ALPHAFUNCTION_BASIC);

                    if (infoIconFlagTimer != null)
                    {
                        visibleInfoIcon = false;
                        infoIconFlagTimer.Start();
                    }

                    indicatorOrInfoIconAnimation.Play();
                }
                else
                {
                    visibleInfoIcon = true;
                    this.infoIconIndicator.PositionY = 0;
                    this.infoIconIndicator.Opacity = 1f;

                    this.infoIcon.Scale = AcceleratorIndicatorView.ScaleRate_infoIcon_1;
                }
            }
            else
            {
                if (withAni)
                {
                    indicatorOrInfoIconAnimation.AnimationToExtension(indicator, "PositionY", 0.0f, 0, 333);
                    indicatorOrInfoIconAnimation.AnimationToExtension(indicator, "Opacity", 1.0f, 0, 333);
                    indicatorOrInfoIconAnimation.Play();
                }
                else
                {
                    this.indicator.PositionY = 0;
                    this.indicator.Opacity = 1.0f;
                }
            }
        }

        /// <summary>
        /// Mirrors ShowIndicator: markers return to PositionY 40, opacity 0 and scale 0, either
        /// over 333 ms or at once. Stopping the timer here keeps a quick focus-out from marking the
        /// icon visible after it has been hidden.
        /// </summary>
        protected override void HideIndicator(bool withAni)
        {
            // Hide indicator and info icon if there is no menu
            if (!menuExists) { return; }

            indicatorOrInfoIconAnimation.Clear();

            if (infoIconExists)
            {
                if (withAni)
                {
                    indicatorOrInfoIconAnimation.AnimationToExtension(infoIconIndicator, "PositionY", 40.0f, 0, 333);
                    indicatorOrInfoIconAnimation.AnimationToExtension(infoIconIndicator, "Opacity", 0.0f, 0, 333);
                    indicatorOrInfoIconAnimation.AnimationToExtension(infoIcon, "scale", AcceleratorIndicatorView.ScaleRate_infoIcon_0, 0, 333);

                    if (infoIconFlagTimer != null)
                    {
                        visibleInfoIcon = false;
                        infoIconFlagTimer.Stop();
                    }

                    indicatorOrInfoIconAnimation.Play();
                }
                else
                {
                    this.infoIcon.Scale = AcceleratorIndicatorView.ScaleRate_infoIcon_0;
                    this.infoIconIndicator.PositionY = 40;
                    this.infoIconIndicator.Opacity = 0;
                    visibleInfoIcon = false;
                }
            }
            else
            {
                if (withAni)
                {
                    indicatorOrInfoIconAnimation.AnimationToExtension(indicator, "PositionY", 40.0f, 0, 333);
                    indicatorOrInfoIconAnimation.AnimationToExtension(indicator, "Opacity", 0.0f, 0, 333);
                    indicatorOrInfoIconAnimation.Play();
                }
                else
                {
                    this.indicator.PositionY = 40;
                    this.indicator.Opacity = 0;
                }
            }
        }
    }
}
