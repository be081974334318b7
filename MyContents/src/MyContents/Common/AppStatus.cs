/*
 * Keeps one shared set of boolean status flags for the whole process, reached through the single
 * instance that GetInstance returns. Every property is a plain read/write pass-through to its own
 * private field, with no checks, events or locking, so whatever one caller sets is what every
 * other caller reads next. All flags start false and change only when a caller assigns them. Two
 * properties use fields with different names: isErrorMusic reads and writes errorFlag, and
 * IsDMRMusicPlayerExist reads and writes dmrExist.
 */
using Tizen.TV.NUI;

namespace MyContents.Common
{
    public class AppStatus
    {
        /// <summary>
        /// Created eagerly by the static initializer, so the instance exists before GetInstance is
        /// first called and the runtime builds it only once.
        /// </summary>
        private static AppStatus instance = new AppStatus();
        private bool errorFlag = false;
        private bool preDecodeError = false;
        private bool isContentMusicPlayerExist = false;
        private bool isPlayerPrepareComplete = false;
        private bool isPlayerSetUrl = false;
        private bool dmrExist = false;
        private bool isMusicPlayerAppExist = false;
        private bool isContentBrowserExist = false;

        public bool IsPreDecodeError
        {
            get
            {
                return preDecodeError;
            }

            set
            {
                preDecodeError = value;
            }
        }

        public bool isErrorMusic
        {
            get
            {
                return errorFlag;
            }

            set
            {
                errorFlag = value;
            }
        }

        public bool IsContentMusicPlayerExist
        {
            get
            {
                return isContentMusicPlayerExist;
            }

            set
            {
                isContentMusicPlayerExist = value;
            }
        }

        public bool IsPlayerPrepareComplete
        {
            get
            {
                return isPlayerPrepareComplete;
            }

            set
            {
                isPlayerPrepareComplete = value;
            }
        }

        public bool IsPlayerSetUrl
        {
            get
            {
                return isPlayerSetUrl;
            }

            set
            {
                isPlayerSetUrl = value;
            }
        }

        public bool IsDMRMusicPlayerExist
        {
            get
            {
                return dmrExist;
            }

            set
            {
                dmrExist = value;
            }
        }

        public bool IsContentBrowserExist
        {
            get
            {
                return isContentBrowserExist;
            }

            set
            {
                isContentBrowserExist = value;
            }
        }

        public bool IsMusicPlayerAppExist
        {
            get
            {
                return isMusicPlayerAppExist;
            }
            set
            {
                isMusicPlayerAppExist = value;
            }
        }

        /// <summary>
        /// Private so no other code can create a second instance with its own separate flags.
        /// </summary>
        private AppStatus()
        {

        }

        public static AppStatus GetInstance()
        {
            return instance;
        }
    }
}
