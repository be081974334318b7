/*
 * A 54 by 54 badge that shows a number over two stacked backgrounds and briefly highlights itself
 * when the number grows. Setting Count updates the label and raises CountChanged. On an increase
 * it also swaps to the updated background with white text and restarts a 3000 ms timer. When that
 * timer fires, the text turns dark again and a cross-fade brings back the normal background.
 * Appear and Disappear animate scale and opacity, each stopping the other's running animation
 * first, and skip animation entirely in lite mode.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    /// <summary>
    /// Count badge
    /// </summary>
    class CountBadge : View
    {
        /// <summary>
        /// Milliseconds the highlighted look is held after the last increase before it fades back.
        /// </summary>
        const int INTERVAL = 3000;

        /// <summary>
        /// CountChanged event. Event is raised when the number of count is changed.
        /// </summary>
        public event System.EventHandler CountChanged;
        private int count = 0;
        private bool stateUpdated = false;

        /// <summary>
        /// Appear Animation instance
        /// </summary>
        private Animation appearAni;
        /// <summary>
        /// Disappear Animation instance
        /// </summary>
        private Animation disapperAni;

        /// <summary>
        /// State Animation instance
        /// </summary>
        private Animation badgeStateAni;

        private ImageView normalBadge = new ImageView(Resource.Center.BadgeNormal);
        private ImageView updatedBadge = new ImageView(Resource.Center.BadgeUpdated);
        private TextLabel countText = new TextLabel("00");
        /// <summary>
        /// Created with the hold interval but stopped in the constructor; only OnUpdated starts it.
        /// </summary>
        private Timer stateHoldTimer = new Timer(INTERVAL);

        /// <summary>
        /// Constructor
        /// </summary>
        public CountBadge(int count)
        {
            Size2D = new Size2D(54, 54);
            normalBadge.PivotPoint = PivotPoint.Center;
            normalBadge.ParentOrigin = ParentOrigin.Center;
            normalBadge.PositionUsesPivotPoint = true;

            updatedBadge.PivotPoint = PivotPoint.Center;
            updatedBadge.ParentOrigin = ParentOrigin.Center;
            updatedBadge.PositionUsesPivotPoint = true;
            // Starts transparent so the normal background shows until the first count increase.
            updatedBadge.Opacity = 0.0f;

            // Applied first because SetFontStyle anchors the label to a top corner; the pivot and
            // origin set below re-centre it over the badge.
            Style.SetFontStyle(countText, FontStyle.R_BLACKTEXT_CALLOUT1);
            countText.PivotPoint = PivotPoint.Center;
            countText.ParentOrigin = ParentOrigin.Center;
            countText.CellVerticalAlignment = VerticalAlignmentType.Center;
            countText.CellHorizontalAlignment = HorizontalAlignmentType.Center;
            countText.HorizontalAlignment = HorizontalAlignment.Center;
            countText.VerticalAlignment = VerticalAlignment.Center;
            countText.Ellipsis = false;
            countText.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            countText.PositionUsesPivotPoint = true;
            countText.SizeHeight = 34.0f;

            // Shows the value passed in directly, so construction neither raises CountChanged nor
            // triggers the highlight.
            countText.Text = count.ToString();
            countText.RaiseToTop();

            Add(normalBadge);
            Add(updatedBadge);
            Add(countText);

            stateHoldTimer.Tick += OnStateHolderTimeOut;
            stateHoldTimer.Stop();

            // Built once and replayed by OnDefault: the updated background fades out over the
            // first 250 ms while the normal one fades back in over 500 ms.
            badgeStateAni = new Animation(0);
            badgeStateAni.AnimateTo(updatedBadge, "Opacity", 0, 0, 250, Style.GetAlphaFunction(AnimationStyle.Basic));
            badgeStateAni.AnimateTo(normalBadge, "Opacity", 1, 0, 500, Style.GetAlphaFunction(AnimationStyle.Basic));
        }

        /// <summary>
        /// Get / set the number of count.
        /// </summary>
        public int Count
        {
            get { return this.count; }
            set
            {
                // Only a strictly larger value highlights the badge, e.g. 3 to 5 does, while 5 to
                // 2 or 5 to 5 just updates the text.
                bool isIncrement = value > count;
                this.count = value;
                countText.Text = value.ToString();
                if (isIncrement == true)
                {
                    OnUpdated();
                }

                // Raised on every assignment, including one that leaves the value unchanged, with
                // null event args.
                CountChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Dispose function when destroying instance.
        /// </summary>
        /// <param name="type">dispose type parameter.</param>
        protected override void Dispose(DisposeTypes type)
        {
            // The timer is stopped before disposal so no tick can reach OnDefault after the child
            // views below are released.
            stateHoldTimer?.Stop();
            stateHoldTimer?.Dispose();
            stateHoldTimer = null;

            normalBadge?.ReleaseObject();
            normalBadge = null;

            updatedBadge?.ReleaseObject();
            updatedBadge = null;

            countText?.ReleaseObject();
            countText = null;

            base.Dispose(type);
        }

        private void OnUpdated()
        {
            if (stateUpdated == false)
            {
                countText.TextColor = Color.White;
                // A revert fade that is still running would keep driving both opacities, so it is
                // stopped before the updated look is set directly.
                if (badgeStateAni.State == Animation.States.Playing)
                {
                    badgeStateAni.Stop();
                }
                normalBadge.Opacity = 0.0f;
                updatedBadge.Opacity = 1.0f;
            }

            if (stateHoldTimer != null)
            {
                // Stop then Start restarts the full 3000 ms, so a run of quick increases keeps the
                // highlight until 3 s after the last one.
                stateHoldTimer.Stop();
                stateHoldTimer.Start();
            }
        }

        private void OnDefault()
        {
            stateUpdated = false;

            stateHoldTimer?.Stop();
            countText.TextColor = new Color(0.14f, 0.14f, 0.14f, 1.0f);
            // Fades from whatever opacities the two backgrounds currently have back to the normal
            // background.
            badgeStateAni.Play();
        }

        private bool OnStateHolderTimeOut(object source, Timer.TickEventArgs e)
        {
            OnDefault();
            // Returning false stops the timer after this single tick.
            return false;
        }

        /// <summary>
        /// Play Animation (Appear)
        /// </summary>
        public void Appear()
        {
            NotiLogger.Info("Show");

            // Lite mode shows the badge at once with no animation.
            if (SystemConfig.IsLiteMode == true)
            {
                Opacity = 1f;
                Show();
                return;
            }

            // Both animations drive Scale, so a running disappear is stopped to keep it from
            // fighting the appear.
            if (disapperAni != null && disapperAni.State == Animation.States.Playing)
            {
                disapperAni.Stop();
            }

            // Created lazily on the first animated appear and reused on later calls.
            if (appearAni == null)
            {
                appearAni = new Animation();
                appearAni.AnimateTo(
                  this,
                  "Scale",
                  new Vector3(1.0f, 1.0f, 1.0f),
                  0,
                  1100,
                  Style.GetAlphaFunction(AnimationStyle.Elastic));
            }
            // Opacity is reset because the animated Disappear leaves the view shown but fully
            // transparent rather than hidden.
            Opacity = 1f;
            // Each appear starts from 70% so the elastic curve grows the badge to full size,
            // overshooting on the way.
            Scale = new Vector3(0.7f, 0.7f, 0.7f);
            Show();
            appearAni.Play();
        }

        /// <summary>
        /// Play Animation (Disappear)
        /// </summary>
        public void Disappear()
        {
            NotiLogger.Info("Hide");

            if (SystemConfig.IsLiteMode == true)
            {
                // Scale is reset to 1 so a later lite-mode Appear, which does not touch Scale,
                // shows the badge at full size.
                Opacity = 0f;
                Scale = new Vector3(1.0f,1.0f,1.0f);
                Hide();
                return;
            }

            if (disapperAni == null)
            {
                // Fades out and shrinks to 70% together over 850 ms; created once and reused.
                disapperAni = new Animation();
                disapperAni.AnimateTo(
                  this,
                  "Opacity",
                  0,
                  0,
                  850,
                  Style.GetAlphaFunction(AnimationStyle.Out));
                disapperAni.AnimateTo(
                  this,
                  "Scale",
                  new Vector3(0.7f, 0.7f, 0.7f),
                  0,
                  850,
                  Style.GetAlphaFunction(AnimationStyle.Out));
            }

            if (appearAni != null && appearAni.State == Animation.States.Playing)
            {
                appearAni.Stop();
            }
            // Snapping to full size first makes every disappear shrink from 1.0 to 0.7, even when
            // an appear was cut off part way.
            Scale = new Vector3(1.0f, 1.0f, 1.0f);
            disapperAni.Play();
        }
    }
}
