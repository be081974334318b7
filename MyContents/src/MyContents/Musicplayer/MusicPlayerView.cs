using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using LitJson;
using TextResources.TextResources;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.TV.NUI;
using Tizen.TV.System;
using Tizen.TV.Service.SourceList;
using Tizen.TV.Service.Settings;
using Tizen.Bixby;
using MyContents.Common;
using MyContents.Browser;
using Vconf=Tizen.TV.System.Vconf;


namespace MyContents.Musicplayer
{
    /// <summary>
    /// Page view driven through the IBaseView calls: RenderView builds everything, ShowView and
    /// HideView toggle the background and the menu, ResumeView restores focus, and DestroyView
    /// tears everything down again.
    /// </summary>
    class MusicPlayerView : View, IBaseView
    {
        /// <summary>
        /// Root container for the page; it is created in CreateBGView and added to parentView, and
        /// every other child view is placed inside it.
        /// </summary>
        private View bgView;
        private ImageView bgImage;
        /// <summary>
        /// Panel that holds the track list; it is passed as the parent to MusicListView, and its
        /// colour follows the high-contrast setting.
        /// </summary>
        private View listbgView;
        private ThumbAreaView thumbareaView;
        private PlayView playView;
        /// <summary>
        /// Stays null until the first prepare or error callback, or until the data-ready event,
        /// builds the list; several callbacks check for null to decide whether the list still has
        /// to be built.
        /// </summary>
        private MusicListView MusicListView;

        /// <summary>
        /// Created only in RenderView when viewInfo is non-null; it supplies the track list, item
        /// details and thumbnails for every later callback.
        /// </summary>
        private ContentViewModel contentViewModel;

        /// <summary>
        /// Folder to scan for tracks; the launch parameter "content_path" replaces this value when
        /// it is present and non-empty.
        /// </summary>
        private string scanPath="/opt/media/USBDriveA";
        /// <summary>
        /// Source name taken from "device_type"; the value "SOURCE_DLNA" adds a folder id to the
        /// list request and selects a different thumbnail source number.
        /// </summary>
        private string deviceType = "";
        /// <summary>
        /// Id of the track to start on; GetPageIndex turns it into a list index, and a negative
        /// result falls back to index 0.
        /// </summary>
        private string contentId = "";
        private string folderId = "";
        /// <summary>
        /// List sort category from "category_type", defaulting to "CATEGORY-FOLDER-TITLE".
        /// </summary>
        private string SortType = "";

        private View parentView;
        /// <summary>
        /// Set by errorCB when the start track fails before the list exists; CreateMusicListView
        /// then marks that item unavailable.
        /// </summary>
        private bool disable=false;
        /// <summary>
        /// Set by playerPrepareCB when the start track prepares before the list exists;
        /// CreateMusicListView then marks that item available.
        /// </summary>
        private bool enable=false; 
        /// <summary>
        /// Value passed as param_prepare_data in the list request: the caller's "prepare_data" when
        /// a selection was passed, otherwise "musicplayer".
        /// </summary>
        private string prepareData="";
        /// <summary>
        /// True only when the launch asked for "SELECTED" play with non-empty prepare data; while
        /// it is true, onUrlChange always starts the player itself instead of reusing a pending
        /// prepare.
        /// </summary>
        private bool select_play=false;
        /// <summary>
        /// Records that an item's supported state was changed during this session;
        /// SetPlayingItemVconf saves it as need_update for non-DLNA devices.
        /// </summary>
        private bool support_change=false;
        /// <summary>
        /// Launch parameter kept for createMusicListView, which builds the list from it for browser
        /// and usb-launcher callers.
        /// </summary>
        private JsonData tempParam;
        /// <summary>
        /// While false, onKeyPressedEvent swallows every key except the four arrows; it is cleared
        /// when a normal list request starts and set again once data arrives or a network error
        /// popup is shown.
        /// </summary>
        private bool contentready=true;
        /// <summary>
        /// Start and end times of the page, used in onExit to report its duration and timestamps.
        /// </summary>
        private DateTime pageStartTime;
        private DateTime pageEndTime;
        private string startTimeStr="";
        private string endTimeStr="";

        /// <summary>
        /// Stamps the page start time for the exit report and marks the content music player as
        /// present in the shared app status.
        /// </summary>
        public MusicPlayerView()
        {
            pageStartTime = DateTime.Now.ToLocalTime();
            startTimeStr = pageStartTime.ToString();
            Logger.I("MusicPlayerView pageStartTime = " + pageStartTime);
            Logger.I("MusicPlayerView startTimeStr = " + startTimeStr);
            AppStatus.GetInstance().IsContentMusicPlayerExist = true;
        }

        /// <summary>
        /// Event handler for "EventTypeHighcontrastChange"; it ignores its argument and reapplies
        /// the current setting.
        /// </summary>
        public void onHighContrast(object o)
        {
            HighContrast();
        }
        /// <summary>
        /// Reads the accessibility high-contrast vconf key and styles the page to match. It touches
        /// bgImage and listbgView, so it may only run after CreateBGView has created both.
        /// </summary>
        public void HighContrast()
        {
            float[] highcopyscolors = new float[4];
            int highContrast;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out highContrast);
            Logger.E("MusicPlayer View AppFrameWork highContrast = " + highContrast.ToString());
	    // Any non-zero value counts as on: the background image is hidden and the list panel gets
	    // a colour built from "#161616" at 255; when the value is zero, the image is shown and the
	    // colour comes from "#000000" at 0.
	    if (highContrast != 0)
	    {
	          bgImage.Opacity = 0.0f;
		  highcopyscolors = MusicPlayerUtility.Instance.GetHighContrast("#161616", 255);
		  listbgView.BackgroundColor = new Color(highcopyscolors[0],highcopyscolors[1],highcopyscolors[2],highcopyscolors[3]);	
	    }
	    else
	    {
		  highcopyscolors = MusicPlayerUtility.Instance.GetHighContrast("#000000", 0);
	          bgImage.Opacity = 1.0f;
		  listbgView.BackgroundColor = new Color(highcopyscolors[0],highcopyscolors[1],highcopyscolors[2],highcopyscolors[3]);	
	    }

        }

        public View GetBgView()
        {
            return bgView;
        }

        public View GetPlayView()
        {
            return playView;
        }

        /// <summary>
        /// Does nothing when viewInfo is null: no parameters are read, no events are subscribed and
        /// no components are built. Otherwise it parses the launch parameter, subscribes events,
        /// builds the UI and starts playback.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayerView]Render start!");
            ContentPanelController.GetInstance().Start();
            // parentView is reset on every render and taken from the navigation info; CreateBGView
            // and DestroyBGView both add to or remove from it.
            parentView = null;
            if (viewInfo != null)
            {
                parentView = viewInfo.navigateViewInfo.ParentView;
                JsonData param = (JsonData)viewInfo.currentViewInfo.Parameter;
                tempParam = param;
                Logger.E("[MusicPlayerView]RenderView param = " + param);
                contentViewModel = new ContentViewModel();
                // Selected play needs both select_play equal to "SELECTED" and a non-empty
                // prepare_data; if either is missing, the default "musicplayer" is used and
                // select_play stays false.
                if(param != null && param.GetValue("select_play") != null && (string)(param["select_play"]) == "SELECTED")
                {
                    if(param != null && param.GetValue("prepare_data") != null && (string)(param["prepare_data"]) != "")
                    {
                        prepareData = (string)param["prepare_data"];
                        select_play = true;
                    }
                    else
                    {
                        prepareData = "musicplayer";
                    }
                }
                else
                {
                    prepareData = "musicplayer";
                }
                if (param != null && param.GetValue("category_type") != null && (string)(param["category_type"]) != "")
                {
                    SortType = (string)param["category_type"];
                }
                else
                {
                    SortType = "CATEGORY-FOLDER-TITLE";
                }
                // The caller name is stored in MusicPlayerUtility, and createMusicListView later
                // reads it to choose where the list comes from; an absent or empty value stores an
                // empty name.
                if(param != null && param.GetValue("called_app") != null && (string)(param["called_app"]) != "")
                {
                    MusicPlayerUtility.Instance.SetCalledAppName((string)param["called_app"]);
                    // When launched by the usb launcher, the page marks itself as a separate music
                    // player app, listens for device disconnects so it can exit when its device is
                    // removed, and initialises a SealApi instance.
                    if (param["called_app"].Equals((JsonData)"org.tizen.usb-launcher-tv"))
                    {
                        MyContents.Common.AppStatus.GetInstance().IsContentMusicPlayerExist = false;
                        MyContents.Common.AppStatus.GetInstance().IsMusicPlayerAppExist = true;
                        Logger.E("RenderView  RegsiterListener");
                        DeviceProvider.GetInstance().RegsiterListener(null, onDeviceDisconnect, null);//Device DisConnect
                        var bixbyapi = new SealApi();
                        bixbyapi.Initialize();
                    }
                }
                else
                {
                    MusicPlayerUtility.Instance.SetCalledAppName("");
                }
                if (param != null && param.GetValue("content_path") != null && (string)param["content_path"] != "")
                {
                    scanPath = (string)param["content_path"];
                }
                else
                {
                    Logger.E("[MusicPlayerView] content_path use default!");
                }

                if (param != null && param.GetValue("content_id") != null && (string)param["content_id"] != "")
                {
                    contentId = (string)param["content_id"];
		    Logger.E("[MusicPlayerView]RenderView contentId = " + contentId);
                }
	     
                Logger.E("[MusicPlayerView]RenderView deviceType");
                // device_type is read whenever the key exists, even if it is empty; folder_id is
                // read only for DLNA sources and is sent with the list request in makeDataSource.
                if (param != null && (object)(param.GetValue("device_type")) != null)
                {
                    deviceType = (string)param["device_type"];
                    Logger.E("[MusicPlayerView]RenderView deviceType = " + deviceType);
                    if(deviceType == "SOURCE_DLNA" && param != null && (object)(param.GetValue("folder_id")) != null) {
                        folderId = (string)param["folder_id"];
                        Logger.E("[MusicPlayerView]RenderView folderId = " + folderId);
                    }
                }

                // Each subscription here has a matching Remove in DestroyView with the same
                // handler, so the two lists must be kept in step when events are added or removed.
                EventMediator.On("MusicPlayerDataReady", onContentDataReady); //request list datasouce ready
                EventMediator.On("MusicPlayerRequestThumbnail", onRequestThumbnail);
                EventMediator.On("MusicPlayerThumbnailDone", onThumbnailDone);
                EventMediator.On("UpdateThumbnail", onUpdateThumbnail);//request file path from list
                EventMediator.On("UrlChange", onUrlChange);

                EventMediator.On("ExitMusicplayer", onExit);
                EventMediator.On("MusicplayerResume", onUpdatePlayIcon);
                EventMediator.On("MusicPlayerGetItem", onGetItem);
                EventMediator.On("EventTypeHighcontrastChange", onHighContrast);

                // Player callbacks: prepare starts playback and builds the list, current time
                // updates the slider, stream complete advances or exits, seek complete may resume,
                // error shows a popup, and a resource conflict exits.
                EventMediator.On("prepareCB", playerPrepareCB);
                EventMediator.On("currenttimeCB", currentPlayTimeCB);
                EventMediator.On("streamcompleteCB", streamCompletedCB);
                EventMediator.On("seekcompleteCB", seekCompleteCB);
                EventMediator.On("errorCB", errorCB);
                EventMediator.On("resourceconflict", resourceConflict);
	          
                // Must come after the subscriptions, because InitializeComponents may trigger
                // "UrlChange" straight away and onUrlChange has to be listening by then.
                InitializeComponents(viewInfo);

		// For disable auto power off in MusicPlayer
                Vconf.SetString("memory/screensaver/autopoweroffdisable", "com.quavilor.tv.mycontents");
                Logger.E("[MusicPlayerView] Enter music player poweroffdisable" + Vconf.GetString("memory/screensaver/autopoweroffdisable"));

                // Passes the raw launch parameter to the content panel controller that was started
                // at the top of this method.
                ContentPanelController.GetInstance().setContentPanelMetaDataWithJason(param);
                Logger.E("[MusicPlayerView]Render end!");
            }
        }

        /// <summary>
        /// Exits only when the removed device's mount path matches the mount path this page was
        /// launched with; other devices are ignored.
        /// </summary>
        private void onDeviceDisconnect(DeviceModel device)
        { 
            string deviceMountPath = device.MountPath;
            Logger.E("MusicPlayer onDeviceDisconnect deviceMountPath: " + deviceMountPath);
            Logger.E("MusicPlayer onDeviceDisconnect LaunchParamters.GetInstance().MountPath: " + LaunchParamters.GetInstance().MountPath);
            if (deviceMountPath == LaunchParamters.GetInstance().MountPath)
            {
                Logger.E("MusicPlayer onDeviceDisconnect current play device");
                // The status machine is told the current device was lost before onExit runs its
                // normal exit path.
                MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.DISCONNECT_CURRENT_PLAY_DEVICE);
                onExit(null);
            }
        }

        public void ShowView(ViewInfo viewInfo = null)
        {
            // Disables the music player menu entry while the page is visible; HideView enables it
            // again.
            MenuController.disableMusicPlayerMenu();
            bgView.Show();
        }

        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayerView]HideView!");
            // Undoes the playback-time settings: the picture mode goes back to normal and the auto
            // power-off block written in RenderView is cleared to an empty string.
            SealStaticApi.SetPictureNormal();//set normal picture, when exit music player
            Vconf.SetString("memory/screensaver/autopoweroffdisable", "");
            Logger.E("[MusicPlayerView] Enter music player poweroffdisable" +Vconf.GetString("memory/screensaver/autopoweroffdisable"));
            MenuController.enableMusicPlayerMenu();
            bgView.Hide();
        }

        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayerView]DestroyView!");
            // Shared status is reset first, so other views see that the player is gone even while
            // the teardown below is still running.
            MyContents.Common.AppStatus.GetInstance().IsMusicPlayerAppExist = false;
            MyContents.Common.Global.GetInstance().PauseType = 0;
            MusicPlayerUtility.Instance.SetCalledAppName("");

            // If the content browser is still alive, it is asked to show its main view again.
            if (AppStatus.GetInstance().IsContentBrowserExist)
            {
                EventMediator.Trigger("ShowMain", null);
            }

            EventMediator.Remove("MusicPlayerDataReady", onContentDataReady);
            EventMediator.Remove("MusicPlayerRequestThumbnail", onRequestThumbnail);
            EventMediator.Remove("MusicPlayerThumbnailDone", onThumbnailDone);
            EventMediator.Remove("UpdateThumbnail", onUpdateThumbnail);//request file path from list
            EventMediator.Remove("UrlChange", onUrlChange);

            EventMediator.Remove("ExitMusicplayer", onExit);
            EventMediator.Remove("MusicplayerResume", onUpdatePlayIcon);
            EventMediator.Remove("MusicPlayerGetItem", onGetItem);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighContrast);

            EventMediator.Remove("prepareCB", playerPrepareCB);
            EventMediator.Remove("currenttimeCB", currentPlayTimeCB);
            EventMediator.Remove("streamcompleteCB", streamCompletedCB);
            EventMediator.Remove("seekcompleteCB", seekCompleteCB);
            EventMediator.Remove("errorCB", errorCB);
            EventMediator.Remove("resourceconflict", resourceConflict);

            MyContents.Common.AppStatus.GetInstance().IsContentMusicPlayerExist = false;

            // Checks the caller name held by LaunchParamters rather than by MusicPlayerUtility,
            // which was cleared a few lines above; the listener removed here is the one registered
            // in RenderView for usb-launcher launches.
            if (LaunchParamters.GetInstance().CalledApp.Equals("org.tizen.usb-launcher-tv"))
            {
                MyContents.Common.AppStatus.GetInstance().IsMusicPlayerAppExist = false;
                DeviceProvider.GetInstance().UnregsiterListener(null, onDeviceDisconnect, null);
            }
            Logger.E("[MusicPlayerView]DestroyView sealplayer in music player");
            // The player is closed and destroyed before the views that show its state are torn
            // down.
            SealPlayer.Close();
            SealPlayer.Destroy();

            // Each child view is destroyed, removed from bgView and disposed, and its field is
            // then set to null so the null checks in callbacks see it as gone.
            if(thumbareaView != null)
            {
                thumbareaView.DestroyView(null);
                bgView.Remove(thumbareaView);
                thumbareaView.Dispose();
                thumbareaView = null;
            }
            if(playView != null)
            {
                playView.DestroyView(null);
                bgView.Remove(playView);
                playView.Dispose();
                playView = null;
            }
            if(MusicListView != null)
            {
                // Must run before the list is destroyed, because it reads the playing index from
                // MusicListView.
                SetPlayingItemVconf();//share play item to journey home 
                MusicListView.DestroyView();
                MusicListView.Dispose();
                MusicListView = null;
            }
            // Runs last among the views, since the child views above were removed from bgView
            // first; bgView itself is then detached from parentView.
            DestroyBGView();
            SealWrap.GetInstance().DisconnectCsf();
        }

        /// <summary>
        /// Restores focus from the widget id saved for this page; both "MusicGridList" and
        /// "ListView" map to the track list, and an unknown id leaves focus where it is.
        /// </summary>
        public void ResumeView(ViewInfo viewInfo)
        {
            Logger.E("[MusicPlayerView]ResumeView!" + viewInfo.currentViewInfo.focusWidgetID);
            switch (viewInfo.currentViewInfo.focusWidgetID)
            {
                case "preicon":
                    SAFFocusMgr.GetInstance().SetFocus(playView.preiconBtn);
                    break;
                case "pauseicon":
                    SAFFocusMgr.GetInstance().SetFocus(playView.pauseiconBtn);
                    break;
                case "nexticon":
                    SAFFocusMgr.GetInstance().SetFocus(playView.nexticonBtn);
                    break;
                case "screenicon":
                    SAFFocusMgr.GetInstance().SetFocus(playView.screeniconBtn);
                    break;
                case "shuffleicon":
                    SAFFocusMgr.GetInstance().SetFocus(playView.shuffleiconBtn);
                    break;
                case "repeaticon":
                    SAFFocusMgr.GetInstance().SetFocus(playView.repeaticonBtn);
                    break;
                case "slider":
                    SAFFocusMgr.GetInstance().SetFocus(playView.slider);
                    break;
                case "MusicGridList":
                case "ListView":
                    SAFFocusMgr.GetInstance().SetFocus(MusicListView.listView);
                    break;
                default:
                    break;
            }
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            // Pausing needs no work beyond logging, since playback state is handled by the player
            // callbacks.
            Logger.E("[MusicPlayerView]PauseView!");
        }

        //Component
        public void InitializeComponents(ViewInfo viewInfo = null)
        {
            // The background must exist first, because the thumbnail and play views are built with
            // bgView as their parent. If the launch parameter has a non-empty "url", playback
            // starts at once through the "UrlChange" handler.
            Logger.E("[MusicPlayerView] InitializeComponents!");
            Tizen.Tracer.TraceValue(Tizen.Tracer.TraceValueType.API, "MYCONTENTS:InitializeComponents start");
            CreateBGView();
            CreateThumbnailView(viewInfo);
            CreatePlayView(viewInfo);

            JsonData param = null;
            if (viewInfo != null) {
                param = (JsonData)viewInfo.currentViewInfo.Parameter;
            }
            if (param != null && param.GetValue("url") != null && (string)param["url"] != "")
            {
                string url = (string)param["url"];
                Logger.E("[MusicPlayerView] InitializeComponents: " + url);
                EventMediator.Trigger("UrlChange", url);
            }
            else
            {
                Logger.E("[MusicPlayerView] url is null!");
            }
        }

        //Create BG View
        private void CreateBGView()
        {
            //main
            bgView = new View();
            // Fixed 1920x1080 full-screen canvas anchored at the top-left; the list panel
            // positions below are in the same pixel space.
            bgView.Size2D = new Size2D(1920, 1080);
            bgView.ParentOrigin = ParentOrigin.TopLeft;
            bgView.PivotPoint = PivotPoint.TopLeft;
            bgView.Position = new Position(0, 0, 0);
            // The default background image is created first and is replaced by the lite image when
            // the Tizen lite flag is set.
            bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "play_bg_music.png");
            if(MyContents.Common.MyContentsUtility.GetInstance().GetTizenLiteFlag())
            {
                 bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "lite/player_music_bg.png");
            }
            bgImage.PivotPoint = PivotPoint.TopLeft;
            bgImage.WidthResizePolicy = ResizePolicyType.FillToParent;
            bgImage.HeightResizePolicy = ResizePolicyType.FillToParent;
            bgImage.Opacity = 1.0f;
            bgView.Add(bgImage);
            // All key presses for the page arrive here and are filtered by onKeyPressedEvent
            // before reaching the play view.
            bgView.KeyEvent += onKeyPressedEvent;

            // Requires parentView to be set, which RenderView does from the navigation info before
            // InitializeComponents runs.
            parentView.Add(bgView);

            //list background layout
            listbgView = new View();
            listbgView.Name = "MusicListbg";
            // The panel is 820 wide and sits at x 1100 so that it ends at the right edge (1100 +
            // 820 = 1920); in reversed layout it moves to x 0 instead.
            listbgView.Size2D = new Size2D(820, 1080);
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                listbgView.Position = new Position(0, 0, 0);
            }
            else
            {
                listbgView.Position = new Position(1100, 0, 0);
            }
            // Called here because it styles listbgView, which has only just been created.
            HighContrast();
            listbgView.ParentOrigin = ParentOrigin.TopLeft;
            listbgView.PivotPoint = PivotPoint.TopLeft;
            bgView.Add(listbgView);

            // The root view is shared through MusicPlayerUtility so other components can reach the
            // page's background container.
            MusicPlayerUtility.Instance.BgViewInstance = bgView;
        }

        //Destroy BG View
        private void DestroyBGView()
        {
            // Removes and disposes the list panel, the background image and then the root view,
            // clearing each field; it assumes CreateBGView ran and parentView is still set.
            Logger.E("[MusicPlayerView] DestroyBGView");

            bgView.Remove(listbgView);
            listbgView.Dispose();
            listbgView = null;

            bgView.Remove(bgImage);
            bgImage.Dispose();
            bgImage = null;

            parentView.Remove(bgView);
            bgView.Dispose();
            bgView = null;
        }

        //Create Thumbnail View
        private void CreateThumbnailView(ViewInfo viewInfo = null)
        {
            // The thumbnail area gets bgView as its parent reference, renders from the same view
            // info, and is then added to bgView.
            thumbareaView = new ThumbAreaView(bgView);
            thumbareaView.RenderView(viewInfo);
            bgView.Add(thumbareaView);
        }

        //Create Play View
        private void CreatePlayView(ViewInfo viewInfo = null)
        {
            // The play controls are built the same way as the thumbnail area; later code reaches
            // their buttons and slider for focus rules and resume.
            playView = new PlayView(bgView);
            playView.RenderView(viewInfo);
            bgView.Add(playView);
        }

        /// <summary>
        /// Builds the track list starting at index and applies any enable or disable state recorded
        /// before the list existed. MusicListView is assigned before the checks, so even an early
        /// return leaves it non-null, and later callbacks will not try to build the list again.
        /// </summary>
        private void CreateMusicListView(int index)
        {
            Logger.E("[MusicPlayerView] CreateMusicListView!");

            MusicListView = new MusicListView(listbgView);
            if (contentViewModel == null || contentViewModel.GetDataList() == null)
            {
                Logger.E("[MusicPlayerView] CreateMusicListView contentViewModel.GetDataList() is null!");
                return;
            }
            // Valid indexes run from 0 to Count - 1; for a list of 10 items, index 10 or -1 ends
            // here without building the list.
            if (index >= contentViewModel.GetDataList().Count || index < 0)
            {
                Logger.E("[MusicPlayerView] CreateMusicListView change index is not valid!");
                return;
            }

            ContentBaseModel itemData = (ContentBaseModel)contentViewModel.GetDataList()[index];
            // Items whose data has not been loaded yet are requested from the view model before
            // their ItemData is read.
            if (!itemData.DataFlag)
            {
                Logger.E("[MusicPlayerView] GetItemView item.DataFlag == false");
                contentViewModel.GetItem(index);
            }
            ContentModel musicItem = itemData.ItemData;
            itemData.Played = true;

            Logger.E("[MusicPlayerView] GetItemView musicItem.Available: " + musicItem.Available);
            // Example: a prepare callback arrived before the list existed (enable is true) and the
            // start item was marked unavailable, so it is now marked available with value 0. An
            // earlier error (disable is true) does the reverse and sets value -1.
            if (!musicItem.Available && enable)
            {
                Logger.E("[MusicPlayerView] CreateMusicListView change available state to true!");
                musicItem.Available = true;
                contentViewModel.SetItemValue(index, 0);
                support_change = true;
            }
            if (musicItem.Available && disable)
            {
                Logger.E("[MusicPlayerView] CreateMusicListView change available state to false!");
                musicItem.Available = false;
                contentViewModel.SetItemValue(index, -1);
                support_change = true;
            }
            // The list is built from the full data list with index as its playing entry, and that
            // row is then drawn with the item's final available state.
            MusicListView.createList(contentViewModel.GetDataList(), index);
            MusicListView.ItemUpdate(index, musicItem.Available, true);

            // Links the repeat button and the list for directional focus; the direction is
            // mirrored when the layout is reversed, so the list can be reached on whichever side
            // it is placed.
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(playView.repeaticonBtn, View.FocusDirection.Left, MusicListView.listView, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(MusicListView.listView, View.FocusDirection.Right, playView.repeaticonBtn, false);
            }
            else
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(playView.repeaticonBtn, View.FocusDirection.Right, MusicListView.listView, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(MusicListView.listView, View.FocusDirection.Left, playView.repeaticonBtn, false);
            }
        }

        /// <summary>
        /// Handles a track change by list index. It resets the shown time, refreshes the thumbnail,
        /// title and artist, points the play view and list at the new index, and then triggers
        /// "UrlChange" with the item's file path to start playback.
        /// </summary>
        private void onUpdateThumbnail(object o)
        {//change index
            int index = (int)o;
            Logger.E("[MusicPlayerView] onUpdateThumbnail index:" + index);
            EventMediator.Trigger("UpdateCurtime", 0);//set time to 0

            ContentBaseModel itemBase = contentViewModel.GetItem(index);
            if (itemBase == null)
            {
                Logger.E("[MusicPlayerView] onUpdateThumbnail itemBase is null, return");
                return;
            }
            ContentModel itemData = itemBase.ItemData;
            if (itemData != null)
            {//data is arrrived
                // A finished thumbnail is shown directly; otherwise the default profile image is
                // shown and a thumbnail request is sent, and onThumbnailDone swaps it in when that
                // request completes.
                if (itemData.ThumbDone)
                {
                    Logger.E("[MusicPlayerView] onUpdateThumbnail UpdateMaskView");
                    try
                    {
                        thumbareaView.UpdateMaskView(itemData.ThumbnailPath);
                    }
                    catch (System.Exception e)
                    {
                        Logger.E("Update mask view error: " + e.Message);
                    }
                }
                else
                {
                    Logger.E("[MusicPlayerView] onUpdateThumbnail itemData.ThumbDone = false");
                    try
                    {
                        thumbareaView.UpdateMaskView(ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png");
                        EventMediator.Trigger("MusicPlayerRequestThumbnail", index);
                    }
                    catch (System.Exception e)
                    {
                        Logger.E("Update mask view with default thumbnail error: " + e.Message);
                    }
                }
                
                //title & artist text
                if (itemData.ContentTitle != null && itemData.ContentTitle != "")
                {
                    thumbareaView.titleText.Text = itemData.ContentTitle;
                }
                else
                {
                    Logger.E("[MusicPlayerView] onUpdateThumbnail title!!!!!!:");
                    thumbareaView.titleText.Text = Resources.COM_SID_UNKNOWN;
                }
                if (itemData.Artist != null && itemData.Artist != "")
                {
                    thumbareaView.artistText.Text = itemData.Artist;
                }
                else
                {
                    Logger.E("[MusicPlayerView] onUpdateThumbnail artist!!!!!!:");
                    thumbareaView.artistText.Text = Resources.COM_SID_UNKNOWN;
                }
                Logger.E("[MusicPlayerView] onUpdateThumbnail titleText LineCount : " + thumbareaView.titleText.LineCount);
                // The title height and the artist position depend on how many lines the title
                // wraps to: one line gives height 74 with the artist at y 709, and more lines give
                // height 148 with the artist at y 783, each 74 lower.
                if (thumbareaView.titleText.LineCount == 1)
                {
                    thumbareaView.titleText.SizeHeight = 74f;
                    thumbareaView.artistText.PositionY = 709f;
                }
                else
                {
                    thumbareaView.titleText.SizeHeight = 148f;
                    thumbareaView.artistText.PositionY = 783f;
                }

                Logger.E("[MusicPlayerView] prepare_play itemData.FilePath: " + itemData.FilePath);

                playView.InitPlayView(index);
                if (MusicListView != null)
                {
                    MusicListView.SetPlayingIndex(index);
                    Logger.E("[MusicPlayerView] playing index: " + index);
                }
                EventMediator.Trigger("UrlChange", itemData.FilePath);
            }
            else
            {
                Logger.E("Itemdata is null");
            }

        }
        /// <summary>
        /// Decides how a new URL reaches the player. After a pre-decode error, the player is always
        /// started again. Otherwise, unless select_play is set, a URL set elsewhere means the
        /// prepare callback is still on its way, and a prepare that already completed is handled by
        /// calling playerPrepareCB directly. In every other case the player is started for the URL.
        /// </summary>
        private void onUrlChange(object o)
        {
            Logger.E("[MusicPlayerView] onUrlChange " + o);
            if (MyContents.Common.AppStatus.GetInstance().IsPreDecodeError)    
            {//invalid-music
                Logger.E("[MusicPlayerView] onUrlChange IsPreDecodeError!");
                MyContents.Common.AppStatus.GetInstance().IsPlayerPrepareComplete = false;
                InitPlayMusic(o);
                // The error flag is cleared only after InitPlayMusic has been called, so the error
                // path is taken once per error.
                MyContents.Common.AppStatus.GetInstance().IsPreDecodeError = false;
            }
            else if (MyContents.Common.AppStatus.GetInstance().IsPlayerSetUrl && select_play == false)
            {
                Logger.E("[MusicPlayerView] onUrlChange: wait playerPrepareCB!");
                // Clearing the flag means the next URL change in the same state falls through to
                // the later branches.
                MyContents.Common.AppStatus.GetInstance().IsPlayerSetUrl = false;
            }
            else if (MyContents.Common.AppStatus.GetInstance().IsPlayerPrepareComplete  && select_play == false)
            {
                Tizen.Tracer.TraceValue(Tizen.Tracer.TraceValueType.API, "MYCONTENTS:IsPlayerPrepareComplete");
                Logger.E("[MusicPlayerView] onUrlChange: playerPrepareCB!");
                // The value 0 stands in for the callback argument, which playerPrepareCB only
                // logs.
                playerPrepareCB(0);
                MyContents.Common.AppStatus.GetInstance().IsPlayerPrepareComplete = false;
            }
            else
            {
                InitPlayMusic(o);
            }
        }

        /// <summary>
        /// Starts asynchronous player setup for the URL after HttpChangeToDlna converts it. If
        /// setup cannot start, it builds the same JSON shape an error callback would carry, with
        /// rsp "PLAY_FAILED", and passes it to errorCB so the normal error popup and list marking
        /// happen.
        /// </summary>
        private void InitPlayMusic(object o)
        {
            String url = (string)o;
            Logger.E("[MusicPlayerView] onUrlChange: " + url);
            Tizen.Tracer.TraceValue(Tizen.Tracer.TraceValueType.API, "MYCONTENTS:onUrlChange");

            bool result = SealPlayer.InitPlayerAsync(MyContents.Common.MyContentsUtility.GetInstance().HttpChangeToDlna(url));
            Logger.E("[MusicPlayerView] onUrlChange Result:  " + result);
            if (!result)
            {
                try
                {
                    Logger.E("[MusicPlayerView] InitPlayMusic to invoke errorcb");
                    String playjson = JsonHelper.Convert2Json<PlayerCallBackParam>(new PlayerCallBackParam
                    {
                        id = "PlayerCallback",
                        req = "setCBOnerror_event",
                        rsp = "PLAY_FAILED"
                    });
                    JsonData playObj = JsonMapper.ToObject(playjson);
                    errorCB(playObj);
                }
                catch (Exception e)
                {
                    Logger.E("[MusicPlayerView] InitPlayMusic e.Message = " + e.Message);
                }
                // Sets the popup-shown flag after errorCB runs, so any further error callbacks are
                // ignored while the popup is up.
                MusicPlayerUtility.Instance.SetPopupShow(true);            
            }
        }

        /// <summary>
        /// Shared exit path for the exit event, device loss and resource conflicts. It clears the
        /// error flags, tells the content panel playback stopped and stops it, sends a page report,
        /// and then either navigates back or asks the whole process to exit.
        /// </summary>
        private void onExit(object o)
        {
            Logger.E("MusicPlayerView  onExit");
            AppStatus.GetInstance().isErrorMusic = false;
            AppStatus.GetInstance().IsPreDecodeError = false;   
            Logger.E("LaunchParamters.GetInstance().CalledApp: " + LaunchParamters.GetInstance().CalledApp);
            Logger.E("FunctionUtil.Instance.GetCalledAppName(): " + MusicPlayerUtility.Instance.GetCalledAppName());
            ContentPanelController.GetInstance().SetPlaybackState(3, 0);
            Logger.E("[MusicPlayerView] onExit to stop content panel");
            ContentPanelController.GetInstance().Stop();
	
            string KpiPageName = LaunchParamters.GetInstance().CalledApp;
            int KpiItemCount = 0;
            // The item count in the report is 0 when no list data was loaded.
            if (contentViewModel.GetDataList() != null)
            {      
                KpiItemCount = contentViewModel.GetDataList().Count;
            }
            string KpiPageStartTime="";
            string KpiPageEndTime="";
            int KpiPageDuration=4;

            Logger.I("[MusicPlayerView]onExit: pp: " + KpiPageName + ", pl: " + KpiItemCount);
            pageEndTime = DateTime.Now.ToLocalTime();
            endTimeStr = pageEndTime.ToString();
            Logger.I("MusicPlayerView pageEndTime = " + pageEndTime);
            Logger.I("MusicPlayerView endTimeStr = " + endTimeStr);
            KpiPageStartTime = startTimeStr;
            KpiPageEndTime = endTimeStr;
            // The duration is rounded up to whole seconds: 12.3 s gives sec 12, and because 12.3 >
            // 12 the report uses 13, while exactly 12.0 s reports 12. The initial value of 4 is
            // always overwritten.
            double seconds = (pageEndTime - pageStartTime).TotalSeconds;
            int sec = (int)seconds;
            Logger.I("MusicPlayerView seconds = " + seconds + ", sec = " + sec);
            if(seconds > sec)
            {
                KpiPageDuration = sec+1;
            }
            else
            {KpiPageDuration = sec;}
           
            Logger.I("MusicPlayerView du = " + KpiPageDuration);
            
            String kpiArea="MP_HOME";
            String kpiPage="PG301";
            String kpiPageInfo="pp="+KpiPageName+"; pl="+KpiItemCount+"; st="+KpiPageStartTime+"; et="+KpiPageEndTime+"; du="+KpiPageDuration;
            KpiLogger.Instance.Send(kpiArea, kpiPage, kpiPageInfo);
            
            // While the app is not terminating, a popup is hidden and the router goes back to the
            // previous view; during termination, the process-exit event is triggered instead.
            if (!Global.GetInstance().GetTerminateStatus())
            {
                Logger.E("[MusicPlayerView] EXIT_MUSICPLAYER");
                EventMediator.Trigger("HidePopup", null);
                Router.GetInstance().Back();
            }
            else
            {
                Logger.E("[MusicPlayerView] EXIT_MYCONTENTS_PROCESS");
		EventMediator.Trigger("ExitMycontentsProcess", null);
            }
        }

        /// <summary>
        /// Handles the "MusicplayerResume" event by resuming the player and then redrawing the play
        /// button to match.
        /// </summary>
        private void onUpdatePlayIcon(object o)
        {
            Logger.E("[MusicPlayerView] onUpdatePlayIcon");
            SealPlayer.Resume();
            playView.UpdateButtonPlayIcon();
        }

        /// <summary>
        /// Runs when the player is prepared. It sets slider focus, starts playback, allows seeking
        /// and publishes the duration, and then makes sure the playing list row is marked playable.
        /// If the list still does not exist after createMusicListView (the normal path only sends a
        /// request), the start item is marked supported and enable is set for CreateMusicListView
        /// to apply later.
        /// </summary>
        void playerPrepareCB(object RetValue)
        {
            Tizen.Tracer.TraceValue(Tizen.Tracer.TraceValueType.API, "MYCONTENTS:playerPrepareCB");
            Logger.E("[MusicPlayerView] PlayerPrepareCB  RetValue : " + RetValue);
            playView.SetSliderFocusRule();

            bool result = SealPlayer.Play();
	   
            playView.SetSeekFlag(true);
            getDuration();
            if((MusicListView == null))
            {
                createMusicListView();
            }
            if (MusicListView != null)
            {
                int index = MusicListView.GetPlayingIndex();
                Logger.E("[MusicPlayerView] PlayerPrepareCB MusicListView index : " + index );
                // The row may not be loaded into the list view yet; in that case the method
                // returns before ItemUpdate, and the row keeps its current look.
                TextItem item = MusicListView.listView.GetLoadedItemView(index) as TextItem;
                if(item == null)
                {
                    Logger.E("[MusicPlayerView] itemView = null ! ");
                    return;
                }
                // A row shown as disabled that has now prepared successfully is switched to
                // supported, and the change is recorded for the vconf share info.
                if(!item.StateEnabled)
                {
                    Logger.E("[MusicPlayerView] Change to supported music");
                    contentViewModel.SetItemValue(index, 0);
                    support_change = true;
                }
                MusicListView.ItemUpdate(index, true, true);
            }
            else 
            {//ready to prepared status
                // If contentId is not found, GetPageIndex may give -1, and that value is passed on
                // to SetItemValue unchanged.
                int index = contentViewModel.GetPageIndex(contentId);
                Logger.E("[MusicPlayerView] PlayerPrepareCB  index : " + index );
                enable = true;
                contentViewModel.SetItemValue(index, 0);
            }
        }

        /// <summary>
        /// When the track ends, the play view tries to move to the next track; if it cannot, the
        /// status machine is told play finished and the page exits through the "ExitMusicplayer"
        /// event.
        /// </summary>
        void streamCompletedCB(object o)
        {
            Logger.E("[MusicPlayerView] StreamCompletedCB");
            if (!playView.AutoPlayNext())
            {
                MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.MUSIC_PLAY_FINISH);
                EventMediator.Trigger("ExitMusicplayer", null);
            }
        }

        /// <summary>
        /// The position arrives as a string and is parsed to an int; null is sent as 0, and a
        /// string that does not parse is logged without updating the time.
        /// </summary>
        void currentPlayTimeCB(object RetValue)
        {
            try
            {
                int currentPlaytime = 0;
                if (RetValue != null)
                {
                    currentPlaytime = int.Parse((string)RetValue);
                }
                Tizen.Tracer.TraceValue(Tizen.Tracer.TraceValueType.API, "MYCONTENTS:currentPlayTimeCB");
                EventMediator.Trigger("UpdateCurtime", currentPlaytime);
            }
            catch (Exception e)
            {
                Logger.E("[MusicPlayerView]--CurrentPlayTimeCB---Error: " + e);
            }
        }

        /// <summary>
        /// Reads the track length from the player and broadcasts it on "DurationDone" for the play
        /// view.
        /// </summary>
        private void getDuration()
        {
            int duration = 0;
            duration = SealPlayer.GetDuration();
            Logger.E("[MusicPlayerView] getDuration:" + duration);
            EventMediator.Trigger("DurationDone", duration);
        }

        /// <summary>
        /// Returns the player's state code; if the call throws, 1 is returned instead, which
        /// seekCompleteCB treats as not in progress.
        /// </summary>
        private int getState()
        {
            try
            {
                int PlayerState = SealPlayer.GetPlayerState();
                Logger.E("[MusicPlayerView] GetPlayerState:" + PlayerState);
                return PlayerState;
            }
            catch (Exception e)
            {
                Logger.E("[MusicPlayerView]--getState---Error: " + e);
                return 1;
            }
        }

        /// <summary>
        /// Seeking is allowed again after every seek completes; only state 4 resumes playback and
        /// redraws the play icon, and any other state leaves the player as it is.
        /// </summary>
        void seekCompleteCB(object RetValue)
        {
            Logger.E("[MusicPlayerView] SeekCompleteCB");
            playView.SetSeekFlag(true);
            int state = getState();
            if (state == 4)
            {//InProgress
                Logger.E("--------------SeekCompltCB Resume------------------");
                SealPlayer.Resume();
                playView.UpdateButtonPlayIcon();
            }
            else
            {//pause
                Logger.E("--------------SeekCompltCB------------------");
            }
        }

        /// <summary>
        /// Maps the error code to a localized message: "PLAY_FAILED" and "INVALID_URI" give unable
        /// to play, "NOT_FOUND_ERR" gives file not found, and the format codes and any unknown code
        /// give format not supported. The popup always offers skip.
        /// </summary>
        private void ShowErrMsgPopup(string param)
        {
            string msg = "";
            if (param == "PLAY_FAILED" || param == "INVALID_URI")
            {
                Logger.E("CANNOT_PLAY");
                msg = Resources.TV_SID_UNABLE_TO_PLAY_THIS_TRACK;
            }
            else if (param == "NOT_FOUND_ERR")
            {
                Logger.E("UNFOUND_FILE");
                msg = Resources.COM_CANNOT_FIND_THE_FILE_YOURE_LOOKING_FOR;
            }
            else if (param == "UNSUPPORTED_FORMAT" || param == "UNSUPPORTED_CONTAINER")
            {
                Logger.E("UNSUPPORTED_FORMAT or UNSUPPORTED_CONTAINER");
                msg = Resources.COM_SID_THIS_FILE_FORMAT_NOT_SUPPORTED;
            }
            else
            {
                Logger.E("EXCEPTION_CASE");
                msg = Resources.COM_SID_THIS_FILE_FORMAT_NOT_SUPPORTED;
            }
            JsonData msgdata = new JsonData();
            msgdata["msgContent"] = msg;
            msgdata["showskip"] = true;
            Logger.E("[MusicPlayerView] ErrorCB Show Popup");
            string focusWidgetName = "";
            bool flag = false;
            // The popup is given the name of the focused widget so focus can be handled around it;
            // when nothing has focus, it is shown and then hidden at once through "HidePopup".
            if(SAFFocusMgr.GetInstance().GetFocus() != null)
            {
                focusWidgetName = SAFFocusMgr.GetInstance().GetFocus().Name;
                Logger.E("[MusicPlayerView] ShowErrMsgPopup focus exist, focusWidgetName = " + focusWidgetName);
            }
            else
            {
                flag = true;
                Logger.E("[MusicPlayerView] ShowErrMsgPopup focus is null");
            }
            MusicPlayerUtility.Instance.ShowMsgPopup(bgView, focusWidgetName, msgdata);
            if(flag)
            {
                Logger.E("[MusicPlayerView] ShowErrMsgPopup focus out, hide popup in mycontents");
                EventMediator.Trigger("HidePopup", null);
            }
        }

        /// <summary>
        /// Browser and usb-launcher callers pass their tracks in the launch parameter, so the list
        /// is built right away from index 0. Any other caller only gets a list request from
        /// makeDataSource, contentready drops to false until data arrives, and the list is then
        /// built in onContentDataReady.
        /// </summary>
        private void createMusicListView()
        {
            if((MusicPlayerUtility.Instance.GetCalledAppName() == "org.tizen.browser" || MusicPlayerUtility.Instance.GetCalledAppName() == "org.tizen.usb-launcher-tv"))
            {
                Logger.E("[createMusicListView] USB Launch MakeDataSource");
                contentready = true;
                contentViewModel.setUsbLaunchItem(tempParam);
                List<object> dataList = contentViewModel.GetDataList();
                if (dataList == null)
                {
                    Logger.E("[createMusicListView]  dataList is null!");
                    return;
                }
                playView.UpdateView(dataList);
                playView.InitPlayView(0);
                CreateMusicListView(0);//create list for usb launch 
            }
            else
            {
                Logger.E("[createMusicListView] Nornal MakeDataSource!");
                contentready = false;
                makeDataSource();
            }
        }

        /// <summary>
        /// Handles player errors while no popup is showing; while one is showing, every error is
        /// only logged. The rsp field of the JSON payload chooses the message, and a null payload
        /// leaves an empty code, which ShowErrMsgPopup treats as format not supported.
        /// </summary>
        void errorCB(object RetValue)
        {
            Logger.E("[MusicPlayerView] errorCB RetValue: " + RetValue);
            if (MusicPlayerUtility.Instance.GetPopupShow())
            {
                Logger.E("[MusicPlayerView] Popup is Showing!");
            }
            else
            {
                JsonData playObj = new JsonData();
                playObj = RetValue as JsonData;
                string param = "";
                if (playObj != null)
                {
                    param = playObj["rsp"].ToString();
                    Logger.E("[MusicPlayerView] rsp Value: " + param);
                }
                else
                {
                    Logger.E("[MusicPlayerView] errorCB RetValue is null");
                }
	          
                MusicPlayerUtility.Instance.SetPopupShow(true);
                // Network errors show a check-connection popup without a skip option and re-enable
                // key handling, then return early; the track is not marked unsupported and the
                // list is not built.
                if (param == "NOT_STABLE" || param == "NETWORK_DISCONNECTED")
                {
                    Logger.E("NETWORK_NOT_STABLE or NETWORK_DISCONNECTED");
                    param = Resources.COM_TV_PLEASE_CHECK_NETWORK_CONNECTION;
                    JsonData msgdata = new JsonData();
                    msgdata["msgContent"] = param;
                    msgdata["showskip"] = false;
                    Logger.E("[MusicPlayerView] errorCB Show Popup");
                    string focusWidgetName = "";
                    bool flag = false;
                    if(SAFFocusMgr.GetInstance().GetFocus() != null)
                    {
                        focusWidgetName = SAFFocusMgr.GetInstance().GetFocus().Name;
                        Logger.E("[MusicPlayerView] errorCB focusWidgetName = " + focusWidgetName);
                    }
                    else flag = true;
                    Logger.E("[MusicPlayerView] errorCB focusWidgetName = " + focusWidgetName);
                    MusicPlayerUtility.Instance.ShowMsgPopup(bgView, focusWidgetName, msgdata);
                    if(flag)
                    {
                        Logger.E("[MusicPlayerView] errorCB focus out, hide popup in mycontents");
                        EventMediator.Trigger("HidePopup", null);
                    }
                    contentready = true;
                    return;
                }
                // For other errors, the duration is reset to 0 and the list is built if needed, so
                // the failed track can be marked.
                ShowErrMsgPopup(param);
                EventMediator.Trigger("DurationDone", 0);
                Logger.E("[MusicPlayerView] ErrorCB SetItemValue");
                if((MusicListView == null))
                {
                    createMusicListView();
                }
                if (MusicListView != null)
                {
                    int index = MusicListView.GetPlayingIndex();
                    Logger.E("[MusicPlayerView] MusicListView != null, index = " + index);
                    TextItem item = MusicListView.listView.GetLoadedItemView(index) as TextItem;
                    if (item != null)
                    {
                        if (item.StateEnabled)
                        {
                            Logger.E("[MusicPlayerView] Change to unsupported music");
                            contentViewModel.SetItemValue(index, -1);
                            support_change = true;
                        }
                    }
                    else
                    {
                        Logger.E("[MusicPlayerView] ErrorCB itemView is null");
                    }
                    // The row is redrawn as unavailable even when its loaded view was not found,
                    // so the list stays consistent with the -1 value set above.
                    MusicListView.ItemUpdate(index, false, false);
                }
                else
                {
                    Logger.E("[MusicPlayerView] ErrorCB MusicListView = null");
                    // Without a list, disable is recorded for CreateMusicListView, and the start
                    // item is marked -1 only when contentId resolved to a real index.
                    disable = true;
                    int index = contentViewModel.GetPageIndex(contentId);
                    Logger.E("[MusicPlayerView] ErrorCB  index : " + index);
                    if(!(index == -1))
                        contentViewModel.SetItemValue(index, -1);
                }
            }
        }

        /// <summary>
        /// Another component took the player resources, so the status machine is given the
        /// return-key action and the page exits.
        /// </summary>
        void resourceConflict(object RetValue)
        {
            Logger.E("[MusicPlayerView] resourceConflict");
            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.RETURN_KEY);
            onExit(null);
        }

        /// <summary>
        /// Runs when a thumbnail finishes for the item at the given index. The list icon is always
        /// refreshed, but the large thumbnail area changes only if that index is the one currently
        /// playing.
        /// </summary>
        private void onThumbnailDone(object o)
        {//change index
            int index = (int)o;
            Logger.E("[MusicPlayerView] onThumbnailDone index:" + index);
            ContentBaseModel itemBase = contentViewModel.GetItem(index);
            if (itemBase == null)
            {
                Logger.E("[MusicPlayerView] onThumbnailDone itemBase is null, return");
                return;
            }
            ContentModel itemData = itemBase.ItemData;
            if (itemData != null)
            {//data is arrrived
                if (itemData.ThumbDone)
                {
                    EventMediator.Trigger("UpdateListIcon", index);
                    if (MusicListView != null && index == MusicListView.GetPlayingIndex())
                    {
                        Logger.E("[MusicPlayerView] onThumbnailDone GetPlayingIndex:" + index);
                        thumbareaView.UpdateMaskView(itemData.ThumbnailPath);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the view model to load the item at the given index; a null argument does nothing.
        /// </summary>
        private void onGetItem(object o)
        {
            Logger.E("ContentviewBase onGetItem");
            int index = 0;
            if (o == null)
            {
                Logger.E("onGetItem o is null ");
                return;
            }
            else 
            {
                index = (int)o;
                Logger.E("onGetItem index : " + index);
                contentViewModel.GetItem(index);
            }
        }

        /// <summary>
        /// Builds a thumbnail request for the item at the given index. BD disc launches never
        /// request thumbnails. The save path comes from the item's content id and the source number
        /// from the device type.
        /// </summary>
        private void onRequestThumbnail(object o)
        {
            int index = (int)o;
            string mediaId = "";
            Logger.E("[MusicPlayerView] onRequestThumbnail index:" + index);
            if(LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_BD_DISC)
            {
                Logger.E("[MusicPlayerView] OnRequestThumbnail BD disc not show thumbnail");
                return; //BD not Thumbnail
            }
            int source = getCurrentSourceInt(deviceType);
            ContentBaseModel itemBase = contentViewModel.GetItem(index);
            if (itemBase == null)
            {
                Logger.E("[MusicPlayerView] OnRequestThumbnail itemBase is null, return");
                return;
            }
            ContentModel itemData = itemBase.ItemData;
            if (itemData != null)
            {//data is arrrived
                mediaId = itemData.ContentId;
            }
            string savePath = getThumbnailSavePath(mediaId);
            contentViewModel.requestThumbnail(index, savePath, source);
        }

        /// <summary>
        /// Fills the list request from the launch settings, adding the folder id only for DLNA
        /// sources, and assigns it to the view model. The JSON string is built only for the log;
        /// the list is then built in onContentDataReady when "MusicPlayerDataReady" fires.
        /// </summary>
        private void makeDataSource()
        {
            RequestOption option = new RequestOption();
            option.param_scan_path = scanPath;
            option.param_sort_category = SortType;
            option.param_content_type = "CONTENT-MUSIC";
            option.param_is_uhd = false; //Default false
            option.param_selected = select_play;//Default false
            option.param_prepare_data = prepareData;//Default ""
            option.param_source_name = deviceType;

            if(deviceType == "SOURCE_DLNA")
            {
                option.param_folder_id = folderId;
            }
            String param = JsonHelper.Convert2Json<RequestOption>(option);
            Logger.E("[MusicPlayerView] MakeDataSource@@@@@@@@@@@@@@@@@ para:" + param);
            contentViewModel.RequestListOption = option;
        }

        /// <summary>
        /// Runs when the list data arrives. It re-enables key handling, passes the data to the play
        /// view, and builds the list at the start track. A missing list keeps keys blocked and
        /// builds nothing.
        /// </summary>
        private void onContentDataReady(object o)
        {
            //datalist ready
            Logger.E("[MusicPlayerView] onContentDataReady dataReady:");
            contentready = true;
            List<object> dataList = contentViewModel.GetDataList();
            if (dataList == null)
            {
                Logger.E("[MusicPlayerView] onContentDataReady dataReady dataList == null");
                contentready = false;
                return;
            }
            playView.UpdateView(dataList);
            //create mask view and start play
            int index = 0;
            // The start track is looked up by contentId; any negative result starts from the first
            // track instead.
            index = contentViewModel.GetPageIndex(contentId);
            Logger.E("[MusicPlayerView] onContentDataReady index:" + index);
            if (index < 0)
                index = 0;
            playView.InitPlayView(index);

            CreateMusicListView(index);
        }

        /// <summary>
        /// The file name is the media id plus ".jpg" in the base thumbnail folder; for example,
        /// media id "42" gives the base path followed by "42.jpg". It is virtual so derived views
        /// can change the location.
        /// </summary>
        protected virtual string getThumbnailSavePath(string mediaId)
        {
            string filePath = "";//do not use full path
            filePath = ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
            return filePath;
        }

        /// <summary>
        /// Returns the source number used for thumbnail requests: 115 for "SOURCE_DLNA" and 102 for
        /// every other value, including an empty one.
        /// </summary>
        private int getCurrentSourceInt(string deviceType)
        {
            int source = 102;
            if (deviceType == "SOURCE_DLNA")
            {
                source = 115;
            }
            else
                source = 102;

            return source;
        }

        /// <summary>
        /// Saves the playing track into "db/player/shareinfo" as JSON so it can be shared after
        /// exit. Nothing is written unless the playing index is within the data list and the item
        /// has a non-empty content id.
        /// </summary>
        private void SetPlayingItemVconf()
        {
            Logger.E("[MusicPlayerView] SetPlayingItemVconf()");
            int index = MusicListView.GetPlayingIndex();
            if (contentViewModel != null && contentViewModel.GetDataList() != null && index >= 0 && index < contentViewModel.GetDataList().Count)
            {
                ContentBaseModel itemBase = (ContentBaseModel)contentViewModel.GetDataList()[index];
                if (itemBase == null)
                {
                    Logger.E("[MusicPlayerView] SetPlayingItemVconf itembase is null, return");
                    return;
                }
                ContentModel musicItem = itemBase.ItemData;
                if (musicItem != null)
                {
                    if (musicItem.ContentId != null && musicItem.ContentId != "")
                    {
                        Logger.E("[MusicPlayerView] set vconf");
                        VconfPlayInfoParam playinfo = new VconfPlayInfoParam();
                        playinfo.app_name = "musicplayer";
                        playinfo.media_id = musicItem.ContentId;
                        // DLNA launches always save need_update as false; other devices save
                        // whether any item's supported state changed during this session.
                        if(LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA)
                            playinfo.need_update = false;
                        else
                            playinfo.need_update = support_change;
                        string jsonStr = JsonHelper.Convert2Json<VconfPlayInfoParam>(playinfo);
                        Logger.E("Save VconfPlayInfoParam :" + jsonStr);
                        Vconf.SetString("db/player/shareinfo", jsonStr);
                    }
                }
                else
                {
                    Logger.E("[MusicPlayerView] musicItem = null");
                }
            }
        }

        /// <summary>
        /// Filters key events before they reach the play view: while content is not ready, every
        /// key except the four arrows is consumed. Only key-down events are forwarded, and key-up
        /// events return false so they are not marked as handled.
        /// </summary>
        bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            Logger.E("[MusicPlayView@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName + " e.Key.State = " + e.Key.State);
            if(!contentready)
            {
                if(!e.Key.KeyPressedName.Equals("Right")
                    && !e.Key.KeyPressedName.Equals("Left")
                    && !e.Key.KeyPressedName.Equals("Up")
                    && !e.Key.KeyPressedName.Equals("Down"))
                {
                    Logger.E("[MusicPlayerView] musicItem data not ready no handle key!");
                    return true;
                }
            }
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[MusicPlayView@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                return playView.onKeyPressedEvent(source, e);
            }
            else
                return false;
        }
    }
}
