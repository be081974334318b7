using System;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Service.Ambient.Util;

using Window = Tizen.NUI.Window;
using NUIApplication = Tizen.NUI.NUIApplication;
using MessagePort = Tizen.Applications.Messages.MessagePort;
using RemotePort = Tizen.Applications.Messages.RemotePort;
using Color = Tizen.NUI.Color;
using AppControl = Tizen.Applications.AppControl;
using State = Tizen.Applications.Messages.State;
using Key = Tizen.NUI.Key;
using HWLog = Tizen.TV.Service.Ambient.Util.HWLog;

namespace Tizen.TV.Service.Ambient
{
	/// <summary>
	/// This is a base class of the Ambient Content application.
	/// </summary>
	public abstract class NUIContentAppBase : TVUIApplication
	{
		private const string AmbientAppId = "org.tizen.ambientapp";
		private const string portName = "AmbientMessage";
		private static NUIContentAppBase ContentAppBaseInfo = null;
		private MessagePort msgPort = null;
		private RemotePort remotePort = null;
		private Layer topShadowLayer = null;
		private bool isPlayMusic = false;
		private BGMusicUtil musicUtil;
		private EFontStyle fontColor;

		/// <summary>
		/// This is instance of the Content base class.
		/// </summary>
		public static NUIContentAppBase CurrentInfo => ContentAppBaseInfo;

		/// <summary>
		/// The launch style requested for the first rendering.
		/// </summary>
		public ELaunchStyle FirstRender
		{
			get
			{
				return firstRender;
			}
			set
			{
				firstRender = value;
			}
		}

		/// <summary>
		/// Whether the wall motion sensor is used.
		/// </summary>
		public bool UseWallMotionSensor
		{
			get
			{
				return useWallMotionSensor;
			}
			set
			{
				useWallMotionSensor = value;
			}
		}

		private event EventHandler<ContentAppEventArgs> appEventHandler = null;
		private bool isStandAlone = false;
		private ELaunchStyle firstRender = ELaunchStyle.E_LAUNCH_NORMAL;
		private bool useWallMotionSensor = false;

		/// <summary>
		/// The constructor for NUIContentAppBase
		/// </summary>
		/// <param name="windowMode">Determine whether transparency is turned on.</param>
		/// <param name="isPlayMusic">BackgroundMusic is On or not</param>
		public NUIContentAppBase(NUIApplication.WindowMode windowMode = NUIApplication.WindowMode.Transparent, bool isPlayMusic = false) : base(windowMode)
		{
			this.isPlayMusic = isPlayMusic;
		}

		/// <summary>
		/// Run for launching ContentApp.
		/// </summary>
		/// <param name="args">Launching arguments.</param>
		public override void Run(string[] args)
		{
			Util.HWLog.H("[HW][TOMATO][ContentAppBase] Run Template App ");
			Util.SerialLog.E(" run run run ");
			// The static instance is published before base.Run so CurrentInfo is set by the time
			// any lifecycle callback runs; a later Run replaces it.
			ContentAppBaseInfo = this;
			base.Run(args);
		}

		/// <summary>
		/// The first mode to the volume. It will increase when requesting playback. 
		/// </summary>
		/// <param name="path">Sound file path.</param>
		/// <param name="isLooping">Set wether or not music loops.</param>
		public void PlayAudio(string path, bool isLooping)
		{
			Util.HWLog.H("[HW][TOMATO][ContentAppBase] PlayAudio ");
			// musicUtil is created in OnCreate, so calling this before OnCreate throws a
			// NullReferenceException.
			musicUtil.RequestAudioPlay(path, isLooping);
		}

		/// <summary>
		/// The first mode to the volume. It will decrease when requesting stop.
		/// </summary>
		public void StopAudio()
		{
			Util.HWLog.H("[HW][TOMATO][ContentAppBase] StopAudio ");
			musicUtil.RequestAudioStop();
		}

		/// <summary>
		/// Gets the font color to be uesd in ContentApp.
		/// </summary>
		/// <returns>The font color.</returns>
		public EFontStyle GetFontColor()
		{
			Util.HWLog.H("[HW][TOMATO][ContentAppBase] GetFontColor ");
			return fontColor;
		}

		/// <summary>
		/// The first mode to send a message. Indicates that the first renderd. 
		/// </summary>
		public void NotiFirstRenderFinished()
		{
			Util.SerialLog.E("NotiFirstRenderFinished");
			// Like every Noti method, this is dropped silently in stand-alone mode or when no
			// message port exists.
			SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_FIRST_RENDERING_FINISH);
		}

		/// <summary>
		/// The first mode to send a message. Pause the setting mode when the download is not complete. Escape the pause when the download is complete.
		/// </summary>
		/// <param name="isCompleted">Check Setting Mode completed.</param>
		public void NotiSettingModeFinished(bool isCompleted)
		{
			// The log text names the first-render message, but this method reports setting-mode
			// completion.
			Util.SerialLog.E("NotiFirstRenderFinished : " + isCompleted.ToString());
			if (isCompleted)
			{
				SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_SETTING_FINISH_COMPLETED);
			}
			else
			{
				SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_SETTING_FINISH_UNCOMPLETED);
			}
		}

		/// <summary>
		/// The first mode to send a message. It sends a message to the AmbientApp about the download status of the Template App.
		/// </summary>
		/// <param name="downloadType">Download Status</param>
		public void NotiDownloadState(EDownloadType downloadType)
		{
			Util.SerialLog.E("NotiDownloadState : " + downloadType);
			// Download types without a case here send nothing.
			switch (downloadType)
			{
				case EDownloadType.E_MESSAGE_NEED_DOWNLOAD:
					SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_NEED_DOWNLOAD);
					break;
				case EDownloadType.E_MESSAGE_DOWNLOAD_SUCCESS:
					SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_DOWNLOAD_SUCCESS);
					break;
				case EDownloadType.E_MESSAGE_DOWNLOAD_FAIL:
					SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_DOWNLOAD_FAIL);
					break;
			}
		}

		/// <summary>
		/// Callback function called when application created.
		/// </summary>
		protected override void OnCreate()
		{
			base.OnCreate();
			SerialLog.E("[TOMATO] OnCreate ");
			Util.HWLog.H("[HW][TOMATO][ContentAppBase] OnCreate ");

			Window.Instance.BackgroundColor = Color.Transparent;
			Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "1");
			Window.Instance.AddAuxiliaryHint("wm.hwc.window", "2");
			// The music helper must exist before OnAppControlReceived, which sets its
			// MusicFeasibility on every launch request.
			InitBackgroundMusic();

			// OnEvent is registered here, so appEventHandler is not null for the direct
			// invocations in OnMessage and OnKeyEventReceive.
			appEventHandler += OnEvent;
			SerialLog.E("SET osdp top");
			AppDomain currentDomain = AppDomain.CurrentDomain;
			// The handler only logs the stack trace; it does not stop the process from
			// terminating.
			currentDomain.UnhandledException += new UnhandledExceptionEventHandler(ExceptionHandler);

			// The grab is released in OnTerminate by UnRegisterUnusedDefaultKey with the same key
			// name and mode.
			RegisterUnusedDefaultKey();
		}

		/// <summary>
		/// Callback function called when application terminated.
		/// </summary>
		protected override void OnTerminate()
		{
			base.OnTerminate();
			SerialLog.E("OnTerminate");
			Util.HWLog.H("[HW][TOMATO][ContentAppBase] OnTerminate ");
			// Music is stopped while the ports still exist, so a resulting stop notification can
			// still be sent before they are torn down.
			musicUtil.RequestAudioStop();

			// The remote port goes first so its Registered state callback cannot recreate the
			// message port after it has been released.
			FinishRemotePort();
			// This also runs in stand-alone mode, where msgPort is null; the resulting exception
			// is caught and logged.
			FiniMessageHandling();

			Window.Instance.Lower();
			if (topShadowLayer != null)
			{
				Window.Instance.RemoveLayer(topShadowLayer);
				topShadowLayer.Dispose();
				topShadowLayer = null;
			}

			UnRegisterUnusedDefaultKey();
		}

		/// <summary>
		/// Callback function called when user's request to open app received.
		/// </summary>
		/// <param name="e">The AppControlReceivedEventArgs class</param>
		protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
		{	
			base.OnAppControlReceived(e);
			SerialLog.E("[TOMATO] OnAppControlReceived ");
			Util.HWLog.H("[HW][TOMATO][ContentAppBase] OnAppControlReceived ");

			// Every extra is logged before parsing; TryGet leaves v null for values that are not
			// strings.
			foreach (string key in e.ReceivedAppControl.ExtraData.GetKeys())
			{
				e.ReceivedAppControl.ExtraData.TryGet(key, out string v);
				SerialLog.E(key + " : " + v);
			}

			// An explicit FontColor wins over a style derived from BackgroundImage; with neither
			// present the default is black.
			if (e.ReceivedAppControl.ExtraData.TryGet("FontColor", out string fColor))
			{
				SerialLog.E(" Font Color : " + fColor);
				fontColor = CheckFontStyleUtil.ConverFontStyle(fColor);
			}
			else if (e.ReceivedAppControl.ExtraData.TryGet("BackgroundImage", out string bgImage))
			{
				SerialLog.E(" Background Image : " + bgImage);
				fontColor = CheckFontStyleUtil.GetFontStyle(bgImage);
			}
			else
			{
				fontColor = EFontStyle.E_BLACK_FONT;
			}

			// Each flag is reset on every launch request, so a key that is missing or holds any
			// other value means off. Only the exact lowercase text matches.
			if (e.ReceivedAppControl.ExtraData.TryGet("MusicFeasibility", out string feasibility) && feasibility == "true")
			{
				musicUtil.MusicFeasibility = true;
			}
			else
			{
				musicUtil.MusicFeasibility = false;
			}

			// The on value is lowercase here, while the WallMotionSensor message at run time uses
			// "On".
			if (e.ReceivedAppControl.ExtraData.TryGet("WallMotionSensor", out string motionSensorStatus) && motionSensorStatus == "on")
			{
				UseWallMotionSensor = true;
			}
			else
			{
				UseWallMotionSensor = false;
			}

			if (e.ReceivedAppControl.ExtraData.TryGet("LaunchStyle", out string firstRenderStatus) && firstRenderStatus == "FirstRenderPause")
			{
				FirstRender = ELaunchStyle.E_LAUNCH_FIRST_RENDER_PAUSE;
			}
			else
			{
				FirstRender = ELaunchStyle.E_LAUNCH_NORMAL;
			}

			if (e.ReceivedAppControl.ExtraData.TryGet("StandAlone", out string standAlone) && standAlone == "true")
			{
				// Stand-alone apps read keys from the window directly and open no message ports;
				// this subscription is kept to a single one across launch requests.
				isStandAlone = true;
				Window.Instance.KeyEvent -= OnKeyEventReceive;
				Window.Instance.KeyEvent += OnKeyEventReceive;
			}
			else
			{
				isStandAlone = false;
				Window.Instance.KeyEvent -= OnKeyEventReceive;
				// Hosted mode: the message port must be listening before the remote port is
				// watched, and both must exist before AppLaunched is sent, because
				// SendMessageToAmbientApp does nothing while msgPort is null.
				Window.Instance.AddAuxiliaryHint("wm.ambient.app.type", "template");

				InitMessageHandling();
				InitRemotePort();
				InitKeyHandling();

				SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_PREPARED_LAUNCH);	
			}
		}

		/// <summary>
		/// Callback function called when the high contrast setting changed.
		/// </summary>
		protected virtual void OnHighContrastChanged(bool isHighContrast)
		{
			SerialLog.E(" High contrast changed : " + isHighContrast.ToString());
		}

		/// <summary>
		/// Callback function called when the use status of the wall motion sensor is changed.
		/// </summary>
		/// <param name="isUseWallMotionSensor">Use WallMotionSensor or not</param>
		protected virtual void OnWallMotionSensorChanged(bool isUseWallMotionSensor)
		{
			SerialLog.E(" Wall Motion Sensor changed : " + isUseWallMotionSensor.ToString());
		}

		/// <summary>
		/// Callback function called when Client's config updated.
		/// </summary>
		protected virtual void OnConfigUpdated()
		{
			SerialLog.E(" OnConfigUpdated");
		}

		/// <summary>
		/// Callback function called when content is iconfied.
		/// </summary>
		protected virtual void OnIconified()
		{
			SerialLog.E(" OnIconified");
			// The default behaviour sends the window to the back; overrides that skip base leave
			// it in place.
			Window.Instance.Lower();
		}

		/// <summary>
		/// The callback when the window transition effect has completed.
		/// </summary>
		protected virtual void OnWindowTransitionEnd()
		{
			SerialLog.E(" On Window Transiton End");
		}

		/// <summary>
		/// Callback function when app got a new event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnEvent(object sender, ContentAppEventArgs e)
		{
			SerialLog.E(" Event Type : " + e.eventType);
			Util.HWLog.H("[HW][TOMATO][ContentAppBase] OnEvent ");
			// Music start falls through, font-colour changes and music end return at once, and
			// only key events log a value.
			if (e.eventType == EContentAppEvent.E_EVENT_BG_MUSIC_START)
			{
			}
			else if (e.eventType == EContentAppEvent.E_EVENT_BG_MUSIC_END)
			{
				return;
			}
			else if (e.eventType == EContentAppEvent.E_EVENT_FONT_COLOR_CHANGED)
			{
				return;
			}
			else if (e.eventType == EContentAppEvent.E_EVENT_KEY_RECEIVED)
			{
				SerialLog.E(" Key Name : " + e.value);
			}
		}

		/// <summary>
		/// Callback function called when TTS is Entered or TTS Resumed.
		/// </summary>
		protected virtual void OnTTS(ETTSType type)
		{
			SerialLog.E(" TTS TYPE : " + type);
		}

		/// <summary>
		/// callback function called for notification whether Setting mode started or finished.
		/// </summary>
		protected virtual void OnSettingMode(bool isOn)
		{
			SerialLog.E(" Setting Mode isOn : " + isOn.ToString());
		}

		/// <summary>
		/// Callback function called when application received message from Ambient App.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMessage(object sender, MessageReceivedEventArgs e)
		{
			SerialLog.E("Message Get");
			Util.HWLog.H("[HW][TOMATO][ContentAppBase] OnMessage ");
		
			foreach (var key in e.Message.Keys)
			{
				SerialLog.E(key + " : " + e.Message.GetItem(key));
			}

			// A Status entry is accepted but has no effect.
			bool containStatus = e.Message.Contains("Status");
			if (containStatus)
			{
			}

			bool containEvent = false;
			containEvent = e.Message.Contains("Event");
			if (containEvent)
			{
				// The cast assumes the Event value is a string; any other type throws inside the
				// callback.
				string EventType = (string)e.Message.GetItem("Event");
				SerialLog.E(" Status : " + EventType);
				if (EventType.Equals("ConfigUpdate"))
				{
					OnConfigUpdated();
				}
				else if (EventType.Equals("BgImageUpdate"))
				{
					bool containValue = e.Message.Contains("Value");
					// A missing Value or fontValue stays empty, and UpdateBgImage then keeps the
					// current colour.
					string ImagePath = "";
					if (containValue)
					{
						ImagePath = (string)e.Message.GetItem("Value");
					}

					string fontColorValue = "";
					if (e.Message.Contains("fontValue"))
					{
						fontColorValue = (string)e.Message.GetItem("fontValue");
					}
					
					SerialLog.E("Value : " + ImagePath + ", font Color Value : " + fontColorValue);

					UpdateBgImage(ImagePath, fontColorValue);
				}
				else if (EventType.Equals("HighContrast"))
				{
					bool containValue = e.Message.Contains("Value");
					string isHighContrast = "";
					if (containValue)
					{
						isHighContrast = (string)e.Message.GetItem("Value");
					}

					SerialLog.E("Value : " + isHighContrast);

					// Values other than exactly "On" or "Off" are ignored without a callback.
					if (isHighContrast == "On")
					{
						OnHighContrastChanged(true);
					}
					else if (isHighContrast == "Off")
					{
						OnHighContrastChanged(false);
					}
				}
				else if (EventType.Equals("MusicStatus"))
				{
					bool containValue = e.Message.Contains("Value");
					string musicStatus = "";
					if (containValue)
					{
						musicStatus = (string)e.Message.GetItem("Value");
					}

					SerialLog.E("Value : " + musicStatus);

					if (musicStatus == "RequestPlay")
					{
						musicUtil.PlayWithVolumeIncrease();
					}
					else if (musicStatus == "RequestStop")
					{
						musicUtil.StopWithVolumeDecrease();
					}
				}
				else if (EventType.Equals("TemplateAppKey"))
				{
					bool containValue = e.Message.Contains("Value");
					string keyValue = "";
					if (containValue)
					{
						keyValue = (string)e.Message.GetItem("Value");
					}

					SerialLog.E("Value : " + keyValue);

					ContentAppEventArgs args = new ContentAppEventArgs();
					args.eventType = EContentAppEvent.E_EVENT_KEY_RECEIVED;
					args.value = keyValue;

					// This is invoked without a null check; OnCreate has already subscribed
					// OnEvent.
					appEventHandler(this, args);

				}
				else if (EventType.Equals("MusicFeasibility"))
				{
					bool containValue = e.Message.Contains("Value");
					string isMuted = "";
					if (containValue)
					{
						isMuted = (string)e.Message.GetItem("Value");
					}

					SerialLog.E("Value : " + isMuted);

					// The variable is named isMuted, but "true" turns music feasibility on, as the
					// launch extra does.
					if (isMuted == "true")
					{
						musicUtil.MusicFeasibility = true;
					}
					else if (isMuted == "false")
					{
						musicUtil.MusicFeasibility = false;
					}
				}
				else if (EventType.Equals("WallMotionSensor"))
				{
					bool containValue = e.Message.Contains("Value");
					string motionSensorStatus = "";
					if (containValue)
					{
						motionSensorStatus = (string)e.Message.GetItem("Value");
					}

					SerialLog.E("Value : " + motionSensorStatus);

					if (motionSensorStatus == "On")
					{
						UseWallMotionSensor = true;
						OnWallMotionSensorChanged(true);
					}
					else if (motionSensorStatus == "Off")
					{
						UseWallMotionSensor = false;
						OnWallMotionSensorChanged(false);
					}
				}
				else if (EventType.Equals("finishtransition"))
				{
					OnWindowTransitionEnd();
				}
				else if (EventType.Equals("OnPause"))
				{
					SerialLog.E("Message : OnPause");
					OnPause();
				}
				else if (EventType.Equals("OnResume"))
				{
					SerialLog.E("Message : OnResume");
					OnResume();
				}
				else if (EventType.Equals("OnIconified"))
				{
					SerialLog.E("Message : OnIconified");
					OnIconified();
				}
				else if (EventType.Equals("OnEnteredTTS"))
				{
					SerialLog.E("Message : OnEnteredTTS");
					OnTTS(ETTSType.E_EVENT_ENTERED_TTS);
				}
				else if (EventType.Equals("OnResumeTTS"))
				{
					SerialLog.E("Message : OnResumeTTS");
					OnTTS(ETTSType.E_EVENT_RESUME_TTS);
				}
				else if (EventType.Equals("OnEnteredSetting"))
				{
					SerialLog.E("Message : OnEnteredSetting");
					OnSettingMode(true);
				}
				else if (EventType.Equals("OnFinishSetting"))
				{
					SerialLog.E("Message : OnFinishSetting");
					OnSettingMode(false);
				}
			}
		}

		/// <summary>
		/// Callback function called when the key event received.
		/// </summary>
		private void OnKeyEventReceive(object sender, Window.KeyEventArgs e)
		{
			SerialLog.E("");
			// Only key presses are forwarded; key releases are dropped.
			if (e.Key.State == Key.StateType.Down)
			{
				SerialLog.E("e.Key.KeyPressedName : " + e.Key.KeyPressedName);

				ContentAppEventArgs args = new ContentAppEventArgs();
				args.eventType = EContentAppEvent.E_EVENT_KEY_RECEIVED;
				args.value = e.Key.KeyPressedName;

				appEventHandler(this, args);
			}
		}

		/// <summary>
		/// Callback function called by the utility class, and call Send message to Ambient App to request playback.
		/// </summary>
		private void OnUtilEvent(object sender, ContentAppEventArgs e)
		{
			SerialLog.E(" Event Type : " + e.eventType);
			Util.HWLog.H("[HW][TOMATO][ContentAppBase] OnEvent ");
			// Translates the helper's playback start and end into MusicPlay and MusicStop messages
			// for the ambient host.
			if (e.eventType == EContentAppEvent.E_EVENT_BG_MUSIC_START)
			{
				SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_MUSIC_STATUS_PLAY);
			}
			else if (e.eventType == EContentAppEvent.E_EVENT_BG_MUSIC_END)
			{
				SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_MUSIC_STATUS_STOP);
			}
		}

		/// <summary>
		/// Initialize the message port listening.
		/// </summary>
		private void InitMessageHandling()
		{
			try
			{
				SerialLog.E("Message PortName : AmbientMessage");

				// Any earlier port is stopped and disposed first, so a repeat launch request or a
				// remote re-registration never leaves two listeners on the same port name.
				if (msgPort != null)
				{
					SerialLog.E(" remove msgport");

					msgPort.StopListening();
					msgPort.Dispose();
					msgPort = null;
				}

				// The second argument is false, which makes this a non-trusted port; the remote
				// port and Send use the same setting.
				msgPort = new MessagePort(portName, false);
				msgPort.MessageReceived += OnMessage;
				msgPort.Listen();
			}
			catch (InvalidOperationException e)
			{
				SerialLog.E(" error : " + e.ToString());
			}
		}

		/// <summary>
		/// Initialize the message port for listening remote port state.
		/// </summary>
		private void InitRemotePort()
		{
			try
			{
				SerialLog.E($"##### ContentAppBase RemotePort IsRunning : {remotePort?.IsRunning()}");

				// A remote port that is still running is kept; a null or stopped one is replaced,
				// and the old handler is detached first.
				if (remotePort?.IsRunning() != true)
				{
					FinishRemotePort();

					remotePort = new RemotePort(AmbientAppId, portName, false);
					remotePort.RemotePortStateChanged += RemotePortStateChangedHandler;
				}
			}
			catch (global::System.Exception e)
			{
				SerialLog.E(e.ToString());
			}
		}

		/// <summary>
		/// The state handler of the remote port state.
		/// </summary>
		private void RemotePortStateChangedHandler(object sender, RemotePortStateChangedEventArgs e)
		{
			SerialLog.E($"##### ContentAppBase RemotePort Status : {e.Status}");

			// Registered means the host's port has come back, so a lost local listener is
			// re-created. The log text says unregistered, but it is written for the Registered
			// state.
			if (e.Status == State.Registered)
			{
				SerialLog.E($"RemotePort is unregistered. ContentAppBase MsgPort.Listening : {msgPort?.Listening}");

				if (msgPort?.Listening != true)
				{
					SerialLog.E($"Initialize message port again !!!");
					InitMessageHandling();
				}
			}
		}

		/// <summary>
		/// Finalize the message port listening.
		/// </summary>
		private void FiniMessageHandling()
		{
			try
			{
				// msgPort is cleared in finally even when stopping or disposing fails, so a later
				// InitMessageHandling always builds a new port.
				msgPort.StopListening();
				msgPort.Dispose();
			}
			catch (InvalidOperationException e)
			{
				SerialLog.E("error : " + e.ToString());
			}
			catch (Exception e)
			{
				SerialLog.E("error : " + e.ToString());
			}
			finally
			{
				msgPort = null;
			}
		}

		/// <summary>
		/// Finalize the message port to stop listening remote port state.
		/// </summary>
		private void FinishRemotePort()
		{
			try
			{
				if (remotePort != null)
				{
					remotePort.RemotePortStateChanged -= RemotePortStateChangedHandler;
					remotePort.Dispose();
				}
			}
			catch(Exception e)
			{
				SerialLog.E("error : " + e.ToString());
			}
			finally
			{
				remotePort = null;
			}			
		}

		/// <summary>
		///  This must be callled for using key events of TV modules.
		/// </summary>
		private void InitKeyHandling()
		{
			Window.Instance.SetAcceptFocus(false);	

			// Hosted content apps take no window focus and ignore key events; keys reach them only
			// as TemplateAppKey messages from the host.
			Tizen.TV.NUI.TVWindow.IgnoreKeyEvent(Window.Instance);

		}

		/// <summary>
		/// Update the background image.
		/// </summary>
		/// <param name="path">image path</param>
		/// <param name="fontColorString">the font color string</param>
		private void UpdateBgImage(string path, string fontColorString)
		{
			SerialLog.E(" path : " + path + ", fontColorString : " + fontColorString);

			// An explicit font value wins over one derived from the image path; when both are
			// empty the colour stays the same, yet the change event is still raised.
			if (fontColorString != "")
			{
				fontColor = CheckFontStyleUtil.ConverFontStyle(fontColorString);
			}
			else if (path != "")
			{
				fontColor = CheckFontStyleUtil.GetFontStyle(path);
			}

			ContentAppEventArgs args = new ContentAppEventArgs();
			args.eventType = EContentAppEvent.E_EVENT_FONT_COLOR_CHANGED;
			appEventHandler?.Invoke(this, args);

			SerialLog.E(" Font color : " + fontColor);
		}

		/// <summary>
		/// Initialize the BackgroundMusic
		/// </summary>
		private void InitBackgroundMusic()
		{
			musicUtil = new BGMusicUtil();
			musicUtil.utilEventHandler += OnUtilEvent;
		}

		/// <summary>
		/// Send a message to the Ambient App  
		/// </summary>
		private void SendMessageToAmbientApp(EMessageToAmbientApp messageType)
		{
			// Messages go out only in hosted mode with a live port; otherwise the call does
			// nothing, and the Bundle is disposed after sending.
			if (!isStandAlone && msgPort != null)
			{
				using (Bundle b = new Bundle())
				{
					switch (messageType)
					{
						case EMessageToAmbientApp.E_MESSAGE_NEED_DOWNLOAD:
							b.AddItem("Event", "NeedToDownload");
							break;
						case EMessageToAmbientApp.E_MESSAGE_DOWNLOAD_FAIL:
							b.AddItem("Event", "DownloadFail");
							break;
						case EMessageToAmbientApp.E_MESSAGE_DOWNLOAD_SUCCESS:
							b.AddItem("Event", "DownloadSuccess");
							break;
						case EMessageToAmbientApp.E_MESSAGE_PREPARED_LAUNCH:
							// Only the launch notice uses the Status key; every other message uses
							// Event, matching how OnMessage reads the host's replies.
							b.AddItem("Status", "AppLaunched");
							break;
						case EMessageToAmbientApp.E_MESSAGE_MUSIC_STATUS_PLAY:
							b.AddItem("Event", "MusicPlay");
							break;
						case EMessageToAmbientApp.E_MESSAGE_MUSIC_STATUS_STOP:
							b.AddItem("Event", "MusicStop");
							break;
						case EMessageToAmbientApp.E_MESSAGE_FIRST_RENDERING_FINISH:
							b.AddItem("Event", "FirstRenderingFinish");
							break;
						case EMessageToAmbientApp.E_MESSAGE_SETTING_FINISH_COMPLETED:
							b.AddItem("Event", "SettingFinishCompleted");
							break;
						case EMessageToAmbientApp.E_MESSAGE_SETTING_FINISH_UNCOMPLETED:
							b.AddItem("Event", "SettingFinishUnCompleted");
							break;
					}

					SerialLog.E("################## portName :  [AmbientMessage] Message Type : " + messageType);

					try
					{
						// Send errors, for example when the host is not running, are logged and
						// swallowed, so callers never see a failure.
						msgPort.Send(b, AmbientAppId, portName);
					} 
					catch (InvalidOperationException e)
					{
						SerialLog.E("error : " + e.ToString());
					} 
					catch (ArgumentOutOfRangeException e)
					{
						SerialLog.E("error : " + e.ToString());
					} 
					catch (Exception e)
					{
						SerialLog.E("error : " + e.ToString());
					}
					
				}
			}
		}

		/// <summary>
		///  Handles of unhandler exception
		/// </summary>
		private static void ExceptionHandler(object sender, UnhandledExceptionEventArgs args)
		{
			Exception e = (Exception)args.ExceptionObject;
			SerialLog.E("Exception Handler caught : " + e.StackTrace);
			
		}
		/// <summary>
		/// Register keys that are unused but requried to use it properly.
		/// </summary>
		private void RegisterUnusedDefaultKey()
		{
			try
			{
				// A failed grab is only logged, and the app keeps running without that key.
				TVWindow.GrabKey(Window.Instance, "XF863XSpeed", TVKeyGrabModes.Topmost);
			}
			catch(Exception e)
			{
				SerialLog.E(e.ToString());
			}
		}
		/// <summary>
		/// UnRegister keys that are already registered by RegisterUnusedDefaultKey() method in OnCreate()
		/// </summary>
		private void UnRegisterUnusedDefaultKey()
		{
			try
			{
				TVWindow.UnGrabKey(Window.Instance, "XF863XSpeed", TVKeyGrabModes.Topmost);
			}
			catch(Exception e)
			{
				SerialLog.E(e.ToString());
			}
		}
	}
}
