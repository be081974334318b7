/*
 * Shows an accelerator-sized view carrying a ColorBlendEffect image and tints it with colors
 * sampled from the video. StartColorPick fades the view in with showAni and subscribes to a
 * VideoColorPicker. Each picked color goes to ChangeColor, which sets a new target and restarts a
 * 30 ms timer whose ticks blend currentColor toward that target and reapply the effect.
 * StopColorPick unsubscribes, stops the picker and timer, clears the fade and removes the effect,
 * keeping the picker and timer for the next start.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI {

    class ColorPick {

        /// <summary>
        /// The view is added to belongView at once; all three color vectors start at white, and the
        /// picker and timer are created lazily.
        /// </summary>
        public ColorPick(View belongView) {
            //gen effect
            colorPickEffect = new
                Tizen.TV.NUI.ColorBlendEffect();
            colorPickEffect.SetImage(GUIDef.IMG_ACCELERATOR_COLORPICK,
                Tizen.TV.NUI.ColorBlendEffect.ImageTypes.Image);
            //gen view
            cpView = new View();
            cpView.PositionUsesPivotPoint = true;
            cpView.PivotPoint = PivotPoint.TopLeft;
            cpView.Size2D = new Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, GUIDef.WINDOW_HEIGHT_ACCELERATOR);
            cpView.Position = new Position(0.0f, 0.0f, 0.0f);
            belongView.Add(cpView);

            //show animation
            showAni = new AnimationExtension(3000);
            showAni.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            timer = null;

            //colorpick
            currentColor = new Vector3(1.0f, 1.0f, 1.0f);
            beginColor = new Vector3(1.0f, 1.0f, 1.0f);
            targetColor = new Vector3(1.0f, 1.0f, 1.0f);
            videoColorPicker = null;
        }

        /// <summary>
        /// Number of ticks per transition; at one tick every 30 ms a full blend takes about 1.8
        /// seconds.
        /// </summary>
        private static float tickerFrames = 60.0f;
        private Tizen.TV.NUI.ColorBlendEffect colorPickEffect;
        private View cpView;
        private Animation showAni;
        private Timer timer;

        private Vector3 currentColor;
        private Vector3 beginColor;
        private Vector3 targetColor;

        private float tickerCounts;
        private float offsetRed;
        private float offsetGreen;
        private float offsetBlue;

        Tizen.TV.NUI.VideoColorPicker videoColorPicker;

        /// <summary>
        /// Returning false after tickerFrames ticks stops the timer; returning true keeps it
        /// running.
        /// </summary>
        private bool ColorPickTickHandle(object source, Timer.TickEventArgs e) {
            if (this.tickerCounts >= tickerFrames) {
                return false;
            }

            // percent uses the count before incrementing, so it runs 0, 1/60, ..., 59/60; e.g.
            // beginColor.R 1.0 and a target R of 0.4 give offsetRed -0.6 and R 0.7 at tick 30.
            float percent = this.tickerCounts++ / tickerFrames;

            this.currentColor.R = this.beginColor.R + percent * this.offsetRed;
            this.currentColor.G = this.beginColor.G + percent * this.offsetGreen;
            this.currentColor.B = this.beginColor.B + percent * this.offsetBlue;
            var colorTemp = new Color(currentColor.R, currentColor.G, currentColor.B, 1.0f);
            this.colorPickEffect.SetColor(colorTemp);
            TVView.ApplyEffect(cpView, colorPickEffect);
            colorTemp.Dispose();
            colorTemp = null;

            return true;
        }

        /// <summary>
        /// A repeated target is ignored so the running blend is not restarted. Otherwise the blend
        /// starts from currentColor, which may be partway through an earlier blend, so a new color
        /// arriving mid-transition continues without a jump.
        /// </summary>
        private void ChangeColor(float red, float green, float blue) {
            if (targetColor.R == red && targetColor.G == green && targetColor.B == blue) {
                return;
            }

            targetColor.R = red;
            targetColor.G = green;
            targetColor.B = blue;
            if (this.timer != null) {
                this.timer.Stop();
            } else {
                // The timer is created and its handler attached only once; later changes stop and
                // restart the same timer.
                this.timer = new Timer(30);
                this.timer.Tick += this.ColorPickTickHandle;
            }

            this.tickerCounts = 0;
            this.beginColor.R = this.currentColor.R;
            this.beginColor.G = this.currentColor.G;
            this.beginColor.B = this.currentColor.B;

            this.offsetRed = this.targetColor.R - this.beginColor.R;
            this.offsetGreen = this.targetColor.G - this.beginColor.G;
            this.offsetBlue = this.targetColor.B - this.beginColor.B;

            this.timer.Start();
        }

        private void colorReceivedEventHandler(float red, float green, float blue) {
            ChangeColor(red, green, blue);
        }

        internal void StartColorPick(int x, int y, int width, int height) {
            FSLogger.Debug((String.Format("[COLORPICK][StartColorPick] Enter Rect X:{0} Y:{1} W:{2} H:{3} !",
                                              x, y, width, height)));

            // Resetting current and target to white means a white pick is ignored and the first
            // other color blends from white.
            currentColor.R = 1.0f;
            currentColor.G = 1.0f;
            currentColor.B = 1.0f;
            targetColor.R = 1.0f;
            targetColor.G = 1.0f;
            targetColor.B = 1.0f;

            cpView.Opacity = 0.0f;
            showAni.AnimateTo(cpView, "Opacity", 1, null);
            showAni.Play();

            // An existing picker keeps its earlier PickingArea; x, y, width and height take effect
            // only when the picker is first created.
            if (videoColorPicker != null) {
                videoColorPicker.ColorPicked += new Tizen.TV.NUI.VideoColorPicker.ColorReceivedEventHandler(colorReceivedEventHandler);
                videoColorPicker.Start();
            } else {
                videoColorPicker = new Tizen.TV.NUI.VideoColorPicker();
                videoColorPicker.PickingArea = new Tizen.TV.NUI.VideoColorPicker.Rect(x, y, width, height);
                videoColorPicker.ColorPicked += new Tizen.TV.NUI.VideoColorPicker.ColorReceivedEventHandler(colorReceivedEventHandler);
                videoColorPicker.Start();
            }
        }

        internal void StopColorPick() {
            FSLogger.Debug(("[COLORPICK][StopColorPick] Enter"));

            // Before any StartColorPick there is nothing to stop.
            if (videoColorPicker == null)
                return;

            videoColorPicker.ColorPicked -= new Tizen.TV.NUI.VideoColorPicker.ColorReceivedEventHandler(colorReceivedEventHandler);
            videoColorPicker.Stop();

            if (this.timer != null) {
                this.timer.Stop();
            }
            showAni.Clear();
            TVView.RemoveEffect(cpView, colorPickEffect);

            return;
        }
    }
}
