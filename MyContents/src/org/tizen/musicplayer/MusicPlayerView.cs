/*
 * Runs a full-screen music player page: RenderView reads launch options from the JSON parameter
 * into fields, subscribes handlers to named EventMediator events, builds the background,
 * thumbnail, play-control and list-panel views, registers SealPlayer callbacks and starts playback
 * by triggering "UrlChange" with the given url. Later work is driven by callbacks. The first
 * prepare or error callback either builds the track list from the launch parameter or hands a
 * request option to the view model, and the list is then built in onContentDataReady. The enable,
 * disable and support_change flags carry availability changes across these callbacks, and
 * contentready gates key handling until a list or popup exists. DestroyView undoes the
 * subscriptions, closes the player, saves the playing item to vconf and disposes the views in
 * reverse order of creation.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Log;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using org.tizen.mycontents;
using Tizen.TV.Service.Seal;
using Global = org.tizen.mycontents.Global;
using ResourceController = org.tizen.mycontents.ResourceController;
using AppStatus = org.tizen.mycontents.AppStatus;
using Tizen.TV.Chooser.Common;

namespace org.tizen.musicplayer
{
    using CallbackDelegate = SealPlayer.CallbackDelegate;
    using Tizen.TV.Service.SAF;
    /// <summary>
    /// Page implementing the IBaseView lifecycle; RenderView must run first because it sets
    /// ParentView and contentViewModel, which CreateBGView, DestroyBGView and the callbacks
    /// dereference.
    /// </summary>
    class MusicPlayerView : View, IBaseView
    {
        /// <summary>
        /// Full-screen 1920x1080 root that holds every child view and receives key events; it is
        /// added to ParentView and removed in DestroyBGView.
        /// </summary>
        private View bgView = null;
        private ImageView bgImage = null;
        /// <summary>
        /// 820-pixel-wide panel on one side of the screen that hosts the track list and changes
        /// colour with high contrast.
        /// </summary>
        private View listbgView = null;
        private ThumbAreaView thumbareaView = null;
        private PlayView playView = null;
        private MusicListView MusicListView = null;
        /// <summary>
        /// Created fresh in each non-null RenderView; holds the track list that playback indexes
        /// refer to.
        /// </summary>
        private ContentViewModel contentViewModel = null;
        private View ParentView = null;
        /// <summary>
        /// Default scan root, replaced by a non-empty content_path parameter and sent to the view
        /// model in makeDataSource.
        /// </summary>
        private string scanPath = "/opt/media/USBDriveA";
		private string deviceType = "";
        private string contentId = "";
		/// <summary>
		/// Read from the parameter and sent in the request option only when deviceType is
		/// "SOURCE_DLNA".
		/// </summary>
		private string folderId = "";
		/// <summary>
		/// Sort category for the request option; RenderView falls back to "CATEGORY-FOLDER-TITLE"
		/// when category_type is missing or empty.
		/// </summary>
		string SortType = "";
        /// <summary>
        /// Set by errorCB when playback fails before the list exists; CreateMusicListView then
        /// marks the start item unavailable.
        /// </summary>
        private bool disable = false;
        /// <summary>
        /// Set by playerPrepareCB when playback is prepared before the list exists;
        /// CreateMusicListView then marks the start item available.
        /// </summary>
        private bool enable = false;
        private string prepareData = "";
        /// <summary>
        /// True only when select_play is "SELECTED" and prepare_data is non-empty.
        /// </summary>
        private bool select_play = false;
        /// <summary>
        /// Set whenever an item's availability is flipped; saved as need_update in the shared play
        /// info by SetPlayingItemVconf.
        /// </summary>
        private bool support_change = false;
        /// <summary>
        /// Gates key handling: onKeyPressedEvent swallows every key until a list is built or a
        /// network error popup is shown.
        /// </summary>
        private bool contentready = false;
        /// <summary>
        /// Launch parameter kept so the browser and USB launcher paths can build a one-item list
        /// with setUsbLaunchItem.
        /// </summary>
        LitJson.JsonData tempParam = null;
        string startTimeStr = "";
        string endTimeStr = "";
        /// <summary>
        /// Start and end of the page visit; their difference gives the du value sent in onExit.
        /// </summary>
        DateTime pageStartTime;
        DateTime pageEndTime;
        public MusicPlayerView()
        {
            // The page start time is recorded at construction, so the reported visit also covers
            // rendering time.
            pageStartTime = DateTime.Now.ToLocalTime();
            startTimeStr = pageStartTime.ToString();
            Logger.I("MusicPlayerView pageStartTime = " + pageStartTime);
            Logger.I("MusicPlayerView startTimeStr = " + startTimeStr);
            // Marked true here; the USB launcher branch of RenderView and DestroyView set it back
            // to false.
            AppStatus.GetInstance().IsContentMusicPlayerExit = true;
        }
        public void onHighContrast(object o)
        {
            HighContrast();
        }
        /// <summary>
        /// Reads the accessibility vconf key: a non-zero value hides the background image and
        /// paints the list panel with the colour built from "#161616" at 255; zero shows the image
        /// again and uses "#000000" at 0. It needs bgImage and listbgView to exist, so CreateBGView
        /// calls it only after creating both.
        /// </summary>
        public void HighContrast()
        {
            float[] color = new float[4];
            int isHighContrast;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out isHighContrast);
            Logger.E("MusicPlayer View AppFrameWork highContrast = " + isHighContrast);
            if(isHighContrast != 0)
            {
                bgImage.Opacity = 0;
                color = FunctionUtil.Instance.GetHighContrast("#161616", 255);
                listbgView.BackgroundColor = new Color(color[0],color[1],color[2],color[3]);
            }
            else
            {
                color = FunctionUtil.Instance.GetHighContrast("#000000", 0);
                bgImage.Opacity = 1;
                listbgView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
            }
        }
        /// <summary>
        /// IBaseView
        /// </summary>
        /// <returns></returns>
        public View GetBgView()
        {
            return bgView;
        }
        public View GetPlayView()
        {
            return playView;
        }
        /// <summary>
        /// RenderView Content Player View
        /// </summary>
        /// <param name="viewInfo">Parameter's part of viewInfo Json
        /// {url="…"}
        /// </param>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayerView]Render start!");
            ParentView = null;
            if (viewInfo != null)
            {
                ParentView = viewInfo.navigateViewInfo.ParentView;
                LitJson.JsonData param = (LitJson.JsonData)viewInfo.currentViewInfo.Parameter;
                tempParam = param;
                Logger.E("[MusicPlayerView]RenderView param = " + param);
                contentViewModel = new ContentViewModel();
                // Example: {select_play:"SELECTED", prepare_data:"abc"} gives prepareData "abc"
                // and select_play true; "SELECTED" with empty prepare_data gives "musicplayer" and
                // select_play stays false.
                if ((param != null) && (param["select_play"] != null) && ((string)param["select_play"] == "SELECTED"))
                {
                    if ((param != null) && (param["prepare_data"] != null) && ((string)param["prepare_data"] != ""))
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
                if ((param != null) && (param["category_type"] != null) && ((string)param["category_type"] != ""))
                {
                    SortType = (string)param["category_type"];
                }
                else
                {
                    SortType = "CATEGORY-FOLDER-TITLE";
                }
                if ((param != null) && (param["called_app"] != null) && ((string)param["called_app"] != ""))
                {
                    FunctionUtil.Instance.SetCalledAppName((string)param["called_app"]);
                    // Only launches from the USB launcher watch for device removal; DestroyView
                    // removes this listener when CalledApp names the same app.
                    if (param["called_app"].Equals("org.tizen.usb-launcher-tv"))
                    {
                        AppStatus.GetInstance().IsContentMusicPlayerExit = false;
                        AppStatus.GetInstance().IsMusicPlayerAppExist = true;
                        Logger.E("RenderView  RegsiterListener");
                        DeviceProvider.GetInstance().RegsiterListener(null, onDeviceDisconnect, null);
                    }
                }
                else
                {
                    FunctionUtil.Instance.SetCalledAppName("");
                }
                if ((param != null) && (param["content_path"] != null) && ((string)param["content_path"] != ""))
                {
                    scanPath = (string)param["content_path"];
                }
                else
                {
                    Logger.E("[MusicPlayerView] content_path use default!");
                }
                // contentId is later resolved to a list index with GetPageIndex to choose the
                // starting track.
                if ((param != null) && (param["content_id"] != null) && ((string)param["content_id"] != ""))
                {
                    contentId = (string)param["content_id"];
                    Logger.E("[MusicPlayerView]RenderView contentId = " + contentId);
                }
                Logger.E("[MusicPlayerView]RenderView deviceType");
                if ((param != null) && (param["device_type"] != null))
                {
                    deviceType = (string)param["device_type"];
                    Logger.E("[MusicPlayerView]RenderView deviceType = " + deviceType);
					// The folder id is taken only for DLNA sources, matching its use in
					// makeDataSource.
					if(deviceType == "SOURCE_DLNA" && param != null && param["folder_id"] != null)
					{
						folderId = (string)param["folder_id"];
						Logger.E("[MusicPlayerView]RenderView folderId = " + folderId);
					}
                }

                // Each subscription here has a matching Remove with the same delegate in
                // DestroyView; adding one here without removing it there leaves a handler on a
                // disposed page.
                EventMediator.On("MusicPlayerDataReady", onContentDataReady);
                EventMediator.On("MusicPlayerRequestThumbnail", onRequestThumbnail);
                EventMediator.On("MusicPlayerThumbnailDone", onThumbnailDone);
                EventMediator.On("UpdateThumbnail", onUpdateThumbnail);
                EventMediator.On("UrlChange", onUrlChange);
                EventMediator.On("ExitMusicplayer", onExit);
                EventMediator.On("MusicplayerResume", onUpdatePlayIcon);
                EventMediator.On("MusicPlayerGetItem", onGetItem);
                EventMediator.On("EventTypeHighcontrastChange", onHighContrast);
                // Runs after the subscriptions, so the "UrlChange" it triggers reaches
                // onUrlChange.
                InitializeComponents(viewInfo);
                // Sets the auto power-off disable key while the player is up; HideView clears it
                // to an empty string.
                Vconf.SetString("memory/screensaver/autopoweroffdisable", "com.quavilor.tv.mycontents");
                Logger.E("[MusicPlayerView] Enter music player poweroffdisable" + Vconf.GetString("memory/screensaver/autopoweroffdisable"));
                Logger.E("[MusicPlayerView]Render end!");
            }
        }
        /// <summary>
        /// Only a removal whose mount path equals the launch mount path ends playback; other
        /// devices are ignored.
        /// </summary>
        private void onDeviceDisconnect(DeviceModel device)
        {
            string deviceMountPath = device.MountPath;
            Logger.E("MusicPlayer onDeviceDisconnect deviceMountPath: " + deviceMountPath);
            Logger.E("MusicPlayer onDeviceDisconnect LaunchParamters.GetInstance().MountPath: " + LaunchParamters.GetInstance().MountPath);
            if (deviceMountPath == LaunchParamters.GetInstance().MountPath)
            {
                Logger.E("MusicPlayer onDeviceDisconnect current play device");
                MyContentsStatusMachine.ChangeStatus(MyContentsStatusMachine.MyContensStatus.STATUS_USB_MUSICPLAYER_MEDIUM_EJECT);
                onExit(null);
            }
        }
        /// <summary>
        /// showView
        /// </summary>
        /// <param name="viewInfo"></param>
        public void ShowView(ViewInfo viewInfo = null)
        {
            // The music player menu stays disabled while the page is visible and is enabled again
            // in HideView.
            MenuController.disableMusicPlayerMenu();
            bgView.Show();
        }
        /// <summary>
        /// HideView
        /// </summary>
        /// <param name="viewInfo"></param>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayerView]HideView!");
            SealStaticApi.SetPictureNormal();
            Vconf.SetString("memory/screensaver/autopoweroffdisable", "");
            Logger.E("[MusicPlayerView] Enter music player poweroffdisable" + Vconf.GetString("memory/screensaver/autopoweroffdisable"));
            MenuController.enableMusicPlayerMenu();
            bgView.Hide();
        }
        /// <summary>
        /// DestroyView Release View Resource
        /// </summary>
        /// <param name="viewInfo"></param>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayerView]DestroyView!");
            AppStatus.GetInstance().IsMusicPlayerAppExist = false;
            Global.GetInstance().PauseType = 0;
            EventMediator.Remove("MusicPlayerDataReady", onContentDataReady);
            EventMediator.Remove("MusicPlayerRequestThumbnail", onRequestThumbnail);
            EventMediator.Remove("MusicPlayerThumbnailDone", onThumbnailDone);
            EventMediator.Remove("UpdateThumbnail", onUpdateThumbnail);
            EventMediator.Remove("UrlChange", onUrlChange);
            EventMediator.Remove("ExitMusicplayer", onExit);
            EventMediator.Remove("MusicplayerResume", onUpdatePlayIcon);
            EventMediator.Remove("MusicPlayerGetItem", onGetItem);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighContrast);
            AppStatus.GetInstance().IsContentMusicPlayerExit = false;
            // Matches the listener registered in RenderView for USB launcher launches.
            if (LaunchParamters.GetInstance().CalledApp.Equals("org.tizen.usb-launcher-tv"))
            {
                AppStatus.GetInstance().IsMusicPlayerAppExist = false;
                DeviceProvider.GetInstance().UnregsiterListener(null, onDeviceDisconnect, null);
            }
            SealPlayer.Close();
            SealPlayer.Destroy();

            if (thumbareaView != null)
            {
                thumbareaView.DestroyView();
            }
            if (playView != null)
            {
                playView.DestroyView();
            }
            if (MusicListView != null)
            {
                // Saves the playing item while the list still exists, since SetPlayingItemVconf
                // asks the list for the playing index.
                SetPlayingItemVconf();
                MusicListView.DestroyView();
            }
            DestroyBGView();
            SealWrap.GetInstance().DisconnectCsf();
        }
        /// <summary>
        /// ResumeView
        /// </summary>
        /// <param name="viewInfo"></param>
        public void ResumeView(ViewInfo viewInfo)
        {
            // Restores focus to the control whose id was saved in currentViewInfo; unknown ids
            // leave focus unchanged.
            Logger.E("[MusicPlayerView]ResumeView!" + viewInfo.currentViewInfo.focusWidgetID);
            switch(viewInfo.currentViewInfo.focusWidgetID)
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
                // Both list ids map to the same list view, which must already exist when either id
                // is restored.
                case "MusicGridList":
                case "ListView":
                    SAFFocusMgr.GetInstance().SetFocus(MusicListView.listView);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// PauseView
        /// </summary>
        /// <param name="viewInfo"></param>
        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayerView]PauseView!");
        }
        /// <summary>
        /// Builds the background first because the thumbnail and play views take bgView as their
        /// parent, then registers every SealPlayer callback before any url is loaded, so prepare,
        /// error and time events have handlers.
        /// </summary>
        public void InitializeComponents(ViewInfo viewInfo = null)
        {
            Logger.E("[MusicPlayerView] InitializeComponents!");
            CreateBGView();
            CreateThumbnailView(viewInfo);
            CreatePlayView(viewInfo);

            SealPlayer.init();
            SealPlayer.SetCBOnprepare_complete(playerPrepareCB);
            SealPlayer.SetCBOncurrent_time(currentPlayTimeCB);
            SealPlayer.SetCBOnplay_complete(streamCompletedCB);
            SealPlayer.SetCBOnseek_complete(seekCompleteCB);
            SealPlayer.SetCBOnerror_event(errorCB);
            SealPlayer.SetCBOnResource_Conflict(resourceConflict);

            LitJson.JsonData decoded = null;
            if (viewInfo != null)
            {
                decoded = (LitJson.JsonData)viewInfo.currentViewInfo.Parameter;
            }
            // A missing or empty url starts no playback; the page then waits with no list and no
            // player.
            if ((decoded != null) && (decoded["url"] != null) && ((string)decoded["url"] != ""))
            {
                string url = (string)decoded["url"];
                Logger.E("[MusicPlayerView] InitializeComponents: " + url);
                EventMediator.Trigger("UrlChange", url);
            }
            else
            {
                Logger.E("[MusicPlayerView] url is null!");
            }
        }

        /// <summary>
        /// ParentView must already be set by RenderView. On lite builds the first background image
        /// is replaced by the lite image before it is added, so only one image is ever added.
        /// </summary>
        private void CreateBGView()
        {
            bgView = new View();
            bgView.Size2D = new Size2D(1920, 1080);
            bgView.ParentOrigin = ParentOrigin.TopLeft;
            bgView.PivotPoint = PivotPoint.TopLeft;
            bgView.Position = new Position(0, 0, 0);

            bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "play_bg_music.png");
            if (Utility.GetInstance().GetTizenLiteFlag())
            {
                bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "lite/player_music_bg.png");
            }
            bgImage.PivotPoint = PivotPoint.TopLeft;
            bgImage.WidthResizePolicy = ResizePolicyType.FillToParent;
            bgImage.HeightResizePolicy = ResizePolicyType.FillToParent;
            bgImage.Opacity = 1;
            bgView.Add(bgImage);
            bgView.KeyEvent += onKeyPressedEvent;
            ParentView.Add(bgView);
            /*********** Build List  backgound*****************/
            listbgView = new View();
            listbgView.Name = "MusicListbg";
            listbgView.Size2D = new Size2D(820, 1080);
            // When reversed the list panel sits at x=0; otherwise at x=1100, and 1100 + 820 = 1920
            // puts it flush against the right edge.
            if (Global.GetInstance().IsReversed)
            {
                listbgView.Position = new Position(0, 0, 0);
            }
            else
            {
                listbgView.Position = new Position(1100, 0, 0);
            }
            // Called only now because HighContrast writes to both bgImage and listbgView.
            HighContrast();
            listbgView.ParentOrigin = ParentOrigin.TopLeft;
            listbgView.PivotPoint = PivotPoint.TopLeft;
            bgView.Add(listbgView);

            // Shares the root view through FunctionUtil for code outside this class.
            FunctionUtil.Instance.BgViewInstance = bgView;
        }
        /// <summary>
        /// Detaches each child before disposing it and nulls the fields; bgView goes last since the
        /// others hang off it.
        /// </summary>
        private void DestroyBGView()
        {
            Logger.E("[MusicPlayerView] DestroyBGView");
            bgView.Remove(listbgView);
            listbgView.Dispose();
            listbgView = null;

            bgView.Remove(bgImage);
            bgImage.Dispose();
            bgImage = null;

            ParentView.Remove(bgView);
            bgView.Dispose();
            bgView = null;
        }
        private void CreateThumbnailView(ViewInfo viewInfo = null)
        {
            thumbareaView = new ThumbAreaView(bgView);
            thumbareaView.RenderView(viewInfo);
            bgView.Add(thumbareaView);
        }
        /// <summary>
        /// Music Player View page
        /// </summary>
        /// <param name="viewInfo"></param>
        private void CreatePlayView(ViewInfo viewInfo = null)
        {
            playView = new PlayView(bgView);
            playView.RenderView(viewInfo);
            bgView.Add(playView);
        }
        
        /// <summary>
        /// Creates the list view even for an out-of-range index, but only a valid index builds
        /// rows, applies pending availability flags and links focus between the repeat button and
        /// the list.
        /// </summary>
        private void CreateMusicListView(int index)
        {
            Logger.E("[MusicPlayerView] CreateMusicListView!");
            MusicListView = new MusicListView(listbgView);
            if((index >= contentViewModel.GetDataList().Count) || (index < 0))
            {
                Logger.E("[MusicPlayerView] CreateMusicListView change index is not valid!");
            }
            else
            {
                ContentBaseModel itemBase = (ContentBaseModel)contentViewModel.GetDataList()[index];
                // Items whose data is not loaded yet are fetched through GetItem before ItemData
                // is read.
                if (!itemBase.DataFlag)
                {
                    Logger.E("[MusicPlayerView] GetItemView item.DataFlag == false");
                    contentViewModel.GetItem(index);
                }
                ContentModel musicItem = itemBase.ItemData;
                musicItem.Played = true;      
 	            Logger.E("[MusicPlayerView] GetItemView musicItem.Available: " + musicItem.Available.ToString ());
                // Applies a prepare result that arrived before the list existed: Available becomes
                // true with item value 0. The next block applies an earlier error the same way
                // with false and -1.
                if(!musicItem.Available && enable)
                {
                    Logger.E("[MusicPlayerView] CreateMusicListView change available state to true!");
                    musicItem.Available = true;
                    contentViewModel.SetItemValue(index, 0);
                    support_change = true;
                }
                if(musicItem.Available && disable)
                {
                    Logger.E("[MusicPlayerView] CreateMusicListView change available state to false!");
                    musicItem.Available = false;
					contentViewModel.SetItemValue(index, -1);
                    support_change = true;
                }
                MusicListView.createList(contentViewModel.GetDataList(), index);
                MusicListView.ItemUpdate(index, musicItem.Available, true);
                /************ set LiftLink DownLink for playView*****/
                if(Global.GetInstance().IsReversed)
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
        }

        /// <summary>
        /// Switches to the track at the given index: resets the shown time to 0, shows its
        /// thumbnail or a default image while requesting one, fills title and artist with an
        /// unknown fallback, updates the play view and list, and triggers "UrlChange" so the player
        /// loads the file.
        /// </summary>
        private void onUpdateThumbnail(object o)
        {
            int index = (int)o;
            Logger.E("[MusicPlayerView] onUpdateThumbnail index:" + index);
            EventMediator.Trigger("UpdateCurtime", 0);
            // A null result means the index could not be loaded, and the track switch stops here.
            ContentBaseModel itemBase = contentViewModel.GetItem(index);
            if (itemBase == null)
            {
                Logger.E("[MusicPlayerView] onUpdateThumbnail itemBase is null, return");
                return;
            }
            ContentModel itemData = itemBase.ItemData;
            if (itemData != null)
            {
                if (itemData.ThumbDone)
                {
                    Logger.E("[MusicPlayerView] onUpdateThumbnail UpdateMaskView");
                    try
                    {
                        thumbareaView.UpdateMaskView(itemData.ThumbnailPath);
                    }
                    catch (Exception e) 
                    {
                        Logger.E ("Update mask view error: " + e.Message);
                    }
                }
                else
                {
                    Logger.E("[MusicPlayerView] onUpdateThumbnail itemData.ThumbDone = false");
                    try {
                    thumbareaView.UpdateMaskView(ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png");
                    // The request reaches onRequestThumbnail; onThumbnailDone later swaps in the
                    // real image if the track is still playing.
                    EventMediator.Trigger("MusicPlayerRequestThumbnail", index);
                    } catch (Exception e) {
                        Logger.E ("Update mask view with default thumbnail error: " + e.Message);
                    }
                }
                if((itemData.ContentTitle != null) && (itemData.ContentTitle != ""))
                {
                    thumbareaView.titleText.Text = itemData.ContentTitle;
                }
                else
                {
                    Logger.E("[MusicPlayerView] onUpdateThumbnail title!!!!!!:");
                    thumbareaView.titleText.Text = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
                }
                if ((itemData.Artist != null) && (itemData.Artist != ""))
                {
                    thumbareaView.artistText.Text = itemData.Artist;
                }
                else
                {
                    Logger.E("[MusicPlayerView] onUpdateThumbnail artist!!!!!!:");
                    thumbareaView.artistText.Text = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
                }
                Logger.E("[MusicPlayerView] onUpdateThumbnail titleText LineCount : " + thumbareaView.titleText.LineCount);
                // A one-line title gets height 74 and the artist at y=709; longer titles get twice
                // the height, 148, and the artist moves down by the same 74 to 783.
                if(thumbareaView.titleText.LineCount == 1)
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
                // Starts loading the new file; playback begins in playerPrepareCB once the player
                // reports that preparation is complete.
                EventMediator.Trigger("UrlChange", itemData.FilePath);
            }
            else
            {
                Logger.E("Itemdata is null");
            }
        }
        /// <summary>
        /// When InitPlayerAsync returns false, builds the same payload shape the player sends on
        /// error, with rsp "PLAY_FAILED", and passes it to errorCB so a failed start is shown like
        /// a playback error.
        /// </summary>
        private void onUrlChange(object o)
        {
            string url = (string)o;
            Logger.E("[MusicPlayerView] onUrlChange: " + url);
            bool res = SealPlayer.InitPlayerAsync(url);
            Logger.E("[MusicPlayerView] onUrlChange Result:  " + res);
            if (!res) //full, not find
            {
                string json = JsonHelper.Convert2Json(new PlayerCallBackParam()
                {
                    id = "PlayerCallback",
                    req = "setCBOnerror_event",
                    rsp = "PLAY_FAILED"
                });
                LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
                errorCB(data);
                // Marks the popup as shown even when errorCB skipped because one was already up.
                FunctionUtil.Instance.SetPopupShow(true);
            }
        }
        /// <summary>
        /// Sends a visit record and then leaves the page: it goes back through the router normally,
        /// or triggers the process exit when a terminate status is set. The record has pp for the
        /// calling app, pl for the list size (0 without a list), st and et for start and end times,
        /// and du in whole seconds rounded up.
        /// </summary>
        private void onExit(object o)
        {
            Logger.E("MusicPlayerView  onExit");
            Logger.E("LaunchParamters.GetInstance().CalledApp: " + LaunchParamters.GetInstance().CalledApp);
            Logger.E("FunctionUtil.Instance.GetCalledAppName(): " + FunctionUtil.Instance.GetCalledAppName());
            string pp = LaunchParamters.GetInstance().CalledApp;
            int pl = 0;
            if (contentViewModel.GetDataList() != null)
            {
                pl = contentViewModel.GetDataList().Count;
            }
            string st = "";
            string et = "";
            Int32 du = 4;
            Logger.I("[MusicPlayerView]onExit: pp: " + pp + ", pl: " + pl);

            pageEndTime = DateTime.Now.ToLocalTime();
            endTimeStr = pageEndTime.ToString(); ;
            Logger.I("MusicPlayerView pageEndTime = " + pageEndTime);
            Logger.I("MusicPlayerView endTimeStr = " + endTimeStr);

            st = startTimeStr;
            et = endTimeStr;

            double seconds = (pageEndTime - pageStartTime).TotalSeconds;
            Int32 sec = (Int32)seconds;
            Logger.I("MusicPlayerView seconds = " + seconds + ", sec = " + sec);
            // Rounds the duration up: 12.3 s gives sec 12 and du 13, while exactly 12.0 s gives du
            // 12.
            if (seconds > sec) { du = sec + 1; }
            else { du = sec; }
            Logger.I("MusicPlayerView du = " + du);

            string view = "MP_HOME";
            string id = "PG301";
            string cxt = "pp=" + pp + "; pl=" + pl + "; st=" + st + "; et=" + et + "; du=" + du;
            KpiLogger.Instance.Send(view, id, cxt);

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
        private void onUpdatePlayIcon(object o)
        {
            Logger.E("[MusicPlayerView] onUpdatePlayIcon");
            playView.UpdateButtonPlayIcon();
        }
        //Callback
        private void playerPrepareCB(LitJson.JsonData RetValue)
        {
            Logger.E("[MusicPlayerView] PlayerPrepareCB  RetValue : " + RetValue.ToString());

            playView.SetSliderFocusRule();
            bool isOK = SealPlayer.Play(0);
            getDuration();
            if (MusicListView == null)
            {
                if (FunctionUtil.Instance.GetCalledAppName() == "org.tizen.browser" ||
                       FunctionUtil.Instance.GetCalledAppName() == "org.tizen.usb-launcher-tv")
                {
                    Logger.E("[MusicPlayerView] USB Launch MakeDataSource");
                    contentready = true;
                    contentViewModel.setUsbLaunchItem(tempParam);
                    playView.UpdateView(contentViewModel.GetDataList());
                    playView.InitPlayView(0);
                    // This creates MusicListView, so the list branch below runs in this same call
                    // and marks item 0 playable.
                    CreateMusicListView(0);
                }
                else
                {
                    Logger.E("[MusicPlayerView] Nornal MakeDataSource!");
                    makeDataSource();
                }
            }
            
            // If the playing row is currently disabled it is re-enabled and support_change is
            // recorded, so a track that failed earlier counts as supported after it prepares.
            if(MusicListView != null)
            {
                int targetIndex = MusicListView.GetPlayingIndex ();
                Logger.E("[MusicPlayerView] PlayerPrepareCB MusicListView index : " + targetIndex);
                //Update  item Check Mark if not available item -> available item
                
                TextItem itemView = MusicListView.listView.GetLoadedItemView(targetIndex) as TextItem;
                if(itemView == null)
                {
                    Logger.E("[MusicPlayerView] itemView = null ! ");
                }
                else
                {
                    if(!itemView.StateEnabled)
                    {
                        Logger.E("[MusicPlayerView] Change to supported music");
						contentViewModel.SetItemValue(targetIndex, 0);
                        support_change = true;
                    }
                    MusicListView.ItemUpdate(targetIndex, true, true);
                }
            }
            else
            {
                // With no list yet, the result is kept as the enable flag and item value 0 for
                // CreateMusicListView to apply later.
                int index = contentViewModel.GetPageIndex(contentId);
                Logger.E("[MusicPlayerView] PlayerPrepareCB  index : " + index);
                enable = true;
                contentViewModel.SetItemValue(index, 0); 
            }
        }
        /// <summary>
        /// AutoPlayNext returning false means there is no next track to play, so the page records
        /// completion and exits through the "ExitMusicplayer" handler.
        /// </summary>
        private void streamCompletedCB(LitJson.JsonData RetValue)
        {
            Logger.E("[MusicPlayerView] StreamCompletedCB");
            if(!playView.AutoPlayNext())
            {
                MyContentsStatusMachine.ChangeStatus(MyContentsStatusMachine.MyContensStatus.STATUS_MUSICPLAYER_PLAY_COMPLETE);
                EventMediator.Trigger("ExitMusicplayer", null);
            }
        }
        //Callback
        private void currentPlayTimeCB(LitJson.JsonData RetValue)
        {
            try
            {
                int res = 0;
                if (RetValue !=null)
                {
                    res = Int32.Parse((string)RetValue["rsp"]);
                }
                EventMediator.Trigger("UpdateCurtime", res);
            }
            catch (Exception e)
            {
                Logger.E("[MusicPlayerView]--CurrentPlayTimeCB---Error: " + e);
            }
        }
        /// <summary>
        /// Publishes the player's duration on "DurationDone"; errorCB publishes 0 on the same
        /// event.
        /// </summary>
        private void getDuration()
        {
            int duration = 0;
            duration = SealPlayer.GetDuration ();
            Logger.E ("[MusicPlayerView] getDuration:"+duration);
            EventMediator.Trigger ("DurationDone", duration);
        }
        /// <summary>
        /// Returns 1 when reading the state throws, so callers still receive a number.
        /// </summary>
        private int getState()
        {
            try
            {
                int state = SealPlayer.GetPlayerState();
                Logger.E("[MusicPlayerView] GetPlayerState:" + state);
                return state;
            }
            catch (Exception e)
            {
                Logger.E("[MusicPlayerView]--getState---Error: " + e);
                return 1;
            }
        }
        /// <summary>
        /// Sets the seek flag on the play view and refreshes the play icon only when the player
        /// state reads 4.
        /// </summary>
        private void seekCompleteCB(LitJson.JsonData RetValue)
        {
            Logger.E("[MusicPlayerView] SeekCompleteCB");
            playView.SetSeekFlag(true);
            int state = getState();
            if (state == 4)
            {
                Logger.E("--------------SeekCompltCB Resume------------------");
                playView.UpdateButtonPlayIcon();
            }
            else
            {
                Logger.E("--------------SeekCompltCB------------------");
            }
        }
        /// <summary>
        /// Maps the error code to a message: PLAY_FAILED and INVALID_URI give unable to play,
        /// NOT_FOUND_ERR gives file not found, and every other code, including an empty one, gives
        /// unsupported format. The popup offers skip and is passed the name of the focused view.
        /// </summary>
        private void ShowErrMsgPopup (string param) {
                string showTitle = "";
                if(param == "PLAY_FAILED" || param == "INVALID_URI")
                {
                    Logger.E("CANNOT_PLAY");
                    showTitle = TextResources.TextResources.Resources.TV_SID_UNABLE_TO_PLAY_THIS_TRACK;
                }
                else if(param == "NOT_FOUND_ERR")
                {
                    Logger.E("UNFOUND_FILE");
                    showTitle = TextResources.TextResources.Resources.COM_CANNOT_FIND_THE_FILE_YOURE_LOOKING_FOR;
                }
                else if(param == "UNSUPPORTED_FORMAT" || param == "UNSUPPORTED_CONTAINER")
                {
                    Logger.E("UNSUPPORTED_FORMAT or UNSUPPORTED_CONTAINER");
                    showTitle = TextResources.TextResources.Resources.COM_SID_THIS_FILE_FORMAT_NOT_SUPPORTED;
                }
                else{
                    Logger.E("EXCEPTION_CASE");
                    showTitle = TextResources.TextResources.Resources.COM_SID_THIS_FILE_FORMAT_NOT_SUPPORTED;
                }
                LitJson.JsonData popupParam = new LitJson.JsonData();
                popupParam["msgContent"] = showTitle;
                popupParam["showskip"] = true;
                Logger.E("[MusicPlayerView] ErrorCB Show Popup");
                FunctionUtil.Instance.ShowMsgPopup(bgView, SAFFocusMgr.GetInstance().GetFocus().Name,popupParam);
        }
        /// <summary>
        /// Handles only the first error while no popup is showing. Network errors show a popup
        /// without skip and unlock keys. Any other error shows the mapped message, resets the
        /// duration to 0, builds the list if needed and marks the playing item unsupported with
        /// item value -1.
        /// </summary>
        private void errorCB(LitJson.JsonData RetValue)
        {
            Logger.E("[MusicPlayerView] ErrorCB RetValue: "+ RetValue);
            if(FunctionUtil.Instance.GetPopupShow())
            {
                Logger.E("[MusicPlayerView] Popup is Showing!");
            }
            else
            {
                string param = "";
                if(RetValue != null)
                {
                    param = (string)RetValue["rsp"];
                    Logger.E("[MusicPlayerView] rsp Value: " + param);
                }
                else
                {
                    Logger.E("[MusicPlayerView] ErrorCB RetValue is null");
                }
                FunctionUtil.Instance.SetPopupShow(true);
                if(param == "NOT_STABLE" || param == "NETWORK_DISCONNECTED")
                {
                    Logger.E("NETWORK_NOT_STABLE or NETWORK_DISCONNECTED");
                    param = TextResources.TextResources.Resources.COM_TV_PLEASE_CHECK_NETWORK_CONNECTION;
                    LitJson.JsonData popupParam = new LitJson.JsonData();
                    popupParam["msgContent"] = param;
                    popupParam["showskip"] = false;
                    Logger.E("[MusicPlayerView] ErrorCB Show Popup");
                    FunctionUtil.Instance.ShowMsgPopup(bgView, SAFFocusMgr.GetInstance().GetFocus().Name, popupParam);
                    // Set so keys work while the network popup is up, even though no list may
                    // exist.
                    contentready = true;
                }
                else
                {
                    ShowErrMsgPopup(param);
                    EventMediator.Trigger("DurationDone", 0);
                    Logger.E("[MusicPlayerView] ErrorCB SetItemValue");
                    // Same first-load branch as playerPrepareCB, so an error on the first track
                    // still builds the list.
                    if (MusicListView == null)
                    {
                        if (FunctionUtil.Instance.GetCalledAppName() == "org.tizen.browser" ||
                            FunctionUtil.Instance.GetCalledAppName() == "org.tizen.usb-launcher-tv")
                        {
                            Logger.E("[MusicPlayerView] USB Launch MakeDataSource");
                            contentready = true;
                            contentViewModel.setUsbLaunchItem(tempParam);
                            playView.UpdateView(contentViewModel.GetDataList());
                            playView.InitPlayView(0);
                            CreateMusicListView(0);
                        }
                        else
                        {
                            Logger.E("[MusicPlayerView] Nornal MakeDataSource!");
                            makeDataSource();
                        }
                    }
                    if (MusicListView != null)
                    {
                        int targetIndex = MusicListView.GetPlayingIndex();
                        TextItem itemView = MusicListView.listView.GetLoadedItemView(targetIndex) as TextItem;
                        if(itemView != null)
                        {
                            if(itemView.StateEnabled)
                            {
                                Logger.E("[MusicPlayerView] Change to unsupported music");
                                contentViewModel.SetItemValue(targetIndex, -1);
                                support_change = true;
                            }
                        }
                        else
                        {
                            Logger.E("[MusicPlayerView] ErrorCB itemView is null");
                        }
                        // The row is drawn as unavailable even when its item view is not loaded.
                        MusicListView.ItemUpdate(targetIndex, false, false);
                    }
                    else
                    {
                        Logger.E("[MusicPlayerView] ErrorCB MusicListView = null");
                        // The disable flag is applied by CreateMusicListView once the list is
                        // built; -1 from GetPageIndex means contentId is not in the data, so no
                        // item value is written.
                        disable = true;
                        int index = contentViewModel.GetPageIndex(contentId);
                        Logger.E("[MusicPlayerView] ErrorCB  index : " + index);
                        //****Not first load item, and not in playing list,do not need update ListItem***//
                        if(index != -1)
                        {
                            contentViewModel.SetItemValue(index, -1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the popup status, closes the chooser UI if it is open and restores window opacity,
        /// then leaves through onExit.
        /// </summary>
        private void resourceConflict(LitJson.JsonData RetValue)
        {
            Logger.E("[MusicPlayerView] resourceConflict");
            MyContentsStatusMachine.ChangeStatus(MyContentsStatusMachine.MyContensStatus.STATUS_POPUP_IS_SHOWN);
            if (AppStatus.GetInstance().IsChooserUIExist)
            {
                Logger.E("exit chooser!");
                Tizen.NUI.Window.Instance.SetTransparency(false);
                ChooserCommon.ExitChooser();
                AppStatus.GetInstance().IsChooserUIExist = false;
            }
            onExit(null);
        }
        /// <summary>
        /// After a thumbnail is generated, refreshes that list icon and updates the large image
        /// only when the index is still the playing track.
        /// </summary>
        private void onThumbnailDone(object o)
        {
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
            {
                if (itemData.ThumbDone)
                {
                    EventMediator.Trigger("UpdateListIcon", index);
                    if (MusicListView != null && (index == MusicListView.GetPlayingIndex()))
                    {
                        Logger.E("[MusicPlayerView] onThumbnailDone GetPlayingIndex:" + index);
                        thumbareaView.UpdateMaskView(itemData.ThumbnailPath);
                    }
                }
            }
        }
        /// <summary>
        /// Loads item data at the requested index; a null argument loads nothing.
        /// </summary>
        private void onGetItem(object o)
        {
            Logger.E("ContentviewBase onGetItem");
            int index = 0;
            if(o == null)
            {
                Logger.E("onGetItem o is null ");
            }
            else
            {
                index = (int)o;
                Logger.E("onGetItem index : " + index);
                contentViewModel.GetItem(index);
            }
        }
        private void onRequestThumbnail(object o)
        {
            int index = (int)o;
            string mediaId = "";
            Logger.E("[MusicPlayerView] onRequestThumbnail index:" + index);
            // Thumbnails are not requested for disc sources.
            if(LaunchParamters.GetInstance().DeviceType == Device.DeviceType.TYPE_BD_DISC)
            {
                Logger.E("[MusicPlayerView] OnRequestThumbnail BD disc not show thumbnail");
            }
            else
            {
                int screenType = getCurrentSourceInt(deviceType);
                ContentBaseModel itemBase = contentViewModel.GetItem(index);
                if (itemBase == null)
                {
                    Logger.E("[MusicPlayerView] OnRequestThumbnail itemBase is null, return");
                }
                else
                {
                    ContentModel itemData = itemBase.ItemData;
                    if (itemData != null)
                    {
                        mediaId = itemData.ContentId;
                    }
                    // An item without data yields an empty media id, so the path becomes the base
                    // path followed by ".jpg"; with id "42" it is the base path followed by
                    // "42.jpg".
                    string path = getThumbnailSavePath(mediaId);
                    contentViewModel.requestThumbnail(index, 418, 418, path, screenType);
                }
            }
        }
        /// <summary>
        /// Collects scan path, sort, selection and source into a request option and assigns it to
        /// the view model; the list itself is built in onContentDataReady when
        /// "MusicPlayerDataReady" fires.
        /// </summary>
        private void makeDataSource()
        {
            RequestOption param = default(RequestOption);
            param.param_scan_path = scanPath;
            param.param_sort_category = SortType;
            param.param_content_type = "CONTENT-MUSIC";
            param.param_is_uhd = false;
            param.param_selected = select_play;
            param.param_prepare_data = prepareData;
            param.param_source_name = deviceType;
			if(deviceType == "SOURCE_DLNA")
			{
				param.param_folder_id = folderId;
			}
            var para = JsonHelper.Convert2Json(param);
            Logger.E("[MusicPlayerView] MakeDataSource@@@@@@@@@@@@@@@@@ para:" + para);
            contentViewModel.RequestListOption = param;
        }
        /// <summary>
        /// Starts at the track matching contentId, or at 0 when GetPageIndex returns a negative
        /// index, then builds the list that unlocks key handling.
        /// </summary>
        private void onContentDataReady(object o)
        {
            Logger.E("[MusicPlayerView] onContentDataReady dataReady:");
            contentready = true;
            playView.UpdateView(contentViewModel.GetDataList());
            int index = contentViewModel.GetPageIndex(contentId);
            Logger.E("[MusicPlayerView] onContentDataReady index:" + index);
            if( index < 0)
            {
                index = 0;
            }
            playView.InitPlayView(index);
            CreateMusicListView(index);
        }

        /// <summary>
        /// Protected and virtual, so a derived class can supply a different path for the same media
        /// id.
        /// </summary>
        protected virtual string getThumbnailSavePath(string mediaId)
        {
            string path = "";
            path = ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
            return path;
        }
        /// <summary>
        /// Returns 115 for "SOURCE_DLNA" and 102 for any other source, including an empty one.
        /// </summary>
        private int getCurrentSourceInt(string deviceType)
        {
            int screenType = 102;
            if(deviceType == "SOURCE_DLNA")
            {
                screenType = 115;
            }
            return screenType;
        }
        /// <summary>
        /// Writes the playing track to the shared player vconf key as JSON with app_name
        /// "musicplayer", media_id and need_update taken from support_change. Nothing is written
        /// for an out-of-range index, a null item or an empty content id.
        /// </summary>
        private void SetPlayingItemVconf()
        {
            Logger.E("[MusicPlayerView] SetPlayingItemVconf()");
			int index = MusicListView.GetPlayingIndex();
			if ((index < 0) || (index >= contentViewModel.GetDataList().Count))
			{
				Logger.E("[MusicPlayerView] SetPlayingItemVconf index is not valid!");
				return;
			}
			ContentBaseModel itemBase = (ContentBaseModel)contentViewModel.GetDataList()[index];
            ContentModel playingItem = itemBase.ItemData;
            if (playingItem != null)
            {
                if((playingItem.ContentId != null)&&(playingItem.ContentId != ""))
                {
                    Logger.E("[MusicPlayerView] set vconf");
                    string json = JsonHelper.Convert2Json(new VconfPlayInfoParam()
                    {
                        app_name = "musicplayer",
                        media_id = playingItem.ContentId,
                        need_update = support_change
                    });
                    Logger.E("Save VconfPlayInfoParam :" + json);
                    Vconf.SetString("db/player/shareinfo", json);
                }
            }
            else
            {
                Logger.E("[MusicPlayerView] musicItem = null");
            }
        }
        /// <summary>
        /// Before content is ready every key is reported as handled so nothing reaches other views;
        /// afterwards only key-down events go to the play view, whose result is returned, and
        /// key-up returns false.
        /// </summary>
        private bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            if (!contentready)
            {
                Logger.E("[MusicPlayerView] musicItem data not ready no handle key!");
                return true;
            }
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[MusicPlayView@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                return playView.onKeyPressedEvent(source, e);
            }
            return false;
        }
   }
}
