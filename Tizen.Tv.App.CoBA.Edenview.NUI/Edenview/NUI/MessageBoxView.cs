/*
 * Shows one modal message box that is built once and reused. The constructor creates the popup, a
 * text label and an image view on a window layer of their own. Each Show fills them from a
 * MessageBox, resizes the popup to fit, rebuilds the buttons, and moves focus and speech to it.
 * SetContents and SetContentImage both add to one extra-height value that SetPopup then applies,
 * so they must run in that order and before SetPopup. Button choices are kept by index in
 * selectHandler and run from PopupEventHandler, and IsWaitToastPopup, which that handler sets, is
 * read by ToastPopupView to decide whether a toast is spoken.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class MessageBoxView
    {
        /// <summary>
        /// Base popup and text-area sizes in pixels; the popup grows past PopupHeight by however
        /// much the text and image need beyond ContentHeight.
        /// </summary>
        private static readonly int PopupWidth = 966;
        private static readonly int PopupHeight = 440;
        private static readonly int ContentWidth = 838;
        private static readonly int ContentHeight = 182;

        private static MessageBoxView instance = null;
        /// <summary>
        /// Created on first access, and the constructor adds a layer to the window, so just reading
        /// this property puts that layer in place.
        /// </summary>
        public static MessageBoxView Instance
        {
            get
            {
                if (instance == null) {
                    instance = new MessageBoxView();
                }
                return instance;
            }
        }

        public event ViewController.WidgetVisibleChangeHandler VisibleChangeHandler = null;

        public bool IsWaitToastPopup { get; set; } = false;

        /// <summary>
        /// Holds one handler per button, in button order, and SetButton rebuilds it on each Show; a
        /// null entry is tolerated because it is invoked with ?.Invoke.
        /// </summary>
        private List<MessageBox.Button.ButtonSelectHandler> selectHandler = new List<MessageBox.Button.ButtonSelectHandler>();

        private Popup popup = null;
        private Layer layer = null;
        private TextLabel contents = null;
        private EdenImageView contentImage = null;

        private MessageBoxView()
        {
            // The layer is added to the window here and stays for the object's life; Show and Hide
            // only toggle the popup and raise the layer.
            layer = new Layer();
            Tizen.NUI.Window.Instance.AddLayer(layer);

            popup = new Popup("C_PopupBasic_WhiteBottom");
            popup.Focusable = true;
            popup.PositionUsesPivotPoint = true;
            popup.Size2D = new Size2D(PopupWidth, PopupHeight);
            popup.ButtonCount = 1;

            // Since the resource does not support multi-resolution, the Position is manually set.
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                // In wall mode the popup is anchored at the parent's centre, shifted 354.5 pixels
                // right and scaled, and SetPopup then leaves its position alone; otherwise it is
                // anchored top-left and SetPopup computes a centred position on each Show.
                popup.ParentOrigin = ParentOrigin.Center;
                popup.PivotPoint = PivotPoint.Center;
                popup.Position = new Position(354.5f, 0f, 0f);
                popup.ScaleX = GUIDef.SCALE_RATIO_FOR_ACCELERATOR;
                popup.ScaleY = GUIDef.SCALE_RATIO_FOR_ACCELERATOR;
            }
            else
            {
                popup.ParentOrigin = ParentOrigin.TopLeft;
                popup.PivotPoint = PivotPoint.TopLeft;
            }

            layer.Add(popup);
            popup.Hide();

            contents = new TextLabel();
            contents.PositionUsesPivotPoint = true;
            contents.ParentOrigin = ParentOrigin.TopLeft;
            contents.PivotPoint = PivotPoint.TopLeft;
            // The text area starts at (64, 114) inside the popup, and SetContentImage relies on
            // that 114 to place the image below it.
            contents.Position = new Position(64, 114, 0f);
            contents.SizeWidth = ContentWidth;
            contents.MultiLine = true;
            contents.BindStyle("R_BLACKTEXT_BODY1", true);
            contents.VerticalAlignment = VerticalAlignment.Center;

            popup.Add(contents);

            contentImage = new EdenImageView();
            contentImage.PositionUsesPivotPoint = true;
            contentImage.ParentOrigin = ParentOrigin.TopLeft;
            contentImage.PivotPoint = PivotPoint.TopLeft;
            // The image is 838 by 228, but SetContentImage reserves 247 pixels of extra popup
            // height for it.
            contentImage.Size2D = new Size2D(838, 228);
            popup.Add(contentImage);
            popup.PopupEvent += PopupEventHandler;
            popup.FocusChangedEvent += FocusChangedHandler;
            popup.KeyEvent += KeyEventHandler;
        }

        /// <summary>
        /// FocusButtonIndex() must be a valid index into ListButtons(), because the spoken text
        /// reads that button's label.
        /// </summary>
        public void Show(MessageBox msgBox)
        {
            popup.Show();

            layer.RaiseToTop();

            // Starts at zero because SetContents writes it only when the text overflows
            // ContentHeight; SetContentImage then adds to it.
            int extendedHeight = 0;
            SetContents(msgBox.Contents(), ref extendedHeight);
            SetContentImage(msgBox.Image(), ref extendedHeight);

            SetPopup(msgBox.Title(), extendedHeight);
            SetButton(msgBox.ListButtons(), msgBox.FocusButtonIndex());

            // Listeners learn that the box is visible with the message's dim type; on every hide
            // they get DimType.CanBeDimed instead.
            VisibleChangeHandler?.Invoke(true, true, msgBox.GetDimType());
            FocusManager.Instance.SetCurrentFocusView(popup);

            // Speaks the title, contents and focused button label as one utterance, such as
            // "Title, Body, OK button".
            TtsWrapper.GetInstance().Play(msgBox.Title() + ", " + msgBox.Contents() + ", " + msgBox.ListButtons()[msgBox.FocusButtonIndex()].Text() + " button", TtsWrapper.ContentPosition.Total);
        }

        public void Hide()
        {
            popup.Hide();
        }

        public bool IsVisible()
        {
            return popup.Visibility;
        }

        public void FocusToSelf()
        {
            if (IsVisible())
            {
                ViewExtension.FocusToSelf(popup);
            }
        }

        internal void OnHighContrastChanged()
        {
            contents.TextColor = TextLabelExtension.GetTextColor("R_BLACKTEXT_BODY1", true);
        }

        internal void OnEnlargeChanged()
        {
            contents.PixelSize = TextLabelExtension.GetPixelSize("R_BLACKTEXT_BODY1");
        }

        /// <summary>
        /// Closes the box on a Back key-down and consumes it; every other key, and every key-up,
        /// returns false so it reaches other handlers.
        /// </summary>
        private bool KeyEventHandler(object source, View.KeyEventArgs e)
        {
            if (null == e.Key)
            {
                FSLogger.Error("key is null");
                return false;
            }

            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.Debug(e.Key.KeyPressedName + " is pressed");
                if (e.Key.KeyPressedName == "XF86Back")
                {
                    Hide();
                    VisibleChangeHandler?.Invoke(false, true, DimType.CanBeDimed);
                    return true;
                }
            }
            return false;
        }

        private void PopupEventHandler(object sender, Popup.PopupEventArgs e)
        {
            var type = e.PopupEventType;
            if (type == Popup.EventType.ButtonClicked)
            {
                // Hide runs, and the listeners are told, before the handler, so a handler that opens
                // another dialog or toast is not hidden again by this one.
                Hide();
                VisibleChangeHandler?.Invoke(false, true, DimType.CanBeDimed);
                // The popup's focused index matches the selectHandler position set in SetButton;
                // an index past the list runs nothing.
                int selectedIndex = popup.FocusedButtonIndex;
                if (selectedIndex < selectHandler.Count)
                {
                    if(e.Key != null)
                    {
                        RemoteUtil.SetLastInputRemoteType(e.Key.DeviceName);
                    }
                    // Set before the handler runs, so a toast shown by that handler is also spoken
                    // by ToastPopupView.
                    IsWaitToastPopup = true;
                    selectHandler[selectedIndex]?.Invoke();
                }
            }
        }

        /// <summary>
        /// Speaks the newly focused button's label unless FocusHolder is active; a ToIndex of -1
        /// names no button, so nothing is spoken.
        /// </summary>
        private void FocusChangedHandler(object o, Popup.FocusChangedEventArgs args)
        {
            if (FocusHolder.IsActive())
            {
                FSLogger.Debug("FocusHolder is active. Do not play tts");
                return;
            }

            if (args.ToIndex != -1)
            {
                TtsWrapper.GetInstance().Play(popup.GetButtonText(args.ToIndex) + ", button", TtsWrapper.ContentPosition.Total);
            }
        }

        /// <summary>
        /// Example: outside wall mode, an extra height of 100 gives a 966 by 540 popup at
        /// ((1920-966)/2, (1080-540)/2) = (477, 270) on a 1920 by 1080 screen, while wall preview
        /// mode keeps x at 477 and uses y 0.
        /// </summary>
        private void SetPopup(string title, int extentHeight)
        {
            popup.Size2D = new Size2D(PopupWidth, PopupHeight + extentHeight);
            if (!GUIDef.THE_WALL_FLAG)
            {
                popup.Position = new Position((1920 - PopupWidth) / 2f, (1080f - (PopupHeight + extentHeight)) / 2f, 0);
            }
            else if (GUIDef.STYLE_ONLY_PREVIEW)
            {
                popup.Position = new Position((1920 - PopupWidth) / 2f, 0, 0);
            }
            popup.TitleText = title;
        }

        /// <summary>
        /// Example: text that measures 230 pixels high at width 838 exceeds 182, so the label
        /// becomes 230 + 52 = 282 high and extentHeight becomes 100; text of 182 or less keeps 182
        /// and leaves extentHeight unchanged.
        /// </summary>
        private void SetContents(string text, ref int extentHeight)
        {
            if (SystemProperty.Instance.UIDirection == Tizen.TV.NUI.UIDirection.RTL)
            {
                contents.Text = text.FixRTLText();
            }
            else
            {
                contents.Text = text.FixLTRText();
            }

            int heightForWidth = (int)contents.GetHeightForWidth(ContentWidth);
            int resultHeight = ContentHeight;
            if (heightForWidth > ContentHeight)
            {
                resultHeight = heightForWidth + 52;
                extentHeight = resultHeight - ContentHeight;
            }
            contents.SizeHeight = resultHeight;

            // LineCount is read only after the text and height are set: multi-line text is
            // start-aligned and a single line is centred.
            if (contents.LineCount > 1)
            {
                contents.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                contents.HorizontalAlignment = HorizontalAlignment.Center;
            }
        }

        /// <summary>
        /// A null or empty url clears the image source and hides it, so nothing stale shows later;
        /// any other url adds 247 pixels to the extra height.
        /// </summary>
        private void SetContentImage(string url, ref int extentHeight)
        {
            if (url != null && url != string.Empty)
            {
                extentHeight += 247;
                contentImage.SetImage(url, null);
                // y = text height + 114 + 12: just below the text's area, which starts at y
                // 114.
                contentImage.Position = new Position(64, contents.SizeHeight + 114 + 12, 0);
                // With a 282-pixel text area, the image top lands at y 408.
                contentImage.Show();
            }
            else
            {
                contentImage.SetImage(string.Empty, null);
                contentImage.Hide();
            }
        }

        /// <summary>
        /// The button count and focus are set first, then each button is labelled, enabled and
        /// given its handler at the same index; clearing selectHandler keeps any handler from an
        /// earlier message from surviving.
        /// </summary>
        private void SetButton(List<MessageBox.Button> listButtons, int focusIndex)
        {
            popup.ButtonCount = listButtons.Count;
            popup.FocusedButtonIndex = focusIndex;

            selectHandler.Clear();
            for (int i = 0; i < listButtons.Count; ++i)
            {
                popup.SetButtonText(i, listButtons[i].Text());
                popup.EnableButton(i, true);
                selectHandler.Add(listButtons[i].Handler());
            }
        }

        /// <summary>
        /// Releases the children before the popup and the popup before the layer, and detaches the
        /// three event handlers before the popup is disposed.
        /// </summary>
        public void Dispose()
        {
            popup.Remove(contentImage);
            contentImage.Dispose();
            contentImage = null;

            popup.Remove(contents);
            contents.Dispose();
            contents = null;

            popup.PopupEvent -= PopupEventHandler;
            popup.FocusChangedEvent -= FocusChangedHandler;
            popup.KeyEvent -= KeyEventHandler;

            layer.Remove(popup);
            popup.Dispose();
            popup = null;

            layer.Dispose();
            layer = null;
        }
    }
}
