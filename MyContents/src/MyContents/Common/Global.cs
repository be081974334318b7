/*
 * Holds app-wide state in one eagerly created instance: two navigation stacks, the current folder
 * path and filter, runtime flags, and the localized labels for the filter and sort menus of each
 * source type. Creating the instance opens two message ports and starts them listening, builds the
 * label arrays, reads the menu language from vconf and derives whether the layout is
 * right-to-left. Any exception during that setup is logged and swallowed, so every member assigned
 * after the failing step keeps its default: null arrays, null language, IsReversed false. Helper
 * methods turn device-type numbers, localized filter labels and media-type numbers into fixed
 * English strings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Tizen;
using Tizen.System;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.Applications.Messages;
using MyContents.Mainview;
using TextResources;

namespace MyContents.Common
{
	public class Global {
		/// <summary>
		/// Folder paths, newest on top; PopPath and PeekPath return "" instead of throwing when it
		/// is empty.
		/// </summary>
		private Stack<string> pathStack = new Stack<string>();
		// save medeiId, Support return to previous folder.
		private Stack<string> mediaIdStack = new Stack<string>();
		/// <summary>
		/// Backing fields for the flag properties at the end of the class; only firstEnterFlag and
		/// FocusActive start out true.
		/// </summary>
		private bool preloading = false;
		private bool isPowerOff = false;
		private bool keyBlock = false;
		private bool firstEnterFlag = true;
		private bool FocusActive = true;
		public MessagePort MessagePortInstance;
		public MessagePort PhotoMessagePortInstance;
		public MainView MainViewInstance { get; set; }
		/// <summary>
		/// Built by the static initializer, so the constructor runs once, the first time the Global
		/// type is used, and every caller shares this object.
		/// </summary>
		private static readonly Global instance = new Global();
		public string CurrentPath { get; set; }	/* current folder path */
		public string PrevoiusFilter { get; set; }
		public string CurrentFilter { get; set; }
		public bool IsReversed { get; set; }
		public static readonly float SCALE_RATIO = 1.0f;
		/// <summary>
		/// Base resolution divided by SCALE_RATIO; with the ratio 1.0 this is 1920 (1080 for the
		/// height), and a ratio of 2.0 would give 960.
		/// </summary>
		public static int WINDOW_WIDTH {
			get { return (int)(1920f / SCALE_RATIO); }
		}
		public static int WINDOW_HEIGHT {
			get { return (int)(1080f / SCALE_RATIO); }
		}

		private Global()
		{
			// Set before the try block so the flag is defined even when the rest of the setup
			// throws.
			SealInitDone = false;
			try {
				Logger.E("Global constract");
				// Both ports begin listening here, so messages sent to these port names are
				// received as soon as the singleton exists, with no separate start call.
				MessagePortInstance = new MessagePort("VIDEO_PLAYER_MESSAGE_PORT", true);
				MessagePortInstance.Listen();
				PhotoMessagePortInstance = new MessagePort("PHOTO_PLAYER_MESSAGE_PORT", true);
				PhotoMessagePortInstance.Listen();
				Logger.E("Global init photo message listen port");
				// "PVR"
				PvrFilterByText = new string[] {

					// Use abbreviation string for text saving. According to German's request.
					TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION,

					// "Videos"
					TextResources.TextResources.Resources.COM_SID_VIDEOS,

					// "Photos"
					TextResources.TextResources.Resources.COM_SID_PHOTOS,

					// "Music"
					TextResources.TextResources.Resources.COM_TV_SID_MUSIC,

					// "Recorded content"
					TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT
				};
				// PVR sorting adds Channel as a third option; the USB list below has only Title
				// and Date.
				PvrSortText = new string[] {

					// "Title"
					TextResources.TextResources.Resources.COM_SID_TITLE,

					// "Date modified"
					TextResources.TextResources.Resources.COM_SID_DATE,

					// "Channel"
					TextResources.TextResources.Resources.COM_SID_CHANNEL
				};

				// "USB"
				FilterByText = new string[] {

					// Use abbreviation string for text saving. According to German's request.
					TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION,

					//"Videos"
					TextResources.TextResources.Resources.COM_SID_VIDEOS,

					// "Photos"
					TextResources.TextResources.Resources.COM_SID_PHOTOS,

					// "Music"
					TextResources.TextResources.Resources.COM_TV_SID_MUSIC,
				};

				SortText = new string[] {

					// "Title"
					TextResources.TextResources.Resources.COM_SID_TITLE,

					// "Date modified"
					TextResources.TextResources.Resources.COM_SID_DATE
				};

				// "PTP"
				PtpFilterByText = new string[] {
					// Use abbreviation string for text saving. According to German's request.
					TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION,

					//"Videos"
					TextResources.TextResources.Resources.COM_SID_VIDEOS,

					// "Photos"
					TextResources.TextResources.Resources.COM_SID_PHOTOS,
				};

				// Must be assigned before IsOSDReversed runs, because that method reads the
				// language property; a null value makes StartsWith throw, which lands in the catch
				// below.
				string language1 = Tizen.TV.System.Vconf.GetString("db/menu_widget/language");
				language = language1;
				IsReversed = IsOSDReversed();
				ReturnKeyFromSource = true;
			}
			catch (Exception e) {
				Logger.E("Global constract error e:" + e.Message);
			}
		}

		private UIDirection OSDDirection;

		public static Global GetInstance()
		{
			Logger.I ("Global GetInstance");
			return instance;
		}

		/// <summary>
		/// Matches on the language prefix plus underscore: "ar_SA" or "ckb_IQ" gives RTL, "en_US"
		/// gives LTR. The initial Inherit value is overwritten in every branch, so only RTL or LTR
		/// is returned.
		/// </summary>
		private UIDirection GetUIDirection(string language)
		{
			UIDirection retValue = UIDirection.Inherit;
			Logger.E("[Global]GetUIDirection language:"+language);
			if(language.StartsWith("ur_")) {
				retValue = UIDirection.RTL;
			}
			else if (language.StartsWith("fa_")) {
				retValue = UIDirection.RTL;
			}
			else if (language.StartsWith("ar_")) {
				retValue = UIDirection.RTL;
			}
			else if (language.StartsWith("he_")) {
				retValue = UIDirection.RTL;
			}
			else if (language.StartsWith("ckb_")) {
				retValue = UIDirection.RTL;
			} else {
				retValue = UIDirection.LTR;
			}
			return retValue;
		}

		public bool SealInitDone { get; set; }

		/// <summary>
		/// Also stores the computed direction in OSDDirection as a side effect.
		/// </summary>
		private bool IsOSDReversed()
		{
			Logger.E("IsOSDReversed");
			OSDDirection = GetUIDirection(language);
			Logger.E("IsOSDReversed language = " + language + ", OSDDirection: " + OSDDirection);
			if(OSDDirection == UIDirection.RTL) {
				return true;
			} else {
				return false;
			}
		}

		public void PushMediaId(string id)
		{
			mediaIdStack.Push(id);
		}

		/// <summary>
		/// Returns "" for an empty stack, so a caller cannot tell an empty stack from a pushed
		/// empty id.
		/// </summary>
		public string PopMediaId()
		{
			string id;
			if (mediaIdStack.Count > 0)
			{
				id = mediaIdStack.Pop();
				return id;
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Stack.ToArray lists the items in pop order, newest id first.
		/// </summary>
		public string[] GetMediaIdArray()
		{
			return mediaIdStack.ToArray();
		}

		public int GetMediaIdStackDepth()
		{
			int depth = mediaIdStack.Count;
			Logger.E("GetMediaIdStackDepth dep:" + depth);
			return depth;
		}

		/// <summary>
		/// Has no empty check: Stack.Peek throws InvalidOperationException when no id was pushed,
		/// so callers need GetMediaIdStackDepth() &gt; 0 first.
		/// </summary>
		public string PeekMediaIdPath()
		{
			return mediaIdStack.Peek();
		}

		public void ClearMediaIdStack()
		{
			while(mediaIdStack.Count > 0) {
				mediaIdStack.Pop();
			}
		}

		public string[] GetFolderPathArray()
		{
			return pathStack.ToArray();
		}

		public void PushPath(string path)
		{
			pathStack.Push(path);
		}

		public string PopPath()
		{
			string value = "";
			// Pop on an empty stack throws InvalidOperationException; it is caught and logged, and
			// "" is returned.
			try {
				value = pathStack.Pop();
			} catch (Exception e1) {
				Logger.E("PopPath Exception:" + e1.Message);
			}
			return value;
		}

		/// <summary>
		/// Hands out the live stack rather than a copy, so pushes or pops by the caller change the
		/// state all other users see.
		/// </summary>
		public Stack<string> GetPathStack()
		{
			return pathStack;
		}

		public int GetPathStackDepth()
		{
			int depth = pathStack.Count;
			Logger.E("GetPathStackDepth dep:" + depth);
			return depth;
		}

		public string PeekPath()
		{
			string value = "";
			try {
				value = pathStack.Peek();
			} catch (Exception e1) {
				Logger.E("Peek Path exception:" + e1.Message);
			}
			return value;
		}

		public void ClearPathStack()
		{
			while(pathStack.Count > 0) {
				pathStack.Pop();
			}
		}

		/// <summary>
		/// Cuts CurrentPath just before the separator that precedes the last match: for "/usb/a/b"
		/// and "b", LastIndexOf gives 7 and the result is "/usb/a". When path does not occur,
		/// CurrentPath is left unchanged.
		/// </summary>
		public void RemovePath(string path)
		{
			int index = 0;
			index = CurrentPath.LastIndexOf(path);
			Logger.E("RemovePath index: " + index);
			if(index < 0)
			{
				return;
			}
			CurrentPath = CurrentPath.Substring(0, index -1);
			Logger.E("RemovePath CurrentPath: " + CurrentPath);
		}

		public bool GetTerminateStatus()
		{
			bool isTerminated = false;
			// Treats both the INITIAL and MYCONTENT_END states of the status machine as
			// terminated.
			if (MyContentsStatusMachine.GetCurrentStatus() == StatusMachine_Status.MYCONTENT_END ||
				MyContentsStatusMachine.GetCurrentStatus() == StatusMachine_Status.INITIAL)
			{
				isTerminated = true;
			}
			return isTerminated;
		}

		public string[] SortText;
		public string[] FilterByText;
		public string[] PvrFilterByText;
		public string[] PtpFilterByText;
		public string[] PvrSortText;

		public string CalledApp { get; set; }
		public string EntryPoint { get; set; }
		public bool ReturnKeyFromSource { get; set; }
		public int PauseType { get; set; }
		public bool SmartViewFirstEnterFlag { get; set; }
		public bool UHDFlag { get; set; }
		public bool BlockFlag { get; set; }
		public bool NlgPlayStop { get; set; }
		public string language { get; set; }
		public string CurrentUSBId { get; set; }
		/*
		 * For svp share URI, the shared video's deviceType is StorageType.Mtp(7) not PTP(3).
		 */
		public string getDeviceTypeString(int devType)
		{
			Logger.I("getDeviceTypeString devType: " + devType);
			// Unlisted device types and both External and Internal storage fall back to "USB".
			string typeString = "USB";
			if(devType == (int)Tizen.TV.NUI.StorageType.External ||
				devType == (int)Tizen.TV.NUI.StorageType.Internal) {
				typeString = "USB";
			} else if (devType == (int)Tizen.TV.NUI.StorageType.Dlna){
				typeString = "DLNA";
			} else if (devType == (int)Tizen.TV.NUI.StorageType.Remote_video || devType == (int)Tizen.TV.NUI.StorageType.Remote_windows) {
				typeString = "Smart View";
			} else if (devType == (int)Tizen.TV.NUI.StorageType.Mtp) {
				typeString = "PTP";
			} else if (devType == (int)Tizen.TV.NUI.StorageType.Optical) {
				typeString = "BD Disc";
			}
			return typeString;
		}

		public string getFilterString(string filter)
		{
			Logger.I("getFilterString filter: " + filter);
			// Compares against the current localized label texts; anything unmatched, including
			// labels from another language, yields "All".
			string filterString = "All";
			if(filter.Equals(TextResources.TextResources.Resources.SID_ALL_ABBR_FULLTRANSALTION))
			{
				filterString = "All";
			}else if(filter.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS)) {
				filterString = "Video";
			} else if (filter.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS)) {
				filterString = "Photo";
			} else if (filter.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC)) {
				filterString = "Music";
			} else if (filter.Equals(TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT)) {
				filterString = "Recorded";
			}
			return filterString;
		}

		public string getItemTypeString(int mediaType)
		{
			Logger.I("getDeviceTypeString devType: " + mediaType);
			// Unlisted media types give an empty string; Scsa counts as Photo and Srf counts as
			// Video.
			string typeString = "";
			switch(mediaType)
			{
				case (int)Tizen.Multimedia.Remoting.MediaScannerFile.FileType.Photo:
				case (int)Tizen.Multimedia.Remoting.MediaScannerFile.FileType.Scsa:
					typeString = "Photo";
					break;
				case (int)Tizen.Multimedia.Remoting.MediaScannerFile.FileType.Video:
				case (int)Tizen.Multimedia.Remoting.MediaScannerFile.FileType.Srf:
					typeString = "Video";
					break;
				case (int)Tizen.Multimedia.Remoting.MediaScannerFile.FileType.Music:
					typeString = "Music";
					break;
				case (int)Tizen.Multimedia.Remoting.MediaScannerFile.FileType.UHD:
					typeString = "UHD";
					break;
				case (int)Tizen.Multimedia.Remoting.MediaScannerFile.FileType.PVR:
					typeString = "Recorder TV";
					break;
				case (int)Tizen.Multimedia.Remoting.MediaScannerFile.FileType.UpFolder:
					typeString = "UpFolder";
					break;
				case (int)Tizen.Multimedia.Remoting.MediaScannerFile.FileType.Folder:
					typeString = "Folder";
					break;
			}
			return typeString;
		}
		public bool Preloading {
			get {
				return preloading;
			}
			set {
				preloading = value;
			}
		}

		public bool PowerOff {
			get {
				return isPowerOff;
			}
			set {
				isPowerOff = value;
			}
		}
		public bool KeyBlock {
			get {
				return keyBlock;
			}
			set {
				keyBlock = value;
			}
		}

		public bool FirstEnterFlag {
			get {
				return firstEnterFlag;
			}
			set {
				firstEnterFlag = value;
			}
		}

		public bool FocusFlag {
			get {
				return FocusActive;
			}
			set {
				FocusActive = value;
			}
		}
	}
}
