using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// To block the focus of LaunchBar, Launcher or ScreenReader, create the instance of FocusHolder.
    /// View instance will set to focused status when holder is created, and will go back to non-focused status when it is destroyed.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public class FocusHolder : IDisposable
    {
        /// <summary>
        /// Counts live holders across the process; IsActive reads only this, not the blocker
        /// counters.
        /// </summary>
        private static int focusHolderCount = 0;
        private readonly View focusedView;
        /// <summary>
        /// Create a holder.
        /// View instand will be focused.
        /// It is possible to prevent focus change depending on the blocker situation.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public FocusHolder()
        {
            ++focusHolderCount;

            FocusBlocker.RegisterHolder();
            // The focus at creation time is what Dispose puts back, so create the holder before
            // moving focus.
            focusedView = FocusManager.Instance.GetCurrentFocusView();
        }

        /// <summary>
        ///  Dispose is called explicitly to manually release unmanaged resources.
        ///  This includes unregistering the holder.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public void Dispose()
        {
            var currentFocusedView = FocusManager.Instance.GetCurrentFocusView();
            // Focus is only touched if it moved while the holder lived; if it was empty at
            // creation, focus is cleared rather than left on the new view.
            if (focusedView != currentFocusedView)
            {
                if (focusedView != null)
                {
                    FocusManager.Instance.SetCurrentFocusView(focusedView);
                }
                else
                {
                    FocusManager.Instance.ClearFocus();
                }
            }

            // The counters drop after focus is restored, so blocker checks during the restore
            // still see the holder.
            --focusHolderCount;

            FocusBlocker.UnregisterHolder ();
        }

        /// <summary>
        /// Check whether holder is running or not. 
        /// Return true, when the counter for holder is larger than zero. 
        /// In other case, return false because blocker and holder are doing well.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public static bool IsActive()
        {
            return focusHolderCount > 0;
        }
    }
}
