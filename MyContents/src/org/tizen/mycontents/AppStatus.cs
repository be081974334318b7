/*
 * Holds process-wide flags that record whether various player, browser and chooser screens exist.
 * They are reached through the one instance that GetInstance returns, and every flag starts false.
 */
namespace org.tizen.mycontents
{
    public class AppStatus
    {
        private bool isContentMusicPlayerExist = false;
        /// <summary>
        /// Mycontents.onExitApp reads this with IsMusicPlayerAppExist and IsDMRMusicPlayerExist to
        /// decide whether the player must be closed before exiting.
        /// </summary>
        public bool IsContentMusicPlayerExit
        {
            get { return isContentMusicPlayerExist; }
            set { isContentMusicPlayerExist = value; }
        }

        private bool dmrExist = false;
        public bool IsDMRMusicPlayerExist
        {
            get { return dmrExist; }
            set { dmrExist = value; }
        }

        private bool isMusicPlayerAppExist = false;
        public bool IsMusicPlayerAppExist
        {
            get { return isMusicPlayerAppExist; }
            set { isMusicPlayerAppExist = value; }
        }

        private bool isContentBrowserExist = false;
        public bool IsContentBrowserExist
        {
            get { return isContentBrowserExist; }
            set { isContentBrowserExist = value; }
        }

        private bool isChooserUIExist = false;
        public bool IsChooserUIExist
        {
            get { return isChooserUIExist; }
            set { isChooserUIExist = value; }
        }

        /// <summary>
        /// Created eagerly when the class is first used, and the private constructor stops any
        /// other instance being made, so every caller shares these flags.
        /// </summary>
        private static AppStatus instance = new AppStatus();

        private AppStatus()
        {
        }
        public static AppStatus GetInstance()
        {
            return instance;
        }
    }
}
