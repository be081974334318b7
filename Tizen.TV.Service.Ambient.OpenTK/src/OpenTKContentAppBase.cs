/*
 * Base class for an OpenTK game application that runs as a template content app under an ambient
 * host app and exchanges bundles with it over a local message port named AmbientMessage. OnCreate
 * sets window hints and opacity, creates the background-music helper and subscribes the internal
 * event handler. OnAppControlReceived then applies the launch extras (font color, music, wall
 * sensor, launch style, stand-alone). Unless the launch is stand-alone, it opens the port,
 * disables focus and reports the launch. Messages from the ambient app id are dispatched by their
 * Event string to virtual hooks that subclasses override, music start and stop are reported back,
 * and OnTerminate stops audio and closes the port.
 */
using System;
using System.Threading;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Service.Ambient.Util;

using Tizen.NUI;
using OpenTK.Platform.Tizen;
using OpenTK.Graphics;

using Timer = Tizen.NUI.Timer;

namespace Tizen.TV.Service.Ambient
{
    public abstract class OpenTKContentAppBase : TizenGameApplication
    {
        /// <summary>
        /// Local port name used for listening, and also the remote port name in AmbientAppId that
        /// every outgoing message is sent to.
        /// </summary>
        const string portName = "AmbientMessage";
        /// <summary>
        /// OnMessage processes messages only from this app id, and SendMessageToAmbientApp sends
        /// only to it.
        /// </summary>
        const string AmbientAppId = "org.tizen.ambientapp";

        /// <summary>
        /// Stays E_INVALID_FONT until a FontColor extra, the launch default or a BgImageUpdate
        /// message with a font value sets it.
        /// </summary>
        private EFontStyle fontColor = EFontStyle.E_INVALID_FONT;
        /// <summary>
        /// Created by InitMessageHandling only on the ambient path; it stays null when StandAlone
        /// is "true".
        /// </summary>
        private MessagePort msgPort = null;
        private BGMusicUtil bgMusic = null;
        /// <summary>
        /// Copied from the constructor argument and read in OnCreate to choose the window opacity.
        /// </summary>
        private Boolean isTransparency = false;
        /// <summary>
        /// When true, SendMessageToAmbientApp sends nothing.
        /// </summary>
        private Boolean isStandAlone = false;

        /// <summary>
        /// Set from the LaunchStyle extra; any value other than FirstRenderPause, or no extra,
        /// gives E_LAUNCH_NORMAL.
        /// </summary>
        private ELaunchStyle firstRender = ELaunchStyle.E_LAUNCH_NORMAL;
        /// <summary>
        /// Set from the WallMotionSensor launch extra and updated later by WallMotionSensor
        /// messages.
        /// </summary>
        private bool useWallMotionSensor = false;
        public ELaunchStyle FirstRender { get => firstRender; set => firstRender = value; }
        public bool UseWallMotionSensor { get => useWallMotionSensor; set => useWallMotionSensor = value; }

        /// <summary>
        /// Private, so only this class raises it: OnMessage raises it for TemplateAppKey messages
        /// and UpdateBgImage for font color changes. OnCreate subscribes OnEvent to it.
        /// </summary>
        private event EventHandler<ContentAppEventArgs> appEventHandler;

        /// <summary>
        /// Picks the GraphicsMode used for the window: a transparent window asks for 32-bit color,
        /// leaving room for alpha, and an opaque one for 24-bit. Both request a 24-bit depth
        /// buffer, no stencil and nSample samples.
        /// </summary>
        public OpenTKContentAppBase(int width = 1920, int height = 1080, Boolean isTransparent = true, string windowTitle = "OpenTKContentApp", string windowClassName = "OpenTKContentAppClass", int nSample = 1) : base()
        {
            isTransparency = isTransparent;

            if(isTransparent)
            {
                GraphicsMode = new GraphicsMode(32, 24, 0, nSample);
            }
            else
            {
                GraphicsMode = new GraphicsMode(24, 24, 0, nSample);
            }

        }

        /// <summary>
        /// Needs OnCreate to have run, because bgMusic is only created there.
        /// </summary>
        public void PlayAudio(String path, Boolean isLooping)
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
        /// Returns the value last set by launch extras or a BgImageUpdate message, or
        /// E_INVALID_FONT if nothing has set it yet.
        /// </summary>
        public EFontStyle GetFontColor()
        {
            HWLog.H("[HW][TOMATO][ContentAppBase] GetFontColor ");
            return fontColor;
        }

        /// <summary>
        /// OnAppControlReceived uses bgMusic, so the helper must be created here first.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();

            SerialLog.E("[TOMATO] OnCreate");
            HWLog.H("[HW][TOMATO][ContentAppBase] OnCreate ");

            WindowAttributes.AddAuxiliaryHint("wm.hwc.window", "2");
            WindowAttributes.AddAuxiliaryHint("wm.comp.win.effect.enable", "1");

            // Transparent apps start fully transparent (0.0) and opaque ones fully opaque (1.0).
            float windowOpacity = 0.0f;
            if (isTransparency)
            {
                windowOpacity = 0.0f;
            } else
            {
                windowOpacity = 1.0f;
            }

            WindowAttributes.WindowOpacity = windowOpacity;
            SerialLog.E(" Create API");


            InitBackgroundAudio();


            // After this subscription appEventHandler is non-null, which the direct invoke in
            // OnMessage's TemplateAppKey branch depends on.
            appEventHandler += OnEvent;


            // Any unhandled exception in the domain is logged with its stack trace by
            // ExceptionHandler.
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(ExceptionHandler);


        }

        /// <summary>
        /// In stand-alone mode msgPort is null, so StopListening throws inside FiniMessageHandling.
        /// The general catch logs that exception and msgPort is left null.
        /// </summary>
        protected override void OnTerminate()
        {
            base.OnTerminate();
            SerialLog.E("OnTerminate");

            HWLog.H("[HW][TOMATO][ContentAppBase] OnTerminate ");
            bgMusic.RequestAudioStop();

            FiniMessageHandling();
        }

        /// <summary>
        /// Each setting falls back to a default when its extra is missing, so a repeated launch
        /// request does not keep values from an earlier one.
        /// </summary>
        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            base.OnAppControlReceived(e);

            SerialLog.E("[TOMATO] OnAppControlReceived");
            HWLog.H("[HW][TOMATO][ContentAppBase] OnAppControlReceived ");

            // Logs every extra key with its string value for diagnosis.
            foreach (var key in e.ReceivedAppControl.ExtraData.GetKeys())
            {
                e.ReceivedAppControl.ExtraData.TryGet(key, out string value);
                SerialLog.E(key + " : " + value);
            }

            // FontColor takes priority: if present, the font is converted from it. If only
            // BackgroundImage is present, fontColor is left unchanged. If neither is present, it
            // becomes E_BLACK_FONT.
            if (e.ReceivedAppControl.ExtraData.TryGet("FontColor", out string fontColorString))
            {
                fontColor = CheckFontStyleUtil.ConverFontStyle(fontColorString);
            }
            else if (e.ReceivedAppControl.ExtraData.TryGet("BackgroundImage", out string imagePath))
            {
                SerialLog.E(" Don't support color pick!!!");
            }
            else
            {
                fontColor = EFontStyle.E_BLACK_FONT;
            }

            // Only the exact string "true" enables music; any other value, or no extra, disables
            // it.
            if(e.ReceivedAppControl.ExtraData.TryGet("MusicFeasibility", out string musicFeasibility))
            {
                if (musicFeasibility == "true")
                {
                    bgMusic.MusicFeasibility = true;

                }
                else
                {
                    bgMusic.MusicFeasibility = false;
                }
            }
            else
            {
                bgMusic.MusicFeasibility = false;
            }

            // Only lower-case "on" turns the sensor on here, whereas WallMotionSensor messages
            // compare against "On".
            if (e.ReceivedAppControl.ExtraData.TryGet("WallMotionSensor", out string wallMotionSensor))
            {
                if (wallMotionSensor == "on")
                {
                    UseWallMotionSensor = true;
                }
                else
                {
                    UseWallMotionSensor = false;
                }
            } else
            {
                UseWallMotionSensor = false;
            }

            if (e.ReceivedAppControl.ExtraData.TryGet("LaunchStyle", out string launchStyle))
            {
                if (launchStyle == "FirstRenderPause")
                {
                    FirstRender = ELaunchStyle.E_LAUNCH_FIRST_RENDER_PAUSE;
                }
                else
                {
                    FirstRender = ELaunchStyle.E_LAUNCH_NORMAL;
                }
            } else
            {
                FirstRender = ELaunchStyle.E_LAUNCH_NORMAL;
            }

            // Only StandAlone="true" skips the ambient setup; any other value takes the same path
            // as a launch without the extra.
            if (e.ReceivedAppControl.ExtraData.TryGet("StandAlone", out string standAlone))
            {
                if (standAlone == "true")
                {
                    ///////////////////////////////////////////////////////////////////////////////////////
                    //
                    // TEMPLATE APP IS RUNNING DIRECTORY.
                    // THIS CASE IS USING TEST ONLY
                    //
                    ///////////////////////////////////////////////////////////////////////////////////////
                    isStandAlone = true;
                    // not using ambient , do not gen message port
                }
                else
                {
                    isStandAlone = false;

                    // Sets the window's ambient app type hint to "template".
                    WindowAttributes.AddAuxiliaryHint("wm.ambient.app.type", "template");

                    ///////////////////////////////////////////////////////////////////////////////////////
                    //
                    // WITH AMBIENT MODE.
                    //
                    ///////////////////////////////////////////////////////////////////////////////////////
                    //Ambient
                    InitMessageHandling();

                    // True APP Will use AmbientMode
                    InitKeyHandling();
                    // InitMessageHandling has just created msgPort, which this send
                    // (Status=AppLaunched) uses.
                    SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_PREPARED_LAUNCH);

                }
            }
            else
            {
                // Same ambient setup as the branch for a StandAlone value other than "true".
                isStandAlone = false;

                WindowAttributes.AddAuxiliaryHint("wm.ambient.app.type", "template");

                ///////////////////////////////////////////////////////////////////////////////////////
                //
                // WITH AMBIENT MODE.
                //
                ///////////////////////////////////////////////////////////////////////////////////////
                //Ambient
                InitMessageHandling();

                // True APP Will use AmbientMode
                InitKeyHandling();
                SendMessageToAmbientApp(EMessageToAmbientApp.E_MESSAGE_PREPARED_LAUNCH);

            }


            SerialLog.E("[TOMATO] OnAppControlReceived DONE");
        }

        /// <summary>
        /// Subclass hook called from OnMessage when a HighContrast message carries Value "On" or
        /// "Off"; the base only logs.
        /// </summary>
        protected virtual void OnHighContrastChanged(bool isHighContrast)
        {
            SerialLog.E(" High contrast changed : " + isHighContrast);
        }

        /// <summary>
        /// Called after UseWallMotionSensor has already been updated from a WallMotionSensor
        /// message.
        /// </summary>
        protected virtual void OnWallMotionSensorChanged(bool isUseWallMotionSensor)
        {
            SerialLog.E(" Wall Motion Sensor changed : " + isUseWallMotionSensor);
        }

        /// <summary>
        /// Subclass hook for ConfigUpdate messages; the base only logs.
        /// </summary>
        protected virtual void OnConfigUpdated()
        {
            SerialLog.E(" OnConfigUpdated");
        }

        /// <summary>
        /// Subclass hook for OnIconified messages.
        /// </summary>
        protected virtual void OnIconified()
        {
            SerialLog.E(" OnIconified");
        }

        /// <summary>
        /// Receives only what appEventHandler carries: E_EVENT_KEY_RECEIVED with the key string in
        /// value, and E_EVENT_FONT_COLOR_CHANGED with no value. Music events go to OnUtilEvent, not
        /// here. Every branch of the base body is empty, so overrides define the behavior.
        /// </summary>
        protected virtual void OnEvent(Object sender, ContentAppEventArgs e)
        {
            SerialLog.E(" Event Type : " + e.eventType);
            HWLog.H("[HW][TOMATO][ContentAppBase] OnEvent ");
            if (e.eventType == EContentAppEvent.E_EVENT_BG_MUSIC_START)
            {
            }
            else if (e.eventType == EContentAppEvent.E_EVENT_BG_MUSIC_END)
            {
            }
            else if (e.eventType == EContentAppEvent.E_EVENT_FONT_COLOR_CHANGED)
            {
            }
            else
            {
            }
        }

        /// <summary>
        /// Subclass hook for finishtransition messages.
        /// </summary>
        protected virtual void OnWindowTransitionEnd()
        {
            SerialLog.E(" On Window Transiton End");
        }

        /// <summary>
        /// Called with E_EVENT_ENTERED_TTS when an OnEnteredTTS message arrives.
        /// </summary>
        protected virtual void OnTTS(ETTSType type)
        {
            SerialLog.E(" TTS TYPE : " + type);
        }

        /// <summary>
        /// Dispatches on the Event string by exact, case-sensitive comparison; an unknown Event, or
        /// a message without one, changes nothing.
        /// </summary>
        private void OnMessage(object sender, MessageReceivedEventArgs e)
        {
            SerialLog.E(" Message Get");
            HWLog.H("[HW][TOMATO][ContentAppBase] OnMessage ");
            Boolean checkContain;

            // Drops messages that carry no remote information or come from any app other than
            // AmbientAppId.
            if (e.Remote == null || e.Remote.AppId != AmbientAppId)
            {
                SerialLog.E(" Message ignored, sender : " + (e.Remote == null ? "" : e.Remote.AppId));
                return;
            }

            foreach (string key in e.Message.Keys)
            {
                SerialLog.E(key + " : " + e.Message.GetItem(key));
            }

            checkContain = e.Message.Contains("Status");
            if (checkContain)
            {
            }

            checkContain = false;
            checkContain = e.Message.Contains("Event");
            if (checkContain)
            {
                // The cast assumes the Event item is a string.
                string eventType = (string)e.Message.GetItem("Event");
                if (eventType.Equals("ConfigUpdate"))
                {
                    OnConfigUpdated();
                }
                else if (eventType.Equals("BgImageUpdate"))
                {
                    // A missing Value or fontValue key becomes an empty string, which
                    // UpdateBgImage treats as absent.
                    Boolean isValue = e.Message.Contains("Value");

                    String val = "";
                    if (isValue)
                    {
                        val = (string)e.Message.GetItem("Value");
                    }

                    String fontValue = "";
                    if (e.Message.Contains("fontValue"))
                    {
                        fontValue = (String)e.Message.GetItem("fontValue");
                    }

                    SerialLog.E("Value : " + val + ", font Color Value : " + fontValue);
                    UpdateBgImage(val, fontValue);
                }
                else if (eventType.Equals("HighContrast"))
                {
                    Boolean isContain = e.Message.Contains("Value");

                    String val = "";
                    if (isContain)
                    {
                        val = (string)e.Message.GetItem("Value");
                    }

                    SerialLog.E("Value : " + val);
                    // Values other than exactly "On" or "Off" are ignored.
                    if (val == "On")
                    {
                        OnHighContrastChanged(true);
                    }
                    else if (val == "Off")
                    {
                        OnHighContrastChanged(false);
                    }
                }
                else if (eventType.Equals("MusicStatus"))
                {
                    Boolean isContain = e.Message.Contains("Value");

                    String val = "";
                    if (isContain)
                    {
                        val = (string)e.Message.GetItem("Value");
                    }

                    SerialLog.E("Value : " + val);
                    // RequestPlay and RequestStop are forwarded to bgMusic; any other value is
                    // ignored.
                    if (val == "RequestPlay")
                    {
                        bgMusic.PlayWithVolumeIncrease();
                    }
                    else if (val == "RequestStop")
                    {
                        bgMusic.StopWithVolumeDecrease();
                    }
                }
                else if (eventType.Equals("TemplateAppKey"))
                {
                    Boolean isContain = e.Message.Contains("Value");

                    String val = "";
                    if (isContain)
                    {
                        val = (string)e.Message.GetItem("Value");
                    }

                    SerialLog.E("Value : " + val);

                    // Hands the key string to subscribers; the invoke has no null check and relies
                    // on OnCreate having subscribed OnEvent.
                    ContentAppEventArgs ev = new ContentAppEventArgs();
                    ev.eventType = EContentAppEvent.E_EVENT_KEY_RECEIVED;
                    ev.value = val;

                    appEventHandler(this, ev);

                }
                else if (eventType.Equals("MusicFeasibility"))
                {
                    Boolean isContain = e.Message.Contains("Value");

                    String val = "";
                    if (isContain)
                    {
                        val = (string)e.Message.GetItem("Value");
                    }

                    SerialLog.E("Value : " + val);
                    // Unlike the launch extra, a value other than "true" or "false" leaves the
                    // setting unchanged.
                    if (val == "true")
                    {
                        bgMusic.MusicFeasibility = true;
                    }
                    else if (val == "false")
                    {
                        bgMusic.MusicFeasibility = false;
                    }
                }
                else if (eventType.Equals("WallMotionSensor"))
                {
                    Boolean isContain = e.Message.Contains("Value");

                    String val = "";
                    if (isContain)
                    {
                        val = (string)e.Message.GetItem("Value");
                    }

                    SerialLog.E("Value : " + val);
                    if (val == "On")
                    {
                        // The property is set before the hook runs, so overrides see the new
                        // value.
                        UseWallMotionSensor = true;
                        OnWallMotionSensorChanged(true);
                    }
                    else if (val == "Off")
                    {
                        UseWallMotionSensor = false;
                        OnWallMotionSensorChanged(false);
                    }
                }
                else if (eventType.Equals("finishtransition"))
                {
                    OnWindowTransitionEnd();

                }
                else if (eventType.Equals("OnPause"))
                {
                    SerialLog.E("Message : OnPause");
                    // The base application's pause and resume handlers run here when the ambient
                    // app requests them.
                    OnPause();
                }
                else if (eventType.Equals("OnResume"))
                {
                    SerialLog.E("Message : OnResume");
                    OnResume();
                }
                else if (eventType.Equals("OnIconified"))
                {
                    SerialLog.E("Message : OnIconified");
                    OnIconified();
                }
                else if (eventType.Equals("OnEnteredTTS"))
                {
                    SerialLog.E("Message : OnResume");
                    OnTTS(ETTSType.E_EVENT_ENTERED_TTS);
                }
            }
        }

        /// <summary>
        /// Only the ambient path calls this; stand-alone launches keep window focus.
        /// </summary>
        private void InitKeyHandling()
        {
            // No Using KeyDown.
            //  Template APP Uses very long press key
            WindowAttributes.IsFocusAllowed = false;
        }

        /// <summary>
        /// Disposes any existing port first, so a repeated launch request ends with a single
        /// listener. An InvalidOperationException is only logged, leaving msgPort either null or
        /// not listening.
        /// </summary>
        private void InitMessageHandling()
        {
            try
            {
                SerialLog.E("Message PortName : " + portName);

                // for suspend and resume.
                if (msgPort != null)
                {
                    SerialLog.E(" remove msgport");
                    msgPort.StopListening();
                    msgPort.Dispose();
                    msgPort = null;
                }
                msgPort = new MessagePort(portName, false);
                // The handler is attached before Listen, so no message arrives before OnMessage is
                // in place.
                msgPort.MessageReceived += OnMessage;
                msgPort.Listen();              
            }
            catch (InvalidOperationException e)
            {
                SerialLog.E(" error : " + e);
            }

        }

        /// <summary>
        /// Music helper events go to OnUtilEvent, which reports them to the ambient app.
        /// </summary>
        private void InitBackgroundAudio()
        {
            bgMusic = new BGMusicUtil();
            bgMusic.utilEventHandler += OnUtilEvent;
        }

        /// <summary>
        /// Turns music start and end into MusicPlay and MusicStop messages; other event types are
        /// ignored.
        /// </summary>
        private void OnUtilEvent(Object sender, ContentAppEventArgs e)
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
        /// A non-empty font string sets fontColor and raises E_EVENT_FONT_COLOR_CHANGED. With only
        /// a path, it returns without raising the event. With both strings empty, the color stays
        /// as it was but subscribers are still notified. Examples: ("bg.png", "") returns early,
        /// while ("", "") raises the event.
        /// </summary>
        private void UpdateBgImage(string path, string fontColorString)
        {
            SerialLog.E(" path : " + path + ", fontColorString : " + fontColorString);

            if (fontColorString != "")
            {
                fontColor = CheckFontStyleUtil.ConverFontStyle(fontColorString);
            } else if(path != "")
            {
                // -> No need to use pic color pick possible!!!
                SerialLog.E(" Don't support color pick!!!");
                return;
            }

            ContentAppEventArgs arg = new ContentAppEventArgs();
            arg.eventType = EContentAppEvent.E_EVENT_FONT_COLOR_CHANGED;
            appEventHandler?.Invoke(this, arg);

            SerialLog.E(" Font color : " + fontColor);

        }

        /// <summary>
        /// Timer tick callback that logs whether the port is listening; returning true keeps the
        /// NUI timer repeating.
        /// </summary>
        private bool OnLaunchAppIdler(object source, Timer.TickEventArgs e)
        {
            SerialLog.E("msgPort status : " + msgPort.Listening);
            return true;
        }

        /// <summary>
        /// Called from OnTerminate; the finally clears msgPort whether or not closing succeeded.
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

        /// <summary>
        /// Builds a one-item bundle for the message type and sends it to AmbientAppId's
        /// AmbientMessage port; stand-alone mode sends nothing. For example,
        /// E_MESSAGE_MUSIC_STATUS_PLAY sends Event=MusicPlay. Send failures are logged and the
        /// message is dropped.
        /// </summary>
        private void SendMessageToAmbientApp(EMessageToAmbientApp messageType)
        {
            if(isStandAlone == false) {
                // The using block disposes the bundle once the send attempt is done.
                using(Bundle bundle = new Bundle())
                {
                    switch (messageType)
                    {
                        // Launch readiness uses the Status key, while the other messages use the
                        // Event key.
                        case EMessageToAmbientApp.E_MESSAGE_PREPARED_LAUNCH:
                            bundle.AddItem("Status", "AppLaunched");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_MUSIC_STATUS_PLAY:
                            bundle.AddItem("Event", "MusicPlay");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_MUSIC_STATUS_STOP:
                            bundle.AddItem("Event", "MusicStop");
                            break;
                        case EMessageToAmbientApp.E_MESSAGE_FIRST_RENDERING_FINISH:
                            bundle.AddItem("Event", "FirstRenderingFinish");
                            break;
                    }

                    SerialLog.E("portName :  [AmbientMessage] Message Type : " + messageType);

                    try
                    {
                        msgPort.Send(bundle, AmbientAppId, portName);
                    }
                    catch (InvalidOperationException e)
                    {
                        SerialLog.E("error : " + e);
                    }
                    catch (System.ArgumentOutOfRangeException e)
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

        /// <summary>
        /// Logs only the stack trace; the cast assumes ExceptionObject is an Exception.
        /// </summary>
        static void ExceptionHandler(System.Object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            SerialLog.E("Exception Handler caught : " + e.StackTrace);
        }

    }

}
