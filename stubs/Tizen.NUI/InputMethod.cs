// Stands in for the TV platform: the UI toolkit's input method (on-screen keyboard) context, kept in memory.
using System;

namespace Tizen.NUI
{
    public class InputMethod
    {
        public enum PanelLayoutType
        {
            Normal,
            Number,
            Email,
            URL,
            PhoneNumber,
            IP,
            Month,
            NumberOnly,
            HEX,
            Terminal,
            Password,
            DateTime,
            Emoticon,
            Voice,
        }

        public enum ActionButtonTitleType
        {
            Default,
            Done,
            Go,
            Join,
            Login,
            Next,
            Previous,
            Search,
            Send,
            SignIn,
            Unspecified,
            None,
        }

        public enum AutoCapitalType
        {
            None,
            Word,
            Sentence,
            Allcharacter,
        }

        public enum NormalLayoutType
        {
            Normal,
            WithNumber,
            WithoutNumber,
        }

        public enum NumberOnlyLayoutType
        {
            Normal,
            WithSigned,
            WithDecimal,
            WithSignedAndDecimal,
        }

        public enum DateTimeLayoutType
        {
            Normal,
            Month,
            Time,
        }

        public PanelLayoutType PanelLayout { get; set; }

        public ActionButtonTitleType ActionButton { get; set; }

        public AutoCapitalType AutoCapital { get; set; }

        public int Variation { get; set; }

        public NormalLayoutType NormalVariation { get; set; }

        public NumberOnlyLayoutType NumberOnlyVariation { get; set; }

        public PropertyMap OutputMap
        {
            get
            {
                var map = new PropertyMap();
                map.Add("PANEL_LAYOUT", new PropertyValue((int)PanelLayout));
                map.Add("BUTTON_ACTION", new PropertyValue((int)ActionButton));
                map.Add("AUTO_CAPITALIZE", new PropertyValue((int)AutoCapital));
                map.Add("VARIATION", new PropertyValue(Variation));
                return map;
            }
        }
    }

    public class InputMethodContext : BaseHandle
    {
        public enum TextDirection
        {
            LeftToRight,
            RightToLeft,
        }

        public enum EventType
        {
            Void,
            PreEdit,
            Commit,
            DeleteSurrounding,
            GetSurrounding,
            PrivateCommand,
            SelectionSet,
        }

        public enum State
        {
            Default,
            Show,
            Hide,
            WillShow,
        }

        public enum KeyboardType
        {
            SoftwareKeyboard,
            HardwareKeyboard,
        }

        public enum InputPanelLanguage
        {
            Automatic,
            Alphabet,
        }

        public enum ActionButtonTitle
        {
            Default,
            Done,
            Go,
            Join,
            Login,
            Next,
            Previous,
            Search,
            Send,
            SignIn,
            Unspecified,
            None,
        }

        public class EventData
        {
            public EventData() { }

            public EventData(EventType aEventName, string aPredictiveString, int aCursorOffset, int aNumberOfChars)
            {
                EventName = aEventName;
                PredictiveString = aPredictiveString;
                CursorOffset = aCursorOffset;
                NumberOfChars = aNumberOfChars;
            }

            public EventType EventName { get; set; }
            public string PredictiveString { get; set; }
            public int CursorOffset { get; set; }
            public int NumberOfChars { get; set; }
        }

        public class CallbackData
        {
            public CallbackData() { }

            public CallbackData(bool aUpdate, int aCursorPosition, string aCurrentText, bool aPreeditResetRequired)
            {
                Update = aUpdate;
                CursorPosition = aCursorPosition;
                CurrentText = aCurrentText;
                PreeditResetRequired = aPreeditResetRequired;
            }

            public string CurrentText { get; set; }
            public int CursorPosition { get; set; }
            public bool Update { get; set; }
            public bool PreeditResetRequired { get; set; }
        }

        public class ActivatedEventArgs : EventArgs
        {
            public InputMethodContext InputMethodContext { get; set; }
        }

        public class EventReceivedEventArgs : EventArgs
        {
            public InputMethodContext InputMethodContext { get; set; }
            public EventData EventData { get; set; }
        }

        public class StatusChangedEventArgs : EventArgs
        {
            public bool StatusChanged { get; set; }
        }

        public class ResizedEventArgs : EventArgs
        {
            public int Resized { get; set; }
        }

        public class LanguageChangedEventArgs : EventArgs
        {
            public int LanguageChanged { get; set; }
        }

        public class KeyboardTypeChangedEventArgs : EventArgs
        {
            public KeyboardType KeyboardType { get; set; }
        }

        public class ContentReceivedEventArgs : EventArgs
        {
            public string Content { get; set; }
            public string Description { get; set; }
            public string MimeType { get; set; }
        }

        bool panelShown;

        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandlerWithReturnType<object, EventReceivedEventArgs, CallbackData> EventReceived;
        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<ResizedEventArgs> Resized;
        public event EventHandler<LanguageChangedEventArgs> LanguageChanged;
        public event EventHandler<KeyboardTypeChangedEventArgs> KeyboardTypeChanged;
        public event EventHandler<ContentReceivedEventArgs> ContentReceived;

        public InputMethodContext()
        {
        }

        public string SurroundingText { get; set; } = "";

        public uint CursorPosition { get; set; }

        public bool RestoreAfterFocusLost { get; set; }

        public bool TextPrediction { get; set; }

        public string InputPanelLocale => "en_US";

        public InputPanelLanguage InputPanelLanguageValue { get; set; }

        public void Activate() => Activated?.Invoke(this, new ActivatedEventArgs { InputMethodContext = this });

        public void Deactivate()
        {
        }

        public void Reset()
        {
        }

        public void NotifyCursorPosition()
        {
        }

        public void NotifyTextInputMultiLine(bool multiLine)
        {
        }

        public void ShowInputPanel()
        {
            panelShown = true;
            StatusChanged?.Invoke(this, new StatusChangedEventArgs { StatusChanged = true });
        }

        public void HideInputPanel()
        {
            panelShown = false;
            StatusChanged?.Invoke(this, new StatusChangedEventArgs { StatusChanged = false });
        }

        public State GetInputPanelState() => panelShown ? State.Show : State.Hide;

        public Rectangle GetInputMethodArea() => new Rectangle(0, 0, 0, 0);

        public KeyboardType GetKeyboardType() => KeyboardType.SoftwareKeyboard;

        public TextDirection GetTextDirection() => TextDirection.LeftToRight;

        public void ApplyOptions(InputMethod inputMethod)
        {
        }

        public void SetInputPanelUserData(string text)
        {
        }

        public void GetInputPanelUserData(out string text) => text = "";

        public void SetReturnKeyState(bool visible)
        {
        }

        public void AutoEnableInputPanel(bool enabled)
        {
        }

        public void SetInputPanelLanguage(InputPanelLanguage language) => InputPanelLanguageValue = language;

        public InputPanelLanguage GetInputPanelLanguage() => InputPanelLanguageValue;

        public void AllowTextPrediction(bool prediction) => TextPrediction = prediction;

        public bool IsTextPredictionAllowed() => TextPrediction;

        public void SetInputPanelPosition(uint x, uint y)
        {
        }

        public void SetMIMEType(string mimeType)
        {
        }
    }
}
