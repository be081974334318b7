/*
 * Shows a short text toast near mid-screen for 3 seconds per call, on its own layer. Show sets the
 * text and picks colors from the high-contrast setting. It then adds and raises the layer, and
 * speaks the message only when MessageBoxView's IsWaitToastPopup flag is set. Last, it starts the
 * timer, whose tick removes the layer.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{

    /// @brief <summary>
    ///     @if SE_INTERNAL Toast popup view widget. @endif
    /// </summary>
    internal class ToastPopupView : System.IDisposable
    {
        /** SINGLETON */
        private static ToastPopupView instance = null;
        
        /// @brief <summary>
        ///     @if SE_INTERNAL Singleton class instance @endif
        /// </summary>
        public static ToastPopupView Instance
        {
            get
            {
                if( instance == null )
                {
                    instance = new ToastPopupView();
                }
                return instance;
            }
        }

        /** VARIABLES */
        private Timer timer = null;

        /** WIDGETS */
        private Layer layer = null;
        private TextLabel message = null;

        /// <summary>
        /// The layer is built here but added to the window only in Show.
        /// </summary>
        private ToastPopupView()
        {
            /** LAYER */
            layer = new Layer();

            /** MESSAGE */
            message = new TextLabel()
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(482, 500, 0),
                Size2D = new Size2D(957, 80),

                FontFamily = "QuavilorOneUI_400",

                PointSize = 34,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
            };
            layer.Add(message);

			/** TIMER */
		    /** Toast popup will be dismissed in 3 secs */
	        timer = new Timer(3000 /** 3sec */);
            timer.Tick += OnToastPopupTimerTick;
        }

        /// <summary>
        /// Returning true keeps the timer running, so it ticks every 3 seconds after the first
        /// Show; it is stopped only in Dispose.
        /// </summary>
        private bool OnToastPopupTimerTick(object o, Timer.TickEventArgs args)
        {
            Window.Instance.RemoveLayer(layer);
            return true;
        }

        public void Show(ToastPopup toastPopup)
        {
            /** MESSAGE */
            message.Text = toastPopup.Message();
            int highContrast;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.HighContrast, out highContrast);
            // A HighContrast value of 0 gives dark text on a translucent light back. Any other
            // value gives white text on a near-black back.
            if (highContrast == 0)
            {
                message.TextColor = new Color(0.067f, 0.067f, 0.067f, 1.00f);
                message.BackgroundColor = new Color(1f, 1f, 0.954f, 0.75f);
            }
            else
            {
                message.TextColor = new Color(1f, 1f, 1f, 1.00f);
                message.BackgroundColor = new Color(0.063f, 0.063f, 0.063f, 0.9f);
            }

            /** SHOW TOAST POPUP */
            Window.Instance.AddLayer(layer);
            layer.RaiseToTop();

            /** TTS START */
            if (MessageBoxView.Instance.IsWaitToastPopup)
            {
                TtsWrapper.GetInstance().Play(toastPopup.Message(), TtsWrapper.ContentPosition.Front);
            }

            /** TIMER */
            timer.Start();
        }

        /// <summary>
        /// Releases the label, then the layer, then the timer after stopping it and detaching its
        /// tick handler.
        /// </summary>
        public void Dispose()
        {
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
