/*
 * Abstract base for modal popups. The constructor picks sizes by style name, builds a Popup
 * centered in the window, sets up one to three buttons by MessageBoxButton, and delays the content
 * area until the view is added to a window. A button press is turned into a ButtonType and raised
 * through PopupWindowClosing, while focus landing on the title or an item is sent to ContentView.
 * Subclasses fill the content by overriding CreateContentArea, and Dispose unhooks the handlers
 * and releases the children.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.FirstScreen.Hotel.Common.Widget
{
    public abstract class PopupWindow : View
    {
        public delegate void PopupWindowClosingEventHandler(ButtonType btnType);
        /// <summary>
        /// Raised on every button press with the mapped ButtonType; this class does not remove or
        /// hide itself, so subscribers decide what happens next.
        /// </summary>
        public event PopupWindowClosingEventHandler PopupWindowClosing;

        /// <summary>
        /// Keys are style names; each value gives the outer popup size and the content area size in
        /// pixels.
        /// </summary>
        private static readonly Dictionary<string, PopupSize> UX_PRINCIPLE_POPUP_STYLE = new Dictionary<string, PopupSize>()
        {
            { "C_PopupBasic_WhiteBottom_Message", new PopupSize(){ PopupHeight = 440, PopupWidth = 966, ContentHeight = 182, ContentWidth = 838 } },
            { "C_PopupBasic_WhiteBottom", new PopupSize(){ PopupHeight = 824, PopupWidth = 918, ContentHeight = 614, ContentWidth = 838 } },
            { "C_PopupBasic_WhiteRight", new PopupSize(){ PopupHeight = 670, PopupWidth = 1240, ContentHeight = 520, ContentWidth = 820} },
            { "C_PopupBasic_WhiteBottomLarge", new PopupSize(){ PopupHeight = 720, PopupWidth = 1360, ContentHeight = 480, ContentWidth = 1280} },
            { "C_PopupBasic_WhiteRightLarge", new PopupSize(){ PopupHeight = 720, PopupWidth = 1360, ContentHeight = 630, ContentWidth = 940} },
        };

        //This class use for only this class.
        private class PopupSize
        {
            public int PopupHeight { get; set; }
            public int PopupWidth { get; set; }
            public int ContentHeight { get; set; }
            public int ContentWidth { get; set; }
        }
        /// <summary>
        /// Chosen once in the constructor and used for both the popup bounds and the content area.
        /// </summary>
        private PopupSize popupSize;

        private Popup popupCtr;
        private MessageBoxButton popupButton;

        protected View ContentView { get; set; }

        public PopupWindow(string strPopupStyle, string strPopupTitle,
            MessageBoxButton msgBoxType, List<string> lstButtonText)
        {
            // An unknown style falls back to the WhiteBottom sizes.
            if (!UX_PRINCIPLE_POPUP_STYLE.ContainsKey(strPopupStyle))
            {
                strPopupStyle = "C_PopupBasic_WhiteBottom";
            }
            popupSize = UX_PRINCIPLE_POPUP_STYLE[strPopupStyle];
            // The _Message entry exists only to supply the smaller 966x440 size; the Popup control
            // itself is created with the plain WhiteBottom style.
            if (strPopupStyle.Equals("C_PopupBasic_WhiteBottom_Message"))
            {
                strPopupStyle = "C_PopupBasic_WhiteBottom";
            }
            // Must be set before CreateButton, which switches on it, and it is read again whenever
            // a press is mapped.
            popupButton = msgBoxType;
            CreatePopup(strPopupStyle, strPopupTitle);
            CreateButton(lstButtonText);
            // The content area is built only once the view is attached to a window. Dispose skips
            // it if that never happened.
            AddedToWindow += OnAddedToWindow;
        }

        private void OnAddedToWindow(object sender, EventArgs e)
        {
            CreateContentArea();
        }

        private void CreatePopup(string strPopupStyle, string strPopupTitle)
        {
            // The position centers the popup using integer division: a 1920x1080 window and a
            // 918x824 popup give (501, 128).
            popupCtr = new Popup(strPopupStyle)
            {
                Focusable = true,
                PositionUsesPivotPoint = true,
                ParentOrigin = Position.ParentOriginTopLeft,
                PivotPoint = Position.ParentOriginTopLeft,
                TitleText = strPopupTitle,
                Size2D = new Size2D(popupSize.PopupWidth, popupSize.PopupHeight),
                Position2D = new Position2D((Window.Instance.Size.Width - popupSize.PopupWidth) / 2,
                (Window.Instance.Size.Height - popupSize.PopupHeight) / 2)
            };

            Add(popupCtr);
            // Each time this view gains focus, the first button is focused, replacing the default
            // index chosen in CreateButton.
            FocusGained += (object sender, EventArgs args) => { popupCtr.FocusedButtonIndex = 0; popupCtr.FocusToSelf(); };
        }

        private void CreateButton(List<string> lstButtonText)
        {
            // lstButtonText must hold at least as many entries as there are buttons (1, 2 or 3),
            // or SetButtonText's index throws. Multi-button layouts start with focus on the last
            // button: Cancel, No, or index 2 for YesNoCancel.
            switch (popupButton)
            {
                case MessageBoxButton.OK:
                    popupCtr.ButtonCount = 1;
                    popupCtr.SetButtonText(0, lstButtonText[0]);
                    popupCtr.FocusedButtonIndex = 0;
                    break;
                case MessageBoxButton.Cancel:
                    popupCtr.ButtonCount = 1;
                    popupCtr.SetButtonText(0, lstButtonText[0]);
                    popupCtr.FocusedButtonIndex = 0;
                    break;
                case MessageBoxButton.OKCancel:
                    popupCtr.ButtonCount = 2;
                    popupCtr.SetButtonText(0, lstButtonText[0]);
                    popupCtr.SetButtonText(1, lstButtonText[1]);
                    popupCtr.FocusedButtonIndex = 1;
                    break;
                case MessageBoxButton.YesNoCancel:
                    popupCtr.ButtonCount = 3;
                    popupCtr.SetButtonText(0, lstButtonText[0]);
                    popupCtr.SetButtonText(1, lstButtonText[1]);
                    popupCtr.SetButtonText(2, lstButtonText[2]);
                    popupCtr.FocusedButtonIndex = 2;
                    break;
                case MessageBoxButton.YesNo:
                    popupCtr.ButtonCount = 2;
                    popupCtr.SetButtonText(0, lstButtonText[0]);
                    popupCtr.SetButtonText(1, lstButtonText[1]);
                    popupCtr.FocusedButtonIndex = 1;
                    break;
                default:
                    popupCtr.ButtonCount = 1;
                    popupCtr.SetButtonText(0, lstButtonText[0]);
                    popupCtr.FocusedButtonIndex = 0;
                    break;
            }
            // Subscribed once here and removed in Dispose.
            popupCtr.PopupEvent += OnPopupEvent;
        }

        private void OnPopupEvent(object sender, Popup.PopupEventArgs e)
        {
            switch (e.PopupEventType)
            {
                case Popup.EventType.ButtonPressed:
                    PopupWindowClosing?.Invoke(GetButtonType(e.ButtonIndex));
                    break;
                case Popup.EventType.ItemFocused:
                case Popup.EventType.TitleFocused:
                    // Title or item focus is passed on to the content area instead of staying on
                    // the popup frame.
                    FocusManager.Instance.SetCurrentFocusView(ContentView);
                    break;
            }
        }

        /// <summary>
        /// Overrides that do not call the base have to assign ContentView themselves, so that
        /// Dispose releases it.
        /// </summary>
        protected virtual void CreateContentArea()
        {
            // The content is placed at (40, 120) inside the popup and sized from the style table,
            // for example 838x614 for WhiteBottom.
            ContentView = new View()
            {
                ParentOrigin = Position.ParentOriginTopLeft,
                Size2D = new Size2D(popupSize.ContentWidth, popupSize.ContentHeight),
                Position2D = new Position2D(40, 120),
            };
            popupCtr.Add(ContentView);
        }

        private ButtonType GetButtonType(int iPressedButtonIndex)
        {
            // The OK default covers MessageBoxButton.OK, index 0 of OKCancel and any unlisted
            // kind; YesNoCancel maps 0, 1 and 2 to Yes, No and Cancel, and any index above 2 also
            // gives Cancel.
            ButtonType type = ButtonType.OK;
            switch (popupButton)
            {
                case MessageBoxButton.Cancel:
                    type = ButtonType.Cancel;
                    break;
                case MessageBoxButton.OKCancel:
                    if (iPressedButtonIndex == 1)
                    {
                        type = ButtonType.Cancel;
                    }
                    break;
                case MessageBoxButton.YesNoCancel:
                    if (iPressedButtonIndex == 0)
                    {
                        type = ButtonType.Yes;
                    }
                    else if (iPressedButtonIndex == 1)
                    {
                        type = ButtonType.No;
                    }
                    else
                    {
                        type = ButtonType.Cancel;
                    }
                    break;
                case MessageBoxButton.YesNo:
                    if (iPressedButtonIndex == 0)
                    {
                        type = ButtonType.Yes;
                    }
                    else
                    {
                        type = ButtonType.No;
                    }
                    break;
            }
            return type;
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Unhooked first, so no content area is built once disposal has begun.
            AddedToWindow -= OnAddedToWindow;
            // A popup that was never added to a window has no content view, so only the parts
            // that exist are released.
            // Each child is detached from its parent before being disposed, and the event handler
            // is removed, so no callback reaches a disposed popup.
            if (ContentView != null)
            {
                ContentView.Parent.Remove(ContentView);
                ContentView.Dispose();
                ContentView = null;
            }

            if (popupCtr != null)
            {
                popupCtr.PopupEvent -= OnPopupEvent;
                popupCtr.Parent.Remove(popupCtr);
                popupCtr.Dispose();
                popupCtr = null;
            }

            // The base view is disposed only after its children have been released.
            base.Dispose(type);
        }
    }
}
