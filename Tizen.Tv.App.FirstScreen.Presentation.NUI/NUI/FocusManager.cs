/*
 * Declares a contract for reacting to focus moving between two FocusState values, optionally
 * animated, and enumerates the focus areas a screen can hold.
 */
using Tizen.Tv.App.FirstScreen.Common;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal interface IFocusActor
    {
        void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate);
    }

    public enum FocusType
    {
        Launcher,
        Accelerator,
        LauncherMenu,
        AcceleratorMenu,
        Popup,
        None,
    }
}
