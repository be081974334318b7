/*
 * Drives the lifecycle of a TV media browser app. It answers the platform's create, app-control,
 * focus, pause, resume and terminate callbacks, and it turns each launch request into showing the
 * content browser, a USB music player or a DMR music player. Launch extras are parsed into the
 * shared LaunchParamters singletons, views are opened through Router, and most work across views
 * is done by triggering EventMediator events. Backend setup starts in the background in OnCreate.
 * Until onSealInitCallback sets SealInitDone, a browser launch only shows a header title and a
 * loading state, and the deferred work is finished from that callback.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.TV.System;
using MyContents.Common;

namespace MyContents.Browser
{
    /// <summary>
    /// SetRootParent must be called before OnCreate, because every navigation and every Show or
    /// Hide of the app's content in this class uses RootView as the parent.
    /// </summary>
    public class AppFrameWork
    {
        private View RootView;
        /// <summary>
        /// Focus saved by FocusOut, getlastfocus, enterMusicPlayer and the ResumeFromPlayer path of
        /// OnResume; FocusIn and setlastfocus give it back, and deviceChage sets it to null so a
        /// focus from the previous device is not restored.
        /// </summary>
        private View LastfocusedView;
        /// <summary>
        /// Filled from the focuszoom key only in OnCreate; onEnlargeChange reads into a local of
        /// the same name and leaves this field unchanged.
        /// </summary>
        private int enlarge;

        /// <summary>
        /// Written by OnAppControlReceived for visible launches only, and read by
        /// onSealInitCallback to decide whether the deferred browser setup must run.
        /// </summary>
        private int luanchType = 0; //1-content ;2-usb music player; 3-dmr music player

        /// <summary>
        /// Set when a visible launch is handled; OnTerminate subtracts it from pageEndTime to
        /// report the visit length. If no such launch happened it keeps the default DateTime value.
        /// </summary>
        private DateTime pageStartTime;
        private DateTime pageEndTime;
        /// <summary>
        /// Refreshed on each getLaunchType call; a called_app equal to it is treated as a Smart Hub
        /// entry.
        /// </summary>
        private string firstScreenPkgName = "";

        /// <summary>
        /// Text forms of the start and end times, copied into the st= and et= parts of the KPI
        /// string in OnTerminate.
        /// </summary>
        private string startTimeStr = "";
        private string endTimeStr = "";

        /// <summary>
        /// USB device info handed over by the BixbyChangeUsb event and kept until onRunBixby uses
        /// it, which can be later if the backend is still starting.
        /// </summary>
        private Tizen.TV.Service.SourceList.USBData usbData;

        /// <summary>
        /// Only the reference is stored; the same view object is shown and hidden by the launch,
        /// pause and resume paths.
        /// </summary>
        public void SetRootParent(View parent)
        {
            this.RootView = parent;
        }

        public void OnCreate()
        {
            Logger.E("AppFrameWork onCreate");
            // Started first because it returns at once and finishes later through
            // onSealInitCallback, while the rest of OnCreate and the first launch request are
            // handled.
            InitSealApi();
            // The change callback is registered before the first read, so a change after
            // registration still reaches onHighContrastChange, which rereads the key itself.
            Vconf.NotifyKeyChanged("db/menu/system/accessibility/highcontrast", onHighContrastChange, IntPtr.Zero);
            int highContrast;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out highContrast);
            Logger.E("AppFrameWork highContrast = " + highContrast);
            // Any nonzero value counts as on; the browser utility and the music player utility
            // each hold their own copy of the flag, so both must be set.
            if (highContrast != 0)
            {
                MyContentsUtility.GetInstance().Ishightcontrast = true;
                Musicplayer.MusicPlayerUtility.Instance.Ishightcontrast = true;
            }
            else
            {
                MyContentsUtility.GetInstance().Ishightcontrast = false;
                Musicplayer.MusicPlayerUtility.Instance.Ishightcontrast = false;
            }

            // set enlarage
            try
            {
                // Wrapped in try so a failure with this key does not stop the rest of start-up;
                // when the value is zero the flags are left as they were.
                Vconf.NotifyKeyChanged("db/menu/system/accessibility/focuszoom", onEnlargeChange, IntPtr.Zero);
                Vconf.GetInt("db/menu/system/accessibility/focuszoom", out enlarge);
                Logger.E("[AppFrameWork] enlarge = " + enlarge);
                if (enlarge != 0)
                {
                    MyContentsUtility.GetInstance().IsEnlarge = true;
                    Musicplayer.MusicPlayerUtility.Instance.IsEnlarge = true;
                }
            }
            catch (Exception e)
            {
                Logger.E("[AppFrameWork] enlarge setting error: " + e.Message);
            }

            // Navigating to MainView builds it under RootView; it is then hidden with its loading
            // indicator, so nothing shows until a launch request calls ShowView.
            ViewInfo viewInfo1 = new ViewInfo();
            viewInfo1.navigateViewInfo.ParentView = RootView;
            Common.Router.GetInstance().Navigate("MainView", viewInfo1);

            Mainview.MainView mainView = Common.Global.GetInstance().MainViewInstance;
            if (mainView != null)
            {
                mainView.HideView();
                mainView.hideLoading();
            }

            // These four subscriptions are matched by the Remove calls in OnTerminate; a handler
            // added here must also be removed there.
            EventMediator.On("DeviceChange", deviceChage);
            EventMediator.On("SetLastFocus", setlastfocus);
            EventMediator.On("GetLastFocus", getlastfocus);
            EventMediator.On("BixbyChangeUsb", onBixbyChangeUsb);

            try
            {
                MyContents.Common.Logger.E("[AppFrameWork] onCreate register gridlistview style");
                // Registers a grid item style with a high-contrast background image under the name
                // customS01Style; a failure is only logged and start-up goes on.
                CImageItemWhiteSingleline01 imageSingleline01 = new CImageItemWhiteSingleline01();
                imageSingleline01.HighContrastBGImageURL = MyContents.Common.ResourceController.GetBrowserImagePath() + "bg/c_imageitem_white_bg_normal_singleline_nui_9patch.png";
                CImageItemWhiteSingleline01 c = imageSingleline01;
                StyleSet.RegisterStyle("customS01Style", c);

            }
            catch (Exception e)
            {
                MyContents.Common.Logger.E("[AppFrameWork] onCreate register gridlistview style error: " + e.Message);
            }
        }

        /// <summary>
        /// Handler for SetLastFocus: gives focus back to the saved view. LastfocusedView can be
        /// null here, for example right after deviceChage.
        /// </summary>
        private void setlastfocus(object o)
        {
            MyContents.Common.Logger.E("[AppFrameWork] setlastfocus: " + LastfocusedView);
            SAFFocusMgr.GetInstance().SetFocus(LastfocusedView);
        }

        /// <summary>
        /// Handler for GetLastFocus: saves whatever has focus now, so a later SetLastFocus or
        /// FocusIn can restore it.
        /// </summary>
        private void getlastfocus(object o)
        {
            LastfocusedView = SAFFocusMgr.GetInstance().GetFocus();
            MyContents.Common.Logger.E("[AppFrameWork] getlastfocus: " + LastfocusedView);
        }

        /// <summary>
        /// The cast throws for a non-null payload that is not USBData. When the backend is ready
        /// the USB switch runs at once; otherwise onRunBixby is subscribed to BixbyRunBixby, which
        /// onSealInitCallback triggers as its last step.
        /// </summary>
        private void onBixbyChangeUsb(object o)
        {
            usbData = (Tizen.TV.Service.SourceList.USBData)o;
            if (MyContents.Common.Global.GetInstance().SealInitDone)
            {
                Logger.E("[ChooserView] onLaunchViewRequet seal have SealInit Done! ");
                onRunBixby(0);
            }
            else
            {
                Logger.E("[ChooserView] onLaunchViewRequet seal have SealInit  not Done! ");
                EventMediator.On("BixbyRunBixby", onRunBixby);
            }
        }

        /// <summary>
        /// Brings the window forward and switches the browser to the USB device in usbData: resets
        /// the footer filter and sort, fills LaunchParamters as a USB launch, leaves preloading,
        /// hides any music players and finally triggers DeviceChange so deviceChage reloads for the
        /// new path. The argument is ignored, so the method serves both as a direct call and as an
        /// event handler.
        /// </summary>
        private void onRunBixby(object o)
        {
            MyContents.Common.Logger.E("MyCotnents onBixbyChangeUsb");
            Window.Instance.Activate();
            Window.Instance.Show();
            this.RootView.Show();
            Logger.E(" onBixbyChangeUsb show view!");

            Mainview.MainView MainView = Common.Global.GetInstance().MainViewInstance;
            if (MainView != null)
            {
                MainView.Update(1);
                MainView.ShowView();
                MainView.GetFootView().FilterByLastIndex = 0;
                MainView.GetFootView().SortByLastIndex = 0;
            }

            // These must be set before DeviceChange is triggered below, since the reload reads
            // DeviceType and CurrentPath among other values.
            LaunchParamters.GetInstance().MountPath = usbData.devicePath;
            LaunchParamters.GetInstance().CalledApp = "org.tizen.usb-launcher-tv";
            LaunchParamters.GetInstance().DeviceName = usbData.deviceName;
            LaunchParamters.GetInstance().DeviceType = 1;
            LaunchParamters.GetInstance().DeviceTypeValue = "USB";
            Common.Global.GetInstance().CurrentPath = LaunchParamters.GetInstance().MountPath;

            // Preloading must be false before DeviceChange fires, because deviceChage returns at
            // once while it is true.
            Global.GetInstance().Preloading = false;
            Logger.E("[AppFrameWork] onRunBixby to reset memory/mycontents/preloading to 0");
            writePreloading(0);
            if (AppStatus.GetInstance().IsContentMusicPlayerExist ||
                AppStatus.GetInstance().IsMusicPlayerAppExist)
            {
                hideMusicPlayer();
            }
            if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                hideDmrView();
            }
            // PauseType 0 and an empty shareinfo key leave OnResume with no earlier player state
            // to resume from.
            Common.Global.GetInstance().PauseType = 0;
            Vconf.SetString("db/player/shareinfo", "");

            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.LAUNCH_BROWSER);
            AppStatus.GetInstance().IsContentBrowserExist = true;
            EventMediator.Trigger("DeviceChange");
            EventMediator.Trigger("SetEdenSource");
            Vconf.SetString("memory/mycontents/status", "on");
        }

        /// <summary>
        /// Vconf change callback: ignores its arguments, rereads the key, updates both utility
        /// flags and broadcasts the new value on EventTypeHighcontrastChange.
        /// </summary>
        private void onHighContrastChange(IntPtr node, IntPtr userData)
        {
            Logger.E("[AppFrameWork] onHighContrastChange ");
            int highContrast = 0;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out highContrast);
            Logger.E("[AppFrameWork] onHighContrastChange value: " + highContrast);
            if (highContrast != 0)
            {
                MyContentsUtility.GetInstance().Ishightcontrast = true;
                Musicplayer.MusicPlayerUtility.Instance.Ishightcontrast = true;
            }
            else
            {
                MyContentsUtility.GetInstance().Ishightcontrast = false;
                Musicplayer.MusicPlayerUtility.Instance.Ishightcontrast = false;
            }
            EventMediator.Trigger("EventTypeHighcontrastChange", MyContentsUtility.GetInstance().Ishightcontrast);

        }
        /// <summary>
        /// Same pattern as onHighContrastChange for the focuszoom key, broadcasting on
        /// EventTypeEnlagerChange; unlike OnCreate it also sets the flags to false when the value
        /// is zero.
        /// </summary>
        private void onEnlargeChange(IntPtr node, IntPtr userData)
        {
            Logger.E("[AppFrameWork] onEnlargeChange inValue: ");
            int enlarge = 0;
            Vconf.GetInt("db/menu/system/accessibility/focuszoom", out enlarge);
            Logger.E("[AppFrameWork] onEnlargeChange value =  " + enlarge);

            if (enlarge != 0)
            {
                MyContentsUtility.GetInstance().IsEnlarge = true;
                Musicplayer.MusicPlayerUtility.Instance.IsEnlarge = true;
            }
            else
            {
                MyContentsUtility.GetInstance().IsEnlarge = false;
                Musicplayer.MusicPlayerUtility.Instance.IsEnlarge = false;
            }
            EventMediator.Trigger("EventTypeEnlagerChange", MyContentsUtility.GetInstance().IsEnlarge);
        }

        /// <summary>
        /// Entry point for every launch request. Fewer than three extras, or preloading=true, is
        /// treated as a background preload: the flag and the vconf key are set, and device events
        /// are registered only if the backend is ready, since onSealInitCallback registers them
        /// otherwise. Any other request records the start time and dispatches on getLaunchType to
        /// the browser, USB music player or DMR player path.
        /// </summary>
        public void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            Logger.E("[AppFrameWork] OnAppControlReceived ");
            Logger.Start("OnAppControlReceived");

            AppControl.ExtraDataCollection extraDataCollection  =   e.ReceivedAppControl.ExtraData;
            IEnumerable<string> keys                            =   extraDataCollection.GetKeys();
            string value                                        =   "";
            foreach (string key in keys)
            {
                value = extraDataCollection.Get(key) as string;
                Logger.E("OnAppControlReceived, key = " + key + ",value =  " + value);
            }

            int paramterCount   = extraDataCollection.Count();
            Logger.E("OnAppControlReceived, key.num = " + paramterCount);

            // Example: a request with only two extras takes this branch even if one of them is
            // preloading=false, so it is still handled as a preload.
            if (paramterCount < 3) 
            {
                Logger.E("OnAppControlReceived, paramterCount = 0");
                Common.Global.GetInstance().Preloading = true;
                writePreloading(1);
                if (Global.GetInstance().SealInitDone)
                {
                    DeviceProvider.GetInstance().RegisterDeviceEvent();
                }
                
            }
            else
            {
                string preloading = "";
                extraDataCollection.TryGet("preloading", out preloading);
                Logger.E("get preloading: " + preloading);
                // The early return skips the timestamp and getLaunchType, so a preload never
                // changes luanchType or pageStartTime.
                if (preloading != null && preloading == "true")
                {
                    Logger.E("preloading is true");
                    EventMediator.Trigger("HideMain");
                    writePreloading(1);
                    if (Global.GetInstance().SealInitDone)
                    {
                        DeviceProvider.GetInstance().RegisterDeviceEvent();
                    }
                    Common.Global.GetInstance().Preloading = true;
                    Logger.E("OnAppControlReceived, preloading is true and return");
                    return;
                }
                else
                {
                    Common.Global.GetInstance().Preloading = false;
                    writePreloading(0);
                }

                // Recorded only for a visible launch; OnTerminate uses it for the du= duration.
                pageStartTime = DateTime.Now.ToLocalTime();
                startTimeStr = pageStartTime.ToString();
                Logger.I("Mycontent home browser pageStartTime = " + pageStartTime);
                Logger.I("Mycontent home browser startTimeStr = " + startTimeStr);

                // A result other than 1, 2 or 3 shows nothing and only closes the log scope.
                luanchType = getLaunchType(extraDataCollection);
                if (luanchType == 1)
                {
                    Logger.E("[AppFrameWork] OnAppControlReceived launch type: mycontent");
                    Window.Instance.Show();
                    // The PlayBack key is grabbed exclusively on every visible launch and released
                    // again in OnPause and OnTerminate.
                    Window.Instance.GrabKey("XF86PlayBack", TVKeyGrabModes.OverrideExclusive);
                    this.RootView.Show();
                    ThumbFolderUtil.CreateThumbnailBaseDir();
                    enterContentBrowser(extraDataCollection);
                }
                else if (luanchType == 2)
                {
                    Window.Instance.Show();
                    Window.Instance.GrabKey("XF86PlayBack", TVKeyGrabModes.OverrideExclusive);
                    this.RootView.Show();
                    ThumbFolderUtil.CreateThumbnailBaseDir();
                    enterMusicPlayer(extraDataCollection);
                }
                else if (luanchType == 3)
                {
                    Window.Instance.Show();
                    Window.Instance.GrabKey("XF86PlayBack", TVKeyGrabModes.OverrideExclusive);

                    this.RootView.Show();
                    // PauseType 2 is set before the DMR player is opened; enterContentBrowser and
                    // onRunBixby put it back to 0.
                    Global.GetInstance().PauseType = 2;
                    Logger.E("OnAppControlReceived set DMR status: pausetype = Dmr");
                    enterDmrMusicPlayer(extraDataCollection);
                }
                Logger.End("OnAppControlReceived");
            }
        }

        /// <summary>
        /// Switches to the content browser: changes status, hides any music or DMR player, shows
        /// the main view and marks the browser as existing. For a new device it stores the launch
        /// parameters and reloads; for the same device it only leaves edit mode and preloads the
        /// photo and video players again.
        /// </summary>
        private void enterContentBrowser(AppControl.ExtraDataCollection extraDataCollection)
        {
            Logger.E(" enterContentBrowser ");
            Logger.I("MyContent launched");
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.LAUNCH_BROWSER);
            if (AppStatus.GetInstance().IsContentMusicPlayerExist ||
                AppStatus.GetInstance().IsMusicPlayerAppExist)
            {
                // Clearing ReturnKeyFromSource makes the next FocusIn go Back out of the music
                // player view instead of showing a popup.
                Common.Global.GetInstance().ReturnKeyFromSource = false;
                Logger.E("[AppFrameWork] enterContentBrowser focusin again from source, to exit musicPlayer");
                this.hideMusicPlayer();
            }
            Logger.E(" enterContentBrowser");
            if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                this.hideDmrView();
            }
            Common.Global.GetInstance().PauseType = 0;
            Vconf.SetString("db/player/shareinfo", "");
            Mainview.MainView mainView = Common.Global.GetInstance().MainViewInstance;
            try
            {
                if (mainView != null)
                {
                    Logger.E("enterContentBrowser  show main view");
                    mainView.ShowView();
                }
            }
            catch (Exception e)
            {
                Logger.E("enterContentBrowser error: " + e.Message);
            }
            AppStatus.GetInstance().IsContentBrowserExist = true;

            Logger.E("[AppFrameWork]enterContentBrowser To clear db/player/shareinfo");

            // isSameDevice compares the request with the parameters stored by the previous launch,
            // so it must run before setLaunchParamters overwrites them.
            if (!isSameDevice(extraDataCollection))
            {
                setLaunchParamters(extraDataCollection);
                if (mainView != null)
                {
                    // A new device starts with filter and sort at index 0; deviceChage may then
                    // change them from content_type and category_type.
                    mainView.GetFootView().FilterByLastIndex = 0;
                    mainView.GetFootView().SortByLastIndex = 0;
                }
                

                //If seal init not done, just show different mediatype
                if (!Global.GetInstance().SealInitDone)
                {
                    Logger.E("enterContentBrowser SealInit is not done, just show device title, wait sealayer initialize finish");
                    if (mainView != null)
                    {
                        mainView.GetHeadView().SetHeaderTitle(LaunchParamters.GetInstance().DeviceName);
                        // SmartView device types keep the folder path bar; all other types clear
                        // it before the loading screen. For launch type 1, onSealInitCallback
                        // later calls deviceChage to finish the work.
                        if (LaunchParamters.GetInstance().DeviceType != Device.DEVICE_TYPE_MOBILE_SMARTVIEW && LaunchParamters.GetInstance().DeviceType != Device.DEVICE_TYPE_PC_SMARTVIEW)
                        {
                            mainView.GetFolderPathView().ResetAllPath();
                        }
                        mainView.showLoading();
                    }
                   
                }
                else 
                {
                    // With the backend ready, deviceChage reloads the content at once; its
                    // argument is ignored.
                    deviceChage(0);
                    EventMediator.Trigger("SetEdenSource");
                    Vconf.SetString("memory/mycontents/status", "on");
                    Logger.E(" reset photo/Video player  ");
                    LaunchApp.PreloadingPhotoPlayer();
                    LaunchApp.PreloadingVideoPlayer();
                }

            }
            else
            {
                Logger.E("Same device , need terminate player, then preloading again");
                EventMediator.Trigger("ExitEdit");
                LaunchApp.PreloadingPhotoPlayer();
                LaunchApp.PreloadingVideoPlayer();
                EventMediator.Trigger("SetEdenSource");
            }

        }

        /// <summary>
        /// This helper and the two below only trigger an event each; the views listening for that
        /// event do the hiding.
        /// </summary>
        private void hideMusicPlayer()
        {
            Logger.E("hideMusicPlayer");
            EventMediator.Trigger("ExitMusicplayer");
        }

        private void hideDmrView()
        {
            Logger.E("hideDmrView");
            EventMediator.Trigger("DmrPlayerHide");
        }

        private void hideContentView()
        {
            Logger.E("hideContentView");
            EventMediator.Trigger("HideMain");
        }

        /// <summary>
        /// Handles a DMR play request: hides the browser and the music player, leaves edit mode,
        /// hides popups, fills the music player parameters and copies the request extras into a
        /// JSON object. An already open DMR player receives it through DmrPlayNewSong; otherwise
        /// MusicPlayerDmrView is opened with it as its parameter.
        /// </summary>
        private void enterDmrMusicPlayer(AppControl.ExtraDataCollection dataCollection)
        {
            String paramter = "";
            Logger.E(" enterDmrMusicPlayer ");
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.DMR_REQUEST_LAUNCH);
            if (AppStatus.GetInstance().IsContentBrowserExist)
            {
                hideContentView();
            }
            if (AppStatus.GetInstance().IsContentMusicPlayerExist ||
                AppStatus.GetInstance().IsMusicPlayerAppExist)
            {
                hideMusicPlayer();
            }
            EventMediator.Trigger("HideMain");
            EventMediator.Trigger("ExitEdit");
            EventMediator.Trigger("HidePopup");

            /* reset last service in order to clear eden source */
            Vconf.SetString("memory/volt/last_service", "app-source");

            setLaunchMusicPlayerParamters(dataCollection);
            // Some keys are renamed on the way: thumbnailUri becomes thumbnailurl and uri becomes
            // url, while the other keys keep their names.
            var jsonData = new LitJson.JsonData();
            dataCollection.TryGet("called_app", out paramter);
            jsonData["called_app"]  =   paramter;

            paramter = "";
            dataCollection.TryGet("album", out paramter);
            jsonData["album"]       =   paramter;

            paramter = "";
            dataCollection.TryGet("thumbnailUri", out paramter);
            jsonData["thumbnailurl"] = paramter;

            paramter = "";
            dataCollection.TryGet("title", out paramter);
            jsonData["title"]       =   paramter;

            paramter = "";
            dataCollection.TryGet("artist", out paramter);
            jsonData["artist"]      =   paramter;

            paramter = "";
            dataCollection.TryGet("uri", out paramter);
            jsonData["url"]         =   paramter;

            paramter = "";
            dataCollection.TryGet("playerInstanceId", out paramter);
            jsonData["playerInstanceId"] = paramter;

            paramter = "";
            dataCollection.TryGet("fileSize", out paramter);
            jsonData["fileSize"]    =   paramter;

            paramter = "";
            dataCollection.TryGet("creationDate", out paramter);
            jsonData["creationDate"] =  paramter;

            paramter = "";
            dataCollection.TryGet("startingTimePosition", out paramter);
            jsonData["startingTimePosition"] =  paramter;

            if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                EventMediator.Trigger("DmrPlayNewSong", jsonData);
            }
            else
            {
                ViewInfo viewInfo2 = new ViewInfo();
                viewInfo2.navigateViewInfo.ParentView = this.RootView;
                viewInfo2.navigateViewInfo.IsDestroyView = true;
                viewInfo2.currentViewInfo.Parameter = jsonData;
                MyContents.Common.Router.GetInstance().Navigate("MusicPlayerDmrView", viewInfo2);
            }
            
            // Set after the branch, so the test above still sees whether a DMR player existed
            // before this request.
            AppStatus.GetInstance().IsDMRMusicPlayerExist = true;
        }

        /// <summary>
        /// Opens the USB music player: hides the other views, fills the music player parameters,
        /// builds the url, title and artist JSON, sets the mount path from device_path or from the
        /// music url, and opens MusicPlayerView as a view that is destroyed on leave.
        /// </summary>
        private void enterMusicPlayer(AppControl.ExtraDataCollection dataCollection)
        {
            String paramter = "";
            string url = "";
            Logger.E("enterMusicPlayer");
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.USB_LAUNCHER_PLAY_MUSIC);
            EventMediator.Trigger("ExitEdit");
            if (AppStatus.GetInstance().IsContentBrowserExist)
            {
                hideContentView();
            }
            if (AppStatus.GetInstance().IsContentMusicPlayerExist)
            {
                hideMusicPlayer();
            }
            if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                hideDmrView();
            }
            EventMediator.Trigger("HideMain");
            setLaunchMusicPlayerParamters(dataCollection);
            LitJson.JsonData dataCache = new LitJson.JsonData();
            dataCollection.TryGet("called_app", out paramter);
            dataCache["called_app"] = paramter;

            paramter = "";
            dataCollection.TryGet("music_url", out paramter);
            dataCache["url"] = paramter;
            // Kept so the mount path can be derived from it when device_path is absent.
            url = paramter;

            paramter = "";
            dataCollection.TryGet("music_title", out paramter);
            dataCache["title"] = paramter;

            paramter = "";
            dataCollection.TryGet("music_artist", out paramter);
            dataCache["artist"] = paramter;

            paramter = "";
            if (dataCollection.TryGet("device_path", out paramter))
            {
                MyContents.Musicplayer.LaunchParamters.GetInstance().MountPath = paramter;
            }
            else
            {
                // The mount path is taken as the first three folder levels of the url, measured by
                // counting characters up to the fourth '/'.
                int index = 0;
                string path = url;
                int consume = 0;
                try
                {
                    // Each pass cuts the text up to and including the next '/' and adds that
                    // length to consume. Example: url "/a/bb/ccc/dd/song.mp3" gives consume 1, 3,
                    // 6, 10, so mountPath below is "/a/bb/ccc". When no '/' is left, IndexOf gives
                    // -1, Substring(0) keeps the text and consume stays the same; for "/a/b" the
                    // result is "/a".
                    for (int i = 0; i < 4; i++)
                    {
                        Logger.E("enterMusicPlayer  path : " + path);
                        index = path.IndexOf('/');
                        Logger.E("enterMusicPlayer index:" + index);
                        path = path.Substring(index + 1);
                        consume += index + 1;
                    }
                     
                }
                catch(Exception e)
                {
                    Logger.E("enterMusicPlayer  get mount path error:" + e.Message);
                }
                // consume - 1 drops the trailing '/'. A null url throws inside the loop and is
                // caught with consume at 0, and a url with no '/' also leaves consume at 0; both
                // give an empty mount path.
                string mountPath = consume > 0 ? url.Substring(0, consume - 1) : "";
                Logger.E("enterMusicPlayer mountPath:" + mountPath);
                MyContents.Musicplayer.LaunchParamters.GetInstance().MountPath = mountPath;

            }

            ViewInfo viewInfo = new ViewInfo();
            viewInfo.navigateViewInfo.ParentView = this.RootView;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            viewInfo.currentViewInfo.Parameter = dataCache;
            Common.Router.GetInstance().Navigate("MusicPlayerView", viewInfo);

            // Saved after navigation, so it holds whatever has focus once MusicPlayerView is open.
            LastfocusedView = SAFFocusMgr.GetInstance().GetFocus();
            Logger.E("[MusicPlayer] reset LastfocusedView: " + LastfocusedView);

            AppStatus.GetInstance().IsMusicPlayerAppExist = true;
        }

        /// <summary>
        /// Reloads the browser for the device in LaunchParamters, and does nothing while
        /// preloading. Shows loading, disables the menu and maps category_type and content_type to
        /// the footer's sort and filter indexes. Then it either only updates and shows the main
        /// view while the backend is not ready, or runs the full onEnterMyContentReset.
        /// </summary>
        private void deviceChage(object o)
        {
            Logger.E("app framework deviceChage");
            if (Common.Global.GetInstance().Preloading)
            {
                Logger.E("app framework deviceChage  preloading");
                return;
            }

            EventMediator.Trigger("OnDeviceChange");
            Mainview.MainView MainView = Common.Global.GetInstance().MainViewInstance;
            if (MainView != null)
            {
                MainView.showLoading();
            }
            MenuController.DisableMenu();
            Logger.E("deviceChage SortByType: " + LaunchParamters.GetInstance().SortByType);
            // Title-style categories give sort index 0, date gives 1, and channel name or number
            // give 2; any other non-empty value leaves the index unchanged, and an empty value
            // resets it to 0.
            if (!String.IsNullOrEmpty(LaunchParamters.GetInstance().SortByType))
            {
                if (LaunchParamters.GetInstance().SortByType.Equals("CATEGORY-FOLDER-TITLE") ||
                LaunchParamters.GetInstance().SortByType.Equals("CATEGORY-UHD-FOLDER-WITHUPFOLDER"))
                {
                    Logger.E(" deviceChage set sort by to Title");
                    if (MainView != null)
                    {
                        MainView.GetFootView().SortByLastIndex = 0;
                    }
                }
                else if (LaunchParamters.GetInstance().SortByType.Equals("CATEGORY-FOLDER-DATE"))
                {
                    Logger.E(" deviceChage set sort by to Date");
                    if (MainView != null)
                    {
                        MainView.GetFootView().SortByLastIndex = 1;
                    }
                }
                else if (LaunchParamters.GetInstance().SortByType.Equals("CATEGORY-FOLDER-CHANNEL_NAME") ||
                    LaunchParamters.GetInstance().SortByType.Equals("CATEGORY-FOLDER-CHANNEL_NUM"))
                {
                    Logger.E(" deviceChage set sort by to ch");
                    if (MainView != null)
                    {
                        MainView.GetFootView().SortByLastIndex = 2;
                    }
                }
            }
            else
            {
                if (MainView != null)
                {
                    Logger.E(" deviceChage set sort by to Title");
                    MainView.GetFootView().SortByLastIndex = 0;
                }
            }

            // An empty FilterByType leaves the filter index as it was, for example 0 from
            // enterContentBrowser.
            if (!String.IsNullOrEmpty(LaunchParamters.GetInstance().FilterByType))
            {
                if (MainView != null)
                {
                    MainView.GetFootView().FilterByLastIndex = getFilteByIndex(LaunchParamters.GetInstance().FilterByType);
                }
            }
           

            if (!Global.GetInstance().SealInitDone)
            {
                Logger.E("[deviceChange]to do first launch");
                if (MainView != null)
                {
                    MainView.Update(1);
                    MainView.ShowView();
                }   
            }
            else
            {
                Logger.E("[deviceChange]enter mycontents reset");
                onEnterMyContentReset();
            }

            // Cleared so FocusIn does not restore a view from the device that was shown before.
            LastfocusedView = null;
        }

        /// <summary>
        /// Rebuilds the browser state for the current device. It writes the status, sets the
        /// picture mode back to normal when a music player exists, clears the media id and path
        /// stacks and refills them from SpecialPath and FolderPathList. It then pops the router
        /// stack down to one view and opens the content view chosen by device type and filter.
        /// </summary>
        private void onEnterMyContentReset()
        {
            Logger.E("onEnterMyContentReset  ");

            MyContentsUtility.GetInstance().WriteMycontentStatusBD();

            if (AppStatus.GetInstance().IsContentMusicPlayerExist ||
                AppStatus.GetInstance().IsMusicPlayerAppExist ||
                AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                MyContents.Musicplayer.SealStaticApi.SetPictureNormal();
            }

            Vconf.SetString("db/player/shareinfo", "");

            Mainview.MainView MainView = Common.Global.GetInstance().MainViewInstance;
           
            if (MainView != null)
            {
                Logger.E(" onEnterMyContentReset mainView is not null!");
                MainView.Update(1);
            }
            else
            {
                Logger.E(" onEnterMyContentReset mainView is null!");
            }


            Global.GetInstance().ClearMediaIdStack();
            Global.GetInstance().ClearPathStack();
            Logger.E("onEnterMyContentReset SpecialPath : " + LaunchParamters.GetInstance().SpecialPath);
            // Example: "A/B/C" pushes A and B inside the loop and C after it, each also sent as
            // EventTypeAddFolderPath, and CurrentPath gains "/A/B/C". A path with no '/' pushes
            // only itself.
            if (!string.IsNullOrEmpty(LaunchParamters.GetInstance().SpecialPath))
            {
                string path = LaunchParamters.GetInstance().SpecialPath;
                int index = -1;
                index = path.IndexOf('/');
                while (index >= 0)
                {
                    string node = path.Substring(0, index);
                    Global.GetInstance().PushPath(node);
                    EventMediator.Trigger("EventTypeAddFolderPath", node);
                    path = path.Substring(index + 1);
                    index = path.IndexOf('/');
                }
                Global.GetInstance().PushPath(path);
                EventMediator.Trigger("EventTypeAddFolderPath", path);

                Global.GetInstance().CurrentPath = Global.GetInstance().CurrentPath + "/" + LaunchParamters.GetInstance().SpecialPath;
            }
            
            if (!string.IsNullOrEmpty(LaunchParamters.GetInstance().FolderPathList))
            {
                // FolderPathList is JSON taken from the last_info key: folder_id_list and
                // folder_name_list are themselves JSON strings and are parsed a second time. The
                // counts drive the loops, so they must not exceed the lengths of the lists.
                LitJson.JsonData dataCache = LitJson.JsonMapper.ToObject(LaunchParamters.GetInstance().FolderPathList);
                Logger.E("folderPathList:  " + dataCache.ToString());

                int folderPathListCount = int.Parse(dataCache["folder_id_count"].ToString());
                Logger.E("folderPathList folderPathListCount: " + folderPathListCount);

                
                string mediaIdList = dataCache["folder_id_list"].ToString();
                LitJson.JsonData mediaListJson = LitJson.JsonMapper.ToObject(mediaIdList);
                Logger.E(" folderPathList add folder media id to stack ");
                // Pushed from the last index down to 0: with ids [x, y, z] the pushes are z, y, x,
                // so x is pushed last.
                for (int i = folderPathListCount - 1; i >= 0; i--)
                {
                    Logger.E("folderPathList media id: " + mediaListJson[i]);
                    Global.GetInstance().PushMediaId(mediaListJson[i].ToString());
                }

                // Folder names come from the JSON only when SpecialPath is empty, so the two
                // sources never both fill the path stack.
                if (string.IsNullOrEmpty(LaunchParamters.GetInstance().SpecialPath))
                {
                    int folderNameListCount = int.Parse(dataCache["folder_name_count"].ToString());
                    Logger.E("folderPathList folderNameListCount: " + folderNameListCount);


                    string mediaNameList = dataCache["folder_name_list"].ToString();
                    LitJson.JsonData mediaNameListJson = LitJson.JsonMapper.ToObject(mediaNameList);
                    Logger.E(" folderPathList add folder name to stack ");
                    for (int i = folderNameListCount - 1; i >= 0; i--)
                    {
                        Logger.E("folderPathList media id: " + mediaNameListJson[i]);
                        Global.GetInstance().PushPath(mediaNameListJson[i].ToString());
                        EventMediator.Trigger("EventTypeAddFolderPath", mediaNameListJson[i].ToString());
                    }
                }
            }
            
            if(MainView != null)
            {
                MainView.ShowView();
            }

            var viewCount = MyContents.Common.Router.GetInstance().GetViewStackDep();
            Logger.E(" onEnterMyContentReset viewCount:" + viewCount);

            // Keeps the bottom view: with a stack depth of 3 this calls Back twice, and with a
            // depth of 0 or 1 it is not called at all.
            for (int i = 0; i < viewCount - 1; i++)
            {
                Logger.E(" remvoe view  ");
                MyContents.Common.Router.GetInstance().Back();
            }

            EventMediator.Trigger("ClearInfor");
            /* Show New device Contents. */
            Logger.E(" Show New device Contents. ");
            // SmartView device types open no content view here; every other type opens one under
            // the main view.
            if (LaunchParamters.GetInstance().DeviceType != Device.DEVICE_TYPE_MOBILE_SMARTVIEW && LaunchParamters.GetInstance().DeviceType != Device.DEVICE_TYPE_PC_SMARTVIEW) //dlna
            {
                ViewInfo viewInfo7 = new ViewInfo();
                viewInfo7.navigateViewInfo.IsDestroyView = true;
                viewInfo7.navigateViewInfo.IsReplaceHistory = false;
                // If MainView is null, the cast gives a null ParentView.
                viewInfo7.navigateViewInfo.ParentView = (View)MainView;
              
                Logger.E("Show New device Contents.DeviceType: " + LaunchParamters.GetInstance().DeviceType);
                // For PTP devices, device events are registered before the IsGear360 check; a
                // failure there is only logged and the check still runs. With no filter, a Gear360
                // opens AllContentView and any other PTP device opens PhotoContentView; with a
                // filter, both use getViewType.
                if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)
                {
                    try
                    {
                        DeviceProvider.GetInstance().RegisterDeviceEvent();
                        Logger.E("onEnterMyContentReset to get all device ");
                    }
                    catch(Exception e)
                    {
                        Logger.E("onEnterMyContentReset error:   " + e.Message);
                    }


                    if (DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress, LaunchParamters.GetInstance().PtpBus))
                    {
                        Logger.I("[AppFrameWork] IsGear360 true");
                        //360 gear filtertype 
                        if (String.IsNullOrEmpty(LaunchParamters.GetInstance().FilterByType))
                        {
                            Logger.E("onEnterMyContentReset call viewtype is null");
                            MyContents.Common.Router.GetInstance().Navigate("AllContentView", viewInfo7);
                        }
                        else
                        {
                            string viewtype = getViewType(LaunchParamters.GetInstance().FilterByType);
                            Logger.E("onEnterMyContentReset call viewtype is not null");
                            MyContents.Common.Router.GetInstance().Navigate(viewtype, viewInfo7);
                        }
                    }
                    else
                    {
                        Logger.I("[AppFrameWork] Is not Gear360, request photo content view");
                        if (String.IsNullOrEmpty(LaunchParamters.GetInstance().FilterByType))
                        {
                            Logger.E("onEnterMyContentReset call viewtype is null");
                            MyContents.Common.Router.GetInstance().Navigate("PhotoContentView", viewInfo7);
                        }
                        else
                        {
                            string viewtype = getViewType(LaunchParamters.GetInstance().FilterByType);
                            Logger.E("onEnterMyContentReset call viewtype is not null");
                            MyContents.Common.Router.GetInstance().Navigate(viewtype, viewInfo7);
                        }
                    }
                }
                else
                {
                    if (String.IsNullOrEmpty(LaunchParamters.GetInstance().FilterByType))
                    {
                        Logger.E("onEnterMyContentReset call viewtype is null");
                        MyContents.Common.Router.GetInstance().Navigate("AllContentView", viewInfo7);
                    }
                    else
                    {
                        string viewtype = getViewType(LaunchParamters.GetInstance().FilterByType);
                        Logger.E("onEnterMyContentReset call viewtype is not null");
                        MyContents.Common.Router.GetInstance().Navigate(viewtype, viewInfo7);
                    }
                }
            }

        }

        /// <summary>
        /// Maps a content_type value to a footer filter index: FOLDER 0, VIDEO 1, IMAGE 2, MUSIC 3,
        /// PVR 4, anything else 0. filterBy must not be null; deviceChage checks IsNullOrEmpty
        /// before calling.
        /// </summary>
        private int getFilteByIndex(string filterBy)
        {
            int filterIndex = 0;
            if (filterBy.Equals("CONTENT-FOLDER"))
            {
                filterIndex = 0;
            }
            else if (filterBy.Equals("CONTENT-IMAGE"))
            {
                filterIndex = 2;
            }
            else if (filterBy.Equals("CONTENT-MUSIC"))
            {
                filterIndex = 3;
            }
            else if (filterBy.Equals("CONTENT-VIDEO"))
            {
                filterIndex = 1;
            }
            else if (filterBy.Equals("CONTENT-PVR"))
            {
                filterIndex = 4;
            }
            Logger.E("getFilteByIndex: " + filterIndex);
            return filterIndex;
        }

        /// <summary>
        /// Maps the same content_type values to router view names; CONTENT-FOLDER and any unknown
        /// value give AllContentView.
        /// </summary>
        private string getViewType(string filterBy)
        {
            string viewType = "AllContentView";
            if (filterBy.Equals("CONTENT-FOLDER"))
            {
                viewType = "AllContentView";
            }
            else if (filterBy.Equals("CONTENT-IMAGE"))
            {
                viewType = "PhotoContentView";
            }
            else if (filterBy.Equals("CONTENT-MUSIC"))
            {
                viewType = "MusicContentView";
            }
            else if (filterBy.Equals("CONTENT-VIDEO"))
            {
                viewType = "VideoContentView";
            }
            else if (filterBy.Equals("CONTENT-PVR"))
            {
                viewType = "RecordContentView";
            }
            return viewType;
        }

        /// <summary>
        /// Called when the app gains focus. With a music player open, it either shows a popup or,
        /// when enterContentBrowser cleared ReturnKeyFromSource, sets the flag again and goes Back
        /// out of the player view. Focus then goes to the DMR view if one exists, and otherwise to
        /// the view saved by FocusOut.
        /// </summary>
        public void FocusIn()
        {
            Logger.E("[AppFrameWork]MyContent FocusIn ");
            MyContents.Common.Global.GetInstance().FocusFlag = true;
            Vconf.SetString("memory/mycontents/status", "on");

            if (AppStatus.GetInstance().IsContentMusicPlayerExist||
                AppStatus.GetInstance().IsMusicPlayerAppExist)
            {
                Logger.E("[AppFrameWork]MyContent FocusIn show musicplayer skip popup ");

                // True is the resting value; only enterContentBrowser sets it to false, and the
                // else branch sets it back, so each clearing causes exactly one Back.
                if (MyContents.Common.Global.GetInstance().ReturnKeyFromSource)
                {
                    EventMediator.Trigger("ShowPopup");
                }
                else
                {
                    MyContents.Common.Global.GetInstance().ReturnKeyFromSource = true;
                    MyContents.Common.Logger.E("[AppFrameWork] FocusIn to exit musicplayview");
                    MyContents.Common.Router.GetInstance().Back();
                    MyContents.Common.Logger.End("[AppFrameWork] FocusIn  back current musicplayer view end");
                }
                EventMediator.Trigger("WriteMusicPlayerstatus");

            }
            else
            {
                MyContentsUtility.GetInstance().WriteMycontentStatus("on", LaunchParamters.GetInstance().DeviceName, LaunchParamters.GetInstance().DeviceTypeValue);
            }

            if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                Logger.E("set focus to DMR View ");
                EventMediator.Trigger("DmrSetfocus");
            }
            else
            {
                try
                {
                    // Null after deviceChage, so the new device's views keep whatever focus they
                    // set.
                    if (LastfocusedView != null)
                    {
                        Logger.E("FocusIn @ set focus on LastfocusedView: " + LastfocusedView);
                        SAFFocusMgr.GetInstance().SetFocus(LastfocusedView);
                    }
                }catch(Exception e)
                {
                    Logger.E("AppFrameWork @ Active error: " + e.Message);
                }
            }           
        }

        /// <summary>
        /// Counterpart of FocusIn: hides popups and writes the off status, then saves the focused
        /// view before clearing focus. The save must come before ClearFocus, or there would be
        /// nothing to restore.
        /// </summary>
        public void FocusOut()
        {
            Logger.E(" MyContent FocusOut ");
            //hide popup
            Logger.E(" MyContent FocusOut  HIDE_POPUP");
            MyContents.Common.Global.GetInstance().FocusFlag = false;
            EventMediator.Trigger("HidePopup");

            MyContentsUtility.GetInstance().WriteMycontentStatus("off", LaunchParamters.GetInstance().DeviceName, LaunchParamters.GetInstance().DeviceTypeValue);
            try
            {
                Vconf.SetString("memory/mycontents/status", "off");
            }
            catch (Exception e)
            {
                Logger.E("AppframeWork.cs @ DeActive exception error:  " + e.Message);
            }
            //save focus view
            Logger.E(" MyContent FocusOut  GetFocus");
            LastfocusedView = SAFFocusMgr.GetInstance().GetFocus();
            Logger.E("FocusOut @ LastfocusedView: " + LastfocusedView);

            // clear focus
            Logger.E(" MyContent FocusOut ClearFocus ");
            SAFFocusMgr.GetInstance().ClearFocus();
        }

        /// <summary>
        /// Hides the app and gives up what it holds in the background: the PlayBack key grab, the
        /// on status, and the disabled menu, which is enabled again. BlockFlag stays true until
        /// OnResume. On BD devices the OLED text and the auto power-off key are written too, inside
        /// a try so a failure does not stop the DMR notice below.
        /// </summary>
        public void OnPause()
        {
            Logger.E("[AppFrameWork]OnPause para: ");
            Window.Instance.UnGrabKey("XF86PlayBack", TVKeyGrabModes.OverrideExclusive);
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.PAUSE);
            MyContentsUtility.GetInstance().WriteMycontentStatus("off", LaunchParamters.GetInstance().DeviceName, LaunchParamters.GetInstance().DeviceTypeValue);
            Global.GetInstance().BlockFlag = true;
            
            RootView.Hide();
            if (AppStatus.GetInstance().IsContentMusicPlayerExist ||
               AppStatus.GetInstance().IsMusicPlayerAppExist)
            {
                // The Seal player is paused only when a music player exists; the browser alone has
                // nothing to pause here.
                Tizen.TV.Service.Seal.SealPlayer.Pause();
                RootView.Hide();
            }

            try
            {
                if (MyContentsUtility.GetInstance().IsBdDevice())
                {
                    if (AppStatus.GetInstance().IsContentMusicPlayerExist ||
                        AppStatus.GetInstance().IsMusicPlayerAppExist)
                    {
                        Logger.E("AppframeWork.cs writePlayStatusBD It is BD device write oled_text PAUSE");
                        Vconf.SetString("memory/system/oled_text", "PAUSE");
                    }
                    Vconf.SetString("memory/screensaver/autopoweroffdisable", "");
                    Logger.E("AppframeWork.cs Set Vconf auto power off NULL");

                }
                Vconf.SetString("memory/mycontents/status", "off");
                MenuController.EnableMenu();
            }
            catch (Exception e)
            {
                Logger.E("AppframeWork.cs @ OnPause error: " + e.Message);
            }


            if (AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                Logger.E(" MyContent Pause DMR view ");
                EventMediator.Trigger("DmrPlayerFiledone", 3);
            }

        }

        /// <summary>
        /// Undoes OnPause: shows the view, clears BlockFlag and grabs the PlayBack key again. With
        /// a music player open, it resumes that player. Otherwise it disables the browser menu,
        /// writes the on status, and either runs ResumeFromPlayer when PauseType is 1, then saves
        /// focus and resets the type to 0, or clears the shareinfo key. In that browser case the
        /// photo and video players are preloaded again.
        /// </summary>
        public void OnResume()
        {
            Logger.E("OnResume para: ");
            Logger.E(" MyContent Resume show view ");
            RootView.Show();
            MyContentsUtility.GetInstance().WriteMycontentStatusBD();
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.RESUME);
            Global.GetInstance().BlockFlag = false;
            Window.Instance.GrabKey("XF86PlayBack", TVKeyGrabModes.OverrideExclusive);

            if (MyContentsUtility.GetInstance().IsBdDevice())
            {
                if (AppStatus.GetInstance().IsContentMusicPlayerExist ||
                    AppStatus.GetInstance().IsMusicPlayerAppExist)
                {
                    Logger.E("AppframeWork.cs writePlayStatusBD It is BD device write oled_text PAUSE");
                    Vconf.SetString("memory/system/oled_text", "PLAY");
                }
                // On BD devices the app id is written to the auto power-off key, and OnPause
                // empties it again.
                Vconf.SetString("memory/screensaver/autopoweroffdisable", "com.quavilor.tv.mycontents");
                Logger.E("AppframeWork.cs Set Vconf auto power off com.quavilor.tv.mycontents");
            }


            if (AppStatus.GetInstance().IsContentMusicPlayerExist||
                AppStatus.GetInstance().IsMusicPlayerAppExist)
            {
                RootView.Show();
                Musicplayer.MenuController.disableMusicPlayerMenu();
                EventMediator.Trigger("MusicplayerResume");
            }
            else
            {
                MenuController.DisableMenu();
                MyContentsUtility.GetInstance().WriteMycontentStatus("on", LaunchParamters.GetInstance().DeviceName, LaunchParamters.GetInstance().DeviceTypeValue);
                if (Global.GetInstance().PauseType == 1)
                {
                    Logger.E("[AppFrameWork] OnResume will resume from player");
                    StreamLineLog.Start(184, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "RESUME_FROM_PLAYER");
                    EventMediator.Trigger("ResumeFromPlayer");
                    StreamLineLog.End(184);
                    LastfocusedView = SAFFocusMgr.GetInstance().GetFocus();
                    Logger.E("[AppFrameWork] reset LastfocusedView: " + LastfocusedView);
                    Global.GetInstance().PauseType = 0;
                }
                else
                {
                    Vconf.SetString("db/player/shareinfo", "");
                }
               
                LaunchApp.PreloadingPhotoPlayer();
                LaunchApp.PreloadingVideoPlayer();
            }

            // The Eden source is set again only in the two active states checked here.
            if (MyContentsStatusMachine.GetCurrentStatus() == StatusMachine_Status.BROWSER_ACITVE ||
               MyContentsStatusMachine.GetCurrentStatus() == StatusMachine_Status.CONTENT_MUSICPLAYER_ACITVE)
            {
                EventMediator.Trigger("SetEdenSource");
            }
        }

        /// <summary>
        /// Sends one KPI record for the visit, then tears down in this order: voice control, the
        /// OnProcessTerminated event, the backend connections that were opened, the key grab, the
        /// four event handlers from OnCreate, the preloaded player apps and the Seal objects.
        /// </summary>
        public void OnTerminate()
        {
            Logger.E("AppFrameWork  OnTerminate");
            //add kpi send ope num
            string appMode = LaunchParamters.GetInstance().CalledApp;
            int type = LaunchParamters.GetInstance().DeviceType;
            string deviceType = Common.Global.GetInstance().getDeviceTypeString(type);
            string deviceContent = deviceType;
            string entryPoint = LaunchParamters.GetInstance().EntryPoint;
            string startTime = "";
            string endTime = "";
            pageEndTime = DateTime.Now.ToLocalTime();
            endTimeStr = pageEndTime.ToString();
            startTime = startTimeStr;
            endTime = endTimeStr;

            int depalyTime;
            // Rounds the duration up to whole seconds: 12.3 seconds gives sec 12 and a reported
            // 13, while exactly 12.0 stays 12.
            double seconds = (pageEndTime - pageStartTime).TotalSeconds;
            int sec = (int)seconds;
            Logger.I("[AppFrameWork] seconds = " + seconds + ", sec = " + sec);
            if (seconds > sec)
            {
                depalyTime = sec + 1;
            }
            else
            {
                depalyTime = sec;
            }

            string featureID = "B_HOME";
            string pageID = "PG001";
            // Fields are joined as "pp=...; dv=...; con=...; ent=...; st=...; et=...; du=13". con
            // always equals dv because deviceContent is the same string as deviceType.
            string extraInfo = "pp=" + appMode + "; dv=" + deviceType + "; con=" + deviceContent +
                    "; ent=" + entryPoint + "; st=" + startTime + "; et=" + endTime + "; du=" + depalyTime;
            KpiLogger.Instance.Send(featureID, pageID, extraInfo);

            try
            {
                Logger.E("AppFrameWork  to release voiceControl info");
                MyContents.Common.VoiceControl.Deinitialize();
            }
            catch (Exception e)
            {
                Logger.E("AppFrameWork OnTerminate VoiceControl.Deinitialize error: " + e.Message);
            }

            EventMediator.Trigger("OnProcessTerminated");

            // Each CSF disconnect runs only for a part that AppStatus records as opened.
            if (AppStatus.GetInstance().IsContentBrowserExist)
            {
                SealWrap.GetInstance().DisconnectCsf();
            }
            if (AppStatus.GetInstance().IsContentMusicPlayerExist)
            {
                Musicplayer.SealWrap.GetInstance().DisconnectCsf();
            }

            Window.Instance.UnGrabKey("XF86PlayBack", TVKeyGrabModes.OverrideExclusive);
           
            EventMediator.Remove("DeviceChange", deviceChage);
            EventMediator.Remove("SetLastFocus", setlastfocus);
            EventMediator.Remove("GetLastFocus", getlastfocus);
            EventMediator.Remove("BixbyChangeUsb", onBixbyChangeUsb);

            LaunchApp.TerminateApp("org.tizen.mycontent-photo-player-tv");
            LaunchApp.TerminateApp("org.tizen.mycontent-video-player-tv");

            MenuController.EnableMenu();
            SealCsf.Destroy();
            SealPlayer.Destroy();
            SealDmr.Destroy();
            Logger.E("OnTerminate para: Destroy");
        }

        public void OnLowMemory(LowMemoryEventArgs e)
        {
        }

        public void OnLocaleChanged(LocaleChangedEventArgs e)
        {
        }

        /// <summary>
        /// Classifies a DLNA device by markers in its name and returns a display name without the
        /// marker part. Example: "Phone_SVMA" gives DEVICE_DLNA_MOBILE and name "Phone", and
        /// "LaptopSmartView/Windows" gives DEVICE_DLNA_SMART_VIEW and name "Laptop". A name with no
        /// marker keeps DEVICE_DLNA and its full text. deviceName must not be null.
        /// </summary>
        private int getDLNADeviceTypeAndName(string deviceName, out string name)
        {
            int deviceType= LaunchParamters.DEVICE_DLNA;  //4
            int find = -1;
            name = deviceName;

            // The markers are tested in this order, so a name that contains both SVMA and SVP is
            // classed as mobile.
            if((deviceName.LastIndexOf("SVMA")!= -1))
            {
                deviceType = LaunchParamters.DEVICE_DLNA_MOBILE;
                find = deviceName.LastIndexOf('_');
                if(find > -1)
                {
                    name =deviceName.Substring(0, find);
                }
            }
            else if (deviceName.LastIndexOf("SVMI") != -1)
            {
                deviceType = LaunchParamters.DEVICE_DLNA_MOBILE;
                find = deviceName.LastIndexOf('_');
                if (find > -1)
                {
                    name = deviceName.Substring(0, find);
                }
            }
            else if (deviceName.LastIndexOf("SVP") != -1)
            {
                find = deviceName.LastIndexOf("_");
                if (find > -1)
                {
                    name = deviceName.Substring(0, find);
                }
                Logger.E("");
                deviceType = LaunchParamters.DEVICE_DLNA_SMART_VIEW;
            }
            else if (deviceName.LastIndexOf("SmartView/Windows") != -1)
            {
                find = deviceName.LastIndexOf("SmartView/Windows");
                if (find > -1)
                {
                    name = deviceName.Substring(0, find);
                }
                Logger.E("");
                deviceType = LaunchParamters.DEVICE_DLNA_SMART_VIEW;
            }

            return deviceType;
        }

        /// <summary>
        /// Copies the launch extras into the browser's LaunchParamters singleton, with an empty
        /// string for most missing keys. The order matters: MountPath, DLNAId, DeviceName and
        /// FolderPathList are set before the device_type block, which reads them to set CurrentPath
        /// and DeviceType.
        /// </summary>
        private void setLaunchParamters(AppControl.ExtraDataCollection dataCollection)
        {
            string value = "";
            string preValue = "";
            // MountPath falls back from device_path to root_path to an empty string; DLNAId below
            // falls back from device_id to root_path in the same way.
            if (dataCollection.TryGet("device_path", out value))
            {
                // Only the exact text "/mnt/cdrom/" loses its trailing slash; other paths are
                // stored unchanged.
                if ("/mnt/cdrom/" == value)
                {
                    Logger.E("delete / in BD CD");
                    value = "/mnt/cdrom";
                }

                LaunchParamters.GetInstance().MountPath = value;
            }
            else
            {
                if (dataCollection.TryGet("root_path", out value))
                {
                    LaunchParamters.GetInstance().MountPath = value;
                }
                else
                {
                    LaunchParamters.GetInstance().MountPath = "";
                }
            }

            if (dataCollection.TryGet("called_app", out value))
            {
                LaunchParamters.GetInstance().CalledApp = value;
            }
            else
            {
                LaunchParamters.GetInstance().CalledApp = "";
            }

            if (dataCollection.TryGet("device_id", out value))
            {
                LaunchParamters.GetInstance().DLNAId = value;
            }
            else
            {
                if (dataCollection.TryGet("root_path", out value))
                {
                    LaunchParamters.GetInstance().DLNAId = value;
                }
                else
                {
                    LaunchParamters.GetInstance().DLNAId = "";
                }
            }

            // DeviceName must be set here before the device_type block, which rewrites it for DLNA
            // devices.
            if (dataCollection.TryGet("device_name", out value))
            {
                LaunchParamters.GetInstance().DeviceName = value;
            }
            else
            {
                LaunchParamters.GetInstance().DeviceName = "";
            }
            

            // The last_info key is used once: it is read only when the photo or video player
            // launched the browser, and then cleared, so a later launch from elsewhere does not
            // reuse it.
            if ((LaunchParamters.GetInstance().CalledApp == "org.tizen.mycontent-photo-player-tv") ||
                (LaunchParamters.GetInstance().CalledApp == "org.tizen.mycontent-video-player-tv"))
            {
                preValue = Vconf.GetString("memory/mycontents/last_info");

                LaunchParamters.GetInstance().FolderPathList = preValue;

                Vconf.SetString("memory/mycontents/last_info", "");
            }
            else
            {
                LaunchParamters.GetInstance().FolderPathList = "";
            }
            

            if (dataCollection.TryGet("content_type", out value))
            {
                LaunchParamters.GetInstance().FilterByType = value;
            }
            else
            {
                LaunchParamters.GetInstance().FilterByType = "";
            }

            if (dataCollection.TryGet("category_type", out value))
            {
                LaunchParamters.GetInstance().SortByType = value;
            }
            else
            {
                LaunchParamters.GetInstance().SortByType = "";
            }

            if (dataCollection.TryGet("media_id", out value))
            {
                LaunchParamters.GetInstance().LastMediaID = value;
            }
            else
            {
                LaunchParamters.GetInstance().LastMediaID = "";
            }

            if (dataCollection.TryGet("folder_id ", out value))
            {
                LaunchParamters.GetInstance().SpecialFolderID = value;
            }
            else
            {
                LaunchParamters.GetInstance().SpecialFolderID = "";
            }

            if (dataCollection.TryGet("special_path", out value))
            {
                LaunchParamters.GetInstance().SpecialPath = value;
            }
            else
            {
                LaunchParamters.GetInstance().SpecialPath = "";
            }
            Logger.E("setLaunchParamters special_path : " + LaunchParamters.GetInstance().SpecialPath);

            // A missing or unknown device_type leaves DeviceType, PtpBus and PtpAddress as they
            // were after the previous launch.
            if (dataCollection.TryGet("device_type", out value))
            {
                LaunchParamters.GetInstance().DeviceTypeValue = value;
                if (value == "USB" || value == "USB_PVR")
                {
                    LaunchParamters.GetInstance().DeviceType = LaunchParamters.DEVICE_USB;
                    Common.Global.GetInstance().CurrentPath = LaunchParamters.GetInstance().MountPath;
                    LaunchParamters.GetInstance().PtpBus = 0;
                    LaunchParamters.GetInstance().PtpAddress = 0;
                }
                else if (value == "DLNA")
                {
                    Common.Global.GetInstance().CurrentPath = LaunchParamters.GetInstance().DLNAId;
                    string deviceName = "";
                    LaunchParamters.GetInstance().DeviceType = getDLNADeviceTypeAndName(LaunchParamters.GetInstance().DeviceName, out deviceName);
                    LaunchParamters.GetInstance().DeviceName = deviceName;
                    LaunchParamters.GetInstance().PtpBus = 0;
                    LaunchParamters.GetInstance().PtpAddress = 0;
                    //check if is smartview
                    if (!string.IsNullOrEmpty(LaunchParamters.GetInstance().FolderPathList))
                    {
                        // When is_smartview is true the list is dropped, so onEnterMyContentReset
                        // does not rebuild folder stacks from it.
                        LitJson.JsonData dataCache = LitJson.JsonMapper.ToObject(LaunchParamters.GetInstance().FolderPathList);
                        bool isSmartView = (bool)dataCache["is_smartview"];
                        if (isSmartView)
                        {
                            LaunchParamters.GetInstance().DeviceType = LaunchParamters.DEVICE_DLNA_SMART_VIEW;
                            LaunchParamters.GetInstance().FolderPathList = "";
                        }
                    }
                }
                else if (value == "PTP")
                {
                    LaunchParamters.GetInstance().DeviceType = LaunchParamters.DEVICE_PTP; ;
                    string paramter = "";
                    // Bus and address are stored as ints for isSameDevice and IsGear360; int.Parse
                    // throws FormatException for non-numeric text and ArgumentNullException for
                    // null.
                    dataCollection.TryGet("device_busnumber", out paramter);
                    LaunchParamters.GetInstance().PtpBus = int.Parse(paramter);
                    Logger.E("PtpBus: " + paramter);
                    dataCollection.TryGet("device_addressnumber", out paramter);
                    LaunchParamters.GetInstance().PtpAddress = int.Parse(paramter);
                    Logger.E("PtpAddress: " + paramter);
                }
                else if (value =="SMARTVIEW" || value == "PC_SMARTVIEW")
                {
                    LaunchParamters.GetInstance().DeviceType = LaunchParamters.DEVICE_DLNA_SMART_VIEW;
                    LaunchParamters.GetInstance().PtpBus = 0;
                    LaunchParamters.GetInstance().PtpAddress = 0;
                }
                else if (value == "BD")
                {
                    LaunchParamters.GetInstance().DeviceType = 3;
                    Common.Global.GetInstance().CurrentPath = LaunchParamters.GetInstance().MountPath;
                    LaunchParamters.GetInstance().PtpBus = 0;
                    LaunchParamters.GetInstance().PtpAddress = 0;
                }
                    

            }

            if (dataCollection.TryGet("device_image_path", out value))
            {
                LaunchParamters.GetInstance().DeviceImage = value;
            }
            else
            {
                LaunchParamters.GetInstance().DeviceImage = "";
            }
            
        }

        /// <summary>
        /// Fills the music player's own LaunchParamters singleton, which is separate from the
        /// browser's. Only USB and DLNA set DeviceType, so any other device type keeps the previous
        /// value; USB is written as the literal 1, and DLNA uses the same name parsing as the
        /// browser.
        /// </summary>
        private void setLaunchMusicPlayerParamters(AppControl.ExtraDataCollection dataCollection)
        {
            Logger.E(" AppFrameWork setLaunchMusicPlayerParamters  ");
            string value = "";
            if (dataCollection.TryGet("called_app", out value))
            {
                MyContents.Musicplayer.LaunchParamters.GetInstance().CalledApp = value;
            }
            else
            {
                MyContents.Musicplayer.LaunchParamters.GetInstance().CalledApp = "";
            }

            if (dataCollection.TryGet("device_id", out value))
            {
                MyContents.Musicplayer.LaunchParamters.GetInstance().DLNAId = value;
            }
            else
            {
                MyContents.Musicplayer.LaunchParamters.GetInstance().DLNAId = "";
            }

            if (dataCollection.TryGet("device_name", out value))
            {
                MyContents.Musicplayer.LaunchParamters.GetInstance().DeviceName = value;
            }
            else
            {
                MyContents.Musicplayer.LaunchParamters.GetInstance().DeviceName = "";
            }

            if (dataCollection.TryGet("device_type", out value))
            {
                MyContents.Musicplayer.LaunchParamters.GetInstance().DeviceTypeValue = value;
                if (value == "USB" || value == "USB_PVR")
                {
                    MyContents.Musicplayer.LaunchParamters.GetInstance().DeviceType = 1;
                }
                else if (value == "DLNA")
                {
                    string deviceName = "";
                    MyContents.Musicplayer.LaunchParamters.GetInstance().DeviceType = 
                        getDLNADeviceTypeAndName(MyContents.Musicplayer.LaunchParamters.GetInstance().DeviceName, out deviceName);
                    MyContents.Musicplayer.LaunchParamters.GetInstance().DeviceName = deviceName;
                }
            }

           

        }


        /// <summary>
        /// Chooses the launch path from the extras. A null collection, or both app_id and
        /// called_app null, returns the content browser type at once. Otherwise later checks
        /// override earlier ones: app_id dmr, then launch_type, then called_app. Example:
        /// launch_type mycontents with called_app dmr_service_app ends as the DMR type.
        /// </summary>
        private int getLaunchType(AppControl.ExtraDataCollection extraDataCollection)
        {
            int type = LaunchParamters.ENTER_MYCONTENTS;
            string launch_type = "";
            string callApp = "";
            string appId = "";
            if (extraDataCollection == null)
            {
                Logger.E("isEnterMyContents data is null, error, return 1 ");
                type = LaunchParamters.ENTER_MYCONTENTS;
                return type;
            }

            extraDataCollection.TryGet("launch_type", out launch_type);

            extraDataCollection.TryGet("called_app", out callApp);

            extraDataCollection.TryGet("app_id", out appId);

            // Only when both come back null does it return early; a missing launch_type alone does
            // not stop the checks below.
            if ((appId == null)&&(callApp == null))
            {
                Logger.E("launchAppId is null ");
                return type;
            }

            if (appId=="dmr")
            {
                type = LaunchParamters.ENTER_DMR_MUSICPLAYER;
            }

            if (launch_type == "mycontents")
            {
                type = LaunchParamters.ENTER_MYCONTENTS;
            } else if (launch_type == "dmr")
            {
                type = LaunchParamters.ENTER_DMR_MUSICPLAYER;
            }
            else if (launch_type == "music_player")
            {
                type = LaunchParamters.ENTER_USB_MUSICPLAYER;
            }

            firstScreenPkgName = MyContents.Common.MyContentsUtility.GetInstance().GetFirstScreenPkgName();
            Logger.E("[AppFrameWork]getLaunchType firstScreenPkgName: " + firstScreenPkgName);
            if (callApp == "dmr_service_app" || 
                callApp == "org.tizen.search-all")
            {
                type = LaunchParamters.ENTER_DMR_MUSICPLAYER;
                LaunchParamters.GetInstance().EntryPoint = "Launcher";
            }
            else if (callApp == "org.tizen.usb-launcher-tv" ||
                callApp == "org.tizen.browser")
            {
                // From the USB launcher or the browser, whether music_url is present decides
                // between the music player and the content browser.
                string value = "";
                extraDataCollection.TryGet("music_url", out value);
                if (value == "" || value == null)
                {
                    type = LaunchParamters.ENTER_MYCONTENTS;
                }
                else
                {
                    type = LaunchParamters.ENTER_USB_MUSICPLAYER;
                }
                LaunchParamters.GetInstance().EntryPoint = "Launcher";
            }
            else if (callApp == firstScreenPkgName ||
                callApp == "usb-provider")
            {
                // EntryPoint is only set in these called_app branches; for other callers it keeps
                // its earlier value for the ent= field in OnTerminate.
                type = LaunchParamters.ENTER_MYCONTENTS;
                LaunchParamters.GetInstance().EntryPoint = "Smart Hub";
            }
            
            return type;
        }

        /// <summary>
        /// Tells whether the request names the device already stored in LaunchParamters, comparing
        /// DLNA ids, mount paths or PTP bus and address.
        /// </summary>
        private bool isSameDevice(AppControl.ExtraDataCollection dataCollection)
        {
            bool isSame = false;
            string preValue = "";
            string deviceType = "";

            Logger.E("isSameDevice");
            try
            {
                dataCollection.TryGet("device_type", out deviceType);
            }catch(Exception error)
            {
                Logger.E("[AppFrameWork] isSameDevice error: " + error.Message);
            }

            // Only DLNA, USB, BD and PTP requests can match; any other type, such as SMARTVIEW,
            // always counts as a new device. Keys fall back from device_id or device_path to
            // root_path, as in setLaunchParamters.
            if (deviceType == "DLNA")
            {
                if (dataCollection.TryGet("device_id", out preValue))
                {
                    if (LaunchParamters.GetInstance().DLNAId == preValue)
                    {
                       isSame = true;
                    }
                }
                else
                {
                    if (dataCollection.TryGet("root_path", out preValue))
                    {
                        if (LaunchParamters.GetInstance().DLNAId == preValue)
                        {
                            isSame = true;
                        }
                    }
                }
            }
            else if (deviceType == "USB" || deviceType == "BD")
            {
                if (dataCollection.TryGet("device_path", out preValue))
                {
                    if (LaunchParamters.GetInstance().MountPath == preValue)
                    {
                        isSame = true;
                    }
                }else
                {
                    if (dataCollection.TryGet("root_path", out preValue))
                    {
                        if (LaunchParamters.GetInstance().MountPath == preValue)
                        {
                            isSame = true;
                        }
                    }
                }
                    
            }
            else if (deviceType == "PTP")
            {
                string paramter = "";
                dataCollection.TryGet("device_busnumber", out paramter);
                int Bus = int.Parse(paramter);
                Logger.E("PtpBus: " + Bus);
                dataCollection.TryGet("device_addressnumber", out paramter);
                int Address= int.Parse(paramter);
                Logger.E("PtpAddress: " + Address);

                if (LaunchParamters.GetInstance().PtpBus == Bus &&
                    LaunchParamters.GetInstance().PtpAddress == Address)
                {
                    isSame = true;
                }
            }

            Logger.E("isSameDevice return value:  " + isSame.ToString());

            return isSame;
        }
        
        /// <summary>
        /// Runs the connection setup on a thread-pool task, so OnCreate goes on at once. Inside it,
        /// the scheduler, the init callback and then init are set in that order, and completion
        /// arrives in onSealInitCallback.
        /// </summary>
        private void InitSealApi()
        {
            StreamLineLog.Start(8, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "AppFrameWork.InitSealApi");
            Logger.E("InitSeal ");
            System.Threading.Tasks.Task.Run(() =>
            {
                Logger.E("run InitSeal ");
                WebsocketConnection.SetScheduler(UITaskSchedulerService.Instance.GetUITaskScheduler(), UITaskSchedulerService.Instance.GetUIThread());
                WebsocketConnection.SetCallback("SetSealInitCallback", onSealInitCallback);
                WebsocketConnection.init();
            });
            StreamLineLog.End(8);
        }


        /// <summary>
        /// Only logs the result that CsfInitDlnaService passes back.
        /// </summary>
        private void dlnaInitCallback(LitJson.JsonData InValue)
        {
            Logger.E("dlnaInitCallback InValue:" + InValue.ToString());
        }

        /// <summary>
        /// Initialises CSF, then its thumbnail cache, then the DLNA service, in that order;
        /// onSealInitCallback calls it once the backend reports ready.
        /// </summary>
        private void initCSF()
        {
            //init csf
            StreamLineLog.Start(20, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "AppFrameWork.onSealInitCallback.initCSF");
            Logger.Start("onSealInitCallback init csf");
            SealCsf.init();
            Logger.E("onSealInitCallback call SealCsf.init");
            SealCsf.ThumbnailFlashCacheInit();
            Logger.E("onSealInitCallback call .ThumbnailFlashCacheInit");
            SealCsf.CsfInitDlnaService(dlnaInitCallback);
            Logger.E("onSealInitCallback call  CsfInitDlnaService");
            Logger.End("onSealInitCallback init csf");
            StreamLineLog.End(20);
        }


        /// <summary>
        /// PVR event listener: a null value is logged and ignored; method 11 or 108 triggers
        /// AddNewRecording, and other methods do nothing. The value must carry a numeric method
        /// field for int.Parse.
        /// </summary>
        private void recordingEvent(LitJson.JsonData value)
        {
            if (value == null)
            {
                Logger.E("recordingEvent value = null");
                return;
            }

            Logger.E(" recordingEvent value:" + value.ToString());

            int method = int.Parse(value["method"].ToString());
            if (method == 11 ||
                method == 108) //108 for update event
            {
                Logger.E("recordingEvent new recording file is add, need refresh ");
                EventMediator.Trigger("AddNewRecording");
            }
        }

        /// <summary>
        /// Completion of the backend init started in InitSealApi. It sets up PVR and CSF, finishes
        /// the browser launch deferred by enterContentBrowser when luanchType is 1, and otherwise
        /// only registers device events. It returns an empty string to the caller.
        /// </summary>
        private string onSealInitCallback(LitJson.JsonData InValue)
        {
            Logger.Start("onSealInitCallback");
            // SealInitDone is set first, so deviceChage below takes the onEnterMyContentReset
            // branch and later launches skip the waiting path.
            Global.GetInstance().SealInitDone = true;
            Logger.Start("onSealInitCallback Init SealPvr");
            SealPvr.Init();
            SealPvr.AddEventListener("svc_pvr_register_result_pvr_cb", recordingEvent);
            initCSF();

            StreamLineLog.Start(21, MyContents.Common.Interop.Streamline.AnnotateColor.Red, "AppFrameWork.onSealInitCallback.NavigateToAll");
            if (luanchType == 1)
            {
                deviceChage(0);
                DeviceProvider.GetInstance().RegisterDeviceEvent();
                EventMediator.Trigger("SetEdenSource");
                Vconf.SetString("memory/mycontents/status", "on");
                Logger.E(" reset photo/Video player  ");
                LaunchApp.PreloadingPhotoPlayer();
                LaunchApp.PreloadingVideoPlayer();
            }
            else
            {
                DeviceProvider.GetInstance().RegisterDeviceEvent();
            }
            
            // Runs onRunBixby if onBixbyChangeUsb subscribed it while waiting for the backend.
            EventMediator.Trigger("BixbyRunBixby");
            Logger.End("onSealInitCallback");
            StreamLineLog.End(21);
            return "";
        }

        /// <summary>
        /// Publishes the preload state in memory/mycontents/preloading: 1 for a preload and 0 once
        /// a visible launch or onRunBixby takes over.
        /// </summary>
        private void writePreloading(int preloading)
        {
            Logger.E("writePreloading preloading:" +preloading);
            Vconf.SetInt("memory/mycontents/preloading", preloading);
        }

        /// <summary>
        /// Triggers a Refresh only when the utility reports a changed folder name for the current
        /// device type.
        /// </summary>
        public void BRAVATRAFolderChanged()
        {
            if (MyContentsUtility.GetInstance().IsBRAVATRAFolderNameChange(LaunchParamters.GetInstance().DeviceType))
            {
                Tizen.TV.Service.SAF.EventMediator.Trigger("Refresh");
            }
        }

        /// <summary>
        /// Triggers a Refresh only for USB and USB PVR device types; other devices ignore the
        /// status change.
        /// </summary>
        public void BRAVATRAStatusChanged()
        {
            if (LaunchParamters.GetInstance().DeviceType == LaunchParamters.DEVICE_USB ||
                LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR)
            {
                Tizen.TV.Service.SAF.EventMediator.Trigger("Refresh");
            }
        }
    } // class
} // namespace
