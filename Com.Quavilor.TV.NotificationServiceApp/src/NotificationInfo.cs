using Tizen.Applications;
using System;
using System.Collections.Generic;
using Com.Quavilor.TV.NotificationServiceApp;

namespace Com.Quavilor.TV.NotificationServiceApp
{
	/// <summary>
	/// Notification information class.
	/// </summary>
	/// <since_tizen> 5 </since_tizen>
	internal class NotificationInfo : IDisposable
	{
		/// <summary>
		/// Dispose this resource.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public void Dispose()
		{
			// Only the button list is released; the AppControls held elsewhere are left alone.
			btnList?.Clear();
			btnList = null;
		}

		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The message.</value>
		public string Message { get; internal set; }

		/// <summary>
		/// Gets the request identifier.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The request identifier.</value>
		public string RequestId { get; internal set; }

		/// <summary>
		/// Gets the action.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The action.</value>
		public Tizen.Applications.AppControl Action { get; internal set; }

		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The title.</value>
		public string Title { get; internal set; }

		/// <summary>
		/// Gets the content text.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The content text.</value>
		public string ContentText { get; internal set; }

		/// <summary>
		/// Gets the content text sid.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The content text sid.</value>
		public string ContentTextSID { get; internal set; }

		/// <summary>
		/// Gets the icon path.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The icon path.</value>
		public string IconPath { get; internal set; }

		/// <summary>
		/// Gets the thumbnail path.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The thumbnail path.</value>
		public string ThumbnailPath { get; internal set; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="T:Com.Quavilor.TV.NotificationServiceApp.NotificationInfo"/> auto remove.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value><c>true</c> if auto remove; otherwise, <c>false</c>.</value>
		public bool AutoRemove { get; internal set; } = true;

		/// <summary>
		/// Gets the hide time out.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The hide time out.</value>
		public int HideTimeOut { get; internal set; } = 10;

		/// <summary>
		/// Gets the delete time out.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The delete time out.</value>
		public int DeleteTimeOut { get; internal set; } = 10;

		/// <summary>
		/// Flag for Contents Text from Iot.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>If set to <c>true</c> contents text from Iot, contents text will be not checked sid.</value>
		public bool HasContentTextFromIot { get; internal set; } = false;

		/// <summary>
		/// Gets the service info.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The service info.</value>
		public ServiceInfo ServiceInfo { get; internal set; } = null;

		/// <summary>
		/// Gets the type of the noti.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The type of the noti.</value>
		public string NotiType { get; internal set; } = NotificationPayloadData.valueNotiTypeUserRequested;

		/// <summary>
		/// Gets or sets the tag.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The tag.</value>
		public string Tag { get; set; }

		/// <summary>
		/// Gets or sets the state of visible
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The visible state.</value>
		public bool VisibleState { get; set; } = true;
		/// <summary>
		/// Gets the button count.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The button count.</value>
		public int ButtonCount { get { return btnList?.Count ?? 0; } }

		/// <summary>
		/// Gets or sets the type of the message.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The type of the message.</value>
		public NotificationPayloadData.MessageType MessageType { get; set; } = NotificationPayloadData.MessageType.None;


		/// <summary>
		/// Gets or sets the type of the action.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The type of the action.</value>
		public NotificationPayloadData.ActionType ActionType { get; set; } = NotificationPayloadData.ActionType.None;


		/// <summary>
		/// Gets the button list.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <returns>The button list.</returns>
		public IList<ButtonInfo> GetButtonList()
		{
			// Returns null until the first SetButtonInfo, so callers must check before use.
			return btnList;
		}

		/// <summary>
		/// Sets the button information.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <param name="buttonInfo">Button info.</param>
		public void SetButtonInfo(ButtonInfo buttonInfo)
		{
			// Null entries are ignored, so ButtonCount counts only real buttons in the order
			// added.
			if (buttonInfo != null)
			{
				if (btnList == null)
				{
					btnList = new List<ButtonInfo>();
				}
				btnList.Add(buttonInfo);
			}
		}

		/// <summary>
		/// Class for buttoninfo.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public class ButtonInfo
		{
			/// <summary>
			/// The name.
			/// </summary>
			public string name = null;

			/// <summary>
			/// The app control.
			/// </summary>
			public Tizen.Applications.AppControl appControl = null;
		}

		/// <summary>
		/// Created lazily, so it stays null until the first button is added.
		/// </summary>
		private List<ButtonInfo> btnList = null;
	}

	/// <summary>
	/// Class for notification data.
	/// </summary>
	/// <since_tizen> 5 </since_tizen>
	static class NotificationPayloadData
	{
		/// <summary>
		/// Message Identifier.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public const string msgId = "x.org.iotivity.ns.messageid";

		/// <summary>
		/// Message Provider Identifier.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public const string msgProviderId = "x.org.iotivity.ns.providerid";

		/// <summary>
		/// Message Code.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public const string msgCode = "x.com.quavilor.code";

		/// <summary>
		/// Message Title.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public const string msgTitle = "x.org.iotivity.ns.title";

		/// <summary>
		/// Message Content Text.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public const string msgContentText = "x.org.iotivity.ns.contenttext";

		/// <summary>
		/// Message Data.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public const string msgData = "x.com.quavilor.data";

		/// <summary>
		/// Representation key.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public const string msgRep = "rep";

		/// <summary>
		/// Key for Device Name.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public const string IotDeviceName = "dname";

		/// <summary>
		/// Key for Device Type.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public const string IotDeviceType = "dt";

		/// <summary>
		/// Key for the flag to indicate the notification to be skipped by the filter.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public const string IotSkipFilter = "x.com.quavilor.tv.skip_filter";

		/// <summary>
		/// Key for Message Data.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key data.</value>
		public const string keyData = "x.com.quavilor.data";

		/// <summary>
		/// Key for Notification Data.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key noti data.</value>
		public const string keyNotiData = "x.com.quavilor.tv.notification";

		/// <summary>
		/// Key for Message Type.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key message type.</value>
		public const string keyMessageType = "x.com.quavilor.tv.message_type";

		/// <summary>
		/// Value for Message Type Notification.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value message type notification.</value>
		public const string valueMessageTypeNotification = "notification";

		/// <summary>
		/// Value for Message Type Action.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value message type action.</value>
		public const string valueMessageTypeAction = "action";

		/// <summary>
		/// Key for Action Data.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key action.</value>
		public const string keyAction = "x.com.quavilor.tv.action";

		/// <summary>
		/// Key for Action Type.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key action.</value>
		public const string keyActionType = "action_type";

		/// <summary>
		/// Value for Action Type Service register.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value action type service register.</value>
		public const string valueActionTypeServiceRegister = "service_register";

		/// <summary>
		/// Value for Action Type Service Unregister.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value action type service unregister.</value>
		public const string valueActionTypeServiceUnRegister = "service_delete";

		/// <summary>
		/// Value for Action Type Tune.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value action type tune.</value>
		public const string valueActionTypeTune = "tune";

		/// <summary>
		/// Value for Action Type Launch.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value action type launch.</value>
		public const string valueActionTypeLaunch = "launch";

		/// <summary>
		/// Value for Action Type Deeplink.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value action type deeplink.</value>
		public const string valueActionTypeDeeplink = "deeplink";

		/// <summary>
		/// Value for Action Type Reminder.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value action type reminder.</value>
		public const string valueActionTypeReminder = "reminder";

		/// <summary>
		/// Value for Action Type Deletion
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value action delete.</value>
		public const string valueActionTypeDelete = "noti_delete";

		/// <summary>
		/// Key for Delete Action Data.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key noti delete info.</value>
		public const string keyNotiDeleteInfo = "noti_info";

		/// <summary>
		/// Key for Delete Action MessageID
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key for noti msgid.</value>
		public const string keyNotiDeleteInfoMessageId = "message_id";

		/// <summary>
		/// Key for Delete Action ServiceID
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key for noti msgid.</value>
		public const string keyNotiDeleteInfoServiceId = "service_id";

		/// <summary>
		/// Value for Service Info.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key service info.</value>
		public const string keyServiceInfo = "service_info";

		/// <summary>
		/// Value for Service Info Name.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key service info name.</value>
		public const string keyServiceInfoName = "service_name";

		/// <summary>
		/// Value for Service Info Name Sid.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key service info name sid.</value>
		public const string keyServiceInfoNameSID = "service_name_sid";

		/// <summary>
		/// Value for Service Info Service Id.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key service info I.</value>
		public const string keyServiceInfoID = "service_id";

		/// <summary>
		/// Value for Service Info Icon URI.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key service info icon.</value>
		public const string keyServiceInfoIcon = "service_icon";

		/// <summary>
		/// Value for Service Info Option.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key service info option.</value>
		public const string keyServiceInfoOption = "service_default_option";

		/// <summary>
		/// Value for Service Info Popup Option.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key service info popup option.</value>
		public const string keyServiceInfoPopupOption = "service_show_popup";

		/// <summary>
		/// Value for Service Info Managed App.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key service info managed app.</value>
		public const string keyServiceInfoManagedApp = "service_popup_name";

		/// <summary>
		/// Value for Service Info Account Option.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key service info account option.</value>
		public const string keyServiceInfoAccountOption = "service_account_option";

		/// <summary>
		/// Value for Service Info.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key noti service info.</value>
		public const string keyNotiServiceInfo = "service_info";

		/// <summary>
		/// Key for Noti Message Id.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key noti msgid.</value>
		public const string keyNotiMessageId = "message_id";

		/// <summary>
		/// Key for Noti Layout Type.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key noti layout type.</value>
		public const string keyNotiLayoutType = "layout_type";

		/// <summary>
		/// Value for Noti Layout Type Basic.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value noti layout type basic.</value>
		public const string valueNotiLayoutTypeBasic = "basic";

		/// <summary>
		/// Value for Noti Layout Type Rich.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value noti layout type rich.</value>
		public const string valueNotiLayoutTypeRich = "rich";

		/// <summary>
		/// Key for Noti Type.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key noti type.</value>
		public const string keyNotiType = "type";

		/// <summary>
		/// Value for Noti Type System.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value noti type system.</value>
		public const string valueNotiTypeSystem = "system";

		/// <summary>
		/// Value for Noti Type User Requested.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value noti type user requested.</value>
		public const string valueNotiTypeUserRequested = "user_requested";

		/// <summary>
		/// Value for Noti Type App.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value noti type app.</value>
		public const string valueNotiTypeApp = "app";

		/// <summary>
		/// Key for Main Image.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key main image.</value>
		public const string keyMainImage = "main_image";

		/// <summary>
		/// Key for Large Image.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key large image.</value>
		public const string keyLargeImage = "large_image";

		/// <summary>
		/// Key for Title.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key title.</value>
		public const string keyTitle = "title";

		/// <summary>
		/// Key for Message.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key message.</value>
		public const string keyMessage = "message";

		/// <summary>
		/// Key for Message Sid.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key message sid.</value>
		public const string keyMessageSID = "message_sid";

		/// <summary>
		/// Key for Message Params.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key message params.</value>
		public const string keyMessageParams = "message_params";

		/// <summary>
		/// Key for Hide Timeout.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key hide timeout.</value>
		public const string keyHideTimeout = "hide_timeout";

		/// <summary>
		/// Key for Delete Timeout.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key delete timeout.</value>
		public const string keyDeleteTimeout = "delete_timeout";

		/// <summary>
		/// Key for Button.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key button arr.</value>
		public const string keyButtonArr = "buttons";

		/// <summary>
		/// Key for Button text Sid.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key button text sid.</value>
		public const string keyButtonTextSID = "text_sid";

		/// <summary>
		/// Key for Button Action.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key button action.</value>
		public const string keyButtonAction = "action";

		/// <summary>
		/// Key for Tune Info.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key tune info.</value>
		public const string keyTuneInfo = "tune_info";

		/// <summary>
		/// Key for Tune Info Type.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key tune info type.</value>
		public const string keyTuneInfoType = "tune_type";

		/// <summary>
		/// Key for Tune Major.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key tune major.</value>
		public const string keyTuneMajor = "tune_major";

		/// <summary>
		/// Key for Tune Minor.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key tune minor.</value>
		public const string keyTuneMinor = "tune_minor";

		/// <summary>
		/// Key for Tune ServiceId.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key tune serviceId.</value>
		public const string keyTuneServiceId = "tune_serviceid";

		/// <summary>
		/// Key for Tune Source.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key tune source.</value>
		public const string keyTuneSource = "tune_source";

		/// <summary>
		/// Key for Tune Source Id.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key tune source id.</value>
		public const string keyTuneSourceId = "tune_sourceid";

		/// <summary>
		/// Key for Tune Channel number.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key tune chnum.</value>
		public const string keyTuneChnum = "tune_chnum";

		/// <summary>
		/// Key for Tune URL.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key tune URL.</value>
		public const string keyTuneURL = "tune_url";

		/// <summary>
		/// Key for Tune Tuneable.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key tune is tuneable.</value>
		public const string keyTuneIsTuneable = "is_tuneable";

		/// <summary>
		/// Value for Tune Info Antenna.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value tune info type antenna.</value>
		public const string valueTuneInfoTypeAntenna = "antenna";

		/// <summary>
		/// Value for Tune Info MBR.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value tune info type MBR.</value>
		public const string valueTuneInfoTypeMBR = "mbr";

		/// <summary>
		/// Value for Tune Info RVU.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value tune info type RVU.</value>
		public const string valueTuneInfoTypeRVU = "rvu";

		/// <summary>
		/// Value for Tune Info MVPD.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The value tune info type MVPD.</value>
		public const string valueTuneInfoTypeMVPD = "mvpd";

		/// <summary>
		/// Key for Launch Info.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key launch info.</value>
		public const string keyLaunchInfo = "launch_info";

		/// <summary>
		/// Value for Launch Info AppId.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key launch appid.</value>
		public const string keyLaunchAppId = "launch_appid";

		/// <summary>
		/// Key for Launch Params.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key launch params.</value>
		public const string keyLaunchParams = "launch_params";

		/// <summary>
		/// Value for Launch Info URI.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key launch URI.</value>
		public const string keyLaunchURI = "launch_uri";

		/// <summary>
		/// Value for Lanuch Info Args.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key launch arg arr.</value>
		public const string keyLaunchArgsArr = "launch_args";

		/// <summary>
		/// Key for Launch Info Args Key.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key launch arg key.</value>
		public const string keyLaunchArgsKey = "key";

		/// <summary>
		/// Key for Launch Info Args Value.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key launch arg value.</value>
		public const string keyLaunchArgsValue = "value";

		/// <summary>
		/// Key for Launch AmazonType.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key launch store appid.</value>
		public const string keyLaunchStoreAppid = "launch_store_appid";

		/// <summary>
		/// Key for Launch Payload.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key launch payload.</value>
		public const string keyLaunchPayload = "launch_payload";

		/// <summary>
		/// Key for Launch ContentId.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		/// <value>The key launch contentid.</value>
		public const string keyLaunchContentId = "launch_contentid";

		/// <summary>
		/// Type of action.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public enum MessageType
		{
			/// <summary>
			/// Action is 0, so a default MessageType value means Action, not None.
			/// </summary>
			Action = 0,
			None
		}

		/// <summary>
		/// Action type. Tune, Launch, Deeplink.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public enum ActionType
		{
			/// <summary>
			/// Tune is 0, so a zero ActionType means Tune; properties default to None explicitly
			/// for that reason.
			/// </summary>
			Tune = 0,
			Launch,
			Deeplink,
			None
		}


		/// <summary>
		/// Contents of antenna tune.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public enum TuneAntenna
		{
			/// <summary>
			/// These values serve as positions in the tune data, so the order must not change.
			/// </summary>
			Major = 0,
			Minor,
			ServiceId
		}

		/// <summary>
		/// Contents of MBR tune.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public enum TuneMBR
		{
			Major = 0,
			Minor,
			Source,
		}

		/// <summary>
		/// Contents of RVU tune.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public enum TuneRVU
		{
			Channel
		}

		/// <summary>
		/// Contents of MVPD tune.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public enum TuneMVPD
		{
			URL
		}

		/// <summary>
		/// Deeplink contents.
		/// </summary>
		/// <since_tizen> 5 </since_tizen>
		public enum DeepLink
		{
			/// <summary>
			/// The order gives the app id position 0 and the content id position 1.
			/// </summary>
			Appld = 0,
			ContentId,
		}

		/// <summary>
		/// Unlike the constants above, this is a mutable static field, so any code can reassign it
		/// at run time.
		/// </summary>
		public static string EventKey = "NotiEvent";
	}
}
