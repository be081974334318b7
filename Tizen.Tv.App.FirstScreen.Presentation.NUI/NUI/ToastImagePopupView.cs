/*
 * Shows one full-screen image as a dismissible toast on its own layer. Show loads the image,
 * reports the popup visible, adds and raises the layer, focuses the image and starts a 15-second
 * timer. Hide stops the timer and removes the layer. Return, Back or Home on the focused image, or
 * the timer tick, hides the toast and reports it hidden through VisibleChangeHandler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;
using JPYPath = System.IO.Path;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// @brief <summary>
    ///     @if SE_INTERNAL Toast popup view widget. @endif
    /// </summary>
    internal class ToastImagePopupView : System.IDisposable
    {
        /** SINGLETON */
        private static ToastImagePopupView instance = null;

        /// @brief <summary>
        ///     @if SE_INTERNAL Singleton class instance @endif
        /// </summary>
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

        /** VARIABLES */
        private Timer timer = null;

        /** WIDGET */
        private Layer layer = null;
        private EdenImageView image = null;

        /** CALLBACK **/
        public event ViewController.WidgetVisibleChangeHandler VisibleChangeHandler = null;

        private ToastImagePopupView()
        {
            /** LAYER */
            layer = new Layer();

            /** IMAGE */
            image = new EdenImageView
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Size2D = new Size2D(1920, 1080),
            };
            image.KeyEvent += m_KeyEventHandler;
            // Being focusable lets Show give the image focus, so its key handler receives remote
            // keys.
            image.Focusable = true;

            layer.Add(image);

            /** TIMER */
            timer = new Timer(15000/** 15sec */);
            timer.Tick += OnToastPopupTimerTick;
        }

        /// <summary>
        /// Consumes only a key-down of Return, Back or Home. Other keys, key-ups and a null event
        /// are not consumed.
        /// </summary>
        bool m_KeyEventHandler(object source, View.KeyEventArgs e)
        {
            if (e == null || e.Key == null)
            {
                Logger.Debug("Received null key event");
                return false;
            }

            Logger.Debug("e.Key.KeyPressedName: " + e.Key.KeyPressedName);
            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Return":
                    case "XF86Back":
                    case "XF86Home":
                        Hide();
                        VisibleChangeHandler?.Invoke(false, true, MessageBox.DimType.Transparent);
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false, so the timer stops after one tick.
        /// </summary>
        private bool OnToastPopupTimerTick(object o, Timer.TickEventArgs args)
        {
            Logger.Debug("OnToastPopupTimerTick");
            Hide();
            VisibleChangeHandler?.Invoke(false, true, MessageBox.DimType.Transparent);
            return false;
        }

        public void Show(ToastPopup toastPopup)
        {
            Logger.Debug("toastPopup.ImageUrl(): " + toastPopup.ImageUrl());

            /** IMAGE */
            image.SetImage(toastPopup.ImageUrl());
            // Listeners are told the toast is visible before its layer is added.
            VisibleChangeHandler?.Invoke(true, true, MessageBox.DimType.Transparent);
            
            /** SHOW TOAST POPUP */
            Window.Instance.AddLayer(layer);
            layer.RaiseToTop();
            FocusManager.Instance.SetCurrentFocusView(image);

            /** TIMER */
            timer.Start();
        }

        /// <summary>
        /// Stopping the timer here means a key dismissal leaves no pending tick to hide the toast
        /// and report it again.
        /// </summary>
        public void Hide()
        {
            timer.Stop();
            Window.Instance.RemoveLayer(layer);
        }

        /// <summary>
        /// The key handler is detached before the image is disposed, and the timer is stopped
        /// before it is disposed.
        /// </summary>
        public void Dispose()
        {
            Logger.Debug("Dispose");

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
