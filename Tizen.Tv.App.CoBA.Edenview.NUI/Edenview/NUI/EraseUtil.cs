/*
 * Tears down a view or animation held in the caller's variable and then nulls that variable
 * through ref, so a second call on the same variable does nothing.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI {
    class EraseUtil {
        public static void DisposeAndErase(ref TextLabel label) {
            if (label != null) {
                label.StopAutoScroll();
                // Copying into a View local makes the call bind to the generic overload; passing
                // label itself would choose this overload again and recurse. The generic method
                // nulls only the local, hence the next line.
                View _view = label;
                DisposeAndErase(ref _view);
                label = null;
            }
        }

        /// <summary>
        /// Hides the view and detaches it from its parent before disposing it.
        /// </summary>
        public static void DisposeAndErase<T>(ref T view) where T : View {
            if (view != null) {
                view.Hide();
                view.Unparent();
                view.Dispose();
                view = null;
            }
        }

        public static void DisposeAndErase<T>(ref ReversableView<T> view) where T : Tizen.NUI.BaseComponents.View {
            if (view != null) {
                view.Dispose();
                view = null;
            }
        }

        public static void DisposeAndEraseAni<T>(ref T animation) where T : Animation {
            if (animation != null) {
                animation.Stop();
                animation.Clear();
                animation.Dispose();
                animation = null;
            }
        }

        public static void DisposeAndEraseAni(ref FSPhysicsAnimation animation) {
            if (animation != null) {
                animation.Clear();
                animation.Dispose();
                animation = null;
            }
        }

        /// <summary>
        /// A FrameAnimation is stopped with Cancel and detached rather than disposed.
        /// </summary>
        public static void DisposeAndEraseAni(ref FrameAnimation animation) {
            if (animation != null) {
                animation.Stop(Animation.EndActions.Cancel);
                animation.Detach();
                animation = null;
            }
        }
    }
}
