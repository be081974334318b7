/*
 * Turns enum keys into localized display strings and builds JSON descriptors for first-screen UI
 * cards. ResourceCommon.Text looks up a string from the text resources. UIJson holds the common
 * card fields plus a typed extension object, and Newtonsoft.Json serializes its public fields.
 * ResourceSetup fills a UIJson for setup preview cards, either from fixed resources or from caller
 * data, and returns the JSON string.
 */
using System.Collections.Generic;

using TRes = Tizen.Tv.App.FirstScreen.Text.Resources;
using Newtonsoft.Json;
using System;

namespace Tizen.Tv.App.FirstScreen.Common
{
	public class ResourceCommon
	{
		public enum ETextType
		{
			Dynamic,
			Standard,
			Natural,
			Movie,
			Senior,
			Game,
			HdrPlus,
			Unknown,
			Error,
			NetworkWarning,
			TroubleShoot,
			Cancel,
			Information,
			DrmWarning,
			Ok,
			TermAndPolish,
			AgreeTerms,
			NoLongerAvailableMix,
			ConfirmDelete,
			Yes,
			No,
			UpdateingTryAgain,
			UID_UPDATE,
			COM_SID_TERMS_AND_CONDITIONS_UPDATED_OK_FESURES_SERVICE,
			TV_SID_EDEN_1_TERM_BEEN_UPDATED,
			TV_SID_EDEN_MIX_TERMS_UPDATED,
			ClearAll,
			Remove,
			PopupRemove,
			RemoveMessage,
			RemoveAllTitle,
			RemoveAllMessage,
			SOURCE_MENU,
			UI_NOT_AVAILABLE,
		}

		/// <summary>
		/// Every declared ETextType member has its own case, so the fallback below runs only for
		/// integers cast to the enum that match no member.
		/// </summary>
		public static string Text(ETextType type)
		{
			switch(type)
			{
				case ETextType.Dynamic:
					return TRes.COM_SID_DYNAMIC;
				case ETextType.Standard:
					return TRes.COM_SID_STANDARD_KR_PICTURE_MALEID;
				case ETextType.Natural:
					return TRes.COM_SID_NATURAL;
				case ETextType.Movie:
					return TRes.COM_SID_MOVIE;
				case ETextType.Senior:
					return TRes.COM_SID_MENU_SENIOR_MODE;
				case ETextType.Game:
					return TRes.COM_SID_GAME;
				case ETextType.HdrPlus:
					return TRes.TV_SID_HDR_PLUS;
				case ETextType.Unknown:
					return TRes.SID_UNKNOWN;
				case ETextType.Error:
					return TRes.COM_SID_ERROR;
				case ETextType.NetworkWarning:
					return TRes.TV_SID_PRINCIPLE_NETWORK_NOT_CONNECTED_GUIDE_MSG;
				case ETextType.TroubleShoot:
					return TRes.TV_SID_TROUBLESHOOT;
				case ETextType.Cancel:
					return TRes.UID_CANCEL;
				case ETextType.Information:
					return TRes.TV_SID_EDEN_INFORMATION;
				case ETextType.DrmWarning:
					// The only computed entry: "Smart Hub" is put into the resource's first format
					// placeholder instead of returning the raw text.
					return string.Format(TRes.TV_SID_EDEN_MIX_UPDATING_WAIT_UNTIL, "Smart Hub");
				case ETextType.Ok:
					return TRes.UID_OK;
				case ETextType.TermAndPolish:
					return TRes.TV_SID_EDEN_TERMS_AND_POLISH_SETUP;
				case ETextType.AgreeTerms:
					return TRes.TV_SID_AGREE_TERMS_CONDITIONS_FEATURE_NOW;
				case ETextType.NoLongerAvailableMix:
					return TRes.TV_SID_MIX_TERMINATED_NO_LONGER_AVAIL;
				case ETextType.ConfirmDelete:
					return TRes.COM_TV_SID_DO_YOU_WANT_TO_DELETE_THE_SELECTED_ITEMS;
				case ETextType.Yes:
					return TRes.UID_YES;
				case ETextType.No:
					return TRes.UID_NO;
				case ETextType.UpdateingTryAgain:
					return TRes.COM_TV_SID_SMART_HUB_UPDATED_TRY_AGAIN_LATER_KR_SMARTHUB;
				case ETextType.UID_UPDATE:
					return TRes.UID_UPDATE;
				case ETextType.COM_SID_TERMS_AND_CONDITIONS_UPDATED_OK_FESURES_SERVICE:
					return TRes.COM_SID_TERMS_AND_CONDITIONS_UPDATED_OK_FESURES_SERVICE;
				case ETextType.TV_SID_EDEN_1_TERM_BEEN_UPDATED:
					return TRes.TV_SID_EDEN_1_TERM_BEEN_UPDATED;
				case ETextType.TV_SID_EDEN_MIX_TERMS_UPDATED:
					return TRes.TV_SID_EDEN_MIX_TERMS_UPDATED;
				case ETextType.ClearAll:
					return TRes.COM_IDWS_MOIP_CLEAR_ALL;
				case ETextType.Remove:
					return TRes.IDWS_MOIP_SKYPE_REMOVE_KR_LIST;
				case ETextType.PopupRemove:
					return TRes.UID_REMOVE;
				case ETextType.RemoveMessage:
					return TRes.TV_SID_MIX_REMOVE_FROM_THIS_LIST_KR_16;
				case ETextType.RemoveAllTitle:
					return TRes.COM_IDS_3D_DELETE_ALL_FILE_V2;
				case ETextType.RemoveAllMessage:
					return TRes.COM_TV_SID_DO_YOU_WANT_TO_REMOVE_ALL_ITEMS_FROM_THIS_LIST;
				case ETextType.SOURCE_MENU:
					return TRes.UID_SOURCE;
				case ETextType.UI_NOT_AVAILABLE:
					return TRes.COM_SID_NOT_AVAILABLE;

			}
			// For an undeclared value such as (ETextType)99 this returns "Wrong Type:99", which
			// ToString gives because no name matches.
			return "Wrong Type:" + type.ToString();
		}
	}

	/// <summary>
	/// ExtensionType needs a parameterless constructor so each instance can start with its own
	/// empty extension object that callers fill field by field.
	/// </summary>
	public class UIJson<ExtensionType> where ExtensionType : new()
	{
		public string title = null;
		public string subtitle = null;
		public string focused_icon = null;
		public string unfocused_icon = null;
		public string focused_bg_icon = null;
		public string unfocused_bg_icon = null;
		public string type = null;
		public ExtensionType extension = default(ExtensionType);
		public UIJson(string uiJsonType = null)
		{
			type = uiJsonType;
			extension = new ExtensionType();
		}

		/// <summary>
		/// Null fields are written out as JSON nulls under the serializer's default settings, so
		/// every key stays present in the output.
		/// </summary>
		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}
	}

	public class UIJsonNoExtension : UIJson<object>{

		/// <summary>
		/// base() first sets extension to a new object, so it is cleared here to serialize as
		/// "extension": null.
		/// </summary>
		public UIJsonNoExtension(string uiJsonType = null) : base()
		{
			type = uiJsonType;
			extension = null;
		}
	}

	public class ResourceSetup{
		public class ExtSetupTV
		{
			public string btn_text = null;
			public string btn_unfocused_icon = null;
			public string btn_focused_icon = null;
		}

		public enum ESetupType{
			SetupTV,
			TnCAgree,
			OtherSetup,
		}

		/// <summary>
		/// Gives JSON whose type is "Layer" and whose other fields are all null.
		/// </summary>
		public static string GenerateUIJsonLayer()
		{
			UIJsonNoExtension setup = new UIJsonNoExtension("Layer");
			return setup.ToJson();
		}

		/// <summary>
		/// uiData is read only for OtherSetup. In that case it must be non-null and hold "title"
		/// and "subtitle", because the dictionary indexer throws when a key is missing.
		/// </summary>
		public static string GenerateUIJsonPreview(ESetupType type, Dictionary<string, string> uiData = null)
		{
			UIJson<ExtSetupTV> setup = new UIJson<ExtSetupTV>("SetupPreview");
			setup.focused_bg_icon = "Resource/livetv/accelerator/eden_bg_fistscreen_account.png";
			setup.unfocused_bg_icon = "Resource/livetv/accelerator/eden_bg_fistscreen_account.png";
			// Decides whether the button icons get filled in at the end. Only OtherSetup without
			// "btn_text" turns it off.
			bool useExtension = true;
			switch(type){
				case ESetupType.SetupTV:
					setup.title = TRes.TV_SID_SET_UP_TV;
					setup.subtitle = TRes.TV_SID_EDEN_HOME_SETUP_TV_ENJOY_BETTER_VIEWING_EX;
					setup.extension.btn_text = TRes.COM_STR_SETUP;
					break;
				case ESetupType.TnCAgree:
					setup.title = TRes.TV_SID_EDEN_TERMS_AND_POLISH_SETUP;
					setup.subtitle = TRes.TV_SID_AGREE_TERMS_CONDITIONS_FEATURE_NOW;
					setup.extension.btn_text = TRes.COM_STR_SETUP;
					break;
				case ESetupType.OtherSetup:
					setup.title = uiData["title"]?.ToString();
					setup.subtitle = uiData["subtitle"]?.ToString();
					if(uiData.ContainsKey("btn_text"))
					{
						setup.extension.btn_text = uiData["btn_text"]?.ToString();
					}
					else
					{
						// Without a button text, the extension stays an object whose fields are
						// all null, so the card shows no button data.
						useExtension = false;
					}
					// "bg_icon" is optional and, when present, replaces both default backgrounds
					// with the same image.
					if(uiData.ContainsKey("bg_icon"))
					{
						setup.focused_bg_icon = uiData["bg_icon"]?.ToString();
						setup.unfocused_bg_icon = uiData["bg_icon"]?.ToString();
					}
					break;
			}
			// SetupTV and TnCAgree always reach this point with useExtension true, so their JSON
			// always carries both button icons next to the setup button text.
			if(useExtension)
			{
				setup.extension.btn_focused_icon = "Resource/livetv/accelerator/eden_btn_option_f.png";
				setup.extension.btn_unfocused_icon = "Resource/livetv/accelerator/eden_btn_option_n.png";
			}
			return setup.ToJson();
		}
	}
}
