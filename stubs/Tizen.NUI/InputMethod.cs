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
            IP = 5,
            Month,
            Terminal = 9,
            Password,
            DateTime,
            Voice = 13,
        }

        public enum AutoCapitalType
        {
            None,
            Word,
            Sentence,
            Allcharacter,
        }

        public PanelLayoutType PanelLayout { get; set; }

        public AutoCapitalType AutoCapital { get; set; }

        public PropertyMap OutputMap
        {
            get
            {
                var map = new PropertyMap();
                map.Add("PANEL_LAYOUT", new PropertyValue((int)PanelLayout));
                map.Add("BUTTON_ACTION", new PropertyValue(0));
                map.Add("AUTO_CAPITALIZE", new PropertyValue((int)AutoCapital));
                map.Add("VARIATION", new PropertyValue(0));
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
            PrivateCommand = 5,
        }

        public enum State
        {
            Default,
            Show,
            Hide,
            WillShow,
        }

        public class EventData
        {
            public EventType EventName { get; set; }
            public string PredictiveString { get; set; }
        }

        public class CallbackData
        {
            public bool Update { get; set; }
        }

        public class EventReceivedEventArgs : EventArgs
        {
            public EventData EventData { get; set; }
        }

        public class StatusChangedEventArgs : EventArgs
        {
        }

        public class ResizedEventArgs : EventArgs
        {
        }

        bool panelShown;

        public event EventHandlerWithReturnType<object, EventReceivedEventArgs, CallbackData> EventReceived;
        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<ResizedEventArgs> Resized;

        public InputMethodContext()
        {
        }

        public void Activate()
        {
        }

        public void Deactivate()
        {
        }

        public void Reset()
        {
        }

        public void ShowInputPanel()
        {
            panelShown = true;
            StatusChanged?.Invoke(this, new StatusChangedEventArgs());
        }

        public void HideInputPanel()
        {
            panelShown = false;
            StatusChanged?.Invoke(this, new StatusChangedEventArgs());
        }

        public State GetInputPanelState() => panelShown ? State.Show : State.Hide;

        public Rectangle GetInputMethodArea() => new Rectangle(0, 0, 0, 0);

        public void SetInputPanelUserData(string text)
        {
        }

        public void SetReturnKeyState(bool visible)
        {
        }

        public void AutoEnableInputPanel(bool enabled)
        {
        }
    }
}
