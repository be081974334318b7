/*
 * Lets code drive a button's focus visuals and click handling directly, by calling its focus and
 * enter-key handlers without real focus or key input.
 */
using Tizen.TV.System.Framework;
using Tizen.TV.NUI;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    internal class FakeButton : Button
    {
        public FakeButton(string style) : base(style)
        {

        }

        public void SetFakeFocus()
        {
            OnFocusGained();
        }

        public void KillFakeFocus()
        {
            OnFocusLost();
        }

        public void FakeClick()
        {
            OnEnterKey(this.CurrentState);
        }
    }
}
