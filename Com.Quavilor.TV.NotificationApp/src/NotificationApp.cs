/*
 * Holds app-wide display settings and decides where the notification views sit on screen. Init
 * reads the product type and lite mode once to fix which features are offered. It then either pins
 * RootView to the window's right edge or wraps it in a rotatable container that follows rotation
 * events. The view-all button and setting popup flags also turn off while the screen is portrait.
 * The show methods check these flags and ViewManager's current views before adding a notification
 * center or setting popup, and a rotation change closes open views.
 */
using Tizen.Applications.Notifications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.System;
using Com.Quavilor.TV.NotificationApp.Views;

namespace Com.Quavilor.TV.NotificationApp
{
    public class NotificationApp
    {
        #region Singleton
        /// <summary>
        /// Created on the first read of Instance and kept in this static field after that.
        /// </summary>
        private static NotificationApp instance = null;
        private NotificationApp()
        {
        }

        public static NotificationApp Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NotificationApp();
                }

                return instance;
            }
        }
        #endregion Singleton

        /// <summary>
        /// Built by the first RotateView call that finds RootView without a parent; it holds
        /// RootView and is the view that actually turns.
        /// </summary>
        private Tizen.NUI.BaseComponents.View rotatableView;

        public bool IsPopupOn
        {
            get
            {
                // True while a setting popup or a dialog popup exists; the notification center and
                // the banner do not count.
                return ViewManager.Instance.SettingPopup != null || ViewManager.Instance.DialogPopup != null;
            }
        }

        public View RootView { get; private set; }

        public BannerDisplayLocation BannerLocation { get; private set; }

        private bool supportViewAllButtonDefault = true;

        public bool SupportViewAllButton
        {
            get
            {
                // Portrait overrides the stored value, so the button is hidden there even on
                // products where Init enabled it.
                if (IsPortrait)
                    return false;

                return supportViewAllButtonDefault;
            }

            private set
            {
                supportViewAllButtonDefault = value;
            }
        }

        private bool supportSettingIconDefault = true;

        public bool SupportSettingIcon
        {
            get
            {
                return supportSettingIconDefault;
            }

            private set
            {
                supportSettingIconDefault = value;
            }
        }

        private bool supportSettingPopupDefault = true;

        public bool SupportSettingPopup
        {
            get
            {
                if (IsPortrait)
                    return false;

                return supportSettingPopupDefault;
            }

            private set
            {
                supportSettingPopupDefault = value;
            }
        }

        private bool supportNotificationSoundDefault = true;

        public bool SupportNotificationSound
        {
            get
            {
                return supportNotificationSoundDefault;
            }

            private set
            {
                supportNotificationSoundDefault = value;
            }
        }

        public bool IsPartialWindow { get; private set; }

        public bool IsPortrait
        {
            get
            {
                Tizen.TV.NUI.RotationType rotationType = SystemConfig.CurrentRotationType;
                // L8 and L12 are the rotation types treated as portrait, and RotateView uses the
                // same test.
                return (rotationType == Tizen.TV.NUI.RotationType.L8 || rotationType == Tizen.TV.NUI.RotationType.L12);
            }
        }

        public void Init()
        {
            // RotateView positions RootView, so Init must create it before any rotation call or
            // event.
            RootView = new View();
            switch (SystemConfig.CurrentProductType)
            {
                case SystemConfig.ProductType.LFD:
                    IsPartialWindow = false;
                    // The LFD branch sets no BannerLocation here; RotateView below assigns it from
                    // the flip setting.
                    SupportViewAllButton = false;
                    SupportSettingIcon = false;
                    SupportSettingPopup = false;
                    SupportNotificationSound = true;

                    SystemConfig.RotationChange += OnRotationChanged;
                    RotateView(SystemConfig.CurrentRotationType);
                    break;
                case SystemConfig.ProductType.TV:
                default:
                    // Only lite mode marks the window as partial, and SetWindowSize acts only in
                    // that case.
                    IsPartialWindow = SystemConfig.IsLiteMode;
                    SupportViewAllButton = !SystemConfig.IsB2BProduct;
                    SupportSettingIcon = true;
                    SupportSettingPopup = true;
                    SupportNotificationSound = true;
                    BannerLocation = BannerDisplayLocation.TopRight;

                    if (SystemConfig.IsLiteMode)
                    {
                        // In lite mode RootView goes straight onto the layer, 626 by 1080 at the
                        // top right, and never rotates, because RotateView returns early there.
                        RootView.Size2D = new Size2D(626, 1080);
                        RootView.ParentOrigin = ParentOrigin.TopRight;
                        RootView.PivotPoint = ParentOrigin.TopRight;
                        RootView.PositionUsesPivotPoint = true;

                        Window.Instance.GetDefaultLayer().Add(RootView);
                    }
                    else
                    {
                        SystemConfig.RotationChange += OnRotationChanged;
                        RotateView(SystemConfig.CurrentRotationType);
                    }

                    break;
            }
        }

        public void ShowNotificationCenter()
        {
            // Prevent portrait opening
            if (IsPortrait)
            {
                return;
            }

            if (ViewManager.Instance.NotiCenter == null)
            {
                NotiLogger.Info("Show NotificationCenter");
                ViewManager.Instance.CloseAllPopup();
                // Other popups close first, and no second center is added while one exists.
                ViewManager.Instance.Add(new Views.NotificationCenter());
            }
        }

        public void ShowSettingPopup(string serviceNameToFocusFirst = null)
        {
            if (!SupportSettingPopup)
                return;

            // Any banner is removed before the popup logic runs, even when a popup already exists.
            ViewManager.Instance.Banner?.Destroy();

            if (ViewManager.Instance.SettingPopup != null)
            {
                NotiLogger.Info("SettingPopup exists");
                // An existing popup takes a new focus target only when a non-empty name is passed;
                // a null or empty name keeps its current target.
                if (!string.IsNullOrEmpty(serviceNameToFocusFirst))
                {
                    ViewManager.Instance.SettingPopup.ServiceNameToFocus = serviceNameToFocusFirst;
                }
                return;
            }

            NotificationSettingPopup popup = new Views.NotificationSettingPopup();
            popup.ServiceNameToFocus = serviceNameToFocusFirst;
            // With the notification center open, other popups close and the center is dimmed
            // before the new popup is added.
            if (ViewManager.Instance.NotiCenter != null)
            {
                ViewManager.Instance.CloseAllPopup();
                ViewManager.Instance.NotiCenter.ApplyDim();
            }
            ViewManager.Instance.Add(popup);
        }

        internal void SetWindowSize(bool fullscreen)
        {
            if (!IsPartialWindow)
                return;

            // 1920 fills the screen width and 700 is the narrow panel. The x position of 1920
            // minus width keeps the right edge at 1920, so 700 gives x = 1220.
            int width = fullscreen ? 1920 : 700;
            int height = 1080;

            // Skips the resize when the window already has this size.
            if (Window.Instance.WindowSize.Width == width && Window.Instance.WindowSize.Height == height)
            {
                return;
            }

            Window.Instance.WindowPositionSize = new Rectangle(1920 - width, 0, width, height);
            NotiLogger.Info($"WindowSizeChanged : {width} {height}");
        }

        internal void RotateView(Tizen.TV.NUI.RotationType rotationType)
        {
            if (SystemConfig.IsLiteMode)
            {
                NotiLogger.Error("Rotating view is not available on LiteMode");
                return;
            }

            if (rotatableView == null)
            {
                // If RootView already has a parent, such as the layer it joined in lite mode, no
                // container is built and nothing is rotated.
                if (RootView != null && RootView.GetParent() != null)
                {
                    return;
                }
                rotatableView = new View();
                Window.Instance.GetDefaultLayer().Add(rotatableView);
                rotatableView.Add(RootView);
            }

            bool isPortrait = (rotationType == Tizen.TV.NUI.RotationType.L8 || rotationType == Tizen.TV.NUI.RotationType.L12);
            NotiLogger.Debug("Degree : " + rotationType.ToString());
            NotiLogger.Debug("IsPortrait : " + isPortrait.ToString());

            if (isPortrait)
            {
                // In portrait the container is 1080 by 1920 and centred. Turning it by 270 degrees
                // for L8 or 90 for L12 makes it cover the 1920 by 1080 screen.
                rotatableView.Size2D = new Size2D(1080, 1920);
                rotatableView.PivotPoint = ParentOrigin.Center;
                rotatableView.ParentOrigin = ParentOrigin.Center;
                rotatableView.PositionUsesPivotPoint = true;
                rotatableView.Orientation = new Rotation(new Radian(new Degree(rotationType == Tizen.TV.NUI.RotationType.L8 ? 270 : 90)), PositionAxis.Z);
            }
            else
            {
                rotatableView.Size2D = new Size2D(1920, 1080);
                rotatableView.Orientation = new Rotation(new Radian(new Degree(0)), PositionAxis.Z);
                rotatableView.ParentOrigin = ParentOrigin.TopLeft;
                rotatableView.PivotPoint = ParentOrigin.TopLeft;
                rotatableView.PositionUsesPivotPoint = true;
            }

            // With IsFlip set, RootView fills the whole container and banners are centred.
            // Otherwise RootView is the 626 by 1080 panel at the container's top right.
            if (SystemConfig.IsFlip)
            {
                RootView.Size2D = rotatableView.Size2D;
                RootView.ParentOrigin = ParentOrigin.TopLeft;
                RootView.PivotPoint = ParentOrigin.TopLeft;
                RootView.PositionUsesPivotPoint = true;

                BannerLocation = BannerDisplayLocation.Center;
            }
            else
            {
                RootView.Size2D = new Size2D(626, 1080);
                RootView.ParentOrigin = ParentOrigin.TopRight;
                RootView.PivotPoint = ParentOrigin.TopRight;
                RootView.PositionUsesPivotPoint = true;

                BannerLocation = BannerDisplayLocation.TopRight;
            }

            NotiLogger.Info($"BannerLocation : {BannerLocation}");
        }

        internal void OnRotationChanged(object sender, Tizen.TV.NUI.RotationType e)
        {
            // The view is laid out for the new rotation first. Then popups close, any notification
            // center is destroyed, and the banner receives the new rotation type.
            RotateView(e);
            ViewManager.Instance.CloseAllPopup();
            ViewManager.Instance.NotiCenter?.Destroy();
            ViewManager.Instance.Banner?.OnRotationChanged(e);
        }
    }
}
