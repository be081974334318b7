using System;

namespace Tizen.TV.Service.Settings
{
	/// <summary>
	/// EventArgs object containing the status and MenuIDList of Blocked Menu for each event
	/// </summary>
	public class SettingsBlockedMenuListEventArgs : EventArgs
	{
		/// <summary>
		/// Settings Blocked MenuList Status
		/// </summary>		
		public SettingsBlockedMenuListType Status
		{
			// Only this assembly sets Status; for events it is cast from the native status
			// integer, so values outside the enum can appear.
			get;
			internal set;
		}

		/// <summary>
		/// Menu IDList of Settings Blocked MenuList
		/// </summary>
		public string[] MenuIDList
		{
			// Filled from the parsed JSON array in the order the native side sent it; an empty
			// array means no IDs were reported.
			get;
			internal set;
		}
	}
}
