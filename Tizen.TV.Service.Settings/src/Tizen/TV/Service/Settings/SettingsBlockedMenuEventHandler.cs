using System;
using Newtonsoft.Json.Linq;
using System.Linq;
using static Interop;
namespace Tizen.TV.Service.Settings
{
	/// <summary>
	/// Enumeration for BlockedMenu status types.
	/// </summary>
	public enum SettingsBlockedMenuListType
	{
		/// <summary>
		/// Disable event status for each event.
		/// </summary>
		BLOCKED_MENU_ITEM_DISABLE,
		/// <summary>
		/// Enable event status for each event.
		/// </summary>
  		BLOCKED_MENU_ITEM_ENABLE
	}

	/// <summary>
	/// Event Handler for TV Settings Blocked Menu
	/// </summary>
	public class SettingsBlockedMenuEventHandler
    {
		/// <summary>
		/// One native subscription is kept for each instance and is shared by all subscribers to
		/// BlockedMenuListChanged.
		/// </summary>
		private const string logTag = "dotnet-settings-api";

		/// <summary>
		/// registered event to receive a blocked menu status notification from the settings.
		/// </summary>
		public event EventHandler<SettingsBlockedMenuListEventArgs> BlockedMenuListChanged
		{
			add
			{
				// The privilege is checked before any state changes, so a denied caller neither
				// subscribes nor starts the native listener.
				if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
					throw new System.UnauthorizedAccessException("Required permission was not declared");
				// The native listener starts only when the first handler is added. The
				// check-then-add is not locked.
				if (BlockedMenuListChangedHandlers == null)
				{
					StartBlockedMenuListChangedOnEventListener();
				}
				BlockedMenuListChangedHandlers += value;
			}
			remove
			{
				if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
					throw new System.UnauthorizedAccessException("Required permission was not declared");
				BlockedMenuListChangedHandlers -= value;
				// The native listener stops when the last handler is removed, so adding a handler
				// again later starts a new subscription.
				if (BlockedMenuListChangedHandlers == null)
				{
					StopBlockedMenuListChangedOnEventListener();
				}
			}
		}

		/// <summary>
		/// Destructor to finalize object
		/// </summary>
		~SettingsBlockedMenuEventHandler()
		{
			Log.Error(logTag, "Destructor");
			// The field stays set even after Stop, so the finalizer can unsubscribe a second time
			// after the last handler was already removed.
			if (this.BlockedMenuListChangedEventListener != null)
			{
				StopBlockedMenuListChangedOnEventListener();
			}
		}

		private SettingsAPI.settings_blocked_menu_list_cb BlockedMenuListChangedEventListener = null;
	    private string[] menuList = null;
		
		/// <summary>
		/// calback to receive a blocked menu status notification from the settings.
		/// </summary>
		public SettingsBlockedMenuEventHandler(string[] menuList)
		{
			this.menuList = menuList;
		}
		event EventHandler<SettingsBlockedMenuListEventArgs> BlockedMenuListChangedHandlers;

		private  void StartBlockedMenuListChangedOnEventListener()
		{
			// The delegate is stored in a field so it stays reachable while the native side can
			// still call it.
			BlockedMenuListChangedEventListener =
				delegate(int status, string menuIDList, IntPtr data)
			{
				SettingsBlockedMenuListEventArgs blockedMenuListeventArgs =
				new SettingsBlockedMenuListEventArgs
				{
					Status = (Tizen.TV.Service.Settings.SettingsBlockedMenuListType)status,
					MenuIDList = GetMenuIDList(menuIDList)
				};
				// The sender is always null, and handlers run on the thread the native callback
				// arrives on.
				BlockedMenuListChangedHandlers?.Invoke(null, blockedMenuListeventArgs);
				return 0;
			};

			// menuList comes from the constructor; if it is null, this throws when the first
			// handler is added.
			SettingsAPI.CSharpSubscribeBlockedMenuListCallback(menuList, menuList.Length, BlockedMenuListChangedEventListener, System.IntPtr.Zero);

		}		
		private  void StopBlockedMenuListChangedOnEventListener()
		{
			SettingsAPI.CSharpUnsubscribeBlockedMenuListCallback(BlockedMenuListChangedEventListener);
		}

		/// <summary>
		/// Get MenuIDList on Blocked Menu.
		/// </summary>
		/// <param name="menuIDListJson"></param>
		/// <returns>Blocked MenuIDList</returns>
		private string[] GetMenuIDList(string menuIDListJson)
		{
			Log.Info(logTag, "json : "+menuIDListJson);

			// Parse exceptions are raised inside the native callback, before any handler runs.
			JObject blockedMenu = JObject.Parse(menuIDListJson);

			// Expects an object whose "menuIDList" array holds the IDs. If the key is missing, the
			// cast leaves null and reading Count throws.
			JArray menuIDList = (JArray)blockedMenu["menuIDList"];
			int count = menuIDList.Count;
		
			string[] arrayMenuID = new string[count];
			
			for (int i = 0; i < count; i++)
			{
				// ToString on a string token gives the text without JSON quotes.
				arrayMenuID[i] = menuIDList[i].ToString();
				Log.Info(logTag, arrayMenuID[i]);
			}
			return arrayMenuID;
    	}
    }
}
