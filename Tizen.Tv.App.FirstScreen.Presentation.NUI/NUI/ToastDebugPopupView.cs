/*
 * Shows a numbered history of the most recent toast messages, at most 30, under a fixed headline.
 * The history sits on a layer that stays on the window for 15 seconds after each call. Each Show
 * appends the message, drops the oldest entry past 30 and rebuilds the list text. It then picks
 * colors from the high-contrast setting, adds and raises the layer, and starts the timer. The
 * timer's tick removes the layer again.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    
    /// @brief <summary>
    ///     @if SE_INTERNAL Toast debug popup view widget. @endif
    /// </summary>
    internal class ToastDebugPopupView : System.IDisposable
    {
        /** SINGLETON */
        private static ToastDebugPopupView instance = null;
        
        /// @brief <summary>
        ///     @if SE_INTERNAL Singleton class instance @endif
        /// </summary>
        public static ToastDebugPopupView Instance
        {
            get
            {
                if( instance == null )
                {
                    instance = new ToastDebugPopupView();
                }
                return instance;
            }
        }

        /** VARIABLES */
        private List<string> debugMsg = new List<string>();
        /// <summary>
        /// Count of messages dropped from the front of the history. It is added to each line's
        /// position so the numbers keep rising as old lines fall off.
        /// </summary>
        private int index = 0;
        private Timer timer = null;

        /** WIDGETS */
        private Layer layer = null;
        private TextLabel headline = null;
        private TextLabel message = null;

        /// <summary>
        /// The layer is built here but added to the window only in Show.
        /// </summary>
        private ToastDebugPopupView()
        {
            /** LAYER */
            layer = new Layer();

            /** HEADLINE */
            headline = new TextLabel()
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(160, 150, 0),
                Size2D = new Size2D(1600, 60),

                FontFamily = "QuavilorOneUI_400",

                MultiLine = true,
                PointSize = 16,                
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Begin,
            };
            layer.Add(headline);

            /** HEADLINE STYLE */
            headline.TextColor = new Color(0.067f, 0.067f, 0.067f, 1.00f);
            headline.BackgroundColor = new Color(1f, 0.750f, 0f, 0.75f);

            /** HEADLINE TEXT */
            headline.Text = "DOTNET_EXCEPTION\n";
            headline.Text += "Please share '/opt/media/USBDriveA1/Exception*' or '/home/share/owner/def/Exception*' files with crash.reports@mail.example";

            /** MESSAGE */
            message = new TextLabel()
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(160, 210, 0),
                Size2D = new Size2D(1600, 660),

                FontFamily = "QuavilorOneUI_400",

                MultiLine = true,
                PointSize = 16,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Begin,
            };
            layer.Add(message);

			/** TIMER */
		    /** Toast popup will be dismissed in 15 secs */
	        timer = new Timer(15000 /** 15sec */);
            timer.Tick += OnToastPopupTimerTick;
        }

        /// <summary>
        /// Removes the layer and returns false, so the timer does not tick again until the next
        /// Show starts it.
        /// </summary>
        private bool OnToastPopupTimerTick(object o, Timer.TickEventArgs args)
        {
            Logger.Debug("OnToastPopupTimerTick");
            Window.Instance.RemoveLayer(layer);
            return false;
        }

        public void Show(ToastPopup toastPopup)
        {
            /** DISPLAY HISTORY */
            debugMsg.Add(toastPopup.Message());
            // The history is capped at 30. The 31st message makes the count 31, so index becomes 1
            // and the first entry is removed; the lines read [1] to [30]. The 32nd message gives
            // index 2 and lines [2] to [31].
            if( debugMsg.Count > 30 )
            {
                ++index;
                debugMsg.RemoveAt(0);
            }

            string msg = "";
            int showCount = 0;
            foreach( string s in debugMsg )
            {
                msg += "[" + (showCount + index).ToString() + "] " + s + "\n";
                ++showCount;
            }
            message.Text = msg;
            
            int highContrast;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.HighContrast, out highContrast);
            // A HighContrast value of 0 gives dark text on a translucent red back. Any other value
            // gives white text on a near-black back.
            if (highContrast == 0)
            {
                message.TextColor = new Color(0.067f, 0.067f, 0.067f, 1.00f);
                message.BackgroundColor = new Color(1f, 0f, 0f, 0.75f);
            }
            else
            {
                message.TextColor = new Color(1f, 1f, 1f, 1.00f);
                message.BackgroundColor = new Color(0.063f, 0.063f, 0.063f, 0.9f);
            }

            /** SHOW TOAST POPUP */
            Logger.Debug("1");
            // The layer is added on every call, then raised above the other layers.
            Window.Instance.AddLayer(layer);
            Logger.Debug("2");
            layer.RaiseToTop();
            Logger.Debug("3");

            /** TIMER */
            timer.Start();
            Logger.Debug("4");
        }

        /// <summary>
        /// Releases the message label, the layer and the timer. The timer is stopped and its tick
        /// handler detached before it is disposed.
        /// </summary>
        public void Dispose()
        {
            Logger.Debug("Dispose");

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
