/*
 * Declares callback contracts for focus transitions, updates and model or view-model
 * notifications, plus an enum naming focus targets; nothing here implements behavior.
 */
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal interface IFocusActor
    {
        /// <summary>
        /// Receives both old and new states, so implementers can react to the specific transition.
        /// </summary>
        void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate);
    }

    public interface IReversable
    {
        void Update();
    }

    internal interface IViewModelObserver
    {
        void OnNotify(FSViewModelEventArgs args);
    }

    internal interface IModelObserver
    {
        void OnNotify(FSModelEventArgs args);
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
