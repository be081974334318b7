/*
 * Maps small enums to localized strings from the Text.Resources class and to image paths for the
 * first-screen popups, menus and message boxes. Each method is static and stateless, so the calls
 * can be made in any order. An enum value that no case handles does not throw: the caller gets a
 * readable "Wrong ..." string naming the value.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;
using System;

namespace Tizen.Tv.App.FirstScreen.Components
{
	public class ResourceBaseComponent
	{
		public ResourceBaseComponent()
		{
		}

		public enum ETextType
		{
			MenuMove,
			MenuRemove,
			BtnOk,
			BtnRemove,
			BtnCancel,
			ErrorMessage,
			ErrorTitle,
			OK,
			Item,
			ExternalDevice,
		}

		/// <summary>
		/// All ten declared members have a case, and BtnOk and OK return the same text, so the
		/// fallback below is reached only by a value cast from an integer outside the enum.
		/// </summary>
		public static string Text( ETextType type )
		{
			switch (type)
			{
			case ETextType.BtnOk:
				return Tizen.Tv.App.FirstScreen.Text.Resources.UID_OK;
			case ETextType.BtnRemove:
				return Tizen.Tv.App.FirstScreen.Text.Resources.UID_REMOVE;
			case ETextType.BtnCancel:
				return Tizen.Tv.App.FirstScreen.Text.Resources.UID_CANCEL;
			case ETextType.MenuMove:
				return Tizen.Tv.App.FirstScreen.Text.Resources.UID_APPS_MOVE;
			case ETextType.MenuRemove:
				return Tizen.Tv.App.FirstScreen.Text.Resources.IDWS_MOIP_SKYPE_REMOVE_KR_LIST;
			case ETextType.ErrorMessage:
				return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_UNABLE_CONNECT_QUAVILOR_SERVER_TRY_AGIN;
			case ETextType.ErrorTitle:
				return Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_ERROR;
			case ETextType.OK:
				return Tizen.Tv.App.FirstScreen.Text.Resources.UID_OK;
			case ETextType.Item:
				return Tizen.Tv.App.FirstScreen.Text.Resources.COM_ITEM;
			// The resources hold no external-device text: a device without a name reads as unknown.
			case ETextType.ExternalDevice:
				return Tizen.Tv.App.FirstScreen.Text.Resources.SID_UNKNOWN;
			}
			// The value is logged at debug level and returned inside the text, so a bad value
			// shows up on screen and not as an exception.
			Logger.Debug("Wrong type !!! : " + type.ToString());
			return "Wrong Type:" + type.ToString();
		}

		public enum EMessageType
		{
			TooManyItems,
			RemoveTile,
		}
		public static string MessageBoxTitle( EMessageType type )
		{
			switch (type)
			{
			case EMessageType.TooManyItems:
				return Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_TOO_MANY_ITEMS;
			case EMessageType.RemoveTile :
				return Tizen.Tv.App.FirstScreen.Text.Resources.UID_REMOVE;
			}

			// Both declared members are handled, so only an out-of-range cast value reaches this
			// error log.
			Logger.Error("Wrong Type" + type.ToString());

			return "ResourceBaseComponents.cs:type:" + type.ToString();
		}

		public enum EAppType
		{
			WebApp,
			Tv,
		}

		/// <summary>
		/// These paths are relative and have no ResourceBase.BASE_PATH prefix, unlike
		/// GetSourceIconPath, so callers must resolve them against a base themselves.
		/// </summary>
		public static string ImagePath(EAppType appType)
		{
			string path = null;

			switch (appType)
			{
			case EAppType.WebApp:
				path = "Resource/popup/eden_ris_remove_tile_apps.png";
				break;
			case EAppType.Tv:
				path = "Resource/popup/eden_ris_remove_tile.png";
				break;
			default:
				// The diagnostic string is handed back where a path is expected, so a bad value
				// surfaces as an image that cannot load.
				path = "Wrong Type : " + appType.ToString();
				break;
			}

			return path;
		}

		public static string ToastPopupMessage(EMessageType messageType, string title )
		{
			switch (messageType)
			{
			case EMessageType.RemoveTile:
				return Tizen.Tv.App.FirstScreen.Text.Resources.COM_REMOVED_SUCCESSFULLY_KR_REMOVE;
			}

			return "Wrong Type:" + messageType.ToString();
		}

		public static string MessageBoxContent(ResourceBaseComponent.EMessageType messageType)
		{
			string messageContent = null;

			switch (messageType)
			{
			case ResourceBaseComponent.EMessageType.TooManyItems:
				messageContent = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EDEN_NOT_ADD_ITEM_HOME_SCREEN_REMOCE_ITEM_AGAIN;
				break;
			// RemoveTile has no text in this overload and ends up here; its content comes from the
			// overload that also takes an app type.
			default :
				messageContent =  "Wrong Type:" + messageType.ToString();
				break;
			}

			return messageContent;
		}


		/// <summary>
		/// The chosen resource text is used as a format string and the title fills its {0} slot.
		/// For example, (Tv, RemoveTile, null) picks the sources text with SID_UNKNOWN as the
		/// title.
		/// </summary>
		public static string MessageBoxContent(
		                                       ResourceBaseComponent.EAppType appType ,
		                                       ResourceBaseComponent.EMessageType messageType , string title)
		{
			string messageTitle = null;
			string messageContents = null;

			switch (messageType)
			{
			case ResourceBaseComponent.EMessageType.RemoveTile:

				switch (appType)
				{
				case ResourceBaseComponent.EAppType.WebApp:
					messageContents = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EDEN_MIX_REMOVE_FROM_HOME_SCREEN
						+ "\n" + Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EDEN_ADD_IT_AGAIN_LATER_APPS;
					messageTitle = title;
					break;
				case ResourceBaseComponent.EAppType.Tv:
					messageContents = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_MIX_REMOVE_FROM_HOJME_ADD_AGAIN_SCOURCES;
					// A null title is replaced only for TV sources. For a WebApp a null title is
					// passed on, and string.Format turns a null argument into empty text.
					messageTitle = title ?? Tizen.Tv.App.FirstScreen.Text.Resources.SID_UNKNOWN;
					break;
				default:
					messageContents = string.Format("[{0}] Wrong App Type: [{1}]", messageType.ToString(), appType.ToString());
					break;
				}
				break;
			default:
				messageContents = string.Format("Wrong Message Type: [{0}]", messageType.ToString());
				break;
			}

			// In the error branches messageTitle stays null and the text holds no placeholder, so
			// it comes back unchanged.
			return string.Format(messageContents, messageTitle);
		}

		/// <summary>
		/// Both out values are set on every call and do not depend on any input.
		/// </summary>
		public static void GetSourceIconPath( out string iconPath , out string backgroundPath)
		{
			iconPath = ResourceBase.BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_hdmi_f.png";
			backgroundPath = ResourceBase.BASE_PATH + "Resource/source/launcher/source_launcherBG_f.png";
		}
	}
}
