/*
 * Shows a full-screen image toast that closes after 15 seconds or on a Return, Back or Home key
 * press. Show loads the image, reports visibility, adds the layer to the window on top, focuses
 * the image so it receives keys, and starts the timer. Both close paths call Hide, which stops the
 * timer and removes the layer, and then tell VisibleChangeHandler that the toast is gone.
 */
using System;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ToastImagePopupView : IDisposable
    {
        private static ToastImagePopupView instance = null;
        public static ToastImagePopupView Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToastImagePopupView();
                }
                return instance;
            }
        }

        private Timer timer = null;
        private Layer layer = null;
        private EdenImageView image = null;

        public event ViewController.WidgetVisibleChangeHandler VisibleChangeHandler = null;

        private ToastImagePopupView()
        {
            layer = new Layer();
            image = new EdenImageView();
            image.PositionUsesPivotPoint = true;
            image.ParentOrigin = ParentOrigin.TopLeft;
            image.PivotPoint = PivotPoint.TopLeft;
            // Covers a 1920 by 1080 screen, and it is focusable so that its KeyEvent handler
            // receives remote keys once Show focuses it.
            image.Size2D = new Size2D(1920, 1080);
            image.KeyEvent += m_KeyEventHandler;
            image.Focusable = true;
            layer.Add(image);

            timer = new Timer(15000);
            timer.Tick += OnToastPopupTimerTick;
        }

        /// <summary>
        /// Hide already stops the timer, and returning false also ends it after this single tick.
        /// </summary>
        private bool OnToastPopupTimerTick(object o, Timer.TickEventArgs args)
        {
            FSLogger.Debug("OnToastPopupTimerTick");
            Hide();
            VisibleChangeHandler?.Invoke(false, true, DimType.CanBeDimed);
            return false;
        }

        public void Show(ToastPopup toastPopup)
        {
            FSLogger.Debug("toastPopup.ImageUrl(): " + toastPopup.ImageUrl());
            image.SetImage(toastPopup.ImageUrl(), null);

            // Visibility is reported with DimType.Unknown on show and with DimType.CanBeDimed on
            // each close.
            VisibleChangeHandler?.Invoke(true, true, DimType.Unknown);
            Tizen.NUI.Window.Instance.AddLayer(layer);
            layer.RaiseToTop();
            FocusManager.Instance.SetCurrentFocusView(image);
            timer.Start();
        }

        public void Hide()
        {
            timer.Stop();
            Tizen.NUI.Window.Instance.RemoveLayer(layer);
        }

        /// <summary>
        /// Only key-down events close the toast and are consumed; other keys and key-ups pass on
        /// with false.
        /// </summary>
        bool m_KeyEventHandler(object source, View.KeyEventArgs e)
        {
            if (e == null || e.Key == null)
            {
                FSLogger.Debug("Received null key event");
                return false;
            }

            FSLogger.Debug("e.Key.KeyPressedName: " + e.Key.KeyPressedName);

            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Return":
                    case "XF86Back":
                    case "XF86Home":
                        Hide();
                        VisibleChangeHandler?.Invoke(false, true, DimType.CanBeDimed);
                        return true;
                    default:
                        break;
                }
            }

            return false;
        }

        public void Dispose()
        {
            FSLogger.Debug("Dispose");
            layer.Remove(image);
            image.KeyEvent -= m_KeyEventHandler;
            image.Dispose();
            image = null;

            layer.Dispose();
            layer = null;

            timer.Stop();
            timer.Tick -= OnToastPopupTimerTick;
            timer.Dispose();
            timer = null;
        }
    }
}
