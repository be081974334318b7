/*
 * Tints belongView with a ColorBlendEffect that follows the colors a VideoColorPicker reports for
 * a screen rectangle. Each new color starts a 30 ms Timer, which moves the tint from its current
 * value to the new one in 60 steps and reapplies the effect on every tick. StartColorPick
 * subscribes to the picker and starts it. StopColorPick unsubscribes, stops the picker and the
 * timer, and removes the effect, but keeps the picker for the next start.
 */
using System;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;
using View = Tizen.NUI.BaseComponents.View;
namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class ColorPick
    {
        private ColorBlendEffect colorPickEffect;
        /// <summary>
        /// Number of ticks per transition; at the 30 ms interval one transition lasts about 1.8 s.
        /// </summary>
        private static float tickerFrames = 60;
        private View belongView;
        private Timer timer;
        private Vector3 currentColor;
        private Vector3 beginColor;
        private Vector3 targetColor;
        private float tickerCounts;
        private float offsetRed;
        private float offsetGreen;
        private float offsetBlue;
        private VideoColorPicker videoColorPicker;

        /// <summary>
        /// Interpolates linearly: ratio is the tick count before the increment divided by 60. For
        /// example, a begin R of 1 and a target of 0.4 give an offsetRed of -0.6, and tick 30 gives
        /// ratio 0.5 and R 0.7. Returning false after 60 ticks stops the timer until ChangeColor
        /// starts it again.
        /// </summary>
        private bool ColorPickTickHandle(object source, Timer.TickEventArgs e)
        {
            if (tickerCounts < tickerFrames)
            {
                float ratio = tickerCounts++ / tickerFrames;
                currentColor.R = beginColor.R + ratio * offsetRed;
                currentColor.G = beginColor.G + ratio * offsetGreen;
                currentColor.B = beginColor.B + ratio * offsetBlue;

                Color color = new Color(currentColor.R, currentColor.G, currentColor.B, 1);
                colorPickEffect.SetColor(color);
                TVView.ApplyEffect(belongView, colorPickEffect);

                color.Dispose();
                color = null;

                return true; // Need to return true to keep the timer repeat ticking
            }
            return false; // Return false to stop the timer
        }
        public ColorPick(View belongView)
        {
            colorPickEffect = new ColorBlendEffect();
            colorPickEffect.SetImage(GUIDef.IMG_ACCELERATOR_COLORPICK, ColorBlendEffect.ImageTypes.Image);
            this.belongView = belongView;
            timer = null;
            currentColor = new Vector3(1, 1, 1);
            beginColor = new Vector3(1, 1, 1);
            targetColor = new Vector3(1, 1, 1);
            videoColorPicker = null;
        }

         private void ChangeColor(float red, float green, float blue)
        {
            // A repeated report of the current target is ignored, so a running transition is not
            // restarted.
            if (targetColor.R == red && targetColor.G == green && targetColor.B == blue) return;

            targetColor.R = red;
            targetColor.G = green;
            targetColor.B = blue;
            // The single timer is created on first use and reused afterwards. Stopping it first
            // means a new target restarts the transition from whatever currentColor the last tick
            // reached, not from the old begin color.
            if (timer != null)
            {
                timer.Stop();
            }
            else
            {
                timer = new Timer(30); // 30ms tick interval
                timer.Tick += ColorPickTickHandle;
            }

            tickerCounts = 0;
            beginColor.R = currentColor.R;
            beginColor.G = currentColor.G;
            beginColor.B = currentColor.B;
            offsetRed = targetColor.R - beginColor.R;
            offsetGreen = targetColor.G - beginColor.G;
            offsetBlue = targetColor.B - beginColor.B;
            timer.Start();
        }

        private void colorReceivedEventHandler(float red, float green, float blue)
        {
            ChangeColor(red, green, blue);
        }

        internal void StartColorPick(int x, int y, int width, int height)
        {
            Logger.Debug(String.Format("[COLORPICK][StartColorPick] Enter Rect X:{0} Y:{1} W:{2} H:{3} !", x, y, width, height));
            // Resets the tint base to white, so the first transition after a start begins from
            // white.
            currentColor.R=1.0f;
            currentColor.G=1.0f;
            currentColor.B=1.0f;

            // A picker kept from an earlier start is restarted with the PickingArea it was created
            // with; x, y, width and height are used only when the picker is created.
            if (videoColorPicker != null)
            {
                videoColorPicker.ColorPicked += colorReceivedEventHandler;
                videoColorPicker.Start();
            }
            else
            {
                videoColorPicker = new VideoColorPicker();
                videoColorPicker.PickingArea = new VideoColorPicker.Rect(x, y, width, height);
                videoColorPicker.ColorPicked += colorReceivedEventHandler;
                videoColorPicker.Start();
            }
        }

        internal void  StopColorPick()
        {
            Logger.Debug("[COLORPICK][StopColorPick] Enter");
            if (videoColorPicker == null)
            {
                return;
            }

            videoColorPicker.ColorPicked -= colorReceivedEventHandler;
            videoColorPicker.Stop();

            if (timer != null)
            {
                timer.Stop();
            }

            TVView.RemoveEffect(belongView, colorPickEffect);
        }
    }
}
