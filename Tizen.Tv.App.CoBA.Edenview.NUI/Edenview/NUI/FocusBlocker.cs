using System;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// To block the focus of LaunchBar, Launcher or ScreenReader, create the instance of FocusBlocker.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    class FocusBlocker : IDisposable
    {
        public enum BlockType
        {
            Launcher,
            Accelerator,
            Both
        }

        /// <summary>
        /// The counters are static, so every blocker and holder in the process shares them; focus
        /// stays blocked while a counter is above zero.
        /// </summary>
        private static int launcherBlockerCount = 0;
        private static int acceleratorBlockerCount = 0;

        /// <summary>
        /// Remembered so Dispose undoes exactly the counts this instance added.
        /// </summary>
        private BlockType blockerType;

        /// <summary>
        /// Create a blocker to block the focus of LaunchBar, CoBA main UI component such as launcher and accelerator, or both.
        /// </summary>
        /// <param name="type"> Booker type specifying the function you want to block. </param>
        /// <since_tizen> 6 </since_tizen>
        public FocusBlocker(BlockType type)
        {
            blockerType = type;

            switch (type)
            {
                case BlockType.Launcher:
                    FSLogger.Debug ("Craete a blocker for Launcher");
                    ++launcherBlockerCount;
                    break;
                case BlockType.Accelerator:
                    FSLogger.Debug ("Craete a blocker for Accelerator");
                    ++acceleratorBlockerCount;
                    break;
                // Both raises each counter once, and Dispose lowers each once, so a Both blocker
                // counts like one Launcher plus one Accelerator blocker.
                case BlockType.Both:
                    FSLogger.Debug ("Craete blockers both for Launcher and Accelerator");
                    ++launcherBlockerCount;
                    ++acceleratorBlockerCount;
                    break;
                default:
                    FSLogger.Error ("Unknown Blocker type!!!");
                    break;
            }

            FSLogger.Debug (string.Format("Current there are {0} Launcher blockers, and {1} Accelerator Blockers.",launcherBlockerCount, acceleratorBlockerCount));
        }

        /// <summary>
        /// Nothing guards against a second call; disposing twice lowers the counters twice and can
        /// lift a block another owner still holds, or drive a counter below zero.
        /// </summary>
        public void Dispose()
        {
            switch (blockerType)
            {
                case BlockType.Launcher:
                    FSLogger.Debug ("Destroy a blocker for Launcher");
                    --launcherBlockerCount;
                    break;
                case BlockType.Accelerator:
                    FSLogger.Debug ("Destroy a blocker for Accelerator");
                    --acceleratorBlockerCount;
                    break;
                case BlockType.Both:
                    FSLogger.Debug ("Destroy blockers both for Launcher and Accelerator");
                    --launcherBlockerCount;
                    --acceleratorBlockerCount;
                    break;
                default:
                    FSLogger.Error ("Unknown Blocker type!!!");
                    break;
            }

            FSLogger.Debug (string.Format("Current there are {0} Launcher blockers, and {1} Accelerator Blockers.",launcherBlockerCount, acceleratorBlockerCount));
        }

        /// <summary>
        /// Register the holder. When Camera or Screen Reader based on pipeline, holder will be added temporarily.
        /// If you want to block the focus of LaunchBar, CoBA main UI component such as launcher, and holder you have to create both instances of Blocker and Holder.
        /// In this case, creating the instance of Holder alone will not bloack the focus of LaunchBar, launcher.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public static void RegisterHolder()
        {
            // A holder counts as a blocker for both bars, so IsActive reports true for either
            // while any holder is registered.
            ++launcherBlockerCount;
            ++acceleratorBlockerCount;

            FSLogger.Debug (string.Format("Add a holder to blocker, current there are {0} Launcher blockers, and {1} Accelerator Blockers.",launcherBlockerCount, acceleratorBlockerCount));
        }

        /// <summary>
        /// Unregister the holder. When Camera or Screen Reader based on pipeline, holder will be removed from the list.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public static void UnregisterHolder()
        {
            // Must pair with one earlier RegisterHolder; an extra call drives both counters down
            // by one.
            --launcherBlockerCount;
            --acceleratorBlockerCount;

            FSLogger.Debug (string.Format("Remove a holder to blocker, current there are {0} Launcher blockers, and {1} Accelerator Blockers.",launcherBlockerCount, acceleratorBlockerCount));
        }

        /// <summary>
        /// Check whether blocker is running or not. 
        /// Return true, when the counter for blocker is larger than zero. 
        /// In other case, return false because blocker and holder are doing well.
        /// </summary>
        /// <param name="type"> Booker type specifying the function you want to block. </param>
        /// <since_tizen> 6 </since_tizen>
        public static bool IsActive(BlockType type)
        {
            FSLogger.Debug (string.Format("Current there are {0} Launcher blockers, and {1} Accelerator Blockers.",launcherBlockerCount, acceleratorBlockerCount));

            // Both has no case here and falls through to false; ask for Launcher and Accelerator
            // separately.
            switch (type)
            {
                case BlockType.Launcher:
                    return launcherBlockerCount > 0;
                case BlockType.Accelerator:
                    return acceleratorBlockerCount > 0;
                default:
                    FSLogger.Debug ("Unknown Blocker type!!!");
                    break;
            }

            return false;
        }
    }
}
