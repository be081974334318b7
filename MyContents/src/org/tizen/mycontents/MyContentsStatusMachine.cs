/*
 * Defines the integer constants for the app's status machine. StatusMachine_Status lists the
 * states, from INITIAL through combinations of active or inactive browser and music player, with
 * MYCONTENT_END set apart at 100. StatusMachine_Action lists the events that move between states.
 * Global.GetTerminateStatus treats INITIAL and MYCONTENT_END as the terminated states.
 */
using Tizen.NUI;

namespace org.tizen.mycontents
{
    public class StatusMachine_Status
    {
        public const int INITIAL = 0;
        public const int BROWSER_ACITVE = 1;
        public const int BROWSER_DEACITVE = 2;
        public const int CONTENT_MUSICPLAYER_ACITVE = 3;
        public const int CONTENT_MUSICPLAYER_DEACITVE = 4;
        public const int DMR_MUSIC_ACTIVE_WITHOUT_BROWSER = 5;
        public const int DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER = 6;
        public const int DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER = 7;
        public const int MUSICPLAYER_WITHOUT_BROWSER_ACTIVE = 8;
        public const int MUSICPLAYER_WITHOUT_BROWSER_DEACTIVE = 9;
        public const int MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE = 10;
        public const int MUSICPLAYER_WITH_ACTIVE_BROWSER_DEACTIVE = 11;
        public const int MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE = 12;
        public const int MUSICPLAYER_WITH_DEACTIVE_BROWSER_DEACTIVE = 13;
        /// <summary>
        /// Kept at 100, well apart from the running states 0 to 13.
        /// </summary>
        public const int MYCONTENT_END = 100;
    }

    public class StatusMachine_Action
    {
        public const int NONO = 0;
        public const int LAUNCH_BROWSER = 1;
        public const int PAUSE = 2;
        public const int RESUME = 3;
        public const int BROWSER_SELECT_MUSIC = 4;
        public const int RETURN_KEY = 5;
        public const int STOP_KEY = 6;
        public const int MUSIC_PLAY_FINISH = 7;
        public const int DISCONNECT_CURRENT_BROWSER_DEVICE = 8;
        public const int DMR_REQUEST_LAUNCH = 9;
        public const int DMR_REQUEST_STOP = 10;
        public const int DMR_REQUEST_PLAY_NEXT = 11;
        public const int DMR_REQUEST_PLAY_FINISH = 12;
        /// <summary>
        /// Values 13 to 15 are not assigned, so actions jump from 12 to 16.
        /// </summary>
        public const int USB_LAUNCHER_PLAY_MUSIC = 16;
        public const int DISCONNECT_CURRENT_PLAY_DEVICE = 17;
    }
}
