/*
 * Builds and runs a one-button popup that shows details of a USB device. Show reads the
 * accessibility flags, parses the JSON payload into USBDetailInfo, builds a USBDetailInfoView and
 * registers it with BPIFactory. The constructor lays out the rows, the usage bar and the icon on a
 * popup in its own window layer, speaks the text when TTS is on, and starts a 30-second timer. The
 * timer, the OK button and the Back key all ask BPIFactory to hide with a fade. OnHide then calls
 * Hide, which unregisters the widget and tears down every child.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// One label and value pair from the payload; field names match the JSON keys that ToObject
    /// maps onto them.
    /// </summary>
    class Info
    {
        public string label;
        public string value;
    }
    /// <summary>
    /// Storage figures as text with a unit suffix, such as "1.5GB"; StringToSize converts them to
    /// bytes.
    /// </summary>
    class Space
    {
        public string label;
        public string total_size;
        public string used_size;
    }
    class Icons
    {
        public string usb_icon;
        public string bg_icon;
    }
    /// <summary>
    /// Root object of the "uiJson" payload. CreateContents, PlayTts, CreateProgressView and
    /// CreateUSBIcon read its nested objects without checking them for null.
    /// </summary>
    class USBDetailInfo
    {
        public string title;
        public Info device_type;
        public Info name;
        public Info picture_mode;
        public Space space;
        public Icons icons;
        public string ok;
    }
    /// <summary>
    /// One row inside a 650-wide parent: a label at the left edge, a colon at x 340 and a value
    /// pinned to the right edge. With the width caps below, the value uses at most the last 290
    /// pixels (360 to 650).
    /// </summary>
    class LabelValueView : View
    {
        private ReversableView<TextLabel> label;
        private ReversableView<TextLabel> colon;
        private ReversableView<TextLabel> value;

        /// <summary>
        /// An empty or null label or value skips creating that child, but the colon is always
        /// created.
        /// </summary>
        public LabelValueView(string strLabel, string strValue, bool isFixedAlignment)
        {
            CreateLabel(strLabel, isFixedAlignment);
            CreateColon(isFixedAlignment);
            CreateValue(strValue, isFixedAlignment);
        }

        /// <summary>
        /// Child wrappers are released only on explicit disposal; the base call runs in both cases.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (type == DisposeTypes.Explicit)
            {
                if (label != null)
                {
                    label.Dispose();
                    label = null;
                }
                if (colon != null)
                {
                    colon.Dispose();
                    colon = null;
                }
                if (value != null)
                {
                    value.Dispose();
                    value = null;
                }
            }
            base.Dispose(type);
        }

        private void CreateLabel(string text, bool isFixedAlignment)
        {
            if (text != null && text != string.Empty)
            {
                label = new ReversableView<TextLabel>(new TextLabel(text));
                label.Value.BindStyle("R_BLACKTEXT_BODY1");
                label.Value.PositionUsesPivotPoint = true;
                label.Value.ParentOrigin = ParentOrigin.TopLeft;
                label.Value.PivotPoint = PivotPoint.TopLeft;
                label.Value.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                // Caps the label at the colon's x position so the two never overlap; for example,
                // a natural width of 400 becomes 340 and 250 stays 250.
                label.Value.SizeWidth = label.Value.NaturalSize2D.Width > 340 ? 340 : label.Value.NaturalSize2D.Width;
                label.Value.PositionX = 0;
                label.Value.HorizontalAlignment = HorizontalAlignment.Begin;
                label.Value.VerticalAlignment = VerticalAlignment.Center;
                label.EnableAutoReverse = !isFixedAlignment;
                Add(label.Value);
            }
        }

        private void CreateColon(bool isFixedAlignment)
        {
            colon = new ReversableView<TextLabel>(new TextLabel(":"));
            colon.Value.PositionUsesPivotPoint = true;
            colon.Value.ParentOrigin = ParentOrigin.TopLeft;
            colon.Value.PivotPoint = PivotPoint.TopLeft;
            colon.Value.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            colon.Value.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            // Fixed x offset shared by every row, so colons line up in one column whatever the
            // label lengths are.
            colon.Value.PositionX = 340;
            colon.Value.BindStyle("R_BLACKTEXT_BODY1");;
            colon.Value.HorizontalAlignment = HorizontalAlignment.Begin;
            colon.Value.VerticalAlignment = VerticalAlignment.Center;
            colon.EnableAutoReverse = !isFixedAlignment;
            Add(colon.Value);
        }

        private void CreateValue(string text, bool isFixedAlignment)
        {
            if (text != null && text != string.Empty)
            {
                value = new ReversableView<TextLabel>(new TextLabel(text));
                value.Value.BindStyle("R_BLACKTEXT_BODY1");
                value.Value.PositionUsesPivotPoint = true;
                // The value is anchored at its top-right corner to the parent's top-right, so
                // PositionX 0 makes it end flush with the right edge of the row.
                value.Value.ParentOrigin = ParentOrigin.TopRight;
                value.Value.PivotPoint = PivotPoint.TopRight;
                value.Value.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                // Caps the value at 290 pixels so that, starting from the right edge of a 650-wide
                // row, it ends before the colon column.
                value.Value.SizeWidth = value.Value.NaturalSize2D.Width > 290 ? 290 : value.Value.NaturalSize2D.Width;
                value.Value.PositionX = 0;
                value.Value.HorizontalAlignment = HorizontalAlignment.End;
                value.Value.VerticalAlignment = VerticalAlignment.Center;
                value.EnableAutoReverse = !isFixedAlignment;
                Add(value.Value);
            }
        }

        /// <summary>
        /// Write-only; progressLabel uses it to hide the colon, since that row shows used and total
        /// size with no separator.
        /// </summary>
        public bool IsShowColon
        {
            set
            {
                if (value)
                {
                    colon.Value.Show();
                }
                else
                {
                    colon.Value.Hide();
                }
            }
        }

        /// <summary>
        /// Style, point size, font and colour setters each apply to all three children together.
        /// </summary>
        public void BindStyle(string style)
        {
            label.Value.BindStyle(style);
            colon.Value.BindStyle(style);
            value.Value.BindStyle(style);
        }

        public float PointSize
        {
            set
            {
                label.Value.PointSize = value;
                colon.Value.PointSize = value;
                this.value.Value.PointSize = value;
            }
        }

        public string FontFamily
        {
            set
            {
                label.Value.FontFamily = value;
                colon.Value.FontFamily = value;
                this.value.Value.FontFamily = value;
            }
        }

        public Color TextColor
        {
            set
            {
                label.Value.TextColor = value;
                colon.Value.TextColor = value;
                this.value.Value.TextColor = value;
            }
        }
    }
    /// <summary>
    /// Stacks an optional background image and an optional icon, both centred at their natural
    /// sizes. The icon is added second, so it is drawn over the background.
    /// </summary>
    class USBIconView : View
    {
        private ImageView bg = null;
        private ImageView icon = null;

        public USBIconView(string bgURL, string iconURL)
        {
            if (bgURL != null && bgURL != string.Empty)
            {
                bg = new ImageView(bgURL);

                bg.PositionUsesPivotPoint = true;
                bg.ParentOrigin = ParentOrigin.Center;
                bg.PivotPoint = PivotPoint.Center;
                bg.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                bg.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                bg.Position = new Position(0.0f, 0.0f, 0.0f);

                Add(bg);
            }

            if (iconURL != null && iconURL != string.Empty)
            {
                icon = new ImageView(iconURL);

                icon.PositionUsesPivotPoint = true;
                icon.ParentOrigin = ParentOrigin.Center;
                icon.PivotPoint = PivotPoint.Center;
                icon.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                icon.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                icon.Position = new Position(0.0f, 0.0f, 0.0f);

                Add(icon);
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (type == DisposeTypes.Explicit)
            {
                if (bg != null)
                {
                    bg.Dispose();
                    bg = null;
                }
                if (icon != null)
                {
                    icon.Dispose();
                    icon = null;
                }
            }
            base.Dispose(type);
        }
    }
    /// <summary>
    /// Only one popup is tracked, through the static instance field. Show creates it and Dispose
    /// clears the field, so IsVisible reports false once teardown has run.
    /// </summary>
    public class USBDetailInfoView : ExternalWidget
    {
        private Popup popup = null;
        private Layer popupLayer = null;
        private ReversableView<LabelValueView> deviceTypeView = null;
        private ReversableView<LabelValueView> nameView = null;
        private ReversableView<LabelValueView> pictureModeView = null;
        private ReversableView<LabelValueView> spaceView = null;
        private ReversableView<ProgressBar> progressView = null;
        private ReversableView<LabelValueView> progressLabel = null;
        private ReversableView<USBIconView> usbIcon = null;

        private static readonly int PopupWidth = 966;
        private static readonly int PopupHeight = 518;
        private static readonly int TitleHeight = 90;
        private static readonly int LabelWidth = 650;
        private static readonly int LabelHeight = 44;
        private static readonly int LabelPositionX = 212;

        /// <summary>
        /// One-shot auto-close timer; see TimeUpHandler.
        /// </summary>
        private Timer timer = null;

        private static USBDetailInfoView instance = null;
        private USBDetailInfo usbDetailInfo;

        /// <summary>
        /// Vconf.GetInt returns 0 on success, and only then are the high-contrast and focus-zoom
        /// flags overwritten; on failure they keep their earlier values.
        /// </summary>
        public static void Show(string UIJson)
        {
            int value;
            if(Vconf.GetInt("db/menu/system/accessibility/highcontrast", out value) == 0)
            {
                TextLabelExtension.HIGHCONTRAST_ON = value != 0;
            }
            if(Vconf.GetInt("db/menu/system/accessibility/focuszoom", out value) == 0)
            {
                TextLabelExtension.ENLARGE_ON = value != 0;
            }

            // Parse throws on malformed JSON; a null result from ToObject is the only failure this
            // method logs.
            JObject jo = Newtonsoft.Json.Linq.JObject.Parse(UIJson);
            USBDetailInfo usbDetailInfo = jo.ToObject<USBDetailInfo>();
            if (usbDetailInfo == null)
            {
                FSLogger.Debug("parse json failed");
            }
            else
            {
                instance = new USBDetailInfoView(usbDetailInfo);
                // Registers the new view with BPIFactory; Hide undoes this with UnregisterWidget.
                BPIFactory.GetInstance().RegisterWidget(instance);
            }
        }

        /// <summary>
        /// Unregisters first and then runs the parameterless private Dispose, which also sets
        /// instance back to null.
        /// </summary>
        public static void Hide()
        {
            BPIFactory.GetInstance().UnregisterWidget(instance);
            instance?.Dispose();
        }

        /// <summary>
        /// False when there is no instance or no popup; otherwise true only while the popup is
        /// visible.
        /// </summary>
        internal static bool IsVisible()
        {
            return instance?.popup?.Visibility == true;
        }
        /// <summary>
        /// Order matters: CreatePopup must run first because every later step adds children to
        /// popup, and PlayTts reads the button text that CreateButton sets.
        /// </summary>
        private USBDetailInfoView(USBDetailInfo usbDetailInfo)
        {
            this.usbDetailInfo = usbDetailInfo;

            CreatePopup();
            CreateContents();
            CreateProgressView();
            CreateUSBIcon();
            CreateButton();
            // Focus goes to the popup so that its KeyEventHandler receives the Back key.
            FocusManager.Instance.SetCurrentFocusView(popup);

            PlayTts();

            BPIFactory.GetInstance().VisibleChange(true, true, DimType.BLUR, false);

            // 30000 ms, so the popup fades out on its own after 30 seconds unless it is closed
            // first.
            timer = new Timer(30000);
            timer.Tick += TimeUpHandler;
            timer.Start();
        }

        /// <summary>
        /// Builds one utterance in screen order. For space it reads the label, then used size, then
        /// total size, and it ends with the OK button text followed by "button". Nothing is spoken
        /// when TTS is disabled.
        /// </summary>
        private void PlayTts()
        {
            if (TtsWrapper.GetInstance().FlagEnable() == false) return;

            string tmpstr;
            tmpstr = usbDetailInfo.title + " ";
            tmpstr += usbDetailInfo.device_type.label + " " + usbDetailInfo.device_type.value + " ";
            tmpstr += usbDetailInfo.name.label + " " + usbDetailInfo.name.value + " ";
            tmpstr += usbDetailInfo.picture_mode.label + " " + usbDetailInfo.picture_mode.value + " ";
            tmpstr += usbDetailInfo.space.label + " " + usbDetailInfo.space.used_size + " " + usbDetailInfo.space.total_size + " ";
            tmpstr += popup.GetButtonText(0) + " button";

            TtsWrapper.GetInstance().Play(tmpstr);
        }


        /// <summary>
        /// Requests the same fade-out as the OK button and the Back key. Returning false stops the
        /// NUI timer, so it fires only once.
        /// </summary>
        private bool TimeUpHandler(object source, Timer.TickEventArgs e)
        {
            BPIFactory.GetInstance().VisibleChange(false, true, DimType.FADEOUT, false);
            return false;
        }

        /// <summary>
        /// Teardown order: the timer goes first so no tick can arrive during cleanup. Each child is
        /// removed from popup before it is disposed, and handlers are detached before popup is
        /// disposed. The layer is removed from the window last.
        /// </summary>
        private void Dispose()
        {
            if (timer)
            {
                timer.Tick -= TimeUpHandler;
                timer.Dispose();
                timer = null;
            }

            if (deviceTypeView != null)
            {
                popup.Remove(deviceTypeView.Value);
                deviceTypeView.Dispose();
                deviceTypeView = null;
            }
            if (nameView != null)
            {
                popup.Remove(nameView.Value);
                nameView.Dispose();
                nameView = null;
            }
            if (pictureModeView != null)
            {
                popup.Remove(pictureModeView.Value);
                pictureModeView.Dispose();
                pictureModeView = null;
            }
            if (spaceView != null)
            {
                popup.Remove(spaceView.Value);
                spaceView.Dispose();
                spaceView = null;
            }
            if (progressView != null)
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
            if(popupLayer)
            {
                Window.Instance.RemoveLayer(popupLayer);
                popupLayer.Dispose();
                popupLayer = null;
            }
            // Clearing the static reference lets IsVisible report false and makes a later Hide
            // dispose nothing.
            instance = null;
        }

        private void CreatePopup()
        {
            // A dedicated layer, removed again in Dispose, holds the popup above the window's
            // other content.
            popupLayer = new Layer();
            Window.Instance.AddLayer(popupLayer);

            popup = new Popup("C_PopupBasic_WhiteBottom");
            popup.Focusable = true;
            popup.PositionUsesPivotPoint = true;

            // On this display type the popup is centred and then shifted 354.5 pixels right, and
            // both axes are scaled by the stored "scale_ratio".
            if (FSSystemProperty.IsTheWall)
            {
                popup.ParentOrigin = ParentOrigin.Center;
                popup.PivotPoint = PivotPoint.Center;
                popup.Position = new Position(354.5f, 0, 0);
                popup.ScaleX = (float)Singleton<Vdb>.GetInstance().DataCustomKey("scale_ratio");
                popup.ScaleY = (float)Singleton<Vdb>.GetInstance().DataCustomKey("scale_ratio");
            }
            else
            {
                popup.ParentOrigin = ParentOrigin.TopLeft;
                popup.PivotPoint = PivotPoint.TopLeft;
                // Centres the popup from its top-left corner; for example, in a 1920 x 1080 window
                // it is placed at ((1920 - 966) / 2, (1080 - 518) / 2) = (477, 281).
                popup.Position = new Position(((int)Singleton<Vdb>.GetInstance().DataCustomKey("window_width") - PopupWidth) / 2f,
                                              ((int)Singleton<Vdb>.GetInstance().DataCustomKey("window_height") - PopupHeight) / 2f, 0);
            }
            popup.TitleText = usbDetailInfo.title;
            popup.Size2D = new Size2D(PopupWidth, PopupHeight);
            popupLayer.Add(popup);

            popup.KeyEvent += KeyEventHandler;
        }

        private void CreateContents()
        {
            // Rows start 38 pixels below the 90-pixel title (y = 128). Because rows are pivoted at
            // their left centre, the half-row offsets put row centres at 150, 194, 238 and 282,
            // each 44 pixels apart.
            int y = TitleHeight + 38;
            deviceTypeView = CreateLabelValueView(usbDetailInfo.device_type.label, usbDetailInfo.device_type.value, (y+LabelHeight*0.5f), false);
            nameView = CreateLabelValueView(usbDetailInfo.name.label, usbDetailInfo.name.value, (y + LabelHeight * 1.5f), false);
            pictureModeView = CreateLabelValueView(usbDetailInfo.picture_mode.label, usbDetailInfo.picture_mode.value, (y+LabelHeight*2.5f), false);
            // The space row gets an empty value, so it has no value child; the used and total
            // sizes appear in progressLabel under the bar instead.
            spaceView = CreateLabelValueView(usbDetailInfo.space.label, string.Empty, (y+LabelHeight*3.5f), false);
        }

        private ReversableView<LabelValueView> CreateLabelValueView(string label, string value, float y, bool isFixedAlignment)
        {
            ReversableView<LabelValueView> view = new ReversableView<LabelValueView>(new LabelValueView(label, value, isFixedAlignment));
            view.Value.SizeWidth = LabelWidth;
            view.Value.HeightResizePolicy = ResizePolicyType.FitToChildren;
            view.Value.PositionUsesPivotPoint = true;
            view.ParentOrigin = ParentOrigin.TopLeft;
            // Pivot is CenterLeft, so y is the vertical centre of the row, while x 212 is its left
            // edge.
            view.PivotPoint = PivotPoint.CenterLeft;
            view.Position = new Position(LabelPositionX, y, 0.0f);
            view.EnableAutoReverse = true;

            popup.Add(view.Value);

            return view;
        }

        private void CreateProgressView()
        {
            progressView = new ReversableView<ProgressBar>(new ProgressBar("C_ProgressBar_White"));
            progressView.Value.Size2D = new Size2D(LabelWidth, 13);
            progressView.Value.PositionUsesPivotPoint = true;
            progressView.ParentOrigin = ParentOrigin.TopLeft;
            progressView.PivotPoint = PivotPoint.TopLeft;
            // Top of the bar is at 128 + 4 × 44 + 6.5 = 310.5, just below the fourth row; the bar
            // is 13 pixels high.
            progressView.Position = new Position(LabelPositionX, TitleHeight + 38 + LabelHeight * 4 + 6.5f, 0.0f);

            float totalSizeBytes = StringToSize(usbDetailInfo.space.total_size);
            float usedSizeBytes = StringToSize(usbDetailInfo.space.used_size);

            // The range is 0 to 650 (the bar width in pixels), so the current value is the filled
            // width. For example, used "16GB" of total "64GB" gives 16 × 650 / 64 = 162.5, which
            // becomes 162. A total of 0 yields 0 and avoids dividing by zero.
            progressView.Value.MaxValue = (uint)LabelWidth;
            progressView.Value.MinValue = (uint)0;
            progressView.Value.CurrentValue = (uint)((totalSizeBytes == 0) ? 0 : (int)(usedSizeBytes * LabelWidth / totalSizeBytes));
            progressView.EnableAutoReverse = true;
            popup.Add(progressView.Value);

            // Used size goes on the left and total size on the right of a fixed-alignment row. Its
            // centre is at 128 + 198 + 29 = 355, below the bar.
            progressLabel = CreateLabelValueView(usbDetailInfo.space.used_size,
                                        usbDetailInfo.space.total_size,
                                        TitleHeight + 38 + LabelHeight * 4.5f + 13 + 13 + 3, true);
            progressLabel.Value.IsShowColon = false;
            progressLabel.Value.BindStyle("R_BLACKTEXT_BODY2");
            progressLabel.Value.SizeHeight = 34;
        }

        /// <summary>
        /// Converts sizes such as "1.5GB" to bytes by powers of 1024: the last two characters pick
        /// the unit (TB 4, GB 3, MB 2, KB 1), so "1.5GB" becomes 1.5 × 1024³ = 1610612736.
        /// </summary>
        private float StringToSize(string strSize)
        {
            string unit = strSize.Substring(strSize.Length - 2);

            int unitlevel = 0;
            switch (unit)
            {
                case ("TB"):
                    unitlevel = 4;
                    break;
                case ("GB"):
                    unitlevel = 3;
                    break;
                case ("MB"):
                    unitlevel = 2;
                    break;
                case ("KB"):
                    unitlevel = 1;
                    break;
                default:
                    break;

            }

            string bytecnt = string.Empty;
            // Any other suffix is treated as a one-character unit with no scaling, so "512B"
            // parses as 512.
            if (unitlevel == 0)
                bytecnt = strSize.Substring(0, strSize.Length - 1);
            else
                bytecnt = strSize.Substring(0, strSize.Length - 2);

            // Convert.ToSingle follows the current culture's number format, which decides whether
            // "1.5" parses with a dot.
            float convSize = Convert.ToSingle(bytecnt);
            for (int i = 0; i < unitlevel; i++)
            {
                convSize *= 1024;
            }

            return convSize;
        }
        private void CreateUSBIcon()
        {
            usbIcon = new ReversableView<USBIconView>(new USBIconView(usbDetailInfo.icons.bg_icon, usbDetailInfo.icons.usb_icon));
            usbIcon.Value.Size2D = new Size2D(120, 120);
            usbIcon.Value.PositionUsesPivotPoint = true;
            usbIcon.ParentOrigin = ParentOrigin.TopLeft;
            usbIcon.PivotPoint = PivotPoint.TopLeft;
            // The 120 × 120 icon sits at x 52, left of the label column at 212, with its top at y
            // 188.
            usbIcon.Position = new Position(52, TitleHeight + 98, 0.0f);
            usbIcon.EnableAutoReverse = true;
            popup.Add(usbIcon.Value);
        }

        private void CreateButton()
        {
            // Only one button exists, at index 0. PlayTts and the ButtonClicked case depend on
            // that index.
            popup.ButtonCount = 1;
            popup.FocusedButtonIndex = 0;
            popup.SetButtonText(0, usbDetailInfo.ok);
            popup.PopupEvent += PopupEventHandler;
        }

        private void PopupEventHandler(object sender, Popup.PopupEventArgs e)
        {
            switch (e.PopupEventType)
            {
                case Popup.EventType.ButtonClicked:
                    // Any button click starts the fade-out; the view is disposed later through
                    // OnHide and Hide, not here.
                    BPIFactory.GetInstance().VisibleChange(false, true, DimType.FADEOUT, false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only a Back key press is consumed, returning true; every other key, and any key release,
        /// returns false so the event goes on.
        /// </summary>
        private bool KeyEventHandler(object source, View.KeyEventArgs e)
        {
            if (e.Key == null)
            {
                FSLogger.Error("key is null");
                return false;
            }

            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.Debug(e.Key.KeyPressedName + " is pressed");
                if (e.Key.KeyPressedName == "XF86Back")
                {
                    BPIFactory.GetInstance().VisibleChange(false, true, DimType.FADEOUT, false);
                    return true;
                }
            }
            return false;
        }

        public void OnShow()
        {
            FSLogger.Debug("");
        }
        /// <summary>
        /// Hiding the widget disposes it fully, so a later Show builds a new instance.
        /// </summary>
        public void OnHide()
        {
            FSLogger.Debug("");
            Hide();
        }
    }
}
