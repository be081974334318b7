/*
 * Shows a short text toast for three seconds on a layer of its own. The constructor builds one
 * label whose anchor and position depend on wall mode. Show sets the text and theme colours and
 * adds the layer to the window on top. It speaks the message only when MessageBoxView has flagged
 * that a button handler ran, then starts the timer whose tick removes the layer.
 */
using System;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ToastPopupView : IDisposable
    {
        private static ToastPopupView instance = null;
        public static ToastPopupView Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToastPopupView();
                }
                return instance;
            }
        }

        private Timer timer = null;
        private Layer layer = null;
        private TextLabel message = null;

        private ToastPopupView()
        {
            layer = new Layer();
            message = new TextLabel();
            message.PositionUsesPivotPoint = true;

            // Since the resource does not support multi-resolution, the Position is manually set.
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                // In wall mode the label hangs from the parent's top centre, shifted 354.5 right
                // and 300 down and scaled like the message box; otherwise it sits at (482, 500),
                // where its 957 width puts its middle near x 960 of a 1920-wide screen.
                message.ParentOrigin = ParentOrigin.TopCenter;
                message.PivotPoint = PivotPoint.TopCenter;
                message.Position = new Position(354.5f, 300, 0);
                message.ScaleX = GUIDef.SCALE_RATIO_FOR_ACCELERATOR;
                message.ScaleY = GUIDef.SCALE_RATIO_FOR_ACCELERATOR;
            }
            else
            {
                message.ParentOrigin = ParentOrigin.TopLeft;
                message.PivotPoint = PivotPoint.TopLeft;
                message.Position = new Position(482, 500, 0);
            }
            message.Size2D = new Size2D(957, 80);
            message.FontFamily = "QuavilorOneUI_400";
            message.PointSize = 34;
            message.VerticalAlignment = VerticalAlignment.Center;
            message.HorizontalAlignment = HorizontalAlignment.Center;
            layer.Add(message);

            // The timer is started by each Show, and its tick removes the layer from the window.
            timer = new Timer(3000);
            timer.Tick += OnToastPopupTimerTick;
        }

        private bool OnToastPopupTimerTick(object o, Timer.TickEventArgs args)
        {
            Tizen.NUI.Window.Instance.RemoveLayer(layer);
            return true;
        }

        public void Show(ToastPopup toastPopup)
        {
            message.Text = toastPopup.Message();

            // Theme value 0 gives dark text on a translucent off-white background; any other value
            // gives white text on near-black.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.COLOR_THEME, out int backgroundColor);

            // 0: Black Theme
            if (backgroundColor == 0)
            {
                message.TextColor = new Color(0.067f, 0.067f, 0.067f, 1.0f);
                message.BackgroundColor = new Color(1.0f, 1.0f, 0.954f, 0.75f);
            }
            // 1: White Theme
            else
            {
                message.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                message.BackgroundColor = new Color(0.063f, 0.063f, 0.063f, 0.9f);
            }

            Tizen.NUI.Window.Instance.AddLayer(layer);
            layer.RaiseToTop();

            // Reading MessageBoxView.Instance creates that singleton, and its layer, if it does
            // not exist yet; speech here uses ContentPosition.Front, where the message box uses
            // Total.
            if (MessageBoxView.Instance.IsWaitToastPopup)
            {
                TtsWrapper.GetInstance().Play(toastPopup.Message(), TtsWrapper.ContentPosition.Front);
            }
            timer.Start();
        }

        /// <summary>
        /// The timer is stopped and its tick detached, so no later tick touches the disposed layer.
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
