/*
 * Shows a debug overlay that lists recent toast messages under a fixed exception-report headline.
 * The constructor builds both labels on a layer that is not yet in the window. Each Show appends
 * the message to a rolling list of at most 30, redraws the whole list and colours it by theme. It
 * then adds the layer to the window and starts a 15-second timer whose single tick removes the
 * layer again.
 */
using System;
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ToastDebugPopupView : IDisposable
    {
        /// <summary>
        /// Holds the last 30 messages, oldest first; index counts how many have been dropped, so
        /// line numbers keep rising after old ones are dropped.
        /// </summary>
        private List<string> debugMsg = new List<string>();
        private int index = 0;

        private static ToastDebugPopupView instance = null;
        public static ToastDebugPopupView Instance
        {
            get
            {
                if (instance == null) {
                    instance = new ToastDebugPopupView();
                }
                return instance;
            }
        }

        private Timer timer = null;
        private Layer layer = null;

        private TextLabel headline = null;
        private TextLabel message = null;

        private ToastDebugPopupView()
        {
            layer = new Layer();
            headline = new TextLabel();
            headline.PositionUsesPivotPoint = true;
            headline.ParentOrigin = ParentOrigin.TopLeft;
            headline.PivotPoint = PivotPoint.TopLeft;
            headline.Position = new Position(160, 150, 0);
            headline.Size2D = new Size2D(1600, 60);
            headline.FontFamily = "QuavilorOneUI_400";
            headline.MultiLine = true;
            headline.PointSize = 16;
            headline.VerticalAlignment = VerticalAlignment.Top;
            headline.HorizontalAlignment = HorizontalAlignment.Begin;
            layer.Add(headline);

            // The headline always uses dark text on a translucent amber background, whatever the
            // theme.
            headline.TextColor = new Color(0.067f, 0.067f, 0.067f, 1.0f);
            headline.BackgroundColor = new Color(1.0f, 0.75f, 0.0f, 0.75f);
            headline.Text = "DOTNET_EXCEPTION (PackageName:" + FSLogger.PackageName() + ")\n";
            headline.Text += "Please share '/opt/media/USBDriveA1/Exception*' or '/home/share/owner/def/Exception*' files with " + FSLogger.OwnerEmail();

            message = new TextLabel();
            message.PositionUsesPivotPoint = true;
            message.ParentOrigin = ParentOrigin.TopLeft;
            message.PivotPoint = PivotPoint.TopLeft;
            message.Position = new Position(160, 210, 0);
            message.Size2D = new Size2D(1600, 660);
            message.FontFamily = "QuavilorOneUI_400";
            message.MultiLine = true;
            message.PointSize = 16;
            message.VerticalAlignment = VerticalAlignment.Top;
            message.HorizontalAlignment = HorizontalAlignment.Begin;
            layer.Add(message);

            // Fires once after 15 seconds, because the tick handler returns false and that stops
            // the timer.
            timer = new Timer(15000);
            timer.Tick += OnToastPopupTimerTick;
        }

        private bool OnToastPopupTimerTick(object o, Timer.TickEventArgs args)
        {
            FSLogger.Debug("OnToastPopupTimerTick");
            Tizen.NUI.Window.Instance.RemoveLayer(layer);
            return false;
        }

        /// <summary>
        /// Example of the numbering: after 31 messages the first is dropped and index becomes 1, so
        /// the lines read "[1] ..." through "[30] ...", each ending in a newline.
        /// </summary>
        public void Show(ToastPopup toastPopup)
        {
            debugMsg.Add(toastPopup.Message());
            if (debugMsg.Count > 30)
            {
                index++;
                debugMsg.RemoveAt(0);
            }

            string buffer = "";
            int i = 0;
            foreach (string buf in debugMsg)
            {
                buffer += "[" + (i + index).ToString() + "] " + buf + "\n";
                i++;
            }

            message.Text = buffer;

            // Theme value 0 gives dark text on translucent red; any other value gives white text
            // on near-black.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.COLOR_THEME, out int backgroundColor);

            // 0: Black Theme
            if (backgroundColor == 0)
            {
                message.TextColor = new Color(0.067f, 0.067f, 0.067f, 1.0f);
                message.BackgroundColor = new Color(1.0f, 0.0f, 0.0f, 0.75f);

                // For every package name except one fixed value, the red background is replaced by
                // a colour derived from the package name and the FSLogger.OwnerEmail() value, with
                // the text in the inverse colour.
                if (FSLogger.PackageName() != "com.quavilor.tv.csfs")
                {
                    string packageHash = FSLogger.PackageName() + FSLogger.OwnerEmail();
                    long colorMap = 0;
                    for (int j = 0; j < packageHash.Length; j++)
                    {
                        // Each character adds its code times 31, XORed with its distance from the
                        // end; for "AB" that is (65*31)^1 = 2014 plus (66*31)^0 = 2046, giving
                        // 4060.
                        colorMap += packageHash[j] * 31 ^ packageHash.Length - j - 1;
                    }

                    // The low three bytes become the red, green and blue fractions; 4060 (0x0FDC)
                    // gives red 0, green 15/256 and blue 220/256, and the text takes one minus
                    // each.
                    float red = ((colorMap & 0xff0000) >> 16) / 256.0f;
                    float green = ((colorMap & 0x00ff00) >> 8) / 256.0f;
                    float blue = (colorMap & 0x0000ff) / 256.0f;
                    message.TextColor = new Color(1.0f - red, 1.0f - green, 1.0f - blue, 1.0f);
                    message.BackgroundColor = new Color(red, green, blue, 0.75f);
                }
            }
            // 1: White Theme
            else
            {
                message.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                message.BackgroundColor = new Color(0.063f, 0.063f, 0.063f, 0.9f);
            }
            FSLogger.Debug("1");
            // The layer is added to the window on each Show and removed by the timer tick.
            Tizen.NUI.Window.Instance.AddLayer(layer);
            FSLogger.Debug("2");
            layer.RaiseToTop();
            FSLogger.Debug("3");
            timer.Start();
            FSLogger.Debug("4");
        }

        public void Dispose()
        {
            FSLogger.Debug("Dispose");
            layer.Remove(message);
            message.Dispose();
            message = null;

            layer.Dispose();
            layer = null;

            timer.Stop();
            timer.Tick -= OnToastPopupTimerTick;
            timer.Dispose();
            timer = null;
        }
    }
}
