/*
 * Tears down NUI views and animations in an order specific to each type, and sets the caller's
 * variable to null through ref. A later use of the same field then sees null rather than a
 * disposed object.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class EraseUtil
    {
        public static void DisposeAndErase(ref TextLabel label)
        {
            label.StopAutoScroll();
            // The cast goes through a local because ref needs a variable of type View. Clearing v
            // does not clear label, so label is set to null explicitly afterwards.
            View v = (View)label;
            DisposeAndErase(ref v);
            label = null;
        }

        public static void DisposeAndErase<T>(ref T view) where T:View
        {
            view.Hide();
            view.Unparent();
            view.Dispose();
            view = null;
        }

        public static void DisposeAndErase<T>(ref ReversableView<T> view) where T:View
        {
            view.Dispose();
            view = null;
        }

        public static void DisposeAndEraseAni<T>(ref T animation) where T:Animation
        {
            animation.Stop();
            animation.Clear();
            animation.Dispose();
            animation = null;
        }

        public static void DisposeAndEraseAni(ref FSPhysicsAnimation animation)
        {
            animation.Clear();
            animation.Dispose();
            animation = null;
        }

        /// <summary>
        /// A FrameAnimation is cancelled and detached, not disposed.
        /// </summary>
        public static void DisposeAndEraseAni(ref FrameAnimation animation)
        {
            animation.Stop(Animation.EndActions.Cancel);
            animation.Detach();
            animation = null;
        }
    }
}
