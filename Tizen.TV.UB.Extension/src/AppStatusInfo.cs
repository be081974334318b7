/*
 * Holds process-wide flags for the app's lifecycle (terminated, paused, deactivated) and the
 * currently selected tab, shared through the static Instance. Only the deactivation flag has a
 * side effect: changing it publishes a window-focus-out event through EventMediator, so
 * subscribers learn of every transition. The tab defaults to the For You tab, and each read or
 * write of it is logged.
 */
using Tizen.TV.Service.SAF;
using static Tizen.TV.UB.Extension.UBCommonDefine;

namespace Tizen.TV.UB.Extension
{
    public class AppStatusInfo
    {
        /// <summary>
        /// Shared instance; the constructor is public, so separately created instances keep their
        /// own independent flags.
        /// </summary>
        public static readonly AppStatusInfo Instance = new AppStatusInfo();

        private bool isTerminate = false;

        public bool IsTerminate
        {
            get
            {
                return isTerminate;
            }

            set
            {
                isTerminate = value;
            }
        }

        private bool isDeactive = false;
        private bool isPause = false;

        public bool IsPause
        {
            get
            {
                return isPause;
            }
            set
            {
                isPause = value;
            }
        }

        public bool IsDeactive
        {
            get
            {
                return isDeactive;
            }

            set
            {

                // The event fires only on an actual change, so setting the same value twice fires
                // once; the payload is the new value, true when deactivating and false when
                // reactivating.
                if (isDeactive != value)
                {
                    isDeactive = value;
                    EventMediator.Trigger("EVENT_UBF_WINFOCUS_OUT", isDeactive);
                }
            }
        }

        private TabType currentTabType = TabType.TabType_ForYou;

        /* For CTH */
        public TabType CurrentTabType
        {
            get
            {
                UBFLogger.Log("this.currentTabType = " + currentTabType);
                return currentTabType;
            }

            set
            {
                UBFLogger.Log("value = " + value);
                currentTabType = value;
            }
        }

        public AppStatusInfo()
        {
            Init();
        }

        private void Init()
        {
            UBFLogger.Log("");
            isTerminate = false;
        }
    }
}
