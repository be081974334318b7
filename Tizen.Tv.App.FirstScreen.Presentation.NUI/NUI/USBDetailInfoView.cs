/*
 * Shows a modal popup with details of a USB device, built from a JSON string that is deserialized
 * into USBDetailInfo. Show replaces the single static instance, whose constructor puts the popup
 * on a new window layer and then adds the device type, name, picture mode and space rows, a usage
 * bar with used and total text, an icon and one OK button. It then moves focus to the popup, reads
 * the contents aloud when TTS is on, raises VisibleChangeHandler with true and Dim, and starts a
 * 30-second timer. The timer, the OK button and the Back key each raise VisibleChangeHandler with
 * false and Transparent. Only Back, or an outside call to Hide, runs Dispose, which tears
 * everything down and clears the static instance.
 */
using Newtonsoft.Json.Linq;
using System;
using Tizen.NUI;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    class USBDetailInfoView
    {
        /// <summary>
        /// Popup geometry in pixels; the content positions below are derived from TitleHeight,
        /// LabelHeight, LabelWidth and LabelPositionX.
        /// </summary>
        private static readonly int PopupWidth = 918;
        private static readonly int PopupHeight = 518;
        private static readonly int TitleHeight = 90;
        private static readonly int LabelWidth = 650;
        private static readonly int LabelHeight = 44;
        private static readonly int LabelPositionX = 212;

        private Tizen.TV.NUI.Popup popup = null;
        private Layer popupLayer = null;

        private ReversableView<LabelValueView> deviceTypeView = null;
        private ReversableView<LabelValueView> nameView = null;
        private ReversableView<LabelValueView> pictureModeView = null;
        private ReversableView<LabelValueView> spaceView = null;
        private ReversableView<FSProgressBar> progressView = null;
        private ReversableView<LabelValueView> progressLabel = null;
        private ReversableView<USBIconView> usbIcon = null;
        private Timer timer = null;

        private USBDetailInfo usbDetailInfo;

        public static event ViewController.WidgetVisibleChangeHandler VisibleChangeHandler = null;
        /// <summary>
        /// Single current popup; Dispose resets it to null, so IsVisible and Hide then do nothing.
        /// </summary>
        private static USBDetailInfoView instance = null;

        /// <summary>
        /// JObject.Parse throws on malformed JSON, and only a null deserialization result is logged
        /// and ignored.
        /// </summary>
        public static void Show(string UIJson)
        {
            JObject jObj = JObject.Parse(UIJson);
            USBDetailInfo info = jObj.ToObject<USBDetailInfo>();
            if (info == null)
            {
                Logger.Debug("parse json failed");
                return;
            }

            instance = new USBDetailInfoView(info);
        }

        public static void Hide()
        {
            // Does nothing when no popup exists.
            instance?.Dispose();
        }

        internal static bool IsVisible()
        {
            // Yields false when there is no instance or popup, because comparing a null Visibility
            // with true gives false.
            return instance?.popup?.Visibility == true;
        }

        /// <summary>
        /// The order matters: CreatePopup must run first because every later step adds to popup,
        /// and CreateButton must come before PlayTts, which reads button 0's text.
        /// </summary>
        private USBDetailInfoView(USBDetailInfo usbDetailInfo)
        {
            this.usbDetailInfo = usbDetailInfo;

            CreatePopup();
            CreateContents();
            CreateProgressView();
            CreateUSBIcon();

            CreateButton();
            Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(popup);
            PlayTts();

            VisibleChangeHandler?.Invoke(true, true, Presentation.MessageBox.DimType.Dim);

            // The Tizen.NUI Timer interval is in milliseconds, so 30000 closes the popup after 30
            // seconds.
            timer = new Timer(30000);
            timer.Tick += TimeUpHandler;
            timer.Start();
        }

        private void PlayTts()
        {
            if (!TtsWrapper.GetInstance().FlagEnable())
            {
                return;
            }

            // Spoken text is the title, then each row's label and value, then used and total size,
            // then the button text followed by "button".
            string text = usbDetailInfo.title + " " + usbDetailInfo.device_type.label + " " + usbDetailInfo.device_type.value +
                " " + usbDetailInfo.name.label + " " + usbDetailInfo.name.value + " " + usbDetailInfo.picture_mode.label + " " + usbDetailInfo.picture_mode.value +
                " " + usbDetailInfo.space.label + " " + usbDetailInfo.space.used_size + " " + usbDetailInfo.space.total_size + " " + popup.GetButtonText(0) + " button";
            TtsWrapper.GetInstance().Play(text, TtsWrapper.ContentPosition.Total);
        }

        /// <summary>
        /// Returning false stops the NUI timer, so it fires once; it raises the close notification
        /// but does not dispose the view itself.
        /// </summary>
        private bool TimeUpHandler(object source, Timer.TickEventArgs e)
        {
            VisibleChangeHandler?.Invoke(false, true, Presentation.MessageBox.DimType.Transparent);
            return false;
        }

        /// <summary>
        /// Each child is removed from the popup before being disposed, and the popup is unparented
        /// before its layer is removed; the if tests on timer, popup and popupLayer use the NUI
        /// handle's boolean test, which is false for null.
        /// </summary>
        private void Dispose()
        {
            if (timer)
            {
                timer.Tick -= TimeUpHandler;
                timer.Dispose();
                timer = null;
            }

            if ( deviceTypeView != null )
            {
                popup.Remove(deviceTypeView.Value);
                deviceTypeView.Dispose();
                deviceTypeView = null;
            }

            if ( nameView != null )
            {
                popup.Remove(nameView.Value);
                nameView.Dispose();
                nameView = null;
            }

            if ( pictureModeView != null )
            {
                popup.Remove(pictureModeView.Value);
                pictureModeView.Dispose();
                pictureModeView = null;
            }

            if ( spaceView != null )
            {
                popup.Remove(spaceView.Value);
                spaceView.Dispose();
                spaceView = null;
            }

            if( progressView != null )
            {
                popup.Remove(progressView.Value);
                progressView.Dispose();
                progressView = null;
            }

            if (progressLabel != null)
            {
                popup.Remove(progressLabel.Value);
                progressLabel.Dispose();
                progressLabel = null;
            }

            if (usbIcon != null)
            {
                popup.Remove(usbIcon.Value);
                usbIcon.Dispose();
                usbIcon = null;
            }

            if (popup)
            {
                popup.PopupEvent -= PopupEventHandler;
                popup.KeyEvent -= KeyEventHandler;
                popup.Unparent();
                popup.Dispose();
                popup = null;
            }

            if (popupLayer)
            {
                Window.Instance.RemoveLayer(popupLayer);
                popupLayer.Dispose();
                popupLayer = null;
            }

            // Cleared last so IsVisible reports false and a later Show starts fresh.
            instance = null;
        }

        private void CreatePopup()
        {
            // A fresh layer holds only this popup, so Dispose can drop it with RemoveLayer.
            popupLayer = new Layer();
            Window.Instance.AddLayer(popupLayer);

            popup = new Tizen.TV.NUI.Popup("C_PopupBasic_WhiteBottom");
            popup.Focusable = true;
            popup.PositionUsesPivotPoint = true;
            popup.ParentOrigin = ParentOrigin.TopLeft;
            popup.PivotPoint = PivotPoint.TopLeft;
            popup.TitleText = usbDetailInfo.title;
            popup.Size2D = new Size2D(PopupWidth, PopupHeight);
            // Centers the popup; for example, a 1920 by 1080 window gives (501, 281).
            popup.Position = new Position((GUIDef.WINDOW_WIDTH - PopupWidth) / 2, (GUIDef.WINDOW_HEIGHT - PopupHeight) / 2);
            popupLayer.Add(popup);

            popup.KeyEvent += KeyEventHandler;
        }

        private void CreateContents()
        {
            // Content starts 38 below the 90-high title, so pos is 128.
            int pos = TitleHeight + 38;

            // Rows use a CenterLeft pivot, so half-step offsets place row centers at 150, 194, 238
            // and 282, each 44 apart.
            deviceTypeView = CreateLabelValueView(usbDetailInfo.device_type.label, usbDetailInfo.device_type.value, pos + LabelHeight * 0.5f, false);
            nameView = CreateLabelValueView(usbDetailInfo.name.label, usbDetailInfo.name.value, pos + LabelHeight * 1.5f, false);
            pictureModeView = CreateLabelValueView(usbDetailInfo.picture_mode.label, usbDetailInfo.picture_mode.value, pos + LabelHeight * 2.5f, false);
            // An empty value means the space row holds only its label and colon; the sizes appear
            // on the progress label instead.
            spaceView = CreateLabelValueView(usbDetailInfo.space.label, String.Empty, pos + LabelHeight * 3.5f, false);
        }

        /// <summary>
        /// y is the row's vertical center because of the CenterLeft pivot; every row is 650 wide at
        /// x 212 and grows in height to fit its labels.
        /// </summary>
        private ReversableView<LabelValueView> CreateLabelValueView(string label, string value, float y, bool isFixedAlignment)
        {
            ReversableView<LabelValueView> rView = new ReversableView<LabelValueView>(new LabelValueView(label, value, isFixedAlignment));
            rView.Value.SizeWidth = LabelWidth;
            rView.Value.HeightResizePolicy = Tizen.NUI.ResizePolicyType.FitToChildren;
            rView.Value.PositionUsesPivotPoint = true;
            rView.ParentOrigin = ParentOrigin.TopLeft;
            rView.PivotPoint = PivotPoint.CenterLeft;
            rView.Position = new Position(LabelPositionX, y, 0);
            rView.EnableAutoReverse = true;

            popup.Add(rView.Value);

            return rView;
        }

        private void CreateProgressView()
        {
            progressView = new ReversableView<FSProgressBar>(new FSProgressBar("C_ProgressBar_White"));
            progressView.Value.Size2D = new Size2D(LabelWidth, 13);
            progressView.Value.PositionUsesPivotPoint = true;
            progressView.ParentOrigin = ParentOrigin.TopLeft;
            progressView.PivotPoint = PivotPoint.TopLeft;
            // Sits just below the fourth row: 90 + 38 + 176 + 6.5 gives a top edge at 310.5.
            progressView.Position = new Position(LabelPositionX, TitleHeight + 38 + LabelHeight * 4 + 6.5f);

            float total = StringToSize(usbDetailInfo.space.total_size);
            float used = StringToSize(usbDetailInfo.space.used_size);

            // The bar's range equals its pixel width, so CurrentValue is the used fraction of 650;
            // for example, 30GB used of 120GB gives 162.5, truncated to 162, and a zero total
            // gives an empty bar.
            progressView.Value.MaxValue = (uint)LabelWidth;
            progressView.Value.MinValue = 0;
            progressView.Value.CurrentValue = total != 0 ? (uint)(used * LabelWidth / total) : 0;
            progressView.EnableAutoReverse = true;

            popup.Add(progressView.Value);
            // y is 90 + 38 + 198 + 29 = 355; fixed alignment keeps used size on the left and total
            // on the right, the colon is hidden, and the smaller body style replaces the default.
            progressLabel = CreateLabelValueView(usbDetailInfo.space.used_size, usbDetailInfo.space.total_size, TitleHeight + 38 + LabelHeight * 4.5f + 13 + 13 + 3, true);
            progressLabel.Value.IsShowColon = false;
            progressLabel.Value.BindStyle("R_BLACKTEXT_BODY2");
            progressLabel.Value.SizeHeight = 34;
        }

        /// <summary>
        /// Turns strings such as "1.5GB" into bytes by multiplying by 1024 once per unit step:
        /// 1.5GB becomes 1.5 × 1024³. Strings shorter than two characters, or a non-numeric
        /// quantity, make Substring or Convert.ToSingle throw.
        /// </summary>
        private float StringToSize(string strSize)
        {
            string unit = strSize.Substring(strSize.Length - 2);
            int pow = 0;

            // The unit match is case-sensitive; any other two-character ending leaves pow at 0.
            switch (unit)
            {
                case "TB":
                    pow = 4;
                    break;
                case "GB":
                    pow = 3;
                    break;
                case "MB":
                    pow = 2;
                    break;
                case "KB":
                    pow = 1;
                    break;
            }

            string quantity = String.Empty;
            if (pow == 0)
            {
                // With no recognized unit, only one trailing character is dropped, so "512B"
                // yields 512 with no scaling.
                quantity = strSize.Substring(0, strSize.Length - 1);
            }
            else
            {
                quantity = strSize.Substring(0, strSize.Length - 2);
            }

            float size = Convert.ToSingle(quantity);
            for (int i=0; i < pow; ++i)
            {
                size *= 1024;
            }

            return size;
        }

        private void CreateUSBIcon()
        {
            usbIcon = new ReversableView<USBIconView>(new USBIconView(usbDetailInfo.icons.bg_icon, usbDetailInfo.icons.usb_icon));
            usbIcon.Value.Size2D = new Size2D(120, 120);
            usbIcon.Value.PositionUsesPivotPoint = true;
            usbIcon.ParentOrigin = ParentOrigin.TopLeft;
            usbIcon.PivotPoint = PivotPoint.TopLeft;
            // The 120-square icon sits at x 52, left of the rows that start at x 212, and its top
            // is at 188.
            usbIcon.Position = new Position(52, TitleHeight + 98);
            usbIcon.EnableAutoReverse = true;

            popup.Add(usbIcon.Value);
        }

        private void CreateButton()
        {
            // Exactly one focused OK button, whose text PlayTts reads at index 0.
            popup.ButtonCount = 1;
            popup.FocusedButtonIndex = 0;
            popup.SetButtonText(0, Resources.UID_OK);
            popup.PopupEvent += PopupEventHandler;
        }

        /// <summary>
        /// Reacts only to button clicks, and unlike the Back key path it does not call Hide itself.
        /// </summary>
        private void PopupEventHandler(object sender, Popup.PopupEventArgs e)
        {
            if (e.PopupEventType != Popup.EventType.ButtonClicked)
            {
                return;
            }

            VisibleChangeHandler?.Invoke(false, true, Presentation.MessageBox.DimType.Transparent);
        }

        /// <summary>
        /// Logs and ignores a null key; any key other than a Back press returns false so it is not
        /// consumed.
        /// </summary>
        private bool KeyEventHandler(object source, Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            if (e.Key == null)
            {
                Logger.Error("key is null");
                return false;
            }

            if (e.Key.State == Tizen.NUI.Key.StateType.Down)
            {
                Logger.Debug($"{e.Key.KeyPressedName} is pressed");
                if (e.Key.KeyPressedName == "XF86Back")
                {
                    // Hide runs first and disposes the popup, and only then is the close
                    // notification raised; returning true consumes the key.
                    Hide();
                    VisibleChangeHandler?.Invoke(false, true, Presentation.MessageBox.DimType.Transparent);
                    return true;
                }
            }

            return false;
        }
    }
}
