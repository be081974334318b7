/*
 * Base class for a TV GL content app that runs under a host ambient app. On each launch request it
 * reads options from the app control extra data. Unless the launch is stand-alone, it then opens a
 * local message port and a watcher on the host's port, raises the window and tells the host it has
 * launched. Incoming bundles carry an "Event" key, which OnMessage dispatches to virtual hooks,
 * background music control or font color updates. Outgoing notifications all go through
 * SendMessageToAmbientApp. OnCreate must create bgMusic before app controls or the public audio
 * calls arrive, and OnTerminate tears both ports down.
 */
using System;
using System.Linq;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.NUI;
using Tizen.TV.Service.Ambient.Util;

namespace Tizen.TV.Service.Ambient
{
    public abstract class GLContentAppBase : TVGLApplication
    {
        /// <summary>
        /// One name serves as the local listening port's name, as the target port when sending to
        /// the host, and as the remote port being watched.
        /// </summary>
        private const string portName = "AmbientMessage";
        /// <summary>
        /// App id of the host app that messages are sent to and whose port is watched.
        /// </summary>
        private const string AmbientAppId = "org.tizen.ambientapp";

        /// <summary>
        /// Stays E_INVALID_FONT until the first app control sets it, so GetFontColor returns that
        /// value if called earlier.
        /// </summary>
        private EFontStyle fontColor = EFontStyle.E_INVALID_FONT;

        /// <summary>
        /// Created only on a non-stand-alone launch; while it is null, SendMessageToAmbientApp
        /// sends nothing.
        /// </summary>
        private MessagePort msgPort = null;
        /// <summary>
        /// Recomputed on every app control; when true, no ports are set up and no messages are
        /// sent.
        /// </summary>
        private bool isStandAlone = false;
        /// <summary>
        /// Watches the host's port and is rebuilt whenever it is null or reports it is not running.
        /// </summary>
        private RemotePort remotePort = null;

        /// <summary>
        /// Holds E_LAUNCH_FIRST_RENDER_PAUSE only when the latest app control had LaunchStyle equal
        /// to "FirstRenderPause"; otherwise it is E_LAUNCH_NORMAL.
        /// </summary>
        private ELaunchStyle firstRender = ELaunchStyle.E_LAUNCH_NORMAL;

        /// <summary>
        /// Created in OnCreate. PlayAudio, StopAudio, OnAppControlReceived, OnMessage and
        /// OnTerminate all use it directly, so they rely on OnCreate having run first.
        /// </summary>
        private BGMusicUtil bgMusic = null;

        /// <summary>
        /// Written both by app control extra data and by WallMotionSensor messages; the last writer
        /// wins.
        /// </summary>
        private bool useWallMotionSensor = false;

        /// <summary>
        /// Private event; OnCreate subscribes OnEvent to it. It is raised for received template
        /// keys and font color changes.
        /// </summary>
        private event EventHandler<ContentAppEventArgs> appEventHandler = null;

        public ELaunchStyle FirstRender
        {
            get { return firstRender; }
            set { firstRender = value; }
        }

        public bool UseWallMotionSensor
        {
            get { return useWallMotionSensor; }
            set { useWallMotionSensor = value; }
        }

        /// <summary>
        /// General Content Application Class.
        /// </summary>
        /// <param name="width">Width of content app window. The default is 1920.</param>
        /// <param name="height">Height of content app window. The default is 1080.</param>
        /// <param name="isTransparent">true for use alpha channel for content app. The default is true.</param>
        /// <param name="windowTitle">Title of content app window. The default is GLContentApp.</param>
        /// <param name="windowClassName">Class name of content app window. The default is GLContentAppClass.</param>
        /// <param name="nSample">The number of samples in MSAA(Multisample Anti-Aliasing). The default is 1 (no MSAA is used).</param>
        public GLContentAppBase(int width = 1920, int height = 1080,
                                bool isTransparent = true,
                                string windowTitle = "GLContentApp", string windowClassName = "GLContentAppClass",
                                int nSample = 1) :
            base(width, height, isTransparent, windowTitle, windowClassName, nSample)
        {

        }

        /// <summary>
        /// Only forwards to BGMusicUtil. When music starts or ends, BGMusicUtil raises events that
        /// OnUtilEvent relays to the host as MusicPlay or MusicStop.
        /// </summary>
        public void PlayAudio(string path, bool isLooping)
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] PlayAudio ");
            bgMusic.RequestAudioPlay(path, isLooping);
        }

        public void StopAudio()
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] StopAudio ");
            bgMusic.RequestAudioStop();
        }

        /// <summary>
        /// Returns the style last computed by OnAppControlReceived or by a BgImageUpdate message.
        /// </summary>
        public EFontStyle GetFontColor()
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] GetFontColor ");

            return fontColor;
        }
 
        /// <summary>
        /// Maps the flag to one of two setting-finished messages; nothing is sent in stand-alone
        /// mode or when no port exists.
        /// </summary>
        public void NotiSettingModeFinished(bool isCompleted)
        {
            SerialLog.E("NotiFirstRenderFinished : " + isCompleted);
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
        /// Maps each of the three download states to the matching host message; any other value
        /// sends nothing.
        /// </summary>
        public void NotiDownloadState(EDownloadType downloadType)
        {
            SerialLog.E("NotiDownloadState : " + downloadType);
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
        /// After the base setup, sets two window manager hints, creates the music helper and
        /// subscribes OnEvent. It then hooks a logger for unhandled exceptions and grabs a key. All
        /// of this happens before any app control is handled.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();

            SerialLog.E("[TOMATO] OnCreate ");

            HWLog.H("[HW][TOMATO][ContentAppBase] OnCreate ");

            WindowAddAuxiliaryHint("wm.hwc.window", "2");
            WindowAddAuxiliaryHint("wm.comp.win.effect.enable", "1");

            SerialLog.E(" Create API");

            InitBackgroundAudio();

            appEventHandler += OnEvent;

            // The handler only logs the stack trace; in .NET this event cannot keep the process
            // alive after an unhandled exception.
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(ExceptionHandler);

            RegisterUnusedDefaultKey();
        }

        /// <summary>
        /// Stops audio, disposes the remote watcher and then the message port, and finally releases
        /// the grabbed key. Both teardown helpers catch their own errors and clear their fields, so
        /// one failure does not skip the rest.
        /// </summary>
        protected override void OnTerminate()
        {
            base.OnTerminate();
            SerialLog.E("OnTerminate");

            HWLog.H("[HW][TOMATO][ContentAppBase] OnTerminate ");

            bgMusic.RequestAudioStop();

            FinishRemotePort();
            FiniMessageHandling();


            UnRegisterUnusedDefaultKey();
        }

        /// <summary>
        /// Every launch request re-reads all options, and any missing key resets its setting to the
        /// default. For example, an app control without MusicFeasibility sets it false even if a
        /// message had set it true earlier.
        /// </summary>
        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            base.OnAppControlReceived(e);

            SerialLog.E("[TOMATO] OnAppControlReceived ");

            HWLog.H("[HW][TOMATO][ContentAppBase] OnAppControlReceived ");

            string value;
            // Logs every extra data pair before the known keys are read.
            foreach (string key in e.ReceivedAppControl.ExtraData.GetKeys())
            {
                e.ReceivedAppControl.ExtraData.TryGet(key, out value);
                SerialLog.E(key + " : " + value);
            }

            // Precedence is an explicit FontColor first, then a style derived from the
            // BackgroundImage path, then black. When both keys are present, only FontColor is
            // used.
            if (e.ReceivedAppControl.ExtraData.TryGet("FontColor", out value))
            {
                SerialLog.E(" Font Color : " + value);

                fontColor = CheckFontStyleUtil.ConverFontStyle(value);
            }
            else if (e.ReceivedAppControl.ExtraData.TryGet("BackgroundImage", out value))
            {
                SerialLog.E(" Background Image : " + value);

                fontColor = CheckFontStyleUtil.GetFontStyle(value);
            }
            else
            {
                fontColor = EFontStyle.E_BLACK_FONT;
            }

            // Only the exact lowercase string "true" enables music; "True" or a missing key
            // disables it.
            if (e.ReceivedAppControl.ExtraData.TryGet("MusicFeasibility", out value) && value == "true")
            {
                bgMusic.MusicFeasibility = true;
            }
            else
            {
                bgMusic.MusicFeasibility = false;
            }

            // The launch option expects lowercase "on", while the WallMotionSensor message handled
            // in OnMessage expects "On".
            if (e.ReceivedAppControl.ExtraData.TryGet("WallMotionSensor", out value) && value == "on")
            {
                UseWallMotionSensor = true;
            }
            else
            {
                UseWallMotionSensor = false;
            }

            if (e.ReceivedAppControl.ExtraData.TryGet("LaunchStyle", out value) == true && value == "FirstRenderPause")
            {
                FirstRender = ELaunchStyle.E_LAUNCH_FIRST_RENDER_PAUSE;
            }
            else
            {
                FirstRender = ELaunchStyle.E_LAUNCH_NORMAL;
            }

            // A non-stand-alone launch adds the template hint and rebuilds the message port. It
            // creates the remote watcher if needed, refuses focus and raises the window, then
            // reports AppLaunched. The message port must exist before that report, because
            // SendMessageToAmbientApp drops messages while msgPort is null.
            if (e.ReceivedAppControl.ExtraData.TryGet("StandAlone", out value) && value == "true")
            {
                isStandAlone = true;
            }
            else
            {
                isStandAlone = false;
                WindowAddAuxiliaryHint("wm.ambient.app.type", "template");
                InitMessageHandling();
                InitRemotePort();

                InitKeyHandling();
                GetTVGLWindow().Raise();


                SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_PREPARED_LAUNCH);
            }
        }

        /// <summary>
        /// Called only for HighContrast messages whose Value is exactly "On" or "Off"; the base
        /// version just logs.
        /// </summary>
        protected virtual void OnHighContrastChanged(bool isHighContrast)
        {
            SerialLog.E(" High contrast changed : " + isHighContrast);
        }

        /// <summary>
        /// Called after UseWallMotionSensor has already been updated by a message; changes that
        /// come from app control extra data do not call it.
        /// </summary>
        protected virtual void OnWallMotionSensorChanged(bool isUseWallMotionSensor)
        {
            SerialLog.E(" Wall Motion Sensor changed : " + isUseWallMotionSensor);
        }

        /// <summary>
        /// Called for a ConfigUpdate message; no payload is read.
        /// </summary>
        protected virtual void OnConfigUpdated()
        {
            SerialLog.E(" OnConfigUpdated");
        }

        /// <summary>
        /// The base version lowers the window, so an override that skips calling the base keeps the
        /// window where it is.
        /// </summary>
        protected virtual void OnIconified()
        {
            SerialLog.E(" OnIconified");
            GetTVGLWindow().Lower();
        }

        /// <summary>
        /// Receives appEventHandler events. The base version takes no action for any event type;
        /// for E_EVENT_KEY_RECEIVED the key string arrives in e.value.
        /// </summary>
        protected virtual void OnEvent(object sender, ContentAppEventArgs e)
        {
            SerialLog.E(" Event Type : " + e.eventType);

            HWLog.H("[HW][TOMATO][ContentAppBase] OnEvent ");

            if (e.eventType == EContentAppEvent.E_EVENT_BG_MUSIC_START)
            {

            }
            else if (e.eventType == EContentAppEvent.E_EVENT_BG_MUSIC_END)
            {
                return;
            }
            else if (e.eventType == EContentAppEvent.E_EVENT_FONT_COLOR_CHANGED)
            {

            }          
        }

        protected virtual void OnWindowTransitionEnd()
        {
            SerialLog.E(" On Window Transiton End");
        }

        /// <summary>
        /// Receives E_EVENT_ENTERED_TTS or E_EVENT_RESUME_TTS from OnEnteredTTS and OnResumeTTS
        /// messages; the base version only logs.
        /// </summary>
        protected virtual void OnTTS(ETTSType type)
        {
            SerialLog.E(" TTS TYPE : " + type);
        }

        /// <summary>
        /// Handles bundles that arrive on the local port. A bundle without "Event" is only logged,
        /// and an unknown Event value is ignored. All string comparisons are exact and
        /// case-sensitive, and a missing "Value" is treated as an empty string.
        /// </summary>
        private void OnMessage(object sender, MessageReceivedEventArgs e)
        {
            SerialLog.E(" Message Get");

            HWLog.H("[HW][TOMATO][ContentAppBase] OnMessage ");

            foreach (string key in e.Message.Keys)
            {
                SerialLog.E(key + " : " + e.Message.GetItem(key));
            }

            bool check = false;

            check = false;
            check = e.Message.Contains("Event");
            if(check)
            {
                string EventCategory = (string)e.Message.GetItem("Event");
                if(EventCategory.Equals("ConfigUpdate"))
                {
                    OnConfigUpdated();
                }
                else if(EventCategory.Equals("BgImageUpdate"))
                {
                    // Both Value and fontValue are optional here; UpdateBgImage decides which one
                    // sets the font style.
                    check = e.Message.Contains("Value");
                    string newRenderFile = "";
                    if(check == true)
                    {
                        newRenderFile = (string)e.Message.GetItem("Value");
                    }

                    string fontValue = "";
                    if(e.Message.Contains("fontValue") == true)
                    {
                        fontValue = (string)e.Message.GetItem("fontValue");

                    }

                    SerialLog.E("Value : " + newRenderFile + ", font Color Value : " + fontValue);
 
                    UpdateBgImage(newRenderFile, fontValue);
                }
                else if(EventCategory.Equals("HighContrast"))
                {
                    check = e.Message.Contains("Value");
                    string value = "";
                    if(check == true)
                    {
                        value = (string)e.Message.GetItem("Value");
                    }
                    SerialLog.E("Value : " + value);

                    if (value == "On")
                    {
                        OnHighContrastChanged(true);
                    }
                    else if (value == "Off")
                    {
                        OnHighContrastChanged(false);
                    }
                }
                else if (EventCategory.Equals("MusicStatus"))
                {
                    check = e.Message.Contains("Value");
                    string value = "";
                    if (check == true)
                    {
                        value = (string)e.Message.GetItem("Value");
                    }

                    SerialLog.E("Value : " + value);

                    // Host requests use the volume-ramping calls, unlike the direct PlayAudio and
                    // StopAudio.
                    if (value == "RequestPlay")
                    {
                        bgMusic.PlayWithVolumeIncrease();
                    }
                    else if (value == "RequestStop")
                    {
                        bgMusic.StopWithVolumeDecrease();
                    }
                }
                else if (EventCategory.Equals("TemplateAppKey"))
                {
                    check = e.Message.Contains("Value");

                    string value = "";
                    if (check == true)
                    {
                        value = (string)e.Message.GetItem("Value");
                    }
                    SerialLog.E("Value : " + value);

                    // The key string is passed through unchanged to OnEvent, even when it is
                    // empty.
                    ContentAppEventArgs contentAppEvent = new ContentAppEventArgs();
                    contentAppEvent.eventType = EContentAppEvent.E_EVENT_KEY_RECEIVED;
                    contentAppEvent.value = value;
                    appEventHandler(this, contentAppEvent);
                }
                else if (EventCategory.Equals("MusicFeasibility"))
                {
                    check = e.Message.Contains("Value");
                    string value = "";
                    if (check == true)
                    {
                        value = (string)e.Message.GetItem("Value");
                    }
                    SerialLog.E("Value : " + value);

                    // Only exact "true" or "false" change the flag; any other value leaves it as
                    // it was.
                    if (value == "true")
                    {
                        bgMusic.MusicFeasibility = true;

                    }
                    else if (value == "false")
                    {
                        bgMusic.MusicFeasibility = false;
                    }
                }
                else if (EventCategory.Equals("WallMotionSensor"))
                {
                    check = e.Message.Contains("Value");
                    string value = "";
                    if (check == true)
                    {
                        value = (string)e.Message.GetItem("Value");
                    }
                    SerialLog.E("Value : " + value);

                    if (value == "On")
                    {
                        UseWallMotionSensor = true;
                        OnWallMotionSensorChanged(true);
                    }
                    else if (value == "Off")
                    {
                        UseWallMotionSensor = false;
                        OnWallMotionSensorChanged(false);
                    }
                }
                else if (EventCategory.Equals("finishtransition"))
                {
                    OnWindowTransitionEnd();
                }
                else if (EventCategory.Equals("OnPause"))
                {
                    SerialLog.E("Message : OnPause");
                    // Calls the app's own OnPause and OnResume overrides in response to host
                    // messages rather than system lifecycle events.
                    OnPause();
                }
                else if (EventCategory.Equals("OnResume"))
                {
                    SerialLog.E("Message : OnResume");
                    OnResume();
                }
                else if (EventCategory.Equals("OnIconified"))
                {
                    SerialLog.E("Message : OnIconified");
                    OnIconified();
                }
                else if (EventCategory.Equals("OnEnteredTTS"))
                {
                    SerialLog.E("Message : OnEnteredTTS");
                    OnTTS(ETTSType.E_EVENT_ENTERED_TTS);
                }
                else if (EventCategory.Equals("OnResumeTTS"))
                {
                    SerialLog.E("Message : OnResumeTTS");
                    OnTTS(ETTSType.E_EVENT_RESUME_TTS);
                }
            }

        }

        private void InitKeyHandling()
        {
            // The window refuses focus on a template launch.
            WindowSetAcceptFocus(false);
        }

        /// <summary>
        /// Any existing port is stopped and disposed before a new one is made, so repeated calls
        /// leave a single listener. Repeats come from each non-stand-alone app control and from
        /// remote unregistration. Only InvalidOperationException is caught here.
        /// </summary>
        private void InitMessageHandling()
        {
            try
            {
                SerialLog.E("Message PortName : AmbientMessage");

                if (msgPort != null)
                {
                    SerialLog.E(" remove msgport");
                    msgPort.StopListening();
                    msgPort.Dispose();
                    msgPort = null;
                }

                // The false argument requests a non-trusted port, matching the false passed to
                // RemotePort for the same name.
                msgPort = new MessagePort(portName, false);
                msgPort.MessageReceived += OnMessage;
                msgPort.Listen();
            }
            catch (InvalidOperationException e)
            {
                SerialLog.E(" error : " + e);
            }

        }

        private void InitRemotePort()
        {
            try
            {
                // With no watcher, remotePort?.IsRunning() is null; the check != true treats null
                // and false alike, so the watcher is rebuilt in both cases.
                SerialLog.E(string.Format("##### ContentAppBase RemotePort IsRunning : {0}", remotePort?.IsRunning()));

                if (remotePort?.IsRunning() != true)
                {
                    FinishRemotePort();
                    remotePort = new RemotePort(AmbientAppId, portName, false);
                    remotePort.RemotePortStateChanged += RemotePortStateChangedHandler;
                }
            }
            catch (Exception e)
            {
                SerialLog.E(e.ToString());
            }
        }

        /// <summary>
        /// When the watched host port reports Unregistered and the local port is null or not
        /// listening, the local listener is rebuilt; a listener that is still listening is kept.
        /// </summary>
        private void RemotePortStateChangedHandler(object sender, RemotePortStateChangedEventArgs e)
        {
            SerialLog.E(string.Format("##### ContentAppBase RemotePort Status : {0}", e.Status));
            if (e.Status == State.Unregistered)
            {
                SerialLog.E(string.Format("RemotePort is unregistered. ContentAppBase MsgPort.Listening : {0}", msgPort?.Listening));
                if (msgPort?.Listening != true)
                {
                    SerialLog.E("Initialize message port again !!!");
                    InitMessageHandling();
                }
            }
        }

        private void InitBackgroundAudio()
        {
            bgMusic = new BGMusicUtil();
            bgMusic.utilEventHandler += OnUtilEvent;
        }
 
        /// <summary>
        /// Relays music start and end from BGMusicUtil to the host; other event types are ignored.
        /// </summary>
        private void OnUtilEvent(object sender, ContentAppEventArgs e)
        {
            SerialLog.E(" Event Type : " + e.eventType);

            HWLog.H("[HW][TOMATO][ContentAppBase] OnEvent ");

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
        /// Same precedence as on launch, but with no fallback. If both strings are empty, fontColor
        /// keeps its old value and the change event is still raised, so handlers can see the same
        /// color again.
        /// </summary>
        private void UpdateBgImage(string path, string fontColorString)
        {
            SerialLog.E(" path : " + path + ", fontColorString : " + fontColorString);

            if(fontColorString != "")
            {
                fontColor = CheckFontStyleUtil.ConverFontStyle(fontColorString);
            }
            else if(path != "")
            {
                fontColor = CheckFontStyleUtil.GetFontStyle(path);
            }

            ContentAppEventArgs e = new ContentAppEventArgs();
            e.eventType = EContentAppEvent.E_EVENT_FONT_COLOR_CHANGED;
            appEventHandler?.Invoke(this, e);

            SerialLog.E(" Font color : " + fontColor);

        }

        private bool OnLaunchAppIdler(Object source, Timer.TickEventArgs e)
        {
            SerialLog.E("msgPort status : " + msgPort.Listening);

            return true;
        }

        /// <summary>
        /// When msgPort is null, as after a stand-alone launch, the calls throw and the general
        /// catch logs it. The finally block clears the field in every case.
        /// </summary>
        private void FiniMessageHandling()
        {
            try
            {
                msgPort.StopListening();
                msgPort.Dispose();
            }
            catch (InvalidOperationException e)
            {
                SerialLog.E("error : " + e);
            }
            catch (Exception e)
            {
                SerialLog.E("error : " + e);
            }
            finally
            {
                msgPort = null;
            }
        }

        private void FinishRemotePort()
        {
            try
            {
                if (remotePort != null)
                {
                    // The handler is removed before disposal so the watcher can no longer call
                    // back into this object.
                    remotePort.RemotePortStateChanged -= RemotePortStateChangedHandler;
                    remotePort.Dispose();
                }
            }
            catch (Exception e)
            {
                SerialLog.E("error : " + e);
            }
            finally
            {
                remotePort = null;
            }
        }

        /// <summary>
        /// Targets the host app id on the shared port name and disposes the bundle after sending.
        /// Send errors are logged and swallowed, so callers get no failure signal.
        /// </summary>
        private void SendMessageToAmbientApp(EMessageToAmbientApp messageType)
        {
            // Each message type below adds one item. Any other type is sent as a bundle with no
            // items.
            if (!isStandAlone && msgPort != null)
            {
                using (Bundle message = new Bundle())
                {
                    switch (messageType)
                    {
                        case EMessageToAmbientApp.E_MESSAGE_NEED_DOWNLOAD:
                            message.AddItem("Event", "NeedToDownload");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_DOWNLOAD_FAIL:
                            message.AddItem("Event", "DownloadFail");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_DOWNLOAD_SUCCESS:
                            message.AddItem("Event", "DownloadSuccess");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_PREPARED_LAUNCH:
                            message.AddItem("Status", "AppLaunched");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_MUSIC_STATUS_PLAY:
                            message.AddItem("Event", "MusicPlay");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_MUSIC_STATUS_STOP:
                            message.AddItem("Event", "MusicStop");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_FIRST_RENDERING_FINISH:
                            message.AddItem("Event", "FirstRenderingFinish");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_SETTING_FINISH_COMPLETED:
                            message.AddItem("Event", "SettingFinishCompleted");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_SETTING_FINISH_UNCOMPLETED:
                            message.AddItem("Event", "SettingFinishUnCompleted");
                            break;
                        default:
                            break;
                    }
                

                    SerialLog.E("################## portName :  [" + portName + "]");
                    try
                    {
                        msgPort.Send(message, AmbientAppId, portName);
                    }
                    catch (InvalidOperationException e)
                    {
                        SerialLog.E("error : " + e);
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        SerialLog.E("error : " + e);
                    }
                    catch (Exception e)
                    {
                        SerialLog.E("error : " + e);
                    }
                }
            }

        }


        private static void ExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            // ExceptionObject is cast to Exception and only its stack trace is logged.
            Exception e = (Exception)args.ExceptionObject;
            SerialLog.E("Exception Handler caught : " + e.StackTrace);
        }

        /// <summary>
        /// Grabs the named key exclusively for this window at creation; OnTerminate releases it,
        /// and failures in either direction are only logged.
        /// </summary>
        private void RegisterUnusedDefaultKey()
        {
            try
            {
                SerialLog.E(" Register unused Key 3xSpeed");
                GetTVGLWindow().GrabKey("XF863XSpeed", TVGLWindow.TVKeyGrabModes.Exclusive);
            }
            catch (Exception e)
            {
                SerialLog.E(e.ToString());
            }
        }

        private void UnRegisterUnusedDefaultKey()
        {
            try
            {
                GetTVGLWindow().UnGrabKey("XF863XSpeed", TVGLWindow.TVKeyGrabModes.Exclusive);
            }
            catch (Exception e)
            {
                SerialLog.E(e.ToString());
            }
        }
    }
}
