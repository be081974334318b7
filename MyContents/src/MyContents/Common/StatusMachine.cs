/*
 * Tracks which part of MyContents is live as one static integer status: the file browser, the
 * in-app content music player, a player started by the USB launcher, or a DMR-requested player,
 * each paired with whether the browser behind it is active. Status and action codes are plain int
 * constants in two classes, and MyContentsStatus and StatusType give other code aliases for some
 * of them. Callers report events through ChangeStatus(action), which switches on the current
 * status and then on the action and overwrites currentStatus. GetCurrentStatus reads it back, and
 * Global.GetTerminateStatus reads it to decide whether the app counts as terminated. The field is
 * private and no method resets it, so the only way out of MYCONTENT_END is a DMR launch.
 */
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using MyContents.Mainview;

namespace MyContents.Common
{
	/**
	 * here are all status in MyContents, each Status you need define eventAction want to
	 * handle.
	 */
	public class StatusMachine_Status
	{
		/// <summary>
		/// The values are compared as plain ints. Keep them distinct, and keep 100 reserved as the
		/// end state that GetTerminateStatus checks.
		/// </summary>
		public const int INITIAL			                = 0;
		/// <summary>
		/// The browser pair toggles on PAUSE and RESUME. BROWSER_ACITVE is where LAUNCH_BROWSER
		/// leads from every status except MYCONTENT_END, which has no case for it.
		/// </summary>
		public const int BROWSER_ACITVE		                = 1;
		public const int BROWSER_DEACITVE	                = 2;
		/// <summary>
		/// The content player pair is entered only from BROWSER_ACITVE through
		/// BROWSER_SELECT_MUSIC, and RESUME moves it back from the inactive status.
		/// </summary>
		public const int CONTENT_MUSICPLAYER_ACITVE	        = 3;
		public const int CONTENT_MUSICPLAYER_DEACITVE	    = 4;
		/// <summary>
		/// The three DMR statuses differ by the browser's state when the request came in.
		/// DMR_REQUEST_PLAY_NEXT keeps each one where it is.
		/// </summary>
		public const int DMR_MUSIC_ACTIVE_WITHOUT_BROWSER	= 5;
		public const int DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER          = 6;
		public const int DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER        = 7;
		/// <summary>
		/// Entered from INITIAL through USB_LAUNCHER_PLAY_MUSIC, or from a MUSICPLAYER_WITH_*
		/// status when the browser device disconnects. In that case the player's own active or
		/// inactive half is kept.
		/// </summary>
		public const int MUSICPLAYER_WITHOUT_BROWSER_ACTIVE	                = 8;
		public const int MUSICPLAYER_WITHOUT_BROWSER_DEACTIVE	            = 9;
		/// <summary>
		/// Statuses 10 and 11 come from a USB launch over an active browser or content player.
		/// Statuses 12 and 13 come from one over an inactive browser or content player.
		/// </summary>
		public const int MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE             = 10;
		public const int MUSICPLAYER_WITH_ACTIVE_BROWSER_DEACTIVE           = 11;
		public const int MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE	        = 12;
		public const int MUSICPLAYER_WITH_DEACTIVE_BROWSER_DEACTIVE	        = 13;
		/// <summary>
		/// Reached by DISCONNECT_CURRENT_BROWSER_DEVICE from the browser and content statuses, or
		/// by the stop actions in player statuses that have no active browser to return to.
		/// </summary>
		public const int MYCONTENT_END		                = 100;
	}

	/**
	 * here are all eventActions in MyContents that can change the Status.
	 */
	public class StatusMachine_Action
	{
		/// <summary>
		/// Values 13 to 15 are unused. ChangeStatus ignores any value that has no case in the
		/// current state.
		/// </summary>
		public const int NONO                   = 0;
		public const int LAUNCH_BROWSER        = 1;
		public const int PAUSE                 = 2;
		/// <summary>
		/// In the three DMR statuses PAUSE goes to MYCONTENT_END and RESUME has no case. In the
		/// other player and browser statuses, PAUSE moves an active status to its inactive pair and
		/// RESUME moves it back.
		/// </summary>
		public const int RESUME                = 3;
		public const int BROWSER_SELECT_MUSIC  = 4; // music widget
		/// <summary>
		/// RETURN_KEY, STOP_KEY and MUSIC_PLAY_FINISH always share a case. They go to
		/// BROWSER_ACITVE from CONTENT_MUSICPLAYER_ACITVE, DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER and
		/// MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE. They go to MYCONTENT_END from the other DMR
		/// statuses, the WITHOUT_BROWSER pair and MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE.
		/// </summary>
		public const int RETURN_KEY            = 5;
		public const int STOP_KEY              = 6;
		public const int MUSIC_PLAY_FINISH     = 7;
		/// <summary>
		/// Ends the app from the browser and content statuses. From a player status it drops to the
		/// matching no-browser status: a DMR status goes to DMR_MUSIC_ACTIVE_WITHOUT_BROWSER, and a
		/// MUSICPLAYER_WITH_* status keeps its own active or inactive half.
		/// </summary>
		public const int DISCONNECT_CURRENT_BROWSER_DEVICE = 8;
		/// <summary>
		/// From BROWSER_ACITVE, CONTENT_MUSICPLAYER_ACITVE and both MUSICPLAYER_WITH_ACTIVE_BROWSER
		/// statuses, this leads to DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER. From BROWSER_DEACITVE,
		/// CONTENT_MUSICPLAYER_DEACITVE, both MUSICPLAYER_WITH_DEACTIVE_BROWSER statuses and
		/// MYCONTENT_END, it leads to the DEACTIVE_BROWSER variant. From INITIAL and the
		/// WITHOUT_BROWSER pair, it leads to DMR_MUSIC_ACTIVE_WITHOUT_BROWSER. The DMR statuses
		/// themselves have no case for it.
		/// </summary>
		public const int DMR_REQUEST_LAUNCH    = 9; // somebody launch music player app
		/// <summary>
		/// DMR_REQUEST_STOP is handled only in the DMR statuses. It returns to BROWSER_ACITVE from
		/// the active-browser variant and goes to MYCONTENT_END from the other two.
		/// </summary>
		public const int DMR_REQUEST_STOP      = 10;
		public const int DMR_REQUEST_PLAY_NEXT = 11;
		/// <summary>
		/// No status has a case for DMR_REQUEST_PLAY_FINISH, so ChangeStatus never moves on it.
		/// </summary>
		public const int DMR_REQUEST_PLAY_FINISH = 12;
		/// <summary>
		/// Always lands on an active player status. DMR_MUSIC_ACTIVE_WITHOUT_BROWSER (5) gives 8,
		/// DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER (6) gives 10, and
		/// DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER (7) gives 12. MYCONTENT_END has no case for it.
		/// </summary>
		public const int USB_LAUNCHER_PLAY_MUSIC = 16;
		/// <summary>
		/// Handled only in the six MUSICPLAYER_* statuses. It returns to BROWSER_ACITVE when the
		/// browser beneath is active and ends the app otherwise.
		/// </summary>
		public const int DISCONNECT_CURRENT_PLAY_DEVICE = 17;
	}

	/// <summary>
	/// The state is static and global. An action not handled in the current state leaves it
	/// unchanged, and nothing checks or reports that.
	/// </summary>
	/// <summary>
	/// The statuses the voice commands tell apart, and the actions that end the music player.
	/// </summary>
	public static class MyContentsStatus
	{
		/// <summary>
		/// GridView and MusicListView are status codes, while Exit and EXIT_DTCP_NETWORK_ERROR both
		/// equal the action STOP_KEY (6). Both kinds share one int range, so as a status 6 would
		/// read as DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER.
		/// </summary>
		public const int GridView = StatusMachine_Status.BROWSER_ACITVE;
		public const int MusicListView = StatusMachine_Status.CONTENT_MUSICPLAYER_ACITVE;
		public const int Exit = StatusMachine_Action.STOP_KEY;
		public const int EXIT_DTCP_NETWORK_ERROR = StatusMachine_Action.STOP_KEY;
	}

	/// <summary>
	/// Every member is static, so all callers share the one status that ChangeStatus updates.
	/// </summary>
	public class MyContentsStatusMachine
	{
		/// <summary>
		/// The statuses the browser asks for by the player's kind (local, DLNA, DMR, with or without
		/// the browser), and the action that starts the in-app player from the browser.
		/// </summary>
		public static class StatusType
		{
			public const int Browser = StatusMachine_Status.BROWSER_ACITVE;
			public const int MusicPlayerTVLocal = StatusMachine_Status.CONTENT_MUSICPLAYER_ACITVE;
			/// <summary>
			/// MusicPlayerTVDlna (10) is the USB-launched player over an active browser.
			/// MusicPlayerDlna (8) is the same player with no browser.
			/// </summary>
			public const int MusicPlayerTVDlna = StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE;
			public const int MusicPlayerDlna = StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_ACTIVE;
			public const int MusicPlayerDmr = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITHOUT_BROWSER;
			public const int MusicPlayerTVDmr = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER;
			public const int DmrMusicPlayer = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER;
			/// <summary>
			/// This alias is the action BROWSER_SELECT_MUSIC (4), not a status. Passed to
			/// ChangeStatus from BROWSER_ACITVE it yields 3, which is MusicPlayerTVLocal. Compared
			/// with GetCurrentStatus, 4 would mean CONTENT_MUSICPLAYER_DEACITVE.
			/// </summary>
			public const int MusicPlayerLocal = StatusMachine_Action.BROWSER_SELECT_MUSIC;
		}

		/// <summary>
		/// Only LAUNCH_BROWSER, DMR_REQUEST_LAUNCH and USB_LAUNCHER_PLAY_MUSIC move the status out
		/// of INITIAL (0).
		/// </summary>
		private static int currentStatus = StatusMachine_Status.INITIAL;

		public static int GetCurrentStatus()
		{
			Logger.E("MyContentsStatusMachine GetCurrentStatus currentStatus: " + currentStatus);
			return currentStatus;
		}

		/// <summary>
		/// Transitions depend only on the current state and the action. They are not synchronized,
		/// so concurrent callers can interleave.
		/// </summary>
		public static void ChangeStatus(int eventAction)
		{
			Logger.E("MyContentsStatusMachine ChangeStatus 1111 eventAction: " + eventAction);
			Logger.E("MyContentsStatusMachine ChangeStatus currentStatus: " + currentStatus);
			// Each inner case assigns once and breaks, so one call makes at most one move. From
			// BROWSER_ACITVE (1), BROWSER_SELECT_MUSIC gives 3. A second identical call finds no
			// case in status 3 and leaves it at 3.
			switch (currentStatus)
			{
				case StatusMachine_Status.INITIAL:
					switch (eventAction)
					{
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITHOUT_BROWSER;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_ACTIVE;
							break;
					}
					break;
				case StatusMachine_Status.BROWSER_ACITVE:
					switch (eventAction)
					{
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.BROWSER_SELECT_MUSIC:
							currentStatus = StatusMachine_Status.CONTENT_MUSICPLAYER_ACITVE;
							break;
						case StatusMachine_Action.PAUSE:	//remote mode
							currentStatus = StatusMachine_Status.BROWSER_DEACITVE;
							break;
						case StatusMachine_Action.RESUME:	//remote mode
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						// Neither browser status nor content status has a no-browser variant, so
						// losing the browser device from any of them goes straight to
						// MYCONTENT_END.
						case StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE:
							currentStatus = StatusMachine_Status.MYCONTENT_END;
							break;
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE;
							break;
					}
					break;
				case StatusMachine_Status.BROWSER_DEACITVE:
					switch (eventAction)
					{
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.PAUSE://mouse mode
							currentStatus = StatusMachine_Status.BROWSER_DEACITVE;
							break;
						case StatusMachine_Action.RESUME://mouse mode
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE:
							currentStatus = StatusMachine_Status.MYCONTENT_END;
							break;
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE;
							break;
					}
					break;
				case StatusMachine_Status.CONTENT_MUSICPLAYER_ACITVE:
					switch (eventAction)
					{
						case StatusMachine_Action.PAUSE:	//content music
							currentStatus = StatusMachine_Status.CONTENT_MUSICPLAYER_DEACITVE;
							break;
						case StatusMachine_Action.RESUME:	//content music
							currentStatus = StatusMachine_Status.CONTENT_MUSICPLAYER_ACITVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE:
							currentStatus = StatusMachine_Status.MYCONTENT_END;
							break;
						// CONTENT_MUSICPLAYER_DEACITVE has no case for these four actions except
						// LAUNCH_BROWSER. So RETURN_KEY, STOP_KEY and MUSIC_PLAY_FINISH only
						// return to the browser while the player is active.
						case StatusMachine_Action.RETURN_KEY:
						case StatusMachine_Action.STOP_KEY:
						case StatusMachine_Action.MUSIC_PLAY_FINISH:
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE;
							break;
					}
					break;
				case StatusMachine_Status.CONTENT_MUSICPLAYER_DEACITVE:
					switch (eventAction)
					{
						case StatusMachine_Action.PAUSE:	//content music
							currentStatus = StatusMachine_Status.CONTENT_MUSICPLAYER_DEACITVE;
							break;
						case StatusMachine_Action.RESUME:	//content music
							currentStatus = StatusMachine_Status.CONTENT_MUSICPLAYER_ACITVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE:
							currentStatus = StatusMachine_Status.MYCONTENT_END;
							break;
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE;
							break;
					}
					break;
				// With no browser to fall back to, every stop action, PAUSE included, ends the
				// app. RESUME and DISCONNECT_CURRENT_BROWSER_DEVICE have no case, so they leave
				// this status unchanged.
				case StatusMachine_Status.DMR_MUSIC_ACTIVE_WITHOUT_BROWSER:
					switch (eventAction)
					{
						case StatusMachine_Action.PAUSE://mouse mode
						case StatusMachine_Action.RETURN_KEY:
						case StatusMachine_Action.STOP_KEY:
						case StatusMachine_Action.MUSIC_PLAY_FINISH:
						case StatusMachine_Action.DMR_REQUEST_STOP:
							currentStatus = StatusMachine_Status.MYCONTENT_END;
							break;
						case StatusMachine_Action.DMR_REQUEST_PLAY_NEXT:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITHOUT_BROWSER;
							break;
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_ACTIVE;
							break;
					}
					break;
				// Both the active and inactive states without a browser share one table. RESUME
				// and a USB launch both reactivate, and PAUSE deactivates.
				case StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_ACTIVE:
				case StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_DEACTIVE:
					switch (eventAction)
					{
						case StatusMachine_Action.PAUSE:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_DEACTIVE;
							break;
						case StatusMachine_Action.RESUME:
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_ACTIVE;
							break;
						// A play-device loss here ends the app, while in
						// MUSICPLAYER_WITH_ACTIVE_BROWSER_* statuses the same action returns to
						// the browser.
						case StatusMachine_Action.DISCONNECT_CURRENT_PLAY_DEVICE:
						case StatusMachine_Action.RETURN_KEY:
						case StatusMachine_Action.STOP_KEY:
						case StatusMachine_Action.MUSIC_PLAY_FINISH:
							currentStatus = StatusMachine_Status.MYCONTENT_END;
							break;
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITHOUT_BROWSER;
							break;
					}
					break;
				// Here PAUSE ends the app, while the stop and finish actions return to the active
				// browser. Losing the browser device keeps DMR music playing without a browser.
				case StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER:
					switch (eventAction)
					{
						case StatusMachine_Action.PAUSE://mouse mode
							currentStatus = StatusMachine_Status.MYCONTENT_END;
							break;
						case StatusMachine_Action.RETURN_KEY:
						case StatusMachine_Action.STOP_KEY:
						case StatusMachine_Action.MUSIC_PLAY_FINISH:
						case StatusMachine_Action.DMR_REQUEST_STOP:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.DMR_REQUEST_PLAY_NEXT:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER;
							break;
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITHOUT_BROWSER;
							break;
					}
					break;
				// Stops behave as in DMR_MUSIC_ACTIVE_WITHOUT_BROWSER and end the app, since the
				// browser underneath is inactive. Losing the browser device keeps DMR playback
				// going without one.
				case StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER:
					switch (eventAction)
					{
						case StatusMachine_Action.PAUSE:
						case StatusMachine_Action.RETURN_KEY:
						case StatusMachine_Action.STOP_KEY:
						case StatusMachine_Action.MUSIC_PLAY_FINISH:
						case StatusMachine_Action.DMR_REQUEST_STOP:
							currentStatus = StatusMachine_Status.MYCONTENT_END;
							break;
						case StatusMachine_Action.DMR_REQUEST_PLAY_NEXT:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER;
							break;
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITHOUT_BROWSER;
							break;
					}
					break;
				// Losing the play device returns to the browser. Losing the browser device keeps
				// the player going without a browser.
				case StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE:
					switch (eventAction)
					{
						case StatusMachine_Action.PAUSE:	//remote mode
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_DEACTIVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_PLAY_DEVICE:
						case StatusMachine_Action.RETURN_KEY:
						case StatusMachine_Action.STOP_KEY:
						case StatusMachine_Action.MUSIC_PLAY_FINISH:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER;
							break;
					}
					break;
				// RETURN_KEY, STOP_KEY and MUSIC_PLAY_FINISH are not handled in this state, so
				// they leave it unchanged.
				case StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_DEACTIVE:
					switch (eventAction)
					{
						case StatusMachine_Action.PAUSE:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_DEACTIVE;
							break;
						case StatusMachine_Action.RESUME:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_PLAY_DEVICE:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_DEACTIVE;
							break;
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_ACTIVE_BROWSER;
							break;
					}
					break;
				// Unlike MUSICPLAYER_WITH_ACTIVE_BROWSER_ACTIVE, the stop actions here go to
				// MYCONTENT_END rather than to the inactive browser.
				case StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE:
					switch (eventAction)
					{
						case StatusMachine_Action.PAUSE:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_DEACTIVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_PLAY_DEVICE:
						case StatusMachine_Action.RETURN_KEY:
						case StatusMachine_Action.STOP_KEY:
						case StatusMachine_Action.MUSIC_PLAY_FINISH:
							currentStatus = StatusMachine_Status.MYCONTENT_END;
							break;
						case StatusMachine_Action.RESUME:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER;
							break;
					}
					break;
				// Only DISCONNECT_CURRENT_PLAY_DEVICE ends the app from here. RETURN_KEY, STOP_KEY
				// and MUSIC_PLAY_FINISH have no case, so the status stays at 13.
				case StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_DEACTIVE:
					switch (eventAction)
					{
						case StatusMachine_Action.PAUSE:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_DEACTIVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_PLAY_DEVICE:
							currentStatus = StatusMachine_Status.MYCONTENT_END;
							break;
						case StatusMachine_Action.RESUME:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.LAUNCH_BROWSER:
							currentStatus = StatusMachine_Status.BROWSER_ACITVE;
							break;
						case StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITH_DEACTIVE_BROWSER_ACTIVE;
							break;
						case StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE:
							currentStatus = StatusMachine_Status.MUSICPLAYER_WITHOUT_BROWSER_DEACTIVE;
							break;
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER;
							break;
					}
					break;
				// From the end state, only a DMR launch restarts anything, and it enters music
				// with an inactive browser. LAUNCH_BROWSER is ignored here.
				case StatusMachine_Status.MYCONTENT_END:
					switch (eventAction)
					{
						case StatusMachine_Action.DMR_REQUEST_LAUNCH:
							currentStatus = StatusMachine_Status.DMR_MUSIC_ACTIVE_WITH_DEACTIVE_BROWSER;
							break;
					}
					break;
			}
			// Runs for ignored actions too, so the log then shows the status unchanged from the
			// second log line above.
			Logger.E("ChangeStatus to currentStatus： " + currentStatus);
		}
	}
}
