/*
 * Shows one reusable modal popup with a title, wrapped body text, an optional image and a row of
 * buttons, on its own window layer. Show fills the parts in a fixed order. The body text and the
 * image each add to a shared extra-height value, then the popup is resized and centred on a
 * 1920x1080 screen, then the buttons and their handlers are stored index by index. A button click
 * or the Back key hides the popup and reports it hidden through VisibleChangeHandler; a click then
 * also runs the handler stored at the focused button's index. Show and focus moves speak text
 * through the TTS wrapper.
 */
using JPYPath = System.IO.Path;
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// Held as one lazily created instance. The constructor has default private access, so Instance
    /// is the only way to get the object.
    /// </summary>
    internal class MessageBoxView
    {
        /// <summary>
        /// Base popup size; Show adds the extra height from the body text and image to PopupHeight.
        /// </summary>
        private static readonly int PopupWidth  = 966;
        private static readonly int PopupHeight = 440;

        /// <summary>
        /// Smallest size of the body text area; text that needs more height grows the area and the
        /// popup by the overflow.
        /// </summary>
        private static readonly int ContentWidth  = 838;
        private static readonly int ContentHeight = 182;

        private static MessageBoxView instance = null;
        public static MessageBoxView Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MessageBoxView();
                }
                return instance;
            }
        }

        /** CALLBACK */
        public event ViewController.WidgetVisibleChangeHandler VisibleChangeHandler = null;

        /** VARIABLES */
        private List<MessageBox.Button.ButtonSelectHandler> selectHandler = new List<MessageBox.Button.ButtonSelectHandler>();

        /** WIDGETS */
        private Tizen.TV.NUI.Popup popup = null;
        private Layer layer = null;
        private TextLabel contents = null;

        private EdenImageView contentImage = null;

        /// <summary>
        /// Set true just before a button handler runs. ToastPopupView.Show reads it to decide
        /// whether to speak the toast message.
        /// </summary>
        public bool IsWaitToastPopup { get; set;  } = false;

        MessageBoxView()
        {
            /** LAYER */
            layer = new Layer();
            // The layer is added to the window once, here. Show and Hide only change the popup's
            // visibility and raise the layer.
            Window.Instance.AddLayer(layer);

            /** POPUP */
            popup = new Tizen.TV.NUI.Popup("C_PopupBasic_WhiteBottom") {
                Focusable = true,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Size2D = new Size2D(MessageBoxView.PopupWidth, MessageBoxView.PopupHeight),
            };
            popup.ButtonCount = 1;
            layer.Add(popup);
            // The popup starts hidden until Show is called.
            popup.Hide();

            /** CONTENTS */
            contents = new TextLabel() {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(64, 114, 0),
                SizeWidth = ContentWidth,

                MultiLine = true,
            };
            // OnHighContrastChanged and OnEnlargeChanged read this same style name again to
            // refresh the color and pixel size.
            contents.BindStyle("R_BLACKTEXT_BODY1");
            contents.VerticalAlignment = VerticalAlignment.Center;
            popup.Add(contents);

            /** CONTENT IMAGE */
            contentImage = new EdenImageView
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Size2D = new Size2D(838, 228),
            };
            popup.Add(contentImage);

            /** CALLBACK */
            popup.PopupEvent += PopupEventHandler;
            popup.FocusChangedEvent += FocusChangedHandler;
            popup.KeyEvent += KeyEventHandler;
        }

        /// <summary>
        /// Runs the handler of the focused button on click. The popup is hidden, and its listeners
        /// told, before the handler runs, so a handler that calls Show again leaves the new box
        /// visible.
        /// </summary>
        private void PopupEventHandler(object sender, Tizen.TV.NUI.Popup.PopupEventArgs e)
        {
            if (e.PopupEventType != Tizen.TV.NUI.Popup.EventType.ButtonClicked) return;

            Hide();
            VisibleChangeHandler?.Invoke(false, true, MessageBox.DimType.Transparent);

            /** EXECUTE BUTTON PRESS HANDLER's **/
            int selectIndex = popup.FocusedButtonIndex;
            // The focused index can be past the stored handlers, and then nothing runs. A null
            // handler at a valid index is skipped by the null-conditional call.
            if (selectIndex < selectHandler.Count)
            {
                if (e.Key != null)
                {
                    // Records which remote device sent the click before the handler runs.
                    RemoteUtil.SetLastInputRemoteType(e.Key.DeviceName);
                }

                IsWaitToastPopup = true;
                selectHandler[selectIndex]?.Invoke();
            }
        }

        private void FocusChangedHandler(object o, Tizen.TV.NUI.Popup.FocusChangedEventArgs args)
        {
            // While FocusHolder is active, focus changes are not spoken.
            if (FocusHolder.IsActive())
            {
                /* Do not play tts  */
                Logger.Debug("FocusHolder is active. Do not play tts");
                return;
            }

            // An index of -1 has no button text to read, so nothing is spoken.
            if (args.ToIndex != -1)
            {
                TtsWrapper.GetInstance().Play(popup.GetButtonText(args.ToIndex) + ", button", TtsWrapper.ContentPosition.Total);
            }
        }

        /// <summary>
        /// Centres the grown popup. With no extra height it is placed at ((1920-966)/2,
        /// (1080-440)/2) = (477, 320). With 317 extra it becomes 757 high, at y = 323/2 = 161 by
        /// integer division.
        /// </summary>
        void SetPopup(string title, int extentHeight)
        {
            popup.Size2D = new Size2D(PopupWidth, PopupHeight + extentHeight);
            popup.Position = new Position((1920 - PopupWidth) / 2, (1080 - (PopupHeight + extentHeight)) / 2, 0);
            popup.TitleText = title;
        }

        /// <summary>
        /// Measures the wrapped height of the text at ContentWidth. Up to 182 the area stays 182
        /// high and extentHeight keeps the value passed in. A measured 200 gives a 252-high area
        /// (200 plus 52 spacing) and sets extentHeight to 70. Text on one line is centred; text
        /// that wraps is aligned to the start.
        /// </summary>
        void SetContents(string text, ref int extentHeight)
        {
            contents.Text = text.FixRTLText();
            int contentH = (int)contents.GetHeightForWidth(ContentWidth);
            int h = MessageBoxView.ContentHeight;
            if (contentH > MessageBoxView.ContentHeight)
            {
                h = contentH + 52; /** + spaceTop + spaceBottom */
                extentHeight = h - MessageBoxView.ContentHeight;
            }
            contents.SizeHeight = h;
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
        /// A non-empty url adds 247 to extentHeight and places the image at y = 182 + 114 + 12 =
        /// 308 inside the popup, below the base content area. A null or empty url clears and hides
        /// the image, so an earlier box's image does not stay on screen.
        /// </summary>
        void SetContentImage(string url, ref int extentHeight)
        {
            if (url != null && url != string.Empty)
            {
                extentHeight = extentHeight + 247; /** + spaceTop + spaceBottom + extentHeight of image */
                contentImage.SetImage(url, null);
                contentImage.Position = new Position(64, MessageBoxView.ContentHeight + 114 + 12, 0);
                contentImage.Show();
            }
            else
            {
                contentImage.SetImage(string.Empty, null);
                contentImage.Hide();
            }
        }

        /// <summary>
        /// Handlers are cleared and added again in button order, so selectHandler[i] belongs to
        /// button i; PopupEventHandler relies on this when it reads FocusedButtonIndex.
        /// </summary>
        void SetButton(List<MessageBox.Button> listButtons, int focusIndex)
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
        /// Only a key-down of Back is consumed: it hides the box and reports it hidden without
        /// running any button handler. Other keys and key-ups return false and pass on.
        /// </summary>
        private bool KeyEventHandler(object source, View.KeyEventArgs e)
        {
            if (e.Key == null)
            {
                Logger.Error("key is null");
                return false;
            }

            if (e.Key.State == Key.StateType.Down)
            {
                Logger.Debug($"{e.Key.KeyPressedName} is pressed");

                if (e.Key.KeyPressedName == "XF86Back")
                {
                    Hide();
                    VisibleChangeHandler?.Invoke(false, true, MessageBox.DimType.Transparent);
                    return true;
                }
            }
            return false;
        }

        public void Show(MessageBox msgBox)
        {
            // The popup is made visible before its text is measured and set.
            popup.Show();
            layer.RaiseToTop();

            // The order matters. SetContents and SetContentImage both add to extentHeight, and
            // SetPopup must run after them to use the total.
            int extentHeight = 0;
            SetContents(msgBox.Contents(), ref extentHeight);
            SetContentImage(msgBox.Image(), ref extentHeight);
            SetPopup(msgBox.Title(), extentHeight);
            SetButton(msgBox.ListButtons(), msgBox.FocusButtonIndex());
            VisibleChangeHandler?.Invoke(true, true, msgBox.GetDimType());
            // Focus goes to the popup so its buttons receive remote keys.
            FocusManager.Instance.SetCurrentFocusView(popup);

            // Indexes the button list directly, so msgBox needs at least one button and a focus
            // index inside the list.
            TtsWrapper.GetInstance().Play(msgBox.Title() + ", " + msgBox.Contents() + ", " +
                msgBox.ListButtons()[msgBox.FocusButtonIndex()].Text() + " button", TtsWrapper.ContentPosition.Total);
        }

        /// <summary>
        /// Only hides the popup. Callers that need listeners told call VisibleChangeHandler
        /// themselves, as the click and Back paths do.
        /// </summary>
        public void Hide()
        {
            popup.Hide();
        }

        internal void OnHighContrastChanged()
        {
            contents.TextColor = TextLabelExtension.GetTextColor("R_BLACKTEXT_BODY1");
        }

        internal void OnEnlargeChanged()
        {
            contents.PixelSize = TextLabelExtension.GetPixelSize("R_BLACKTEXT_BODY1");
        }

        public bool IsVisible()
        {
            return popup.Visibility;
        }

        /// <summary>
        /// Does nothing while the popup is hidden.
        /// </summary>
        public void FocusToSelf()
        {
            if (IsVisible()) popup.FocusToSelf();
        }

        /// <summary>
        /// Children are removed and disposed before the popup, and event handlers are detached
        /// before the popup is disposed. The layer goes last because it holds the popup.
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
