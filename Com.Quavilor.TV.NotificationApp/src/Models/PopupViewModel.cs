using System;
using System.Collections.Generic;

namespace Com.Quavilor.TV.NotificationApp.Models
{
    /// <summary>
    /// What a dialog shows: its title, message and buttons, each a label and the action its press runs (none: the
    /// dialog only closes).
    /// </summary>
    public class PopupViewModel
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public List<Tuple<string, Action>> buttons = new List<Tuple<string, Action>>();

        public int ButtonCount => buttons.Count;

        public void AddButton(string text, Action action)
        {
            buttons.Add(Tuple.Create(text, action));
        }

        /// <summary>The button at index, null when there is none.</summary>
        public Tuple<string, Action> GetButton(int index)
        {
            return index >= 0 && index < buttons.Count ? buttons[index] : null;
        }

        public void Clear()
        {
            buttons.Clear();
        }
    }
}
