/*
 * Handles the application lifecycle callbacks (create, launch request, focus, pause, resume,
 * terminate) and decides which screen to bring up: the content browser, the music player or the
 * DMR music player. A launch request's extra data goes to getLaunchType to pick a mode, is copied
 * into LaunchParamters singletons, and is compared with the previous launch to choose between a
 * full browser reset and a light refresh. OnCreate starts seal initialization asynchronously.
 * Until onSealInitCallback sets Global.SealInitDone, device registration and the content reset are
 * deferred to that callback. State is shared through singletons, Vconf keys, named EventMediator
 * events and the LastfocusedView field.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Applications;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using LitJson;
using Interop.Streamline;
using Tizen.TV.Logger;
using Tizen.TV.System;
using Tizen.TV.Service.Seal;
using Tizen.TV.Chooser.Common;
using org.tizen.musicplayer;
using MyContentSphereLog;

namespace org.tizen.mycontents
{
	/// <summary>
	/// SetRootParent must run before OnCreate. OnCreate passes RootView to the router and to the
	/// chooser view, and OnPause, OnResume and every launch branch call Show or Hide on it
	/// directly.
	/// </summary>
	public class AppFrameWork
	{
        private View RootView = null;
        /// <summary>
        /// View used to restore focus. FocusOut, getlastfocus, enterMusicPlayer and the
        /// resume-from-player branch of OnResume write it. FocusIn and setlastfocus read it.
        /// deviceChage resets it to null, so the next FocusIn skips the restore step.
        /// </summary>
        private View LastfocusedView = null;
        /// <summary>
        /// Raw focuszoom Vconf value, read only in OnCreate, where any non-zero value turns
        /// enlargement on. Later changes arrive in onEnlargeChange, which reads into a local and
        /// leaves this field untouched.
        /// </summary>
        private int enlarge = 0;
        /// <summary>
        /// Created and rendered once in OnCreate. FocusIn and FocusOut use it to remember and
        /// restore focus while AppStatus reports the chooser UI as present, instead of using
        /// LastfocusedView.
        /// </summary>
        private ChooserView chooserView;
        /// <summary>
        /// Launch mode chosen by getLaunchType, kept as a field so onSealInitCallback can branch on
        /// it whenever seal initialization finishes. It stays 0 until the first non-preloading
        /// launch. In that case the callback only registers devices and skips the browser reset.
        /// </summary>
        private int luanchType = 0;
        /// <summary>
        /// Refreshed on every getLaunchType call from Utility and compared with called_app; a match
        /// gives launch type 1.
        /// </summary>
        private string firstScreenPkgName="";
        /// <summary>
        /// Set at each non-preloading launch and read by OnTerminate to compute the usage duration.
        /// If no such launch happened, it still holds default(DateTime) when OnTerminate subtracts
        /// it.
        /// </summary>
        private DateTime pageStartTime;
        private DateTime pageEndTime;
        /// <summary>
        /// String forms of the page start and end times, sent verbatim in the st and et fields of
        /// the terminate log.
        /// </summary>
        private string startTimeStr = "";
        private string endTimeStr="";
        /// <summary>
        /// Reset to false at the start of every OnAppControlReceived and set to true only for the
        /// bixby operation. OnResume skips showing RootView while this is true, unless
        /// Global.PauseType is 1.
        /// </summary>
        public bool launchFromBixby=false;

        /**		
        * @description  set root view's parent
         */
        public void SetRootParent(View parent)
        {
            RootView = parent;
        }

        /**		
	    * @description  OnCreate
	    */		
        public void OnCreate()
        {
            // InitSealApi only queues seal initialization on a Task and returns, so the rest of
            // OnCreate runs without waiting. Completion comes later through onSealInitCallback,
            // which may fire before or after the first OnAppControlReceived.
            Logger.E("AppFrameWork onCreate");

            InitSealApi();

            //accessibility
            Vconf.NotifyKeyChanged("db/menu/system/accessibility/highcontrast", onHighContrastChange, IntPtr.Zero);
            // The change listener is registered before the first read. Here and in
            // onHighContrastChange the rule is the same: 0 means off, any other value means on.
            // Utility and FunctionUtil each hold their own flag, so every write sets both.
            int highContrast;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out highContrast);
            Logger.E("AppFrameWork highContrast = " + highContrast);
            ViewInfo viewInfo = new ViewInfo();

            if (highContrast == 0)
            {
                Utility.GetInstance().Ishightcontrast = false;
                FunctionUtil.Instance.Ishightcontrast = false;
            }
            else
            {
                Utility.GetInstance().Ishightcontrast = true;
                FunctionUtil.Instance.Ishightcontrast = true;
            }

            // Only the focus zoom setup is wrapped in a try. Unlike high contrast, only a non-zero
            // value writes the flags here. For 0, or when the read throws, both singletons keep
            // whatever value they already had.
            try {
                //focus view enlarge
                Vconf.NotifyKeyChanged("db/menu/system/accessibility/focuszoom", onEnlargeChange, IntPtr.Zero);
                Vconf.GetInt("db/menu/system/accessibility/focuszoom", out enlarge);
                Logger.E("[AppFrameWork] enlarge = " + enlarge);
                if (enlarge != 0)
                {
                    Utility.GetInstance().IsEnlarge = true;
                    FunctionUtil.Instance.IsEnlarge = true;
                }
            }
            catch (Exception e) {
                Logger.E("[AppFrameWork] enlarge setting error: " + e.Message);
            }

            // MainView is created through the router at startup and then hidden immediately, with
            // its loading indicator off. It becomes visible only when a launch goes through
            // enterContentBrowser, deviceChage or onEnterMyContentReset.
            viewInfo.navigateViewInfo.ParentView = RootView;
            Router.GetInstance().Navigate("MainView", viewInfo);
            MainView mainView = Global.GetInstance().MainViewInstance;
            if(mainView!=null)
            {
                mainView.HideView();
                mainView.hideLoading();
            }

            // The chooser view is rendered into the same root view. Its visibility is tracked
            // separately through AppStatus.IsChooserUIExist.
            chooserView = new ChooserView();
            chooserView.RenderView(this.RootView);

            // set Event handler
            var deviceChage2 = new _EventHandler(deviceChage);
            // These three named events let other components request a device change and save or
            // restore focus. OnTerminate unsubscribes them by building delegates from the same
            // methods.
            EventMediator.On("DeviceChange", deviceChage2);

            var setlastfocus = new _EventHandler(this.setlastfocus);
            EventMediator.On("SetLastFocus", setlastfocus);

            var getlastfocus = new _EventHandler(this.getlastfocus);
            EventMediator.On("GetLastFocus", getlastfocus);
        }

        /**		
	    * @description  set last focus 
	    */	
        private void setlastfocus(object o)
        {
            // Restores the view saved by getlastfocus, FocusOut, enterMusicPlayer or OnResume.
            // After deviceChage the field is null, and that null is passed to SAFFocusMgr
            // unchanged.
            Logger.E("[AppFrameWork] setlastfocus: " + LastfocusedView);
            SAFFocusMgr.GetInstance().SetFocus(LastfocusedView);
        }

        /**		
	    * @description  get last focus 
	    */	
        private void getlastfocus(object o)
        {
            // Handler for the GetLastFocus event. It overwrites the saved view with whatever
            // SAFFocusMgr currently reports, including null.
            LastfocusedView = SAFFocusMgr.GetInstance().GetFocus();
            Logger.E("[AppFrameWork] getlastfocus: "+ LastfocusedView);  
        }

        /**		
	    * @description  on highcontrast change
	    */	
        private void onHighContrastChange(IntPtr node, IntPtr userdata)
        {
            // The Vconf callback arguments are ignored and the key is read again, so the applied
            // value is the current setting. Both singletons are updated before
            // EventTypeHighcontrastChange is raised, and the event carries the new boolean, so
            // listeners reading either flag see the new state.
            Logger.E("[AppFrameWork] onHighContrastChange ");
            int inValue = 0;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out inValue);
            Logger.E("[AppFrameWork] onHighContrastChange value: " + inValue);   
            if (inValue == 0)
            {
                Utility.GetInstance().Ishightcontrast = false;
                FunctionUtil.Instance.Ishightcontrast = false;
            }
            else
            {
                Utility.GetInstance().Ishightcontrast = true;
                FunctionUtil.Instance.Ishightcontrast = true;
            }
             EventMediator.Trigger("EventTypeHighcontrastChange", Utility.GetInstance().Ishightcontrast);
        }

        /**		
	    * @description  on enlarge change
	    */	
        private void onEnlargeChange(IntPtr node, IntPtr userdata)
        {
            // Same pattern as onHighContrastChange, but here both true and false are written.
            // Listeners must subscribe to the exact name EventTypeEnlagerChange, which carries the
            // new IsEnlarge value.
            Logger.E("[AppFrameWork] onEnlargeChange inValue: ");
            int inValue = 0;
            Vconf.GetInt("db/menu/system/accessibility/focuszoom", out inValue);
            Logger.E("[AppFrameWork] onEnlargeChange value =  " + inValue);
            if (inValue != 0)
            {
                Utility.GetInstance().IsEnlarge = true;
                FunctionUtil.Instance.IsEnlarge = true;
            }
            else
            {
                Utility.GetInstance().IsEnlarge = false;
                FunctionUtil.Instance.IsEnlarge = false;
            }
            EventMediator.Trigger("EventTypeEnlagerChange", Utility.GetInstance().IsEnlarge);
        }

        /**		
	    * @description
	    *   OnAppControlReceived
	    *  	parmas :  
	    *       string calledApp;
	    *       string deviceName; 
	    *       string deviceId; 
	    *       string deviceType;
	    *  	    USB,DLNA,PTP,SMARTVIEW
	    *       string deviceImage;
	    *       string mountPath; 
	    *       string filterByType; //MOVIE, PICTURE, MUSIC, FOLDER       
	    *       string sortByType;  //GRID-FLAT-TITLE, GRID-FLAT-DATE, FOLDER-VIDEO-DATE, FOLDER-VIDEO-TITLE
	    *       string lastMediaIndex;
	    */		
        public void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            // Cleared before the operation check so that a non-bixby launch following a bixby one
            // no longer suppresses RootView in OnResume.
            launchFromBixby = false;
            Logger.E("[AppFrameWork] OnAppControlReceived ");
            Logger.Start("OnAppControlReceived");
            // Because && binds tighter than ||, transparency is turned on when the status machine
            // is at 2 or 4, or when none of the content browser, music player app or DMR player
            // exists. Example: status 3 with only the content browser open leaves transparency
            // untouched.
            if (e.ReceivedAppControl.Operation == "http://quavilor.com/appcontrol/operation/bixby")
            {
                Logger.E("bixby launch mycontent");
                launchFromBixby = true;
                 if ((MyContentsStatusMachine.GetCurrentStatus()== 2)
                || (MyContentsStatusMachine.GetCurrentStatus()== 4)
                || (AppStatus.GetInstance().IsContentBrowserExist == false)
                && (AppStatus.GetInstance().IsMusicPlayerAppExist == false)
               && (AppStatus.GetInstance().IsDMRMusicPlayerExist == false))
                {
                    Logger.E("showChooserUI SetTransparency");
                    Window.Instance.SetTransparency(true);
                }
            }
            // Every extra data key and value is logged first; this loop has no effect on the
            // launch decision.
            AppControl.ExtraDataCollection extraDataCollection = e.ReceivedAppControl.ExtraData;

            /*---for log---*/
            IEnumerable<string> keys = extraDataCollection.GetKeys();
            string valuevalue = "";
            foreach (string key1 in keys)
            {
                valuevalue = extraDataCollection.Get(key1) as string;
                Logger.E("OnAppControlReceived, key = " + key1 + ",value =  " + valuevalue);
            }

            int parameterCount = extraDataCollection.Count();
            Logger.E("OnAppControlReceived, key.num = " + parameterCount);
                
            // An empty extra data set is a preloading launch. The Global flag and the Vconf key
            // are set, nothing is shown, and luanchType is not changed. Devices are registered
            // here only if seal init has already finished; otherwise onSealInitCallback does it
            // later.
            if (parameterCount == 0)
            {
                Logger.E("OnAppControlReceived, paramterCount = 0");
                //preloading
                Global.GetInstance().Preloading = true;
                writePreloading(1);

                if (Global.GetInstance().SealInitDone == true)
                {
                    DeviceProvider.GetInstance().RegisterDeviceEvent();
                    DeviceProvider.GetInstance().GetAllDevice();
                }
            }
            else
            {
                string preloading="false";
                // An out argument is always assigned by the callee, so the initial "false" never
                // survives. Whatever TryGet assigns is tested, and only the exact string "true"
                // counts as preloading.
                extraDataCollection.TryGet("preloading", out preloading);
                Logger.E("get preloading: " + preloading);

                // Explicit preloading differs from the empty case: HideMain is raised first, the
                // Global flag is set last, and the method returns before the page timer, the
                // launch type and Logger.End.
                if (preloading != null && preloading == "true")
                {
                    Logger.E("preloading is true");
                    EventMediator.Trigger("HideMain");
                    writePreloading(1);

                    if (Global.GetInstance().SealInitDone == true)
                    {
                        DeviceProvider.GetInstance().RegisterDeviceEvent();
                        DeviceProvider.GetInstance().GetAllDevice();
                    }
                    Global.GetInstance().Preloading = true;
                    Logger.E("OnAppControlReceived, preloading is true and return");
                    return;
                }
                else
                {
                    // A real launch clears both preloading markers. If the chooser UI is open, the
                    // window is made opaque, the chooser is exited and its AppStatus flag is
                    // cleared before any screen is entered.
                    Global.GetInstance().Preloading = false;
                    writePreloading(0);

                    if (AppStatus.GetInstance().IsChooserUIExist)
                    {
                        Logger.E("exit chooser!");
                        Window.Instance.SetTransparency(false);
                        ChooserCommon.ExitChooser();
                        AppStatus.GetInstance().IsChooserUIExist = false;
                    }
                    // Start time for the usage duration that OnTerminate logs. It is reset on
                    // every non-preloading launch, so the logged duration covers only the last
                    // launch.
                    pageStartTime = DateTime.Now.ToLocalTime();
                    startTimeStr = pageStartTime.ToString();
                    Logger.I("Mycontent home browser pageStartTime = "+pageStartTime);
                    Logger.I("Mycontent home browser startTimeStr = "+startTimeStr);
                    // Stored in the field so onSealInitCallback can branch on it. getLaunchType
                    // only ever returns 1, 2 or 3. Each branch shows the window, grabs
                    // XF86PlayBack at top position (released in OnPause and OnTerminate, grabbed
                    // again in OnResume), makes the window opaque and shows RootView before
                    // entering its screen.
                    luanchType= getLaunchType(extraDataCollection);
                    if(luanchType == 1)
                    {
                        Window.Instance.Show();
                        TVWindow.GrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.TOP_POSITION);
                        Window.Instance.SetTransparency(false);
                        RootView.Show();
                        enterContentBrowser(extraDataCollection);
                    }
                    else if(luanchType == 2)
                    {
                        Window.Instance.Show();
                        TVWindow.GrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.TOP_POSITION);
                        Window.Instance.SetTransparency(false);
                        RootView.Show();

                        //for music player thumbnail
                        ThumbFolderUtil.CreateThumbnailDir();
                        // Only the music player path creates the thumbnail directory beforehand;
                        // OnTerminate removes the non-cached thumbnail path.
                        enterMusicPlayer(extraDataCollection);
                    }
                    else if(luanchType == 3)
                    {
                        Window.Instance.Show();
                        TVWindow.GrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.TOP_POSITION);
                        Window.Instance.SetTransparency(false);
                        RootView.Show();
                        enterDmrMusicPlayer(extraDataCollection);
                    }
                    // Reached only on the non-preloading path, so the preloading branches leave
                    // the Logger.Start span open.
                    Logger.End("OnAppControlReceived");
                }
            }
        }

        /**
         * @description
         *  Enter content browser
         */
        private void enterContentBrowser(AppControl.ExtraDataCollection extraDataCollection)
        {
            // Status 1 marks the browser as active. Any music player or DMR screen is hidden
            // through events before MainView is shown. isSameDevice must run before
            // setLaunchParamters below, because it compares the request against the stored
            // LaunchParamters that setLaunchParamters would overwrite.
            Logger.E(" enterContentBrowser ");
            Logger.I("MyContent launched");
            MyContentsStatusMachine.ChangeStatus(1);

            //make sure music player not exist
            if((AppStatus.GetInstance().IsContentMusicPlayerExit)||(AppStatus.GetInstance().IsMusicPlayerAppExist))
            {
                hideMusicPlayer();
            }
            Logger.E(" enterContentBrowser");
            if(AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                hideDmrView();
            }
            MainView mainView = Global.GetInstance().MainViewInstance;
            //make sure mainview exist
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
            // OnResume treats PauseType 1 as a return from a player. Clearing it here, together
            // with the share info key, means a fresh browser launch is not handled as such a
            // return.
            Global.GetInstance().PauseType = 0;
            Vconf.SetString("db/player/shareinfo", "");

            if (isSameDevice(extraDataCollection) == false)
            {
                //diff device
                setLaunchParamters(extraDataCollection);
                //default sortby,filter type
                if(mainView != null)
                {
                    // A new device starts from footer index 0 for both filter and sort.
                    // deviceChage may then replace these from the new SortByType and FilterByType.
                    mainView.GetFootView().FilterByLastIndex = 0;
                    mainView.GetFootView().SortByLastIndex = 0;                   
                }

                //diff device. first get sealayer status
                if (Global.GetInstance().SealInitDone == false)
                {
                    //maync, seal layer doesn't initialize successfully
                    Logger.E("enterContentBrowser SealInit is not done, just show device title, wait sealayer initialize finish");
                    // Seal not ready: only the header title and the loading indicator are shown.
                    // The actual device change runs later, when onSealInitCallback sees luanchType
                    // 1 and calls deviceChage. DeviceType 5 and 6 keep their folder path view;
                    // every other type has it reset.
                    if (mainView != null)
                    {
                        string deviceName = LaunchParamters.GetInstance().DeviceName;
                        mainView.GetHeadView().SetHeaderTitle(deviceName);
                        //smart view and wifi folder view no need to refresh folder path
                        if((LaunchParamters.GetInstance().DeviceType ==5) || (LaunchParamters.GetInstance().DeviceType ==6))
                        {
                            
                        }
                        else
                        {
                             //other diff device need to refresh folder path
                            mainView.GetFolderPathView().ResetAllPath();
                        }
                        mainView.showLoading();
                    }
                }
                else
                {
                    Logger.E("enterContentBrowser SealInit is done, we treat it is diff device launch");
                    // Seal ready: the device change runs immediately. Afterwards the photo and
                    // video player apps are terminated and preloaded again, so they are restarted
                    // for the new device.
                    deviceChage(0);
                    EventMediator.Trigger("SetEdenSource");
                    Vconf.SetString("memory/mycontents/status", "on");
                    Logger.E(" reset photo/Video player  ");
                    LaunchApp.TerminateApp("org.tizen.mycontent-photo-player-tv");
                    LaunchApp.TerminateApp("org.tizen.mycontent-video-player-tv");
                    LaunchApp.PreloadingPhotoPlayer();
                    LaunchApp.PreloadingVideoPlayer();
                }
            }
            else
            {
                //same device, just set edithide
                    Logger.E("Same device , need terminate player, then preloading again");
                    // Same device: LaunchParamters and the router's view stack are left as they
                    // are. Only edit mode is exited, the two player apps are restarted and the
                    // eden source is reset.
                    EventMediator.Trigger("ExitEdit");
                    LaunchApp.TerminateApp("org.tizen.mycontent-photo-player-tv");
                    LaunchApp.TerminateApp("org.tizen.mycontent-video-player-tv");
                    LaunchApp.PreloadingPhotoPlayer();
                    LaunchApp.PreloadingVideoPlayer();
                    //reset edensource
                    EventMediator.Trigger("SetEdenSource");
            }
        }

        /**
         * @description
         *  hide music player
         */
        private void hideMusicPlayer()
        {
             Logger.E("hideMusicPlayer");
            // Only raises the event; AppStatus flags are not changed here.
            EventMediator.Trigger("ExitMusicplayer");
        }

        /**
         * @description
         *  hide dmr view
         */
        private void hideDmrView()
        {
            Logger.E("hideDmrView");
            // Only raises DmrPlayerHide; IsDMRMusicPlayerExist is not cleared here.
            EventMediator.Trigger("DmrPlayerHide");
        }

        /**
         * @description
         * hide content view
         */
        private void hideContentView()
        {
            Logger.E("hideContentView");
            // Raises the same HideMain event used for explicit preloading; IsContentBrowserExist
            // is left as it is.
            EventMediator.Trigger("HideMain");
        }

        /**
         * @description
         *  enter DmrMusicPlayer
         *  no device, no end, no title, artist, album, thumb, url...
         */
        private void enterDmrMusicPlayer(AppControl.ExtraDataCollection dataCollection)
        {
            string valuevalue = "";
            Logger.E(" enterDmrMusicPlayer ");
            // Status 9 marks the DMR player. Edit mode and popups are closed and the browser and
            // music player screens are hidden before the DMR view is shown or reused.
            MyContentsStatusMachine.ChangeStatus(9);
            //exit edit menu 
            EventMediator.Trigger("ExitEdit");
            //close popup
            EventMediator.Trigger("HidePopup");
           
            if(AppStatus.GetInstance().IsContentBrowserExist)
            {
                hideContentView();
            }

            if ((AppStatus.GetInstance().IsContentMusicPlayerExit)||(AppStatus.GetInstance().IsMusicPlayerAppExist))
            {
                hideMusicPlayer();
            }

            // Records the last service in Vconf before the music player parameters are copied.
            Vconf.SetString("memory/volt/last_service", "app-source");

            setLaunchMusicPlayerParamters(dataCollection);

            //dmr play info
            JsonData dmrPlayInfo=new JsonData();
            // Extra data keys are copied into the JSON handed to the DMR view. Two are renamed on
            // the way: thumbnailUri becomes thumbnailurl and uri becomes url; the rest keep their
            // names. One variable is reused for every lookup.
            dataCollection.TryGet("called_app", out valuevalue);
            dmrPlayInfo["called_app"] = valuevalue;
            dataCollection.TryGet("album", out valuevalue);
            dmrPlayInfo["album"] = valuevalue;
            dataCollection.TryGet("thumbnailUri", out valuevalue);
            dmrPlayInfo["thumbnailurl"] = valuevalue;
            dataCollection.TryGet("title", out valuevalue);
            dmrPlayInfo["title"] = valuevalue;
            dataCollection.TryGet("artist", out valuevalue);
            dmrPlayInfo["artist"] = valuevalue;
            dataCollection.TryGet("uri", out valuevalue);
            dmrPlayInfo["url"] = valuevalue;
            dataCollection.TryGet("playerInstanceId", out valuevalue);
            dmrPlayInfo["playerInstanceId"] = valuevalue;
            dataCollection.TryGet("fileSize", out valuevalue);
            dmrPlayInfo["fileSize"] = valuevalue;
            dataCollection.TryGet("creationDate", out valuevalue);
            dmrPlayInfo["creationDate"] = valuevalue;
            dataCollection.TryGet("startingTimePosition", out valuevalue);
            dmrPlayInfo["startingTimePosition"] = valuevalue;

            //dmr launch and play again, not destory view
            if(AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                 // An existing DMR view is reused: the new track is sent through DmrPlayNewSong
                 // and nothing is navigated. Only the first DMR launch creates MusicPlayerDmrView,
                 // with IsDestroyView set.
                 EventMediator.Trigger("DmrPlayNewSong", dmrPlayInfo);
            }
            else
            {
                ViewInfo issViewInfo = new ViewInfo();
                issViewInfo.navigateViewInfo.ParentView = RootView;
                issViewInfo.navigateViewInfo.IsDestroyView = true;

                issViewInfo.currentViewInfo.Parameter = dmrPlayInfo;
                Router.GetInstance().Navigate("MusicPlayerDmrView", issViewInfo);
            }
            // Set in both branches, so later launches take the DmrPlayNewSong path until another
            // component clears the flag.
            AppStatus.GetInstance().IsDMRMusicPlayerExist = true;
        }

        /**
         * @description
         *  enter MusicPlayer
         *  no device, no end, no title, artist, album, thumb
         */
        private void enterMusicPlayer(AppControl.ExtraDataCollection dataCollection)
        {
            string valuevalue="";
            string url = "";

            //lunch from BD,CD
            Logger.E("enterMusicPlayer");
            // Status 16 marks the standalone music player. Unlike the DMR path, HidePopup is not
            // raised here.
            MyContentsStatusMachine.ChangeStatus(16);
            //exit edit menu
            EventMediator.Trigger("ExitEdit");
            if(AppStatus.GetInstance().IsContentBrowserExist)
            {
                hideContentView();
            }
            if(AppStatus.GetInstance().IsContentMusicPlayerExit)
            { 
                hideMusicPlayer();
            }
            if(AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                hideDmrView();
            }
            setLaunchMusicPlayerParamters(dataCollection);
            // The JSON uses the same url, title and artist keys as the DMR info, taken from the
            // music_ keys. The url is also kept locally in case the mount path has to be derived
            // from it.
            JsonData dmrPlayInfo = new JsonData();
            dataCollection.TryGet("called_app", out valuevalue);
            dmrPlayInfo["called_app"] = valuevalue;
            dataCollection.TryGet("music_url", out valuevalue);
            dmrPlayInfo["url"] = valuevalue;
            url = valuevalue;
            dataCollection.TryGet("music_title", out valuevalue);
            dmrPlayInfo["title"] = valuevalue;
            dataCollection.TryGet("music_artist", out valuevalue);
            dmrPlayInfo["artist"] = valuevalue;

            //mount path
            if (dataCollection.TryGet("device_path", out valuevalue))
            {
                org.tizen.musicplayer.LaunchParamters.GetInstance().MountPath = valuevalue;
            }
            else
            {
                // With no device_path, the mount path is taken as the first four path segments of
                // the url. For "/opt/media/USBDriveA1/music/a.mp3" the four slashes sit at offsets
                // 0, 4, 10 and 21, so tempIndex ends at 22. When a slash is missing, IndexOf
                // returns -1 and that round adds nothing.
                int indexMp3 = 0;
                string tempMp3 = url;
                int tempIndex = 0;
                try
                {
                    for(int i=0;i<4;i++)
                    {
                        Logger.E("enterMusicPlayer  path : " + tempMp3);
                        indexMp3 = tempMp3.IndexOf('/');
                        Logger.E("enterMusicPlayer index:" + indexMp3);
                        tempMp3 = tempMp3.Substring(indexMp3+1);
                        tempIndex = tempIndex + indexMp3+1;
                    }
                }
                catch(Exception e)
                {
                    // A null url makes IndexOf throw. The exception is caught with tempIndex still
                    // 0, so the mount path becomes empty.
                    Logger.E("enterMusicPlayer  get mount path error:" + e.Message);
                }
                // tempIndex-1 excludes the fourth slash, giving "/opt/media/USBDriveA1" in the
                // example above. When no slash was found, the mount path is "".
                string mountP = tempIndex > 0 ? url.Substring(0, tempIndex -1) : "";
                Logger.E("enterMusicPlayer mountPath:" + mountP);
                org.tizen.musicplayer.LaunchParamters.GetInstance().MountPath = mountP;
            }

            ViewInfo issViewInfo = new ViewInfo();
            issViewInfo.navigateViewInfo.ParentView = RootView;
            issViewInfo.navigateViewInfo.IsDestroyView = true;

            issViewInfo.currentViewInfo.Parameter = dmrPlayInfo;
            Router.GetInstance().Navigate("MusicPlayerView", issViewInfo);
       
            //reset last focus to load view
            LastfocusedView = SAFFocusMgr.GetInstance().GetFocus();
            Logger.E("[MusicPlayer] reset LastfocusedView: " + LastfocusedView); 
            AppStatus.GetInstance().IsMusicPlayerAppExist = true; 
        }

        /**
	    * @description  启动别的设备（smartview)，应用重新启动    
        * reset sortby,filterby ---> launch mycontents with param  ---> OnAppControlReceived ---> deviceChange----> onEnterMyContentReset
	    */	
        private void deviceChage(object o)
        {
            // Runs from the DeviceChange event and directly, with 0, from enterContentBrowser and
            // onSealInitCallback; the argument is ignored. While Global.Preloading is set it does
            // nothing. Otherwise it shows loading, disables the menu, maps the sort and filter
            // types onto the footer, and then shows MainView (seal not ready) or runs
            // onEnterMyContentReset.
            Logger.E("app framework deviceChage");
            if (Global.GetInstance().Preloading == true)
            {
                Logger.E("app framework deviceChage  preloading");
            }
            else
            {
                EventMediator.Trigger("OnDeviceChange");
                MainView mainView = Global.GetInstance().MainViewInstance;
                //show loading
                if (mainView != null)
                {
                    mainView.showLoading();
                }
                MenuController.DisableMenu();

                Logger.E("deviceChage SortByType: " + LaunchParamters.GetInstance().SortByType);
                if (!string.IsNullOrEmpty(LaunchParamters.GetInstance().SortByType))
                {
                    // Sort mapping onto footer indices: the two title variants give 0,
                    // CATEGORY-FOLDER-DATE gives 1, and the two channel variants give 2. Any other
                    // non-empty value leaves the index unchanged, and an empty value resets it to
                    // 0.
                    if (LaunchParamters.GetInstance().SortByType.Equals("CATEGORY-FOLDER-TITLE") || LaunchParamters.GetInstance().SortByType.Equals("CATEGORY-UHD-FOLDER-WITHUPFOLDER"))
                    {
                        Logger.E(" deviceChage set sort by to Title");
                        if (mainView != null)
                        {
                           mainView.GetFootView().SortByLastIndex = 0;
                        }
                    }
                    else if (LaunchParamters.GetInstance().SortByType.Equals("CATEGORY-FOLDER-DATE"))
                    {
                        Logger.E(" deviceChage set sort by to Date");

                        if (mainView != null)
                        {
                            mainView.GetFootView().SortByLastIndex = 1;               
                        }
                    }
                    else if (LaunchParamters.GetInstance().SortByType.Equals("CATEGORY-FOLDER-CHANNEL_NAME") || LaunchParamters.GetInstance().SortByType.Equals("CATEGORY-FOLDER-CHANNEL_NUM"))
                    {
                        Logger.E(" deviceChage set sort by to ch");

                        if (mainView != null)
                        {
                             mainView.GetFootView().SortByLastIndex = 2;
                        }
                    }
                }
                else
                {
                    Logger.E(" deviceChage set sort by to Title");
                    mainView.GetFootView().SortByLastIndex = 0;
                }
                // An empty FilterByType keeps the previous footer filter index; otherwise
                // getFilteByIndex converts it, with unknown names giving 0.
                if (!string.IsNullOrEmpty(LaunchParamters.GetInstance().FilterByType))
                {             
                    mainView.GetFootView().FilterByLastIndex = getFilteByIndex(LaunchParamters.GetInstance().FilterByType);
                }

                // Before seal init, MainView is only updated and shown. Once the flag is set, for
                // example when called from onSealInitCallback, the full reset rebuilds the content
                // for the new device.
                if (Global.GetInstance().SealInitDone == false)
                {
                    Logger.E("[deviceChange]to do first launch");

                    if (mainView != null)
                    {
                        mainView.Update(1);
                        mainView.ShowView();
                    }
                }
                else
                {
                    Logger.E("[deviceChange]enter mycontents reset");
                    onEnterMyContentReset();
                }
               // reset lastfocusedview
                LastfocusedView = null;
            }
        }

        /**
	    * @description
	    * reset sortby,filterby ---> launch mycontents with param  ---> OnAppControlReceived ---> deviceChage----> onEnterMyContentReset
	    */	
        private void onEnterMyContentReset()
        {
            Logger.E("onEnterMyContentReset  ");
            // Rebuilds the browser for the device described by LaunchParamters. Picture mode is
            // reset if any music player exists, MainView is updated, the path and media id stacks
            // are rebuilt, the router is popped back to its first view, and the content view
            // matching device type and filter is navigated to.
            Utility.GetInstance().WriteMycontentStatusBD();
                
            if((AppStatus.GetInstance().IsMusicPlayerAppExist) || 
            (AppStatus.GetInstance().IsDMRMusicPlayerExist) || 
            (AppStatus.GetInstance().IsContentMusicPlayerExit))
            {
                SealStaticApi.SetPictureNormal();   
            }

           Vconf.SetString("db/player/shareinfo", "");

            MainView mainView = Global.GetInstance().MainViewInstance;
            if (mainView != null)
            {
                Logger.E(" onEnterMyContentReset mainView is not null!");
                mainView.Update(1);
            }
            else
            {
                Logger.E(" onEnterMyContentReset mainView is null!");
            }
            // Both stacks are cleared before the rebuild, so entries from the previous device
            // never mix with the new ones.
            Global.GetInstance().ClearMediaIdStack();
            Global.GetInstance().ClearPathStack();
            Logger.E("onEnterMyContentReset SpecialPath : " + LaunchParamters.GetInstance().SpecialPath);
            if (!string.IsNullOrEmpty(LaunchParamters.GetInstance().SpecialPath))
            {
                // Each slash-separated segment of SpecialPath is pushed and announced in order.
                // For "A/B/C", "A" and "B" are pushed inside the loop and "C" after it; a path
                // without a slash pushes just itself once.
                string s = LaunchParamters.GetInstance().SpecialPath;
                int index = -1;
                index = s.IndexOf('/');
                while (index >= 0)
                {
                    string sub = s.Substring(0, index);
                    Global.GetInstance().PushPath(sub);
                    EventMediator.Trigger("EventTypeAddFolderPath", sub);
                    s = s.Substring(index + 1);
                    index = s.IndexOf('/');
                }
                Global.GetInstance().PushPath(s);
                EventMediator.Trigger("EventTypeAddFolderPath", s);
                // The whole SpecialPath is appended to the existing CurrentPath with a separating
                // slash, so "A/B/C" after "/mnt" gives "/mnt/A/B/C".
                Global.GetInstance().CurrentPath = Global.GetInstance().CurrentPath + "/" + LaunchParamters.GetInstance().SpecialPath;
            }
            if (!string.IsNullOrEmpty(LaunchParamters.GetInstance().FolderPathList))
            {
                //folderPathList json to folder media id list,folder name list
                JsonData folderPathList = JsonMapper.ToObject(LaunchParamters.GetInstance().FolderPathList);
                Logger.E("folderPathList:  " + folderPathList.ToString());
                // The count, not the list length, drives the loop, so the list must hold at least
                // that many entries for foldIdList[i] to resolve.
                int folderPathListCount = int.Parse(folderPathList["folder_id_count"].ToString());
                Logger.E("folderPathList folderPathListCount: " + folderPathListCount);
                string folderPathIdArray = folderPathList["folder_id_list"].ToString();
                JsonData foldIdList = JsonMapper.ToObject(folderPathIdArray);
                Logger.E(" folderPathList add folder media id to stack ");
                for (int i = folderPathListCount - 1; i >= 0; i--)
                {
                    Logger.E("folderPathList media id: " + foldIdList[i]);
                    Global.GetInstance().PushMediaId(foldIdList[i].ToString());
                }

                //if media is smartView or PVR folder ,do not add folder path
                if (string.IsNullOrEmpty(LaunchParamters.GetInstance().SpecialPath))
                {
                    // Folder names are added only when SpecialPath is empty, because the
                    // SpecialPath block above has already announced its own folder path segments.
                    int folderNameListCount = int.Parse(folderPathList["folder_name_count"].ToString());
                    Logger.E("folderPathList folderNameListCount: " + folderNameListCount);
                    string folderNameArray = folderPathList["folder_name_list"].ToString();
                    JsonData foldNameList = JsonMapper.ToObject(folderNameArray);
                    Logger.E(" folderPathList add folder name to stack ");
                    for (int i = folderNameListCount - 1; i >= 0; i--)
                    {
                        Logger.E("folderPathList media id: " + foldNameList[i]);
                        EventMediator.Trigger("EventTypeAddFolderPath", foldNameList[i].ToString());
                    }
                }
            }
            
            if(mainView)
            {
                mainView.ShowView();
            }

            // Router.Back is called depth minus one times, leaving only the first view. Example:
            // depth 3 gives two Back calls; a depth of 0 or 1 gives none.
            int viewCount = Router.GetInstance().GetViewStackDep();
            Logger.E(" onEnterMyContentReset viewCount:" + viewCount);

            int i1 = 0;
            while (i1 < viewCount-1)
            {
                Logger.E(" remvoe view  ");
                Router.GetInstance().Back();
                i1++;
            }

            EventMediator.Trigger("ClearInfor");

            Logger.E(" Show New device Contents. ");
            // DeviceType 5 and 6 stop here without navigating a content view. Every other type
            // navigates into MainView with an active, destroyable view that does not replace
            // history.
            if ((LaunchParamters.GetInstance().DeviceType != 5) && (LaunchParamters.GetInstance().DeviceType != 6))
            {

                ViewInfo allViewInfo = new ViewInfo();
                allViewInfo.navigateViewInfo.ViewType = ViewType.TypeActive;
                allViewInfo.navigateViewInfo.IsDestroyView = true;
                allViewInfo.navigateViewInfo.IsReplaceHistory = false;
                allViewInfo.navigateViewInfo.ParentView = mainView;
                Logger.E("Show New device Contents.DeviceType: " + LaunchParamters.GetInstance().DeviceType);
                // For type 7 the device list is refreshed first, and a failure there is only
                // logged. The IsGear360 check on the stored bus and address then picks the
                // default: AllContentView when it returns true, PhotoContentView otherwise. A
                // non-empty filter overrides either default through getViewType.
                if (LaunchParamters.GetInstance().DeviceType == 7)
                {
                    try
                    {
                        DeviceProvider.GetInstance().GetAllDevice();
                        Logger.E("onEnterMyContentReset to get all device ");              
                    }
                    catch (Exception e)
                    {
                        Logger.E("onEnterMyContentReset error:   " + e.Message);
                    }
                    if (DeviceProvider.GetInstance().IsGear360(LaunchParamters.GetInstance().PtpAddress, LaunchParamters.GetInstance().PtpBus))
                    {
                        Logger.I("[AppFrameWork] IsGear360 true");
                        if (string.IsNullOrEmpty(LaunchParamters.GetInstance().FilterByType))
                        {
                            Logger.E("onEnterMyContentReset call viewtype is null");
                            Router.GetInstance().Navigate("AllContentView", allViewInfo);
                        }
                        else
                        {
                            string viewType = getViewType(LaunchParamters.GetInstance().FilterByType);
                            Logger.E("onEnterMyContentReset call viewtype is not null");
                            Router.GetInstance().Navigate(viewType, allViewInfo);
                        }
                    }
                    else
                    {
                        Logger.I("[AppFrameWork] Is not Gear360, request photo content view");
                        if (string.IsNullOrEmpty(LaunchParamters.GetInstance().FilterByType))
                        {
                            Logger.E("onEnterMyContentReset call viewtype is null");
                            Router.GetInstance().Navigate("PhotoContentView", allViewInfo);
                        }
                        else
                        {
                            string viewType = getViewType(LaunchParamters.GetInstance().FilterByType);
                            Logger.E("onEnterMyContentReset call viewtype is not null");
                            Router.GetInstance().Navigate(viewType, allViewInfo);
                        }
                    }
                    
                }
                else{
                    // All remaining device types default to AllContentView unless a filter type
                    // selects another view.
                    if (string.IsNullOrEmpty(LaunchParamters.GetInstance().FilterByType))
                    {
                        Logger.E("onEnterMyContentReset call viewtype is null");
                        Router.GetInstance().Navigate("AllContentView", allViewInfo);
                    }
                    else
                    {
                        string viewType = getViewType(LaunchParamters.GetInstance().FilterByType);
                        Logger.E("onEnterMyContentReset call viewtype is not null");
                        Router.GetInstance().Navigate(viewType, allViewInfo);
                    }
                }
            }
        }

        /**
         * @description
         *  filterby to FooterView index
         */
        private int getFilteByIndex(string filterBy)
        {
            // Footer filter indices: FOLDER 0, VIDEO 1, IMAGE 2, MUSIC 3, PVR 4; any other name
            // gives 0. filterBy must not be null because Equals is called on it, which the caller
            // guarantees with IsNullOrEmpty.
            int filterByIndex = 0;
            if (filterBy.Equals("CONTENT-FOLDER"))
            {
                filterByIndex = 0;
            }
            else if (filterBy.Equals("CONTENT-IMAGE"))
            {
                filterByIndex = 2;
            }
            else if (filterBy.Equals("CONTENT-MUSIC"))
            {
                filterByIndex = 3;
            }
            else if (filterBy.Equals("CONTENT-VIDEO"))
            {
                filterByIndex = 1;
            }
            else if (filterBy.Equals("CONTENT-PVR"))
            {
                filterByIndex = 4;
            }
            Logger.E("getFilteByIndex: " + filterByIndex);
            return filterByIndex;
        }

        /**
         * @description
         *  CONTENT-FOLDER
            CONTENT-IMAGE
            CONTENT-MUSIC
            CONTENT-VIDEO
            CONTENT-PVR
            filterby to viewtype
         */
        private string getViewType(string filterBy)
        {
            // Same five names as getFilteByIndex, mapped to router view names. Unknown names, like
            // CONTENT-FOLDER, give AllContentView. Callers pass only non-empty values.
            string viewTypeString = "AllContentView";
            if (filterBy.Equals("CONTENT-FOLDER"))
            {
                viewTypeString = "AllContentView";
            }
            else if (filterBy.Equals("CONTENT-IMAGE"))
            {
                viewTypeString = "PhotoContentView";
            }
            else if (filterBy.Equals("CONTENT-MUSIC"))
            {
                viewTypeString = "MusicContentView";
            }
            else if (filterBy.Equals("CONTENT-VIDEO"))
            {
                viewTypeString = "VideoContentView";
            }
            else if (filterBy.Equals("CONTENT-PVR"))
            {
                viewTypeString = "RecordContentView";
            }
            return viewTypeString;
        }
		/**		
	    * @description  FocusIn
	    */	
        public void FocusIn()
        {
            // Vconf and Utility both get the "on" status, mirroring FocusOut. Focus is restored in
            // priority order: the DMR view through an event, then the chooser's saved view, then
            // LastfocusedView. When that field is null, nothing is focused.
            Logger.E("[AppFrameWork]MyContent FocusIn ");
            //enable local menu
            Vconf.SetString("memory/mycontents/status", "on");
            Utility.GetInstance().WriteMycontentStatus("on");
           
           if(AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                Logger.E("set focus to DMR View ");
                EventMediator.Trigger("DmrSetfocus");
            }
           else if(AppStatus.GetInstance().IsChooserUIExist)
            {
                SAFFocusMgr.GetInstance().SetFocus(chooserView.getLastChooserFocus());
            }
            else
            {
                if (LastfocusedView != null)
                {
                    // An exception from SetFocus, for example on a view that no longer exists, is
                    // logged and swallowed.
                    try{
                     Logger.E("FocusIn @ set focus on LastfocusedView: " + LastfocusedView);
                     SAFFocusMgr.GetInstance().SetFocus(LastfocusedView);
                    }
                    catch(Exception e1){
                     Logger.E("AppFrameWork @ Active error: "+e1.Message);              
                    }
                   
                }
            }
        }
        /**		
	    * @description  FocusOut
	    */     
        public void FocusOut()
        {
            Logger.E(" MyContent FocusOut ");
            Logger.E(" MyContent FocusOut  HIDE_POPUP");

            //close popup
            EventMediator.Trigger("HidePopup");

            Utility.GetInstance().WriteMycontentStatus("off");
            try
            {
                Vconf.SetString("memory/mycontents/status","off");
            }
            catch(Exception e)
            {
                Logger.E("AppframeWork.cs @ DeActive exception error:  "+e.Message);
            }
           
            Logger.E(" MyContent FocusOut  GetFocus");
            // The current focus is read before ClearFocus below, so the view that had focus is
            // what gets stored: in the chooser while it is open, otherwise in LastfocusedView.
            if(AppStatus.GetInstance().IsChooserUIExist)
            {
                chooserView.setLastChooserFocus(SAFFocusMgr.GetInstance().GetFocus());
            }
            else
            {
                //set focus to notready
                LastfocusedView = SAFFocusMgr.GetInstance().GetFocus();
                Logger.E("FocusOut @ LastfocusedView: " + LastfocusedView);
            }
            Logger.E(" MyContent FocusOut ClearFocus ");
            SAFFocusMgr.GetInstance().ClearFocus();
        }

        /**		
	    * @description  OnPause
	    */		
        public void OnPause()
        {
            // The playback key is released and status 2 recorded before anything else, so a
            // failure further down does not keep the key grabbed.
            Logger.E("[AppFrameWork]OnPause para: ");
            TVWindow.UnGrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.TOP_POSITION);
            MyContentsStatusMachine.ChangeStatus(2);
            RootView.Hide();

            // With a music player present, playback is paused. The picture is set back to normal
            // only when Global.PowerOff is false.
            if((AppStatus.GetInstance().IsContentMusicPlayerExit) || (AppStatus.GetInstance().IsMusicPlayerAppExist))
            {
                if (Global.GetInstance().PowerOff == false)
                {
                    SealStaticApi.SetPictureNormal();
                }
                SealPlayer.Pause();
                RootView.Hide();  
            }
            try
            {
                // On a BD device the OLED text is set to PAUSE only while a music player exists,
                // and the auto power off key is cleared in every case. Because the status and menu
                // calls follow in the same try, an exception in the BD block skips them.
                if(Utility.GetInstance().IsBdDevice()==true)
                {
                    if ((AppStatus.GetInstance().IsContentMusicPlayerExit) || (AppStatus.GetInstance().IsMusicPlayerAppExist))
                    {
                        Logger.E("AppframeWork.cs writePlayStatusBD It is BD device write oled_text PAUSE");
                        Vconf.SetString("memory/system/oled_text","PAUSE");
                    }

                    Vconf.SetString("memory/screensaver/autopoweroffdisable", "");
                    Logger.E("AppframeWork.cs Set Vconf auto power off NULL");
                }

                Vconf.SetString("memory/mycontents/status", "off");
                MenuController.EnableMenu();
            }
            catch(Exception e)
            {
                Logger.E("AppframeWork.cs @ OnPause error: " + e.Message);
            }

            if(AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                Logger.E(" MyContent Pause DMR view ");
                // DmrPlayerFiledone with 3 is raised on every pause while the DMR player exists.
                EventMediator.Trigger("DmrPlayerFiledone", 3);
            }

        }

        /**		
	    * @description  OnResume
	    */	
        public void OnResume()
        {
            Logger.E("OnResume para: ");

            // Status 3 is recorded and the playback key grabbed again, reversing OnPause before
            // the view decisions below.
            Utility.GetInstance().WriteMycontentStatusBD();

            MyContentsStatusMachine.ChangeStatus(3);
            TVWindow.GrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.TOP_POSITION);
            // After a bixby launch RootView is not shown here, unless Global.PauseType is 1; the
            // music player branch below still shows it.
            if(launchFromBixby&&(Global.GetInstance().PauseType!=1))
            {
                Logger.E("OnResume Bixby launch mycontent! ");
            }
            else
            {
                Logger.E(" MyContent Resume show view ");
                RootView.Show();
            }
            
            // Mirrors the BD block of OnPause: the OLED text becomes PLAY while a music player
            // exists, and auto power off is disabled with this app's id.
            if (Utility.GetInstance().IsBdDevice() == true)
            {
                if ((AppStatus.GetInstance().IsContentMusicPlayerExit) || (AppStatus.GetInstance().IsMusicPlayerAppExist))
                {
                    Logger.E("AppframeWork.cs writePlayStatusBD It is BD device write oled_text PAUSE");
                    Vconf.SetString("memory/system/oled_text", "PLAY");
                }
                
                Vconf.SetString("memory/screensaver/autopoweroffdisable", "com.quavilor.tv.mycontents");
                Logger.E("AppframeWork.cs Set Vconf auto power off com.quavilor.tv.mycontents");
            }

            // A music player takes precedence: the root is shown and the player resumes. Otherwise
            // the menu is disabled, and the outcome depends on whether the pause came from
            // launching a player.
            if ((AppStatus.GetInstance().IsContentMusicPlayerExit) || (AppStatus.GetInstance().IsMusicPlayerAppExist))
            {
                RootView.Show();
                org.tizen.musicplayer.MenuController.disableMusicPlayerMenu();
                EventMediator.Trigger("MusicplayerResume");
            }
            else
            {
                MenuController.DisableMenu();
                // PauseType 1 marks a return from a player app. The browser is resumed, focus is
                // captured and the photo player preloaded again; the video player is preloaded
                // only when GetTizenLiteFlag is false. PauseType is then reset to 0.
                if(Global.GetInstance().PauseType==1)
                {
                    Logger.E("will resume from player");
                    EventMediator.Trigger("ResumeFromPlayer");

                    LastfocusedView = SAFFocusMgr.GetInstance().GetFocus();
                    Logger.E("[AppFrameWork] reset LastfocusedView: " + LastfocusedView);

                    LaunchApp.PreloadingPhotoPlayer();
                    if(Utility.GetInstance().GetTizenLiteFlag()==false)
                    {
                        LaunchApp.PreloadingVideoPlayer();
                    }
                    
                    Global.GetInstance().PauseType=0;
                }
                else 
                {
                    // Any other resume clears the player share info instead.
                    Vconf.SetString("db/player/shareinfo","");
                }
            }
        }

        /**		
	    * @description  OnTerminate
	    */		
        public void OnTerminate()
        {
            Logger.E("AppFrameWork  OnTerminate");

            //kpi log
            string called_app = LaunchParamters.GetInstance().CalledApp;
            int lastDeviceType = LaunchParamters.GetInstance().DeviceType;
            string deviceStr;
            string contentStr;
            string entryPoint;
            string startTime;
            string endTime;

            // The content field reuses the device string, so con and dv always carry the same
            // value.
            deviceStr = Global.GetInstance().getDeviceTypeString(lastDeviceType);
            contentStr = deviceStr;
            entryPoint = LaunchParamters.GetInstance().EntryPoint;
            pageEndTime = DateTime.Now.ToLocalTime(); 
            endTimeStr = pageEndTime.ToString();
            startTime = startTimeStr;
            endTime = endTimeStr;
            int seconds;
            // The duration is rounded up to whole seconds. Example: 12.3 seconds truncates to 12,
            // and since 12.3 > 12 the logged value is 13; exactly 12.0 stays 12.
            double secondsDouble=(pageEndTime-pageStartTime).TotalSeconds;
            int mySeconds=(int)secondsDouble;
            Logger.I("[AppFrameWork] seconds = "+secondsDouble+", sec = "+mySeconds);
            if(secondsDouble>mySeconds)
            {
                seconds=mySeconds+1;
            }
            else
            {
                seconds=mySeconds;
            }
            string logPage="B_HOME";
            string logEvent="PG001";
            // Fields are joined as "key=value; ", for example "pp=<app>; dv=<device>; ...; du=13",
            // and sent as page B_HOME, event PG001.
            string logParams = "pp=" + called_app + "; dv=" + deviceStr + "; con=" + contentStr + "; ent=" + entryPoint + "; st=" + startTime + "; et=" + endTime + "; du=" + seconds;
            KpiLogger.Instance.Send(logPage, logEvent, logParams);
            // A failure in VoiceControl.Deinitialize is logged and does not stop the rest of the
            // teardown.
            try{
                Logger.E("AppFrameWork  to release voiceControl info");
                VoiceControl.Deinitialize();
            }
            catch(Exception e){
                Logger.E("AppFrameWork OnTerminate VoiceControl.Deinitialize error: "+ e.Message);
            }

            EventMediator.Trigger("OnProcessTerminated");
            // close websocket connection
            if(AppStatus.GetInstance().IsContentBrowserExist)
            {
                 SealWrap.GetInstance().DisconnectCsf();
            }
            if(AppStatus.GetInstance().IsContentMusicPlayerExit)
            {
                 org.tizen.musicplayer.SealWrap.GetInstance().DisconnectCsf();
            }
            TVWindow.UnGrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.TOP_POSITION);
            // remove handler
            var deviceChage = new _EventHandler(this.deviceChage);
            EventMediator.Remove("DeviceChange", deviceChage);

            var setlastfocus = new _EventHandler(this.setlastfocus);
            EventMediator.Remove("SetLastFocus", setlastfocus);

            var getlastfocus = new _EventHandler(this.getlastfocus);
            EventMediator.Remove("GetLastFocus", getlastfocus);

            // Both player apps are terminated and the menu re-enabled before the thumbnail
            // cleanup.
            LaunchApp.TerminateApp("org.tizen.mycontent-photo-player-tv");
            LaunchApp.TerminateApp("org.tizen.mycontent-video-player-tv");
            MenuController.EnableMenu();

            ThumbFolderUtil.RemoveThumbnailNoneCachePath();

            //destory seal
            SealCsf.Destroy();
            // The seal components are destroyed last, after every step above that uses SealWrap,
            // the player apps or the menu.
            SealPlayer.Destroy();
            SealDmr.Destroy();
            
            Logger.E("OnTerminate para: Destroy");
        }

		/**		
	    * @description  OnLowMemory
	    */		
		public void OnLowMemory(LowMemoryEventArgs e)
		{
		}

		/**		
	    * @description  OnLocaleChanged
	    */		
		public void OnLocaleChanged(LocaleChangedEventArgs e)
		{
		}

        /**		
	    * @description  Get DLNA device type for log
	    */	
        private int getDLNADeviceTypeAndName(string deviceName,out string name)
        {
            //add new server type
            int deviceType = 4;
            // Default type 4 keeps the full name. A name containing SVMA or SVMI gives 5, SVP
            // gives 6, and both are cut before the last underscore: "Room_SVMA" gives name "Room".
            // A name containing SmartView/Windows gives 6, cut before that marker, so "PC
            // SmartView/Windows" gives "PC ".
            int indexLast = -1;
            if((deviceName.LastIndexOf("SVMA") != -1)||(deviceName.LastIndexOf("SVMI") != -1))//DLNA
            {
                deviceType = 5;
                indexLast = deviceName.LastIndexOf('_');
                name = deviceName.Substring(0,indexLast);
            }
            else if(deviceName.LastIndexOf("SVP") != -1)//SmartView phone
            {
                indexLast = deviceName.LastIndexOf("_");
                name = deviceName.Substring(0,indexLast);
                Logger.E("");
                deviceType =6;
            }
            else if(deviceName.LastIndexOf("SmartView/Windows") != -1)//SmartView pc
            {
                indexLast = deviceName.LastIndexOf("SmartView/Windows");
                name = deviceName.Substring(0,indexLast);
                Logger.E("");
                deviceType =6;
            }
            else{
                name = deviceName;
            }
            return deviceType;
        }

        /**
         * @description
         *  set launch mycontent paramters from launch dataCollection
         */
        private void setLaunchParamters(AppControl.ExtraDataCollection dataCollection)
        {
            // Every field is overwritten from this request, missing keys becoming "" (the device
            // type fields are the exception). This makes the singleton describe only the new
            // launch, which isSameDevice reads on the next one.
            string valuevalue= ""; 
            string valuevalue1= "";

            // Mount path fallback order: device_path, then root_path, then "". A device_path of
            // exactly "/mnt/cdrom/" is stored without its trailing slash.
            if (dataCollection.TryGet("device_path", out valuevalue))
            {
                if (valuevalue == "/mnt/cdrom/")
                {
                    Logger.E("delete / in BD CD");
                    valuevalue = "/mnt/cdrom";
                }
                LaunchParamters.GetInstance().MountPath = valuevalue;
            }
            else
            {
                if (dataCollection.TryGet("root_path", out valuevalue))
                {
                    LaunchParamters.GetInstance().MountPath = valuevalue;
                }
                else
                {
                    LaunchParamters.GetInstance().MountPath = "";
                }
            }

            if (dataCollection.TryGet("called_app", out valuevalue))
            {
                LaunchParamters.GetInstance().CalledApp = valuevalue;
            }
            else
            {
                LaunchParamters.GetInstance().CalledApp = "";
            }

            // DLNAId falls back to root_path, the same key used for the mount path fallback, so
            // both can hold the same value.
            if (dataCollection.TryGet("device_id", out valuevalue))
            {
                LaunchParamters.GetInstance().DLNAId = valuevalue;
            }
            else
            {
               if (dataCollection.TryGet("root_path", out valuevalue))
                {
                    LaunchParamters.GetInstance().DLNAId = valuevalue;
                }
                else
                {
                    LaunchParamters.GetInstance().DLNAId = "";
                }
            }

            if (dataCollection.TryGet("device_name", out valuevalue))
            {
                LaunchParamters.GetInstance().DeviceName = valuevalue; 
            }
            else
            {
                LaunchParamters.GetInstance().DeviceName = "";
            }

            //record last folder path
            if (LaunchParamters.GetInstance().CalledApp == "org.tizen.mycontent-photo-player-tv" || LaunchParamters.GetInstance().CalledApp == "org.tizen.mycontent-video-player-tv")
            {
                // The last folder info is read only when the request comes from the photo or video
                // player app. The Vconf key is then emptied, so the stored list is consumed by a
                // single launch.
                valuevalue1 = Vconf.GetString("memory/mycontents/last_info");
                LaunchParamters.GetInstance().FolderPathList = valuevalue1;
                Vconf.SetString("memory/mycontents/last_info", "");
            }
            else
            {
                LaunchParamters.GetInstance().FolderPathList = "";
            }

            if (dataCollection.TryGet("content_type", out valuevalue))
            {
                LaunchParamters.GetInstance().FilterByType = valuevalue;
            }
            else
            {
                LaunchParamters.GetInstance().FilterByType = "";
            }

            if (dataCollection.TryGet("category_type", out valuevalue))
            {
                LaunchParamters.GetInstance().SortByType = valuevalue;
            }
            else
            {
                LaunchParamters.GetInstance().SortByType = "";
            }

            if (dataCollection.TryGet("media_id", out valuevalue))
            {
                LaunchParamters.GetInstance().LastMediaID = valuevalue;
            }
            else
            {
                LaunchParamters.GetInstance().LastMediaID = "";
            }

            // The key string includes a trailing space; a sender must use that exact key for
            // SpecialFolderID to be filled.
            if (dataCollection.TryGet("folder_id ", out valuevalue))
            {
                LaunchParamters.GetInstance().SpecialFolderID = valuevalue;
            }
            else
            {
                LaunchParamters.GetInstance().SpecialFolderID = "";
            }

            if (dataCollection.TryGet("special_path", out valuevalue))
            {
                LaunchParamters.GetInstance().SpecialPath = valuevalue;
            }
            else
            {
                LaunchParamters.GetInstance().SpecialPath = "";
            }
            Logger.E("setLaunchParamters special_path : " + LaunchParamters.GetInstance().SpecialPath);

            // Mapping: USB and USB_PVR give 1, DLNA gives 4 to 6 through the name, PTP gives 7,
            // SMARTVIEW and PC_SMARTVIEW give 6, BD gives 3. Any other string updates
            // DeviceTypeValue but leaves DeviceType and the PTP numbers from the previous launch.
            // USB, DLNA and BD also set Global.CurrentPath.
            if (dataCollection.TryGet("device_type", out valuevalue))
            {
                LaunchParamters.GetInstance().DeviceTypeValue = valuevalue;
                if (valuevalue == "USB" || valuevalue == "USB_PVR")
                {
                    LaunchParamters.GetInstance().DeviceType = 1;

                    Global.GetInstance().CurrentPath = LaunchParamters.GetInstance().MountPath;
                    LaunchParamters.GetInstance().PtpBus = 0;
                    LaunchParamters.GetInstance().PtpAddress = 0;
                }
                else if (valuevalue == "DLNA")
                {
                    Global.GetInstance().CurrentPath = LaunchParamters.GetInstance().DLNAId;

                    string name = "";
                    LaunchParamters.GetInstance().DeviceType =getDLNADeviceTypeAndName(LaunchParamters.GetInstance().DeviceName, out name);
                    LaunchParamters.GetInstance().DeviceName = name;

                    LaunchParamters.GetInstance().PtpBus = 0;
                    LaunchParamters.GetInstance().PtpAddress = 0;

                    // When the folder info from the player app has is_smartview set, the DLNA
                    // launch becomes type 6 and the list is dropped, so onEnterMyContentReset
                    // rebuilds no stacks from it.
                    if (!string.IsNullOrEmpty(LaunchParamters.GetInstance().FolderPathList))
                    {
                        JsonData folderPathList = JsonMapper.ToObject(LaunchParamters.GetInstance().FolderPathList);
                        Boolean is_smartview = (Boolean)folderPathList["is_smartview"];
                        if (is_smartview == true)
                        {
                            LaunchParamters.GetInstance().DeviceType = 6;
                            LaunchParamters.GetInstance().FolderPathList = "";
                        }
                    }
                }
                else if (valuevalue == "PTP")
                {
                    // PTP launches parse the bus and address numbers from their keys. IsGear360
                    // and isSameDevice later compare against these numbers.
                    LaunchParamters.GetInstance().DeviceType = 7;
                    string lastaddress = "";
                    dataCollection.TryGet("device_busnumber", out lastaddress);
                    LaunchParamters.GetInstance().PtpBus = int.Parse(lastaddress);
                    Logger.E("PtpBus: " + lastaddress);
                    dataCollection.TryGet("device_addressnumber", out lastaddress);
                    LaunchParamters.GetInstance().PtpAddress = int.Parse(lastaddress);
                    Logger.E("PtpAddress: " + lastaddress);
                }
                else if (valuevalue == "SMARTVIEW"||valuevalue == "PC_SMARTVIEW")
                {
                    LaunchParamters.GetInstance().DeviceType = 6;
                    LaunchParamters.GetInstance().PtpBus = 0;
                    LaunchParamters.GetInstance().PtpAddress = 0;
                }
                else if (valuevalue == "BD")
                {
                    // BD is stored as type 3 and uses the mount path as the current path, like
                    // USB.
                    LaunchParamters.GetInstance().DeviceType = 3;

                    Global.GetInstance().CurrentPath = LaunchParamters.GetInstance().MountPath;
                    LaunchParamters.GetInstance().PtpBus = 0;
                    LaunchParamters.GetInstance().PtpAddress = 0;
                }
            }

            if (dataCollection.TryGet("device_image_path", out valuevalue))
            {
                LaunchParamters.GetInstance().DeviceImage = valuevalue;
            }
            else
            {
                LaunchParamters.GetInstance().DeviceImage = "";
            }
        }        

        /**
         * @description
         * set lanch parameters from  extracollection
         */
        private void setLaunchMusicPlayerParamters(AppControl.ExtraDataCollection dataCollection)
        {
           // Copies a subset of the launch data through the org.tizen.musicplayer LaunchParamters
           // named here: called app, DLNA id, device name and device type. Only USB, USB_PVR and
           // DLNA set DeviceType; other values change only DeviceTypeValue.
           Logger.E(" AppFrameWork setLaunchMusicPlayerParamters  ");
            string valuevalue= "";
            //called app
            if (dataCollection.TryGet("called_app", out valuevalue))
            {
                org.tizen.musicplayer.LaunchParamters.GetInstance().CalledApp = valuevalue;
            }
            else
            {
                org.tizen.musicplayer.LaunchParamters.GetInstance().CalledApp = "";
            }
            //dlna id
            if (dataCollection.TryGet("device_id", out valuevalue))
            {
                org.tizen.musicplayer.LaunchParamters.GetInstance().DLNAId = valuevalue;
            }
            else
            {
                org.tizen.musicplayer.LaunchParamters.GetInstance().DLNAId = "";
            }
            //device name
            if (dataCollection.TryGet("device_name", out valuevalue))
            {
                org.tizen.musicplayer.LaunchParamters.GetInstance().DeviceName = valuevalue; 
            }
            else
            {
                org.tizen.musicplayer.LaunchParamters.GetInstance().DeviceName = "";
            }
            //device type
            if (dataCollection.TryGet("device_type", out valuevalue))
            {
                org.tizen.musicplayer.LaunchParamters.GetInstance().DeviceTypeValue = valuevalue;
                if (valuevalue == "USB" ||(valuevalue == "USB_PVR"))
                {
                    org.tizen.musicplayer.LaunchParamters.GetInstance().DeviceType = 1;
                }
                else if (valuevalue == "DLNA")
                {
                    //add new server type
                    string name = "";
                    org.tizen.musicplayer.LaunchParamters.GetInstance().DeviceType = getDLNADeviceTypeAndName(org.tizen.musicplayer.LaunchParamters.GetInstance().DeviceName, out name);
                    org.tizen.musicplayer.LaunchParamters.GetInstance().DeviceName = name;
                }
            }
        }    

        /**
         * @description
         *  get start mode
         *   1:launch content browser (smart hub, launcher)
         *   2:launch music player
         *   3:launch from dmr
         */
        private int getLaunchType(AppControl.ExtraDataCollection extraDataCollection)
        {
        // Later checks override earlier ones. app_id dmr gives 3, then a known launch_type
        // replaces that, then a matching called_app replaces both. Example: launch_type
        // music_player with called_app dmr_service_app gives 2 and then 3. The local luanchType
        // hides the field; the caller stores the result.
        int luanchType = 1;
        string  launchtype = "";
        string calledapp = "";
        string called_app = "";
        if (extraDataCollection == null)
        {
            Logger.E("isEnterMyContents data is null, error, return 1 ");
            luanchType = 1;
            return luanchType;
        }

        //get value from launch intent
        extraDataCollection.TryGet("launch_type", out launchtype);
        extraDataCollection.TryGet("called_app", out calledapp);
        extraDataCollection.TryGet("app_id", out called_app);
         if (called_app == "dmr")
        {
            luanchType = 3;
        }

        if (launchtype == "mycontents")
        {
            luanchType = 1;
        }
        else if (launchtype == "dmr")
        {
            luanchType = 3;
        }
        else if (launchtype == "music_player")
        {
            luanchType = 2;
        }

        //get firstscreen pkgname
        firstScreenPkgName = Utility.GetInstance().GetFirstScreenPkgName();
        Logger.E("[AppFrameWork]getLaunchType firstScreenPkgName: "+firstScreenPkgName);
         // Only the called_app branches set EntryPoint, which OnTerminate logs. When none matches,
         // EntryPoint keeps the value of an earlier launch.
         if (calledapp == "dmr_service_app")
        {
            luanchType = 3;
            LaunchParamters.GetInstance().EntryPoint = "Launcher";
        }
        else if (calledapp == "org.tizen.search-all")
        {
            luanchType = 3;
            LaunchParamters.GetInstance().EntryPoint = "Launcher";
        }
        else if ((calledapp == "org.tizen.usb-launcher-tv")||(calledapp == "org.tizen.browser"))
        {
            
            // The USB launcher and browser callers open the music player when a music_url is
            // present; without one, or when it is null, they open the browser.
            string music_url = "";
            extraDataCollection.TryGet("music_url", out music_url);
            if (music_url == "" || music_url == null)
            {

                luanchType = 1;
            }
            else
            {

                luanchType = 2;
            }
            LaunchParamters.GetInstance().EntryPoint = "Launcher";
        }
        else if ((calledapp == firstScreenPkgName) || (calledapp == "usb-provider"))
        {
            luanchType = 1;
            LaunchParamters.GetInstance().EntryPoint = "Smart Hub";
        }
        return luanchType;
    }

		/**		
	    * @description  is same device 
	    */
        private bool isSameDevice(AppControl.ExtraDataCollection dataCollection)
        {
            // Compares the request with the parameters stored by the previous setLaunchParamters.
            // DLNA matches on device_id, else root_path; USB and BD match on device_path, else
            // root_path; PTP matches on both bus and address. Any other type, including USB_PVR
            // and SMARTVIEW, is always reported as a different device.
            Boolean flag = false;
            string inValue = "";
            string valuevalue = "";

            Logger.E("isSameDevice");
            dataCollection.TryGet("device_type", out valuevalue);

            if(valuevalue == "DLNA")
            {
                if (dataCollection.TryGet("device_id", out inValue))
                {
                    if (LaunchParamters.GetInstance().DLNAId == inValue)
                    {
                        flag = true;
                    }
                }
                else if (dataCollection.TryGet("root_path", out inValue))
                {
                    if (LaunchParamters.GetInstance().DLNAId == inValue)
                    {
                        flag = true;
                    }
                }
            }
            else if((valuevalue == "USB") || valuevalue == "BD") //bd or usb
            {
                if (dataCollection.TryGet("device_path", out inValue))
                {
                    if (LaunchParamters.GetInstance().MountPath == inValue)
                    {
                        flag = true;
                    }
                }
                else if (dataCollection.TryGet("root_path", out inValue))
                {
                    if (LaunchParamters.GetInstance().MountPath == inValue)
                    {
                        flag = true;
                    }
                }
            }
            else if(valuevalue == "PTP")
            {
                //bus number ，address number
                string lastaddress = "";
                dataCollection.TryGet("device_busnumber", out lastaddress);
                int ptpBus = int.Parse(lastaddress);
                Logger.E("PtpBus: " + ptpBus);
                dataCollection.TryGet("device_addressnumber", out lastaddress);
                int ptpAddress = int.Parse(lastaddress);
                Logger.E("PtpAddress: " + ptpAddress);
                if (LaunchParamters.GetInstance().PtpBus == ptpBus && LaunchParamters.GetInstance().PtpAddress == ptpAddress)
                {
                    flag = true;
                }
            }
            Logger.E("isSameDevice return value:  "+ flag);
            return flag;
        }        

        /**
         * @description
         *  initialize sealinfo
         */
        private void InitSealApi()
        {
            // The socket setup runs on a pool thread. The UI scheduler and UI thread are handed
            // over, and the seal init callback is registered, before init() is called.
            StreamLineLog.Start(8, AnnotateColor.Red, "AppFrameWork.InitSealApi");
            Logger.E("InitSeal ");
            Task.Run(() =>
            {
                Logger.E("run InitSeal ");
                WebsocketConnection.SetScheduler(UITaskSchedulerService.Instance.GetUITaskScheduler(), UITaskSchedulerService.Instance.GetUIThread());
                WebsocketConnection.SetCallback("SetSealInitCallback", this.onSealInitCallback);
                WebsocketConnection.init();
            });
            StreamLineLog.End(8);
        }

        /**
         * @description
         *  dlna callback
         */
        private void dlnaInitCallback(JsonData InValue)
        {
            // Registered with CsfInitDlnaService; it only logs the result it receives.
            Logger.E("dlnaInitCallback InValue:" + InValue.ToString());
        }

        /**
         * @description
         *  csf callback
         */
        private void initCSF()
        {
            // Order inside initCSF: CSF init, then the thumbnail flash cache, then the DLNA
            // service with dlnaInitCallback.
            StreamLineLog.Start(20, AnnotateColor.Red, "AppFrameWork.onSealInitCallback.initCSF");
            Logger.Start("onSealInitCallback init csf");
            SealCsf.init();
            Logger.E("onSealInitCallback call SealCsf.init");
            SealCsf.ThumbnailFlashCacheInit();
            Logger.E("onSealInitCallback call .ThumbnailFlashCacheInit");
            SealCsf.CsfInitDlnaService(this.dlnaInitCallback);
            Logger.E("onSealInitCallback call  CsfInitDlnaService");

            Logger.End("onSealInitCallback init csf");
            StreamLineLog.End(20);
        }

        /**
         * @description
         *  sealayer inited callbakc
         *   InitCSF
         *   register device event
         *   get all device
         *   navigate to permanent content
         */
        private string onSealInitCallback(JsonData InValue)
        {
            Logger.Start("onSealInitCallback");

            // The flag is set before anything else. From here on, OnAppControlReceived,
            // enterContentBrowser and deviceChage take their seal-ready branches instead of
            // deferring work to this callback.
            Global.GetInstance().SealInitDone = true;
            initCSF();
            StreamLineLog.Start(21, AnnotateColor.Red, "AppFrameWork.onSealInitCallback.NavigateToAll");
            // For a browser launch (luanchType 1), the device change deferred by
            // enterContentBrowser runs now, followed by device registration and player preloading.
            // For types 2 and 3, and for 0 when no real launch has happened yet, only devices are
            // registered and listed.
            if (luanchType == 1)
            {
                //smarthub reset,bixby launch mycontents when openning mycontents
                deviceChage(0);
                DeviceProvider.GetInstance().RegisterDeviceEvent();
                DeviceProvider.GetInstance().GetAllDevice();
                EventMediator.Trigger("SetEdenSource");
                Vconf.SetString("memory/mycontents/status", "on");
                Logger.E(" reset photo/Video player  ");
                LaunchApp.PreloadingPhotoPlayer();
                LaunchApp.PreloadingVideoPlayer();
            }
            else
            {
                DeviceProvider.GetInstance().RegisterDeviceEvent();
                DeviceProvider.GetInstance().GetAllDevice();
            }
            // Raised in both branches once device registration has been requested. The empty
            // string is the value returned to the WebsocketConnection callback.
            EventMediator.Trigger("BixbyRunBixby");
            
            Logger.End("onSealInitCallback");
            StreamLineLog.End(21);
            return "";
        }

        /**
         * @description
         *  set preloading value
         *  0:preloading done
         *  1:preloading not done
         */
        private void writePreloading(int preloading)
        {
            Logger.E("writePreloading preloading:" + preloading);
            // Writes the given value unchanged to the Vconf key. Callers pass 1 for both
            // preloading paths and 0 for a real launch.
            Vconf.SetInt("memory/mycontents/preloading", preloading);
        }
    }
}
