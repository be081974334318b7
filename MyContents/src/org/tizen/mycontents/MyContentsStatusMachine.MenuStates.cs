/*
 * Keeps one shared menu state as an int and moves it between MyContentsStateMachineManager.Status
 * values as UI actions arrive. A caller reports an action by passing a StateAction value cast to
 * int to ChangeStatus. ChangeStatus picks the next state with a nested switch, first on the
 * current state and then on the action, and GetCurrentStatus reads the result. Any pair the
 * switches do not list leaves the state as it was. The field is private and static, so every
 * caller sees the same state and only ChangeStatus can move it.
 */
using ChooserCommon;

namespace org.tizen.mycontents
{
    public class MyContentsStatusMachine
    {
        /// <summary>
        /// Starts at MAINMENU when the class is first used. No branch of ChangeStatus assigns
        /// MAINMENU, so once an action moves the state away, this class never returns it there. The
        /// value is stored as an int, so every write casts a Status member and every comparison
        /// casts back.
        /// </summary>
        private static int currentStatus = (int)(MyContentsStateMachineManager.Status.MAINMENU);
        /// <summary>
        /// Returns the shared state without changing it, for callers to compare against Status
        /// members cast to int. Each call writes one log line.
        /// </summary>
        public static int GetCurrentStatus()
        {
            Logger.E("MyContentsStatusMachine GetCurrentStatus currentStatus: " + currentStatus);
            return currentStatus;
        }

        /// <summary>
        /// Makes at most one transition per call. The outer switch picks the block for the state
        /// held on entry, the inner switch picks the action, and each case assigns once and breaks.
        /// eventAction is not range-checked: an int that matches no action listed for the current
        /// state falls to the inner default and leaves the state alone. From every state except
        /// NETWORK_STREAM_NOTSUPPORT, ACTION_CONTENT_VIEW leads to MENU. Example: MAINMENU then
        /// ACTION_SEND gives MENU_SEND, and a second ACTION_SEND keeps MENU_SEND.
        /// </summary>
        public static void ChangeStatus(int eventAction)
        {
            // The two log lines record the action and the state before the change, and the last
            // line records the state after it. Together they give old state, action and new state
            // for each call.
            Logger.E("MyContentsStatusMachine ChangeStatus 1111 eventAction: " + eventAction);
            Logger.E("MyContentsStatusMachine ChangeStatus currentStatus: " + currentStatus);
            // The switch value is read once, so assigning currentStatus inside a case never
            // triggers a second transition in the same call.
            switch (currentStatus)
            {
                // From the main menu only three actions move the state. Viewing content opens
                // MENU, delete opens MENU_EDIT and send opens MENU_SEND. Focus, play, carousel,
                // shortcut and network-off actions fall to the default, so the state stays
                // MAINMENU until one of the three arrives.
                case (int)(MyContentsStateMachineManager.Status.MAINMENU):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_EDIT;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_SEND;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // MENU is where most states return to. Here focus moves to MENU_CONTENT_FOCUS,
                // play starts MUSIC_AUTO_PLAY and network-off goes to NETWORK_STREAM_NOTSUPPORT.
                // Delete and send open the list variants EDIT_AREA_LIST and SEND_AREA_LIST, while
                // view and carousel keep MENU.
                case (int)(MyContentsStateMachineManager.Status.MENU):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            // ACTION_CONTENT_PLAY is handled only in this block. MUSIC_AUTO_PLAY
                            // and its focused variant can therefore be entered only from MENU, and
                            // the same action sent from any other state is ignored.
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_PLAY):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MUSIC_AUTO_PLAY;
                                    break;
                                }
                            // This is the only way into MENU_CONTENT_FOCUS besides repeating focus
                            // there. Being focused makes the next delete or send choose the button
                            // variants rather than the list ones.
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_COURSEL):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_INTERNET_OFF):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_LIST;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_LIST;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // Mirrors MENU except that it has no play action, and delete and send open the
                // button variants EDIT_AREA_BUTTON and SEND_AREA_BUTTON. Carousel or view drops
                // focus back to MENU. Example: MENU, ACTION_CONTENT_FOCUS, ACTION_DELETE gives
                // EDIT_AREA_BUTTON, whereas MENU, ACTION_DELETE gives EDIT_AREA_LIST.
                case (int)(MyContentsStateMachineManager.Status.MENU_CONTENT_FOCUS):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_COURSEL):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_INTERNET_OFF):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_BUTTON;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_BUTTON;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // While auto play runs, focus moves to MUSIC_AUTO_PLAY_CONTENT_FOCUS and carousel
                // keeps the state. Delete and send open the list variants, as they do from MENU.
                // ACTION_CONTENT_PLAY is not listed here, so a repeated play request changes
                // nothing.
                case (int)(MyContentsStateMachineManager.Status.MUSIC_AUTO_PLAY):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MUSIC_AUTO_PLAY_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_COURSEL):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MUSIC_AUTO_PLAY;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_INTERNET_OFF):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT;
                                    break;
                                }
                            // The four labels share one body, so viewing content or starting any
                            // photo, video or music play leaves auto play and returns to MENU.
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_PHOTO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_VIDEO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_MUSIC_PLAY):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_LIST;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_LIST;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // Same as MUSIC_AUTO_PLAY except in two ways. Carousel clears focus back to
                // MUSIC_AUTO_PLAY. Delete and send open the button variants, matching how the
                // focused menu behaves.
                case (int)(MyContentsStateMachineManager.Status.MUSIC_AUTO_PLAY_CONTENT_FOCUS):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MUSIC_AUTO_PLAY_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_COURSEL):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MUSIC_AUTO_PLAY;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_INTERNET_OFF):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_PHOTO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_VIDEO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_MUSIC_PLAY):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_BUTTON;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_BUTTON;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // Edit menu, reached by delete from MAINMENU or MENU_SEND and by network-off from
                // either edit area. Focus, the three play actions and a delete confirmation all go
                // to NETWORK_STREAM_NOTSUPPORT, view returns to MENU and send switches to
                // MENU_SEND. ACTION_DELETE and ACTION_INTERNET_OFF are not listed, so both leave
                // MENU_EDIT as it is.
                case (int)(MyContentsStateMachineManager.Status.MENU_EDIT):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_PHOTO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_VIDEO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_MUSIC_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE_CONFIRM):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT;
                                    break;
                                }
                            // ACTION_SELECT_SHORTCUT never changes the state. It is listed only in
                            // the three edit states, each of which reassigns itself, and every
                            // other state ignores it.
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SELECT_SHORTCUT):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_EDIT;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_SEND;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // The two send-menu states share one block, so each action has the same result
                // from either. They differ only in what GetCurrentStatus reports. Focus sets the
                // focused variant, and carousel or send clears it back to MENU_SEND.
                case (int)(MyContentsStateMachineManager.Status.MENU_SEND):
                case (int)(MyContentsStateMachineManager.Status.MENU_SEND_CONTENT_FOCUS):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_SEND_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_COURSEL):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_SEND;
                                    break;
                                }
                            // From the send menu, play actions and a send confirmation go to
                            // NETWORK_STREAM_NOTSUPPORT. From SEND_AREA_LIST the same actions
                            // return to MENU.
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_PHOTO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_VIDEO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_MUSIC_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND_CONFIRM):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            // Delete here switches to MENU_EDIT, and send from MENU_EDIT switches
                            // back, so the two menus toggle between each other.
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_EDIT;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // List edit area, reached by delete from MENU, MUSIC_AUTO_PLAY and both list send
                // areas. Plays and a delete confirmation return to MENU, while focus goes to
                // NETWORK_STREAM_NOTSUPPORT. Send moves across to SEND_AREA_LIST.
                case (int)(MyContentsStateMachineManager.Status.EDIT_AREA_LIST):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_PHOTO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_VIDEO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_MUSIC_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE_CONFIRM):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SELECT_SHORTCUT):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_LIST;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_LIST;
                                    break;
                                }
                            // Network-off here falls back to MENU_EDIT, not to
                            // NETWORK_STREAM_NOTSUPPORT as it does from MENU.
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_INTERNET_OFF):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_EDIT;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // Button edit area, reached by delete from the focused menu and auto-play states,
                // from both button send areas and from NETWORK_STREAM_NOTSUPPORT. Unlike
                // EDIT_AREA_LIST, a delete confirmation or a play action here goes to
                // NETWORK_STREAM_NOTSUPPORT rather than MENU. Send moves to SEND_AREA_BUTTON, and
                // network-off falls back to MENU_EDIT.
                case (int)(MyContentsStateMachineManager.Status.EDIT_AREA_BUTTON):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_PHOTO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_VIDEO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_MUSIC_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE_CONFIRM):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SELECT_SHORTCUT):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_BUTTON;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_BUTTON;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_INTERNET_OFF):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_EDIT;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // List send area. Focus enters SEND_AREA_LIST_CONTENT_FOCUS, and plays, a send
                // confirmation or view return to MENU. Send keeps the state, network-off falls
                // back to MENU_SEND and delete crosses to EDIT_AREA_LIST. Carousel is not listed,
                // so it leaves SEND_AREA_LIST unchanged.
                case (int)(MyContentsStateMachineManager.Status.SEND_AREA_LIST):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_LIST_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_PHOTO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_VIDEO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_MUSIC_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND_CONFIRM):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_LIST;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_INTERNET_OFF):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_SEND;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_LIST;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // Focused list send area. Carousel or send clears focus to SEND_AREA_LIST, and a
                // confirmation or view returns to MENU. Network-off goes to
                // MENU_SEND_CONTENT_FOCUS, so focus survives the fallback. Play actions are not
                // listed, so unlike in SEND_AREA_LIST they leave the state unchanged.
                case (int)(MyContentsStateMachineManager.Status.SEND_AREA_LIST_CONTENT_FOCUS):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_LIST_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_COURSEL):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_LIST;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND_CONFIRM):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_LIST;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_INTERNET_OFF):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_SEND_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_LIST;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // Button send area. Focus enters SEND_AREA_BUTTON_CONTENT_FOCUS, and plays or a
                // send confirmation go to NETWORK_STREAM_NOTSUPPORT. Carousel and send keep the
                // state, network-off falls back to MENU_SEND and delete crosses to
                // EDIT_AREA_BUTTON.
                case (int)(MyContentsStateMachineManager.Status.SEND_AREA_BUTTON):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_BUTTON_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_PHOTO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_VIDEO_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_MUSIC_PLAY):
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND_CONFIRM):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_COURSEL):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_BUTTON;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_BUTTON;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_INTERNET_OFF):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_SEND;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_BUTTON;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // Focused button send area. A send confirmation goes to NETWORK_STREAM_NOTSUPPORT,
                // whereas the focused list send area sends it to MENU. Carousel or send clears
                // focus to SEND_AREA_BUTTON, and network-off keeps focus by moving to
                // MENU_SEND_CONTENT_FOCUS. Play actions are not listed and leave the state as it
                // is.
                case (int)(MyContentsStateMachineManager.Status.SEND_AREA_BUTTON_CONTENT_FOCUS):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_FOCUS):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_BUTTON_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND_CONFIRM):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_COURSEL):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_BUTTON;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_CONTENT_VIEW):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_SEND):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.SEND_AREA_BUTTON;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_INTERNET_OFF):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.MENU_SEND_CONTENT_FOCUS;
                                    break;
                                }
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_BUTTON;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
                // Only ACTION_DELETE leaves this state, moving to EDIT_AREA_BUTTON. Every other
                // action, including ACTION_CONTENT_VIEW, keeps it here. Example: MENU,
                // ACTION_INTERNET_OFF, ACTION_CONTENT_VIEW ends here, and only a following
                // ACTION_DELETE moves on.
                case (int)(MyContentsStateMachineManager.Status.NETWORK_STREAM_NOTSUPPORT):
                    {
                        switch (eventAction)
                        {
                            case (int)(MyContentsStateMachineManager.StateAction.ACTION_DELETE):
                                {
                                    currentStatus = (int)MyContentsStateMachineManager.Status.EDIT_AREA_BUTTON;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
            }
            // This line is logged for every call, including calls that changed nothing. Whether a
            // transition happened shows only by comparing it with the state logged before the
            // switch.
            Logger.E("ChangeStatus to currentStatus： "+ currentStatus);
        }
    }
}
