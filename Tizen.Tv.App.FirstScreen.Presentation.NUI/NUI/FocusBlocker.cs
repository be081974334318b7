/*
 * Keeps process-wide counts of active focus blocks for the launcher and for accelerators, scoped
 * by disposable objects. A FocusBlocker raises the counter or counters for its type when
 * constructed and lowers the same ones on Dispose. A FocusHolder records the currently focused
 * view and raises both counters through RegisterHolder. On Dispose it puts that focus back, or
 * clears focus, before lowering the counters. IsActive reports whether a counter is above zero, so
 * blocks nest: each construction needs exactly one Dispose to return the counts to their earlier
 * values.
 */
using System;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class FocusBlocker : IDisposable
    {
        /// <summary>
        /// Static counters shared by every blocker and every FocusHolder; a value above zero means
        /// that kind of block is in effect.
        /// </summary>
        private static int launcherBlockerCount = 0;
        private static int acceleratorBlockerCount = 0;

        public enum BlockType
        {
            Launcher,
            Accelerator,
            Both
        }
        /// <summary>
        /// Stored so Dispose lowers exactly the counters this constructor raised.
        /// </summary>
        private BlockType blockerType;

        public FocusBlocker(BlockType type)
        {
            blockerType = type;

            switch (type)
            {
                case BlockType.Launcher:
                    Common.Logger.Debug("Craete a blocker for Launcher");
                    launcherBlockerCount ++;
                    break;

                case BlockType.Accelerator:
                    Common.Logger.Debug("Craete a blocker for Accelerator");
                    acceleratorBlockerCount++;
                    break;

                // Both raises both counters, so it counts as one Launcher block and one
                // Accelerator block at the same time.
                case BlockType.Both:
                    Common.Logger.Debug("Craete blockers both for Launcher and Accelerator");
                    launcherBlockerCount++;
                    acceleratorBlockerCount++;
                    break;

                default:
                    Common.Logger.Error("Unknown Blocker type!!!");
                    break;
            }

            Common.Logger.Debug($"Current there are {launcherBlockerCount} Launcher blockers, and {acceleratorBlockerCount} Accelerator Blockers.");
        }

        /// <summary>
        /// Each call decrements again, so it must run once per instance for the counters to return
        /// to their previous values.
        /// </summary>
        public void Dispose()
        {
            switch (blockerType)
            {
                case BlockType.Launcher:
                    Common.Logger.Debug("Destroy a blocker for Launcher");
                    launcherBlockerCount --;
                    break;

                case BlockType.Accelerator:
                    Common.Logger.Debug("Destroy a blocker for Accelerator");
                    acceleratorBlockerCount--;
                    break;

                case BlockType.Both:
                    Common.Logger.Debug("Destroy blockers both for Launcher and Accelerator");
                    launcherBlockerCount--;
                    acceleratorBlockerCount--;
                    break;

                default:
                    Common.Logger.Error("Unknown Blocker type!!!");
                    break;
            }

            Common.Logger.Debug($"Current there are {launcherBlockerCount} Launcher blockers, and {acceleratorBlockerCount} Accelerator Blockers.");
        }

        /// <summary>
        /// Counts a holder as one block on both the launcher and accelerators, the same effect as a
        /// Both blocker.
        /// </summary>
        public static void RegisterHolder()
        {
            launcherBlockerCount++;
            acceleratorBlockerCount++;

            Common.Logger.Debug($"Add a holder to blocker, current there are {launcherBlockerCount} Launcher blockers, and {acceleratorBlockerCount} Accelerator Blockers.");
        }

        public static void UnregisterHolder()
        {
            launcherBlockerCount--;
            acceleratorBlockerCount--;

            Common.Logger.Debug($"Remove a holder to blocker, current there are {launcherBlockerCount} Launcher blockers, and {acceleratorBlockerCount} Accelerator Blockers.");
        }

        /// <summary>
        /// Example: with a Launcher blocker and a FocusHolder alive, the launcher count is 2 and
        /// the accelerator count is 1, so Launcher stays active until both have been disposed.
        /// </summary>
        public static bool IsActive(BlockType type)
        {
            Common.Logger.Debug($"Current there are {launcherBlockerCount} Launcher blockers, and {acceleratorBlockerCount} Accelerator Blockers.");

            switch (type)
            {
                case BlockType.Launcher:
                    return (launcherBlockerCount > 0);

                case BlockType.Accelerator:
                    return (acceleratorBlockerCount > 0);

                default:
                    Common.Logger.Debug("Unknown Blocker type!!!");
                    return false;
            }
        }
    }

    /// <summary>
    /// Snapshots the focused view at construction and restores it on Dispose, keeping both
    /// FocusBlocker types active for its lifetime.
    /// </summary>
    public class FocusHolder: IDisposable
    {
        /// <summary>
        /// Live holder count, kept separately from FocusBlocker's counters; only IsActive reads it.
        /// </summary>
        private static int focusHolderCount = 0;
        private readonly Tizen.NUI.BaseComponents.View focusedView = null;

        public FocusHolder()
        {
            focusHolderCount++;

            FocusBlocker.RegisterHolder();
            // Captured after registering; may be null when nothing had focus, and Dispose then
            // clears focus instead of restoring a view.
            focusedView = Tizen.NUI.FocusManager.Instance.GetCurrentFocusView();
        }

        public void Dispose()
        {
            Tizen.NUI.BaseComponents.View currentFocusedView = Tizen.NUI.FocusManager.Instance.GetCurrentFocusView();

            // Focus is only changed when it moved while the holder was alive, so an unchanged
            // focus gets no extra set call.
            if (focusedView != currentFocusedView)
            {
                if (focusedView != null)
                {
                    Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(focusedView);
                }
                else
                {
                    Tizen.NUI.FocusManager.Instance.ClearFocus();
                }
            }

            // The counters are lowered only after focus has been restored, so any IsActive check
            // made while focus changes back still sees the block.
            focusHolderCount--;
            FocusBlocker.UnregisterHolder();
        }

        public static bool IsActive()
        {
            return (focusHolderCount > 0);
        }
    }
}
