/*
 * Runs a full-screen music player view for a DMR playback session. The upper area shows masked
 * cover art, a title and an artist. The lower bar holds a progress slider and six control buttons.
 * RenderView reads the router's JSON parameter, starts SealPlayer asynchronously on its url and
 * builds both areas. SealPlayer callbacks mostly re-raise EventMediator events (current time,
 * duration, end of stream) that handlers here consume. Keys, button commands and external events
 * all go through two shared play/pause helpers that also report state to DmrController. Exit
 * returns through the router either at once or after a three-second timer, and DestroyView undoes
 * every subscription.
 */
using System;
using LitJson;
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.NUI.Constants;
using Tizen.TV.System;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using org.tizen.mycontents;
using Resources = TextResources.TextResources;


namespace org.tizen.musicplayer
{
    /// <summary>
    /// Implements IBaseView, so the router drives it through RenderView, ShowView, HideView,
    /// ResumeView, PauseView and DestroyView. RenderView has to run first: it assigns parent and
    /// creates every control that the other methods and the event handlers dereference.
    /// </summary>
    internal class MusicPlayerDmrView : View, Tizen.TV.Service.SAF.IBaseView
    {
        private View musicPlayView;
		/// <summary>
		/// Container supplied by the router in RenderView. Both the thumbnail area and the control
		/// bar are added to it, and it is also handed to the info and message popups.
		/// </summary>
		private Tizen.NUI.BaseComponents.View parent = null;
        /// <summary>
        /// JSON parameter of the current session, replaced by RenderView and by onPlayNewSong. The
        /// Info key later reads title, artist, album, creationDate and fileSize from it.
        /// </summary>
        private JsonData param;
        /// <summary>
        /// Last non-empty media url, kept so the previous button and the previous-chapter key can
        /// restart the same stream from the beginning.
        /// </summary>
        private string url;
        private View thumbareaView;

        public ImageView thumbgImage;
        public TextLabel titleText;
        public TextLabel artistText;
		private ConfigModel appConfig = ConfigModel.GetInstance();
		
		/// <summary>
		/// True after the resume helper and false after the pause helper. exePauseBtnCmd toggles on
		/// it, so it mirrors what was last requested of the player.
		/// </summary>
		private bool flagPlay = true;
        /// <summary>
        /// Latches for onUpdateCurTime: this one lets the previous button be enabled once and the
        /// next field lets it be disabled once. Restarting the track sets both back to true.
        /// </summary>
        private bool buttonenableflag = true;
        private bool buttondisableflag = true;
        /// <summary>
        /// Name of the control that had focus when the Info popup opened. onSetFocus matches it
        /// against the button names set in PlayView.
        /// </summary>
        private string focusedWidget = "";

        private ImageView bgImage;
        private View progress_area;
        private View button_area;
        private SAFSlider slider;

        /// <summary>
        /// Bound to the slider's CurValue in PlayView, so writing SliderCurValue moves the slider.
        /// </summary>
        private SliderViewModel sliderViewModel;
        private DmrController dmrController;
        private ImageView recordicon;
        private SAFButton preiconBtn;
        public SAFButton pauseiconBtn;
        private SAFButton nexticonBtn;
        private SAFButton screeniconBtn;
        private SAFButton shuffleiconBtn;
        public SAFButton repeaticonBtn;
        private readonly DelegateCommand preBtnCmd;
        private readonly DelegateCommand pauseBtnCmd;
        private readonly DelegateCommand screenBtnCmd;

        /// <summary>
        /// Position and duration in milliseconds, taken from the current-time and duration events.
        /// Key seeks and the 3000 ms previous-button threshold are computed against them.
        /// </summary>
        private int curTime;
        private int totalTime;
        /// <summary>
        /// Track title cached in RenderView and spoken before the first button tooltip.
        /// </summary>
        private string title = "";
		/// <summary>
		/// Exit timer created by onExitDmr for the delayed exit; StopTimer releases it.
		/// </summary>
		private Timer timer;
		private Tizen.TV.NUI.ToastPopup  toastPopup = null;

        /// <summary>
        /// Set by RenderView so that the next ShowView calls Show once; later ShowView calls only
        /// disable the menu.
        /// </summary>
        private bool firstshow = false;
        private float[] color = new float[4];
        /// <summary>
        /// Start offset in milliseconds that the prepare callback seeks to. It is read from
        /// startingTimePosition and reset to 0 whenever the track restarts.
        /// </summary>
        private int dmrStartPos = 0;
        /// <summary>
        /// Makes buttonFocusGained prefix the track title to the first spoken tooltip only.
        /// </summary>
        private bool firstEnter = true;
        /// <summary>
        /// Cleared when a seek is accepted and set again in the seek-complete callback.
        /// progressKeyEvent refuses key seeks while it is false, so a key seek waits for the
        /// previous seek to finish.
        /// </summary>
        private bool seekFlag = true;

        /// <summary>
        /// Marks the DMR player as present, creates the view model and controller, initialises
        /// SealPlayer and hooks its five callbacks, then subscribes to the events. The callbacks
        /// are in place before RenderView calls InitPlayerAsync. Each subscription made here has a
        /// matching Remove in DestroyView.
        /// </summary>
        public MusicPlayerDmrView()
        {
            AppStatus.GetInstance().IsDMRMusicPlayerExist = true;
            Logger.E("[DMRView] new SliderViewModel start!");
            sliderViewModel = new SliderViewModel();
            Logger.E("[DMRView] new DmrController start!");
            dmrController = new DmrController();

            // DestroyView undoes this with Close and Destroy.
            SealPlayer.init();
            SealPlayer.SetCBOnprepare_complete(dmrPlayerPrepareCB);
            SealPlayer.SetCBOncurrent_time(dmrCurrentPlayTimeCB);
            SealPlayer.SetCBOnplay_complete(dmrStreamCompletedCB);
            SealPlayer.SetCBOnseek_complete(dmrSeekCompleteCB);
            SealPlayer.SetCBOnerror_event(dmrErrorCB);

            //register event
            EventMediator.On("DmrSetfocus", onSetFocus);
            EventMediator.On("DmrUpdateCurtime", onUpdateCurTime);
            EventMediator.On("DmrDurationDone", onGetDurationDone);
            EventMediator.On("DmrPlayerFiledone", onExitDmr);
            EventMediator.On("DmrPlayerHide", onHideDmr);
            EventMediator.On("DmrPause", onPause);
            EventMediator.On("DmrResume", onResume);
            EventMediator.On("DmrSeek", onSeek);

            EventMediator.On("BixbyUpdatePlaymode", onBixbyUpdatePlayMode);
            EventMediator.On("ChangePlayModeVoiceCmd", onVoiceCommandChangePlayMode);
            EventMediator.On("DmrPlayNewSong", onPlayNewSong);

            // Commands bound to the previous, pause and picture-off buttons in PlayView; each
            // press runs the matching exe handler.
            preBtnCmd = new DelegateCommand();
            preBtnCmd.ExecuteAction = exePreBtnCmd;
            pauseBtnCmd = new DelegateCommand();
            pauseBtnCmd.ExecuteAction = exePauseBtnCmd;
            screenBtnCmd = new DelegateCommand();
            screenBtnCmd.ExecuteAction = exeScreenBtnCmd;
            EventMediator.On("EventTypeHighcontrastChange", onHighContrast);
        }

        /// <summary>
        /// Switches the open view to another song without rebuilding it. It stops any pending exit
        /// timer, hides popups, detaches the current controller session and re-initialises it with
        /// the new playerInstanceId. It then restarts the player on the new url and refreshes the
        /// cover, title and artist before showing the view. It writes to titleText and artistText,
        /// so RenderView must already have built them.
        /// </summary>
        private void onPlayNewSong(object o)
        {
            Logger.E("DMR View onPlayNewSong close sealPlayer");
            // Without this, an exit timer left over from a finished track would still fire
            // exitTimer_Tick and navigate back after the new song has started.
            StopTimer();
            //Close ragistration popup
            EventMediator.Trigger("HidePopup", null);
            dmrController.detachDMR();

            param = (JsonData)o;
            Logger.E("[DMRView]ReView param = " + param);
            if(param != null)
            {
                // An empty playerInstanceId leaves the controller detached for this song.
                if ((string)param["playerInstanceId"] != "")
                {
                    Logger.E("[DMRView] playerInstanceId != null");
                    string playerId = (string)param["playerInstanceId"];
                    dmrController.Initialize(playerId);
                }

                dmrStartPos = 0;
                // startingTimePosition arrives as a string: for example "15000" makes the prepare
                // callback seek to 15 s before it calls Play.
                if (param != null && param["startingTimePosition"] != null && (string)param["startingTimePosition"] != "")
                {
                    dmrStartPos = int.Parse(param["startingTimePosition"].ToString());
                }

                if (param["url"] != null && (string)param["url"] != "")
                {
                    url = (string)param["url"];
                    Logger.E("[DMRView] url: " + url);
                    // Preparation is asynchronous; dmrPlayerPrepareCB seeks to dmrStartPos and
                    // starts playback once the stream is ready.
                    bool res = SealPlayer.InitPlayerAsync(url);
                }
                else
                {
                    Logger.E("[DMRView] url is null!");
                }

                //update mask image
                var imageurl = "";
                if(param["thumbnailurl"] != null && (string)param["thumbnailurl"] != "")
                {
                    imageurl = (string)param["thumbnailurl"];
                }
                else
                {
                    imageurl = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png";
                }
                // UpdateMaskView builds a new thumbnail image view rather than changing the
                // existing one's URL.
                UpdateMaskView(imageurl);

                //update titleText
                if (param != null && param["title"] != null && !string.IsNullOrEmpty(param["title"].ToString()))
                {
                    titleText.Text = param["title"].ToString();
                }
                else
                {
                    titleText.Text = Resources.Resources.COM_SID_UNKNOWN;
                }

                //update artistText
                if (param != null && param["artist"] != null && !string.IsNullOrEmpty(param["artist"].ToString()))
                {
                    artistText.Text = param["artist"].ToString();
                }
                else
                {
                    artistText.Text = Resources.Resources.COM_SID_UNKNOWN;
                }

                Logger.E("[DMRView] onPlayNewSong titleText.LineCount = " + titleText.LineCount);

                // The line count is read after the new text is set. One line keeps the title 74 px
                // high with the artist at y 709. Two lines double the height to 148 and move the
                // artist down by the same 74 px, to 783.
                if (titleText.LineCount == 1)
                {
                    titleText.SizeHeight = 74;
                    artistText.PositionY = 709;
                }
                else
                {
                    titleText.SizeHeight = 148;
                    artistText.PositionY = 783;
                }
            }
            // Shown even when the parameter is null, in which case the previous song's details
            // stay on screen.
            Show();
        }

		/// <summary>
		/// Handler for the contrast-change event; it re-applies the styling from the current
		/// setting.
		/// </summary>
		public void onHighContrast(object o)
		{
			HighContrast();
		}

		//* HighContrast
		public void HighContrast()
        {
            int isEnabled;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out isEnabled);
            Logger.E("ThumbArea AppFrameWork highContrast = " + isEnabled);
            Logger.E("");
            // Any non-zero vconf value counts as enabled, not just 1.
            bool isHighContrast = isEnabled == 0 ? false : true;
            if (isHighContrast)
            {
                //----------------------hightContrast----------------------
                if (titleText != null)
                {
                    color = FunctionUtil.Instance.GetColor("#ffffff", 200);
                    titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
				
				if (artistText != null)
                {
                    color = FunctionUtil.Instance.GetColor("#ffffff", 100);
                    artistText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
				
                // bgImage is tested together with thumbareaView here, so the thumbnail background
                // only changes once the control bar exists too.
                if (thumbareaView != null && bgImage != null)
                {
                    color = FunctionUtil.Instance.GetHighContrast("#000000", 255);
                    thumbareaView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }
				
                if (bgImage != null)
                {
                    bgImage.Opacity = 0;
                }
                else
                {
                    Logger.E("[MusicPlayerDmrView] bgImage is null");
                }
                // progress_area and button_area are used without a null check. HighContrast
                // therefore expects PlayView to have run, and both of its calls during rendering
                // come after PlayView creates them.
                color = Utility.GetInstance().GetHighContrast("#363636", 255);
                progress_area.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                color = Utility.GetInstance().GetHighContrast("#262626", 255);
                button_area.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
            }
            else
            {
                // Here the labels are tested through NUI's implicit bool conversion on the handle,
                // in place of the null comparison used in the other branch.
                if (titleText)
                {
                    color = FunctionUtil.Instance.GetColor("#000000", 255);

                    titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (artistText)
                {
                    color = FunctionUtil.Instance.GetColor("#262626", 255);
                    artistText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (thumbareaView != null && bgImage != null)
                {
                    bgImage.Opacity = 1.0f;
                    color = FunctionUtil.Instance.GetHighContrast("#000000", 0);
                    thumbareaView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (bgImage != null)
                {
                    bgImage.Opacity = 1.0f;
                    Logger.E("set bgImage.Opacity to 1.0");
                }
                
                color = Utility.GetInstance().GetHighContrast("#000000", 0);
                progress_area.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                color = Utility.GetInstance().GetHighContrast("#000000", 0);
                button_area.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
            }
        }

        /// <summary>
        /// Restores focus, for example after the Info popup, using the name saved by
        /// onKeyPressedEvent. The names match each button's Name from PlayView. Any other value,
        /// including the initial empty string, falls back to the pause button.
        /// </summary>
        private void onSetFocus(object o)
        {
            Logger.E("[DMRView] onSetFocus ");
            switch (focusedWidget)
            {
                case "preicon":
                    SAFFocusMgr.GetInstance().SetFocus(preiconBtn);
                    break;
                case "pauseicon":
                    SAFFocusMgr.GetInstance().SetFocus(pauseiconBtn);
                    break;
                case "nexticon":
                    SAFFocusMgr.GetInstance().SetFocus(nexticonBtn);
                    break;
                case "screenicon":
                    SAFFocusMgr.GetInstance().SetFocus(screeniconBtn);
                    break;
                case "shuffleicon":
                    SAFFocusMgr.GetInstance().SetFocus(shuffleiconBtn);
                    break;
                case "repeaticon":
                    SAFFocusMgr.GetInstance().SetFocus(repeaticonBtn);
                    break;
            default:
                    Logger.E("[DMRView] onSetFocus use default!");
                    SAFFocusMgr.GetInstance().SetFocus(pauseiconBtn);
                    break;
            }
        }

        /// <summary>
        /// Handles DmrUpdateCurtime, raised by the current-time callback. It updates the
        /// elapsed-time text, moves the slider through the view model, toggles the previous button
        /// around the 3000 ms mark and forwards the time to the controller. Any exception, such as
        /// a payload that is not an int, is logged and swallowed, so one bad update does not stop
        /// later ones.
        /// </summary>
        private void onUpdateCurTime(object o)
        {
            try
            {
				// The payload is unboxed as int, as dmrCurrentPlayTimeCB sends it.
				curTime = (int)o;
                string sliderCurTimeTxt = FunctionUtil.Instance.GetTimeString(curTime);
                slider.BottomIndicatorText = sliderCurTimeTxt;

                int sectime = 0;
                // Until the duration event arrives totalTime is 0, and the error callback also
                // resets it to 0. In both cases the slider stays at 0 instead of dividing by zero.
                if (totalTime != 0)
                {
                    // The slider runs from 0 to 1000, so the position is scaled to thousandths of
                    // the duration. At 90000 of 180000 ms, 90000 * 1000 / 180000 = 500, which is
                    // the middle. The multiply comes first, in long, so integer division keeps
                    // precision without overflowing on long tracks.
                    sectime = (int)((long)curTime * 1000 / totalTime);
                }
                sliderViewModel.SliderCurValue = sectime;

                // The latches make each change fire only once. Starting at 0 ms, the disable
                // branch runs and clears buttondisableflag. At 3000 ms or later the enable branch
                // runs and clears buttonenableflag. After both have run, seeking back below 3000
                // ms does not disable the button again until a restart resets the latches.
                if (curTime >= 3000 && buttonenableflag)
                {
                    Logger.E("[DMRView] update button enable");

                    preiconBtn.StateEnable = true;
                    buttonenableflag = false;
                }
                else if (curTime < 3000 && buttondisableflag)
                {
                    Logger.E("[DMRView] update button disable");

                    preiconBtn.StateEnable = false;
                    buttondisableflag = false;
                }

				//update notification state
                dmrController.updateCurrentTime(curTime);
            }
            catch (Exception e)
            {
                Logger.E("[DMRView]--onUpdateCurTime---Error: " + e);
				
            }
        }

		/// <summary>
		/// Stores the duration in milliseconds from DmrDurationDone, shows it as the slider's upper
		/// label and reports it to the controller. The error callback raises the same event with 0,
		/// which shows a zero duration.
		/// </summary>
		private void onGetDurationDone(object o)
        {
            totalTime = (int)o;
            string totalTimeTxt = FunctionUtil.Instance.GetTimeString(totalTime);
            Logger.E("[DMRView] onGetDurationDone totaltime:" + totalTime + "totalTimeTxt:" + totalTimeTxt);
            slider.UpperIndicatorText = totalTimeTxt;

            //update player duration
            dmrController.updateDuration(totalTime);
        }

        /// <summary>
        /// Pause request from outside the view. It pauses the player and swaps the icons through
        /// the shared helper.
        /// </summary>
        private void onPause(object o)
        {
            Logger.E("[DMRView] onPause!");
            updateDmrButtonPauseIcon();
        }

        /// <summary>
        /// Resume request from outside the view, handled by the shared resume helper.
        /// </summary>
        private void onResume(object o)
        {
            Logger.E("[DMRView] onResume!");
            updateDmrButtonPlayIcon();
        }

        /// <summary>
        /// Seeks to an absolute millisecond position from a DmrSeek event. Unlike progressKeyEvent
        /// it does not wait on seekFlag. A seek it starts still blocks key seeks until the
        /// seek-complete callback.
        /// </summary>
        private void onSeek(object o)
        {
            int seektime = (int)o;
            Logger.E("[DMRView]onSeek seektime: " + seektime);
            bool res = SealPlayer.SeekTo(seektime);
            Logger.E("[DMRView]seekto " + res.ToString());

            if (res)
            {
                seekFlag = false;
            }
        }

        /// <summary>
        /// Restarts the current track from its beginning once more than 3000 ms have played;
        /// earlier it only logs. It resets the icons to the playing state, re-arms both button
        /// latches and re-initialises the player on the saved url with a start offset of 0. The
        /// prepare callback then plays from the start. onBixbyUpdatePlayMode calls it with null
        /// arguments, which it never reads.
        /// </summary>
        private void exePreBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[DMRView] exePreBtnCmd!");
            if (curTime > 3000)
            {
                Logger.E("[DMRView] exePreBtnCmd curTime > 3000!");
                recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");

                pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
                pauseiconBtn.TooltipsText = Resources.Resources.COM_SID_PAUSE;
                ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);

                buttonenableflag = true;
                buttondisableflag = true;

                dmrStartPos = 0;
                // Re-initialising restarts the whole prepare sequence: new focus rules, seek to 0,
                // Play and a fresh duration event.
                bool res = SealPlayer.InitPlayerAsync(url);
            }
            else
            {
                Logger.E("[DMRView] exePreBtnCmd curTime < 3000!");
            }
        }

        /// <summary>
        /// Toggles on flagPlay: while it is true the player is paused, otherwise it is resumed.
        /// </summary>
        private void exePauseBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[DMRView] exePauseBtnCmd!");
            if (flagPlay)
            {
                Logger.E("[DMRView] pause!");
                updateDmrButtonPauseIcon();
            }
            else
            {
                Logger.E("[DMRView] resume!");
                updateDmrButtonPlayIcon();
            }
        }

        /// <summary>
        /// Turns the picture off; setPictureOn switches it back to normal when the view exits,
        /// unless Global reports PowerOff.
        /// </summary>
        private void exeScreenBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[DMRView] exeScreenBtnCmd!");
			SealStaticApi.SetPictureOff();
        }

        /// <summary>
        /// Disables the music player menu on every call, but calls Show only on the first ShowView
        /// after RenderView. HideView enables the menu again.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[DMRView]ShowView!");
			MenuController.disableMusicPlayerMenu();

            if (firstshow)
            {
                Show();
                Logger.E("[DMRView]first ShowView!");
                firstshow = false;
            }
        }

        /// <summary>
        /// Stops a pending exit timer, so its tick cannot navigate back after the view has been
        /// hidden.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[DMRView]HideView!");
			StopTimer();
			MenuController.enableMusicPlayerMenu();

            Hide();
        }

        /// <summary>
        /// Tears the view down. It clears the presence flag, removes all twelve subscriptions made
        /// in the constructor, closes and destroys the player, stops the timer, and empties the
        /// shared info key and focus. Then it disposes the buttons, slider and images and finally
        /// the two containers, nulling each field. Every control is dereferenced without a check,
        /// so it expects RenderView to have built the view.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
			Logger.E("[DMRView]DestroyView!");
			AppStatus.GetInstance().IsDMRMusicPlayerExist = false;
            //Destroy event register
            EventMediator.Remove("DmrSetfocus", onSetFocus);
            EventMediator.Remove("DmrUpdateCurtime", onUpdateCurTime);
            EventMediator.Remove("DmrDurationDone", onGetDurationDone);
            EventMediator.Remove("DmrPause", onPause);
            EventMediator.Remove("DmrResume", onResume);
            EventMediator.Remove("DmrSeek", onSeek);
            EventMediator.Remove("DmrPlayerFiledone", onExitDmr);
            EventMediator.Remove("BixbyUpdatePlaymode", onBixbyUpdatePlayMode);
            EventMediator.Remove("DmrPlayNewSong", onPlayNewSong);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighContrast);
            EventMediator.Remove("ChangePlayModeVoiceCmd", onVoiceCommandChangePlayMode);
            EventMediator.Remove("DmrPlayerHide", onHideDmr);

            // Close comes before Destroy, reversing the init done in the constructor.
            SealPlayer.Close();
            SealPlayer.Destroy();
            StopTimer();
			Vconf.SetString("db/player/shareinfo" , "");
            FocusManager.Instance.ClearFocus();

            musicPlayView.Remove(repeaticonBtn);
            repeaticonBtn.Dispose();
            repeaticonBtn = null;

            musicPlayView.Remove(shuffleiconBtn);
            shuffleiconBtn.Dispose();
            shuffleiconBtn = null;

            musicPlayView.Remove(screeniconBtn);
            screeniconBtn.Dispose();
            screeniconBtn = null;

            musicPlayView.Remove(nexticonBtn);
            nexticonBtn.Dispose();
            nexticonBtn = null;

            musicPlayView.Remove(pauseiconBtn);
            pauseiconBtn.Dispose();
            pauseiconBtn = null;

            musicPlayView.Remove(preiconBtn);
            preiconBtn.Dispose();
            preiconBtn = null;

            musicPlayView.Remove(slider);
            // The key handler added in PlayView is detached before the slider is disposed.
            slider.KeyEvent -= SliderOnKeyPressed;
            slider.Dispose();
            slider = null;

            musicPlayView.Remove(recordicon);
            recordicon.Dispose();
            recordicon = null;

            musicPlayView.Remove(bgImage);
            bgImage.Dispose();
            bgImage = null;

            // Each container is removed from parent before it is disposed; this one was added in
            // PlayView.
            parent.Remove(musicPlayView);
            musicPlayView.Dispose();
            musicPlayView = null;

            thumbareaView.Remove(thumbgImage);
            thumbgImage.Dispose();
            thumbgImage = null;

            thumbareaView.Remove(titleText);
            titleText.Dispose();
            titleText = null;

            thumbareaView.Remove(artistText);
            artistText.Dispose();
            artistText = null;

            // Last container, added to parent first in ThumbareaView.
            parent.Remove(thumbareaView);
           
            thumbareaView.Dispose();
            thumbareaView = null;
        }

        /// <summary>
        /// Builds the upper 1920x863 area from param. It holds the masked cover, using the default
        /// image when thumbnailurl is missing or empty, a centred multi-line title and an artist
        /// line under it. A missing or empty title or artist shows the unknown string. param and
        /// parent must be set before it runs.
        /// </summary>
        public void ThumbareaView()
        {
            Logger.E("[DMRView]Create ThumbareaView start!");
            thumbareaView = new View();
            thumbareaView.Size2D = new Size2D(1920, 863);
            thumbareaView.Position = new Position(0, 0, 0);
            thumbareaView.PivotPoint = PivotPoint.TopLeft;

            string imageurl = "";
            if (param != null && param["thumbnailurl"] != null && (string)param["thumbnailurl"] != "")
            {
                Logger.E("[DMRView] thumbnail_path != null");
                imageurl = (string)param["thumbnailurl"];
            }
            else 
            {
                Logger.E("[DMRView] thumbnail_path == null");
                imageurl = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png";
            }
            // thumbareaView has to exist first, because UpdateMaskView adds the image to it.
            UpdateMaskView(imageurl);
            parent.Add(thumbareaView);

            titleText = new TextLabel();
            titleText.PivotPoint = PivotPoint.TopLeft;
            if (param != null && param["title"] != null && !string.IsNullOrEmpty(param["title"].ToString()))
            {
                Logger.E("[DMRView] ThumbareaView title ");
                titleText.Text = param["title"].ToString();
            }
            else
            {
                titleText.Text = Resources.Resources.COM_SID_UNKNOWN;
            }
            titleText.Position = new Position(632, 633, 0);
            // The labels are 655 px wide at x 632, which centres them on the 1920 px screen: 632 +
            // 655 / 2 = 959.5.
            titleText.Size2D = new Size2D(655, 74);
            titleText.PointSize = 52;
            titleText.MultiLine = true;
            titleText.Ellipsis = true;

            Logger.E("[DMRView] titleText.LineCount = " + titleText.LineCount);
            // LineCount is read after the text is set and before MultiLine is enabled. The height
            // follows the same 74 or 148 rule used in onPlayNewSong.
            if (titleText.LineCount == 1)
            {
                titleText.SizeHeight = 74;
            }
            else
            {
                titleText.SizeHeight = 148;
            }
            titleText.TextColor = Color.Black;
            titleText.FontFamily = "Sans 52px";
            titleText.HorizontalAlignment =
                HorizontalAlignment.Center;
            titleText.VerticalAlignment = VerticalAlignment.Center;
            thumbareaView.Add(titleText);


            artistText = new TextLabel();
            artistText.PivotPoint = PivotPoint.TopLeft;
            // Only the artist lookup is guarded; on an exception the label keeps whatever text it
            // was created with and the error is logged.
            try
            {
                if (param != null && param["artist"] != null && !string.IsNullOrEmpty(param["artist"].ToString()))
                {
                    artistText.Text = param["artist"].ToString();
                }
                else
                {
                    artistText.Text = Resources.Resources.COM_SID_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Logger.E("ThumbareaView exception error:" + e.Message);
            }
            artistText.Position = new Position(632, 709, 0);
            artistText.Size2D = new Size2D(655, 44);
            // The artist sits just under the title. With one line, 633 + 74 = 707, so y 709 leaves
            // a 2 px gap. With two lines, 633 + 148 = 781, which gives 783.
            if (titleText.LineCount == 1)
            {
                artistText.PositionY = 709;
            }
            else
            {
                artistText.PositionY = 783;
            }
            artistText.PointSize = 30;
            artistText.TextColor = Color.Black;
            artistText.FontFamily = "Sans 30px";
            artistText.HorizontalAlignment =
                HorizontalAlignment.Center;
            artistText.VerticalAlignment = VerticalAlignment.Center;
            thumbareaView.Add(artistText);

            Logger.E("[DMRView]Create ThumbareaView end!");
        }

        /// <summary>
        /// Shows imageurl, or the default thumbnail when it is null or empty, as a 418x418 image
        /// clipped by an alpha mask. Any earlier thumbnail view is removed and disposed first, so
        /// the area holds one at a time. The URL, mask and desired size are set together as image
        /// visual properties through a PropertyMap. thumbareaView must already exist.
        /// </summary>
        public void UpdateMaskView(string imageurl)
        {
            Logger.E("[DmrView] UpdateMaskView imageurl: " + imageurl);
            if (string.IsNullOrEmpty(imageurl))
            {
                Logger.E("[DmrView]UpdateMaskView imageurl = null");
                imageurl = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png";
            }
            if (thumbgImage != null)
            {
                thumbareaView.Remove(thumbgImage);
                thumbgImage.Dispose();
                thumbgImage = null;
            }

            thumbgImage = new ImageView();
            thumbgImage.Size2D = new Size2D(418, 418);
            // x 751 centres the image: 751 + 418 / 2 = 960.
            thumbgImage.Position = new Position(751, 183, 0);
            thumbgImage.PivotPoint = PivotPoint.TopLeft;
            thumbgImage.Opacity = 1.0f;
            thumbareaView.Add(thumbgImage);
            PropertyMap map = new PropertyMap();
            map.Add(Tizen.NUI.Visual.Property.Type, new PropertyValue((int)Tizen.NUI.Visual.Type.Image))
                .Add(ImageVisualProperty.URL, new PropertyValue(imageurl))
                .Add(ImageVisualProperty.AlphaMaskURL, new PropertyValue(ResourceController.GetMusicPlayerImagePath() + "default_thumb/mc_playlist_thumbnail_play.png"))
                .Add(ImageVisualProperty.DesiredHeight, new PropertyValue(418))
                .Add(ImageVisualProperty.DesiredWidth, new PropertyValue(418));
            thumbgImage.Image = map;
        }

        /// <summary>
        /// Speaks the focused button's tooltip followed by the localized button word. The first
        /// announcement after creation is prefixed with the track title cached in RenderView;
        /// firstEnter is never set back, so this happens once per view.
        /// </summary>
        private void buttonFocusGained(object sender, EventArgs e)
        {
            var button = (sender as SAFButton);

            if (button != null && button.TooltipsText != null)
            {
                Logger.E("--------------[PlayView]Button_FocusGained button.TooltipsText = " + button.TooltipsText);
                string tooltip = button.TooltipsText + Resources.Resources.TV_SID_BUTTON;
                if (firstEnter)
                {
                    tooltip = this.title + "," + tooltip;
                    firstEnter = false;
                }
                Tts.Play(tooltip);
            }
        }

        /// <summary>
        /// Builds the lower 1920x217 bar at y 863, so 863 + 217 = 1080 fills the screen height. It
        /// holds a background image, an 80 px progress row with a play-state icon and the slider,
        /// and a 137 px button row with six buttons. It binds commands and speech handlers, focuses
        /// pause, applies contrast, hides picture-off where IsBdDevice is true and sets left/right
        /// focus order, mirrored when IsReversed is set. Up-navigation to the slider is added later
        /// by SetSliderFocusRule.
        /// </summary>
        public void PlayView()
        {
            Logger.E("[DMRView]Create Music play Bg!");
            musicPlayView = new View();
            musicPlayView.Size2D = new Size2D(1920, 217);
            musicPlayView.Position = new Position(0, 863, 0);
            musicPlayView.PivotPoint = PivotPoint.TopLeft;
            musicPlayView.ParentOrigin = ParentOrigin.TopLeft;
            // Key presses that reach the bar are handled in onKeyPressedEvent.
            musicPlayView.KeyEvent += onKeyPressedEvent;
            parent.Add(musicPlayView);

            bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "play_bg_player.png");
            bgImage.Size2D = new Size2D(1920, 217);
            bgImage.Position = new Position(0, 0, 0);
            bgImage.PivotPoint = PivotPoint.TopLeft;
            bgImage.ParentOrigin = ParentOrigin.TopLeft;
            bgImage.Opacity = 1.0f;
            musicPlayView.Add(bgImage);

            progress_area = new View();
            progress_area.Name = "progressarea";
            progress_area.Size2D = new Size2D(1920, 80);
            progress_area.Position = new Position(0, 0, 0);
            progress_area.ParentOrigin = ParentOrigin.TopLeft;
            progress_area.PivotPoint = PivotPoint.TopLeft;
            musicPlayView.Add(progress_area);



            recordicon = new ImageView(ResourceController.GetMusicPlayerImagePath()
            + "button/r_icon_xs_play.png");
            recordicon.Size2D = new Size2D(26, 26);
            recordicon.Position = new Position(41, 29, 0);
            recordicon.PivotPoint = PivotPoint.TopLeft;
            recordicon.ParentOrigin = ParentOrigin.TopLeft;
            progress_area.Add(recordicon);

            slider = new SAFSlider("C_SliderPlayback_White");
            slider.ParentOrigin = ParentOrigin.TopLeft;
            slider.PivotPoint = PivotPoint.TopLeft;
            slider.Size2D = new Size2D(1800, 3);
            slider.Position = new Position(77, 40, 0);
            slider.StateLoadingTrackEnable = true;
            slider.Spacing = 20;
            // The 0 to 1000 range matches the thousandths computed in onUpdateCurTime.
            slider.MaxValue = 1000;
            slider.MinValue = 0;
            slider.Focusable = true;
            slider.Name = "slider";
            slider.BottomIndicatorText = "00:00";
            slider.UpperIndicatorText = "00:00";
            slider.StateTooltipEnable = false;
            // Left and Right on the focused slider become 10 s seeks in SliderOnKeyPressed.
            slider.KeyEvent += SliderOnKeyPressed;
            slider.BindProperty(SAFSlider.BindPropertyType.CurValue, sliderViewModel, "SliderCurValue");
            slider.IndicatorSize = new Size(155, 60, 0);
            progress_area.Add(slider);

            button_area = new View();
            button_area.Name = "buttonarea";
            button_area.Size2D = new Size2D(1920, 137);
            button_area.Position = new Position(0, 80, 0);
            button_area.ParentOrigin = ParentOrigin.TopLeft;
            button_area.PivotPoint = PivotPoint.TopLeft;
            musicPlayView.Add(button_area);

            Logger.E("[DMRView]create SAFButton");
            preiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            preiconBtn.Name = "preicon";
            preiconBtn.ParentOrigin = ParentOrigin.TopLeft;
            preiconBtn.PivotPoint = PivotPoint.TopLeft;
            preiconBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                preiconBtn.Position = new Position(820,28,0);
            }
            else
            {
                preiconBtn.Position = new Position(820,28,0);
            }
            preiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_previous.png";
            preiconBtn.Focusable = true;
            preiconBtn.TooltipsPosition = Tizen.TV.NUI.Button.TooltipPosition.TopCenter;
            preiconBtn.TooltipsText = Resources.Resources.COM_SID_PREVIOUS;
            ControlVoiceText.SetVoiceText(preiconBtn, preiconBtn.TooltipsText);
            preiconBtn.TooltipDuration = 3000;
            button_area.Add(preiconBtn);
            // Starts disabled; onUpdateCurTime enables it once 3000 ms have played.
            preiconBtn.StateEnable = false;
            preiconBtn.BindCommand(preBtnCmd);
            preiconBtn.FocusGained += buttonFocusGained;


            pauseiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            pauseiconBtn.Name = "pauseicon";
            pauseiconBtn.ParentOrigin = ParentOrigin.TopLeft;
            pauseiconBtn.PivotPoint = PivotPoint.TopLeft;
            pauseiconBtn.Size2D = new Size2D(80, 80);
            pauseiconBtn.FocusGained += buttonFocusGained;
            if (Global.GetInstance().IsReversed)
            {
                pauseiconBtn.Position = new Position(920,28,0);
            }
            else
            {
                pauseiconBtn.Position = new Position(920,28,0);
            }
            
            pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
            pauseiconBtn.Focusable = true;
            pauseiconBtn.TooltipsPosition = Tizen.TV.NUI.Button.TooltipPosition.TopCenter;
            pauseiconBtn.TooltipsText = Resources.Resources.COM_SID_PAUSE;
            ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
            pauseiconBtn.TooltipDuration = 3000;
            button_area.Add(pauseiconBtn);
            // Pause is left enabled and bound to the toggle command, so it can take focus and act
            // from the start.
            pauseiconBtn.BindCommand(pauseBtnCmd);

            nexticonBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            nexticonBtn.Name = "nexticon";
            nexticonBtn.ParentOrigin = ParentOrigin.TopLeft;
            nexticonBtn.PivotPoint = PivotPoint.TopLeft;
            nexticonBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                nexticonBtn.Position = new Position(1020,28,0);
            }
            else
            {
                nexticonBtn.Position = new Position(1020,28,0);
            }
            nexticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_next.png";
            nexticonBtn.Focusable = true;
            nexticonBtn.TooltipsPosition = Tizen.TV.NUI.Button.TooltipPosition.TopCenter;
            nexticonBtn.TooltipsText = Resources.Resources.COM_SID_NEXT;
            ControlVoiceText.SetVoiceText(nexticonBtn, nexticonBtn.TooltipsText);
            nexticonBtn.TooltipDuration = 3000;
            nexticonBtn.FocusGained += buttonFocusGained;
            button_area.Add(nexticonBtn);
            // Next, shuffle and repeat are created disabled and have no command bound here; of the
            // six, only previous, pause and picture-off get commands.
            nexticonBtn.StateEnable = false;

            screeniconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            screeniconBtn.Name = "screenicon";
            screeniconBtn.ParentOrigin = ParentOrigin.TopLeft;
            screeniconBtn.PivotPoint = PivotPoint.TopLeft;
            screeniconBtn.Size2D = new Size2D(80, 80);
            // Only the three outer buttons move in the reversed layout. Picture-off, shuffle and
            // repeat sit at x 220, 120 and 20 there, instead of 1620, 1720 and 1820.
            if (Global.GetInstance().IsReversed)
            {
                screeniconBtn.Position = new Position(220,28,0);
            }
            else
            {
                screeniconBtn.Position = new Position(1620,28,0);
            }
            screeniconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_power.png";
            screeniconBtn.Focusable = true;
            screeniconBtn.TooltipsPosition = Tizen.TV.NUI.Button.TooltipPosition.TopCenter;
            screeniconBtn.TooltipsText = Resources.Resources.COM_SID_PICTURE_OFF;
            ControlVoiceText.SetVoiceText(screeniconBtn, screeniconBtn.TooltipsText);
            screeniconBtn.TooltipDuration = 3000;
            button_area.Add(screeniconBtn);
            screeniconBtn.BindCommand(screenBtnCmd);
            screeniconBtn.FocusGained += buttonFocusGained;

            shuffleiconBtn  = new SAFButton("C_ButtonBasic_WhiteIcon");
            shuffleiconBtn.Name = "shuffleicon";
            shuffleiconBtn.ParentOrigin = ParentOrigin.TopLeft;
            shuffleiconBtn.PivotPoint = PivotPoint.TopLeft;
            shuffleiconBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                shuffleiconBtn.Position = new Position(120,28,0);
            }
            else
            {
                shuffleiconBtn.Position = new Position(1720,28,0);
            }
            shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
            shuffleiconBtn.Focusable = true;
            shuffleiconBtn.TooltipsPosition = Tizen.TV.NUI.Button.TooltipPosition.TopCenter;
            shuffleiconBtn.TooltipsText = Resources.Resources.SID_SHUFFLE;
            ControlVoiceText.SetVoiceText(shuffleiconBtn, shuffleiconBtn.TooltipsText);
            shuffleiconBtn.TooltipDuration = 3000;
            shuffleiconBtn.FocusGained += buttonFocusGained;
            button_area.Add(shuffleiconBtn);
            shuffleiconBtn.StateEnable = false;

            repeaticonBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            repeaticonBtn.Name = "repeaticon";
            repeaticonBtn.ParentOrigin = ParentOrigin.TopLeft;
            repeaticonBtn.PivotPoint = PivotPoint.TopLeft;
            repeaticonBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                repeaticonBtn.Position = new Position(20,28,0);
            }
            else
            {
                repeaticonBtn.Position = new Position(1820,28,0);
            }
            repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "/button/player_icon_w_repeatoff.png";
            repeaticonBtn.Focusable = true;
            repeaticonBtn.TooltipsPosition = Tizen.TV.NUI.Button.TooltipPosition.TopCenter;
            repeaticonBtn.TooltipsText = Resources.Resources.COM_SID_REPEAT;
            ControlVoiceText.SetVoiceText(repeaticonBtn, repeaticonBtn.TooltipsText);
            repeaticonBtn.TooltipDuration = 3000;
            repeaticonBtn.FocusGained += buttonFocusGained;
            button_area.Add(repeaticonBtn);
            repeaticonBtn.StateEnable = false;


            Logger.E("[DMRView]set SAFButton focus@@@");
            // Initial focus goes to the pause button.
            SAFFocusMgr.GetInstance().SetFocus(pauseiconBtn);
            Logger.E("[DMRView]set SAFButton focus manager");

            HighContrast();

            // Where IsBdDevice is true the picture-off button is hidden, and the focus rules below
            // link its neighbours directly so focus skips it.
            if (Utility.GetInstance().IsBdDevice())
            {
                screeniconBtn.Hide();
            }
            else
            {
                screeniconBtn.Show();
            }

            // Without reversal the left-to-right order is previous, pause, next, picture-off (when
            // shown), shuffle, repeat. The reversed branch chains repeat, shuffle, picture-off,
            // previous, pause, next. Every Right rule has a matching Left rule, so focus can move
            // both ways along each chain.
            if (Global.GetInstance().IsReversed)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(repeaticonBtn, View.FocusDirection.Right,
                    shuffleiconBtn, false);
                if (Utility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance()
                        .SetNextItemRule(shuffleiconBtn, View.FocusDirection.Right, preiconBtn, false);
                }
                else
                {
                    SAFFocusMgr.GetInstance()
                            .SetNextItemRule(shuffleiconBtn, View.FocusDirection.Right, screeniconBtn, false);
                    SAFFocusMgr.GetInstance()
                            .SetNextItemRule(screeniconBtn, View.FocusDirection.Right, preiconBtn, false);
                }
                SAFFocusMgr.GetInstance()
                    .SetNextItemRule(preiconBtn, View.FocusDirection.Right, pauseiconBtn, false);
                SAFFocusMgr.GetInstance()
                    .SetNextItemRule(pauseiconBtn, View.FocusDirection.Right, nexticonBtn, false);

                SAFFocusMgr.GetInstance()
                    .SetNextItemRule(nexticonBtn, View.FocusDirection.Left, pauseiconBtn, false);
                SAFFocusMgr.GetInstance()
                    .SetNextItemRule(pauseiconBtn, View.FocusDirection.Left, preiconBtn, false);

                if (Utility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance()
                        .SetNextItemRule(preiconBtn, View.FocusDirection.Left, shuffleiconBtn, false);
                }
                else
                {
                    SAFFocusMgr.GetInstance()
                            .SetNextItemRule(preiconBtn, View.FocusDirection.Left, screeniconBtn, false);
                    SAFFocusMgr.GetInstance()
                            .SetNextItemRule(screeniconBtn, View.FocusDirection.Left, shuffleiconBtn, false);
                }
                SAFFocusMgr.GetInstance()
                    .SetNextItemRule(shuffleiconBtn, View.FocusDirection.Left, repeaticonBtn, false);
            }
            else
            {
                SAFFocusMgr.GetInstance()
                    .SetNextItemRule(preiconBtn, View.FocusDirection.Right, pauseiconBtn, false);
                SAFFocusMgr.GetInstance()
                    .SetNextItemRule(pauseiconBtn, View.FocusDirection.Right, nexticonBtn, false);

                if (Utility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance()
                        .SetNextItemRule(nexticonBtn, View.FocusDirection.Right, shuffleiconBtn, false);
                }
                else
                {
                    SAFFocusMgr.GetInstance()
                            .SetNextItemRule(nexticonBtn, View.FocusDirection.Right, screeniconBtn, false);
                    SAFFocusMgr.GetInstance()
                            .SetNextItemRule(screeniconBtn, View.FocusDirection.Right, shuffleiconBtn, false);
                }

                SAFFocusMgr.GetInstance()
                    .SetNextItemRule(shuffleiconBtn, View.FocusDirection.Right, repeaticonBtn, false);

                SAFFocusMgr.GetInstance()
                    .SetNextItemRule(pauseiconBtn, View.FocusDirection.Left, preiconBtn, false);
                SAFFocusMgr.GetInstance()
                    .SetNextItemRule(nexticonBtn, View.FocusDirection.Left, pauseiconBtn, false);

                if (Utility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance()
                        .SetNextItemRule(shuffleiconBtn, View.FocusDirection.Left, nexticonBtn, false);
                }
                else
                {
                    SAFFocusMgr.GetInstance()
                            .SetNextItemRule(screeniconBtn, View.FocusDirection.Left, nexticonBtn, false);
                    SAFFocusMgr.GetInstance()
                            .SetNextItemRule(shuffleiconBtn, View.FocusDirection.Left, screeniconBtn, false);
                }

                SAFFocusMgr.GetInstance().SetNextItemRule(repeaticonBtn, View.FocusDirection.Left, shuffleiconBtn, false);
            }

            // Down from the slider always lands on pause, whichever button was focused before.
            SAFFocusMgr.GetInstance()
                .SetNextItemRule(slider, View.FocusDirection.Down, pauseiconBtn, false);
        }

        /// <summary>
        /// Runs from the prepare callback, once the player knows whether the stream is seekable. If
        /// it is, Up from every button reaches the slider. If not, the Up rules are cleared, so the
        /// slider cannot be reached from the buttons and slider seeks are not offered.
        /// </summary>
        public void SetSliderFocusRule()
        {
            if (SealPlayer.IsSeekAvailable())
            {
                SAFFocusMgr.GetInstance()
                        .SetNextItemRule(preiconBtn, View.FocusDirection.Up, slider, false);
                SAFFocusMgr.GetInstance()
                        .SetNextItemRule(pauseiconBtn, View.FocusDirection.Up, slider, false);
                SAFFocusMgr.GetInstance()
                        .SetNextItemRule(nexticonBtn, View.FocusDirection.Up, slider, false);
                SAFFocusMgr.GetInstance()
                        .SetNextItemRule(screeniconBtn, View.FocusDirection.Up, slider, false);
                SAFFocusMgr.GetInstance()
                        .SetNextItemRule(shuffleiconBtn, View.FocusDirection.Up, slider, false);
                SAFFocusMgr.GetInstance()
                        .SetNextItemRule(repeaticonBtn, View.FocusDirection.Up, slider, false);
            }
            else
            {
                Logger.E("[PlayView] slider seek not avaliable");
                SAFFocusMgr.GetInstance().ClearNextItemRule(preiconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(pauseiconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(nexticonBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(screeniconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(shuffleiconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(repeaticonBtn, View.FocusDirection.Up);
            }
        }

        /// <summary>
        /// Router entry point. It saves the parent and parameter, attaches the controller session,
        /// starts the player asynchronously and caches the title for speech. Then it builds the
        /// thumbnail area and the bar and applies contrast. With a null viewInfo or a null
        /// parameter it returns before building anything.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[DMRView]RenderView");
            parent = null;                             
                                                       
            if (viewInfo != null)                      
            {                                          
                // firstshow is set before the parameter check, so it is true even when rendering
                // stops on a null parameter.
                firstshow = true;                      
                parent = viewInfo.navigateViewInfo.ParentView;
                param = (JsonData)viewInfo.currentViewInfo.Parameter;
                if (param == null)
                {
                    Logger.E("[DMRView]RenderView param is null, return");
                    return;
                }
                Logger.E("[DMRView]RenderView param = " + param);
                if ((string)param["playerInstanceId"] != "")
                {
                    Logger.E("[DMRView] playerInstanceId != null");
                    string playerId = (string)param["playerInstanceId"];
                    dmrController.Initialize(playerId);
                }

                // Parsed as in onPlayNewSong, for example "15000" becomes a 15 s start offset.
                dmrStartPos = 0;
                if (param["startingTimePosition"] != null && (string)param["startingTimePosition"] != "")
                {
                    dmrStartPos = int.Parse(param["startingTimePosition"].ToString());
                }

                if (param["url"] != null && (string)param["url"] != "")
                {
                    url = (string)param["url"];
                    Logger.E("[DMRView] url: " + url);
                    bool res = SealPlayer.InitPlayerAsync(url);
                }
                else
                {
                    Logger.E("[MusicPlayerView] url is null!");
                }

                // This cached title is only used for speech in buttonFocusGained; the on-screen
                // title is set in ThumbareaView.
                if (string.IsNullOrEmpty((string)param["title"]))
                {
                    title = Resources.Resources.COM_SID_UNKNOWN;
                }
                else
                {
                    title = (string)param["title"];
                }

                // Order matters: ThumbareaView adds its area to parent before PlayView adds the
                // bar. HighContrast needs both areas to exist.
                ThumbareaView();
                this.PlayView();
                HighContrast();
            }
            else
            {
                Logger.E("viewInfo is null");
            }
        }
		
        /// <summary>
        /// Returns focus to the pause button whenever the view resumes.
        /// </summary>
        public void ResumeView(ViewInfo viewInfo = null)
        {	
            Logger.E("[DMRView]ResumeView!");
            SAFFocusMgr.GetInstance().SetFocus(pauseiconBtn);
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[DMRView]PauseView!");
        }

		/// <summary>
		/// Seeks sec seconds relative to curTime: Left or rewind goes back, Right or next goes
		/// forward. Results below 0 become 1000 ms and results past totalTime become 1000 ms before
		/// the end. At 5000 ms a 10 s rewind gives -5000, which becomes 1000. At 175000 of 180000 a
		/// forward step gives 185000, which becomes 179000. An accepted seek blocks further key
		/// seeks until the seek-complete callback.
		/// </summary>
		private void progressKeyEvent(string keyname, int sec)
        {
            Logger.E("[DMRView]get in the progressKeyEvent " + sec);
            Logger.E("[DMRView]CurrentTime " + curTime + " TotalTime " + totalTime);
            if (!seekFlag)
            {
                Logger.E("[PlayView] seek block! ");
                return;
            }

            int seektime = 0;
            if (keyname.Equals("Left") || keyname.Equals("XF86AudioRewind"))
            {
                seektime = curTime - sec *1000;
                if (seektime < 0)
                {
                    seektime = 1000;
                }
            }
            else if (keyname.Equals("Right") || keyname.Equals("XF86AudioNext"))
            {
                seektime = curTime + sec *1000;
                if (seektime > totalTime)
                {
                    seektime = totalTime - 1000;
                }
            }
            Logger.E("[DMRView]seektime " + seektime);
            bool res = SealPlayer.SeekTo(seektime);
            Logger.E("[DMRView]seekto " + res.ToString());

            if (res)
            {
                seekFlag = false;
            }
        }

        /// <summary>
        /// Turns Left and Right key-downs on the slider into 10 s seeks. It returns false, so the
        /// key is not consumed and the same press still reaches the bar's handler.
        /// </summary>
        private bool SliderOnKeyPressed(object source, View.KeyEventArgs e)
        {

            if (e.Key.State == Tizen.NUI.Key.StateType.Down)
            {
                Logger.E("[DMRView] Slider OnKeyPressed keyName = " + e.Key.KeyPressedName);
                if (e.Key.KeyPressedName.Equals("Left") || e.Key.KeyPressedName.Equals("Right"))
                {
                    Logger.E("[DMRView] OnKeyPressed keyName = " + e.Key.KeyPressedName);
                    progressKeyEvent(e.Key.KeyPressedName, 10);
                }
            }
            return false;
        }

        /// <summary>
        /// Shows a three-second not-available toast centred horizontally, replacing any earlier
        /// one, and speaks its text. A temporary label with the same point size measures the text,
        /// and the toast is its natural width plus 120. For a 400 px text the toast is 520 wide at
        /// x = (1920 - 520) / 2 = 700.
        /// </summary>
        private void showToast()
        {
			Logger.E("[DMRView]showToast start");
			if (toastPopup != null)
			{
				Logger.E("[DMRView] dispose toastPopup!");
				Window.Instance.GetDefaultLayer().Remove(toastPopup);
				toastPopup.Dispose();
				toastPopup = null;
			}
            var textLabel = new TextLabel();
            textLabel.PointSize = 30;
            textLabel.FontFamily = "QuavilorOneUI_400";
            textLabel.Text = Resources.Resources.COM_SID_NOT_AVAILABLE;
            var width = textLabel.NaturalSize2D.Width + 120;

            toastPopup = new Tizen.TV.NUI.ToastPopup("C_PopupToast_White");

            // With PositionUsesPivotPoint off, Position gives the top-left corner, which is why x
            // subtracts the full width before halving.
            toastPopup.PositionUsesPivotPoint = false;
            toastPopup.ParentOrigin = ParentOrigin.TopLeft;
            toastPopup.PivotPoint = PivotPoint.Center;

            toastPopup.Text = textLabel.Text;
            toastPopup.Size2D = new Size2D(width, 130);
            toastPopup.Position = new Position((1920 - width) / 2.0f, 480.0f, 0f);

            Window.Instance.GetDefaultLayer().Add(toastPopup);
            toastPopup.RaiseToTop();
            toastPopup.EnlargeType = EnlargeType.EnlargeKeyboard;
            toastPopup.Show(3000, false);

            Tts.Play(textLabel.Text);
			// The measuring label is never added to a view; it is disposed once its text has been
			// copied and spoken.
			if (textLabel != null)
			{
				Logger.E("[DMRView]showToast dispose temp resource");
				textLabel.Dispose();
				textLabel = null;
			}
        }

        /// <summary>
        /// Handles key-downs that reach the bar and returns false for unhandled names, so those
        /// keys propagate. Back, 3D and stop exit with reason 1. Info saves focus and opens the
        /// info popup. Next and rewind seek 10 s, or show the toast when the stream is not
        /// seekable. Previous-chapter restarts the track after 3000 ms, and the play, 3X speed,
        /// pause and playback keys drive the play helpers. Key-up events skip the whole block and
        /// return true.
        /// </summary>
        private bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Tizen.NUI.Key.StateType.Down)
            {
				Logger.E("[DMRView@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
				if (e.Key.KeyPressedName == "XF86Back"
                    || e.Key.KeyPressedName == "XF863D"
                    || e.Key.KeyPressedName == "XF86AudioStop"
	            )
                {
                    // The status change is made before onExitDmr, which then runs its immediate
                    // path because reason 1 is neither 0 nor 3.
                    MyContentsStatusMachine.ChangeStatus(MyContentsStatusMachine.MyContentsStatus.MUSIC_PLAYING_BACK);
                    onExitDmr(1);
                }
                else if (e.Key.KeyPressedName == "XF86Info")
                {
                    Logger.E("[DMRView] OnKeyPressed Info key pressed!");
                    JsonData  param2 = new JsonData ();
                    // Genre, duration and format are shown as a dash. Size is formatted from
                    // fileSize, which has to parse as a long.
                    param2["Title"] = (string)param["title"];
                    param2["Artist"] = (string)param["artist"];
                    param2["Album"] = (string)param["album"];
                    param2["Genre"] = "-";
                    param2["Duration"] = "-";
                    param2["LastSaved"] = (string)param["creationDate"];
                    param2["Format"] = "-";
                    param2["Size"] = FunctionUtil.Instance.convertSizeToText(long.Parse(param["fileSize"].ToString()));

                    // Saving the focused name lets a later DmrSetfocus event put focus back on the
                    // same control.
                    focusedWidget = SAFFocusMgr.GetInstance().GetFocus().Name;
                    FunctionUtil.Instance.ShowInfoPopup(parent, "musicplayerDmr", param2);
                }
                else if (e.Key.KeyPressedName == "XF86AudioNext")
                {
                    if (SealPlayer.IsSeekAvailable())
                    {
                        progressKeyEvent(e.Key.KeyPressedName, 10); 
                    }
                    else
                    {
                        Logger.E("[DMRView] XF86AudioNext seek not available,show toast");
                        showToast();
                    }
                }
                else if (e.Key.KeyPressedName == "XF86AudioRewind")
                 {
                    if (SealPlayer.IsSeekAvailable())
                    {
                        progressKeyEvent(e.Key.KeyPressedName, 10); 
                    }
                    else
                    {
                        Logger.E("[DMRView] XF86AudioRewind seek not available,show toast");
                        showToast();
                    }
                    
                 }
                 else if (e.Key.KeyPressedName == "XF86PreviousChapter")
                 {
                     Logger.E("[DMRView] XF86PreviousChapter!");
                     // Same restart as exePreBtnCmd, except this path also disables the previous
                     // button straight away.
                     if (curTime > 3000)
                     {
                        Logger.E("[DMRView] exePreBtnCmd curTime > 3000!");
                        recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                        pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
                        pauseiconBtn.TooltipsText = Resources.Resources.COM_SID_PAUSE;
                        ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);

                        preiconBtn.StateEnable = false;

                        buttonenableflag = true;
                        buttondisableflag = true;

                        dmrStartPos = 0;
                        bool xres = SealPlayer.InitPlayerAsync(url);
                    }
                    else
                    {
                        Logger.E("[DMRView] exePreBtnCmd curTime < 3000!");
                    }
                }
                else if (e.Key.KeyPressedName == "XF863XSpeed" || e.Key.KeyPressedName == "XF86AudioPlay")
                 {
                    updateDmrButtonPlayIcon();
                }
                else if (e.Key.KeyPressedName == "XF86AudioPause")
                {
                    updateDmrButtonPauseIcon();
                }
                else if (e.Key.KeyPressedName == "XF86PlayBack")
                {
                    Logger.E("[DMRView] XF86PlayBack!");
                    // State 3 pauses and state 4 or 2 resumes. Any other state leaves playback
                    // unchanged, but the key still counts as handled.
                    int state = SealPlayer.GetPlayerState();
                    if (state == 3)
                    {
                        updateDmrButtonPauseIcon();
                    }
                    if (state == 4 || state == 2)
                    {
                        updateDmrButtonPlayIcon();
                    }
                }
                else
                {
                    Logger.E("[DMRView] not handle!");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs when the asynchronous init finishes. It sets the slider focus rules by seekability,
        /// seeks to the start offset, plays, reports the play state, then reads the duration and
        /// raises DmrDurationDone. The seek is issued before Play so that playback begins at
        /// dmrStartPos.
        /// </summary>
        private void dmrPlayerPrepareCB(JsonData RetValue)
        {
            Logger.E("[DMRView] PlayerPrepareCB  dmrStartPos : " + dmrStartPos);

            SetSliderFocusRule();

            SealPlayer.SeekTo(dmrStartPos);
            bool res = SealPlayer.Play(0);
            dmrController.updatePlayState();

            dmrGetDuration();
        }
        /// <summary>
        /// End of stream raises DmrPlayerFiledone with reason 0. onExitDmr treats that as a stop:
        /// it closes the player and leaves three seconds later.
        /// </summary>
        private void dmrStreamCompletedCB(JsonData RetValue)
        {
            Logger.E("[DMRView] DmrStreamCompletedCB");
            EventMediator.Trigger("DmrPlayerFiledone", 0);
        }

        /// <summary>
        /// Parses the rsp field as milliseconds, or uses 0 when RetValue is null, and re-raises it
        /// as DmrUpdateCurtime. If parsing fails, the error is logged and no event is sent.
        /// </summary>
        private void dmrCurrentPlayTimeCB(JsonData RetValue)
        {
            try
            {
                int time = 0;
                if (RetValue != null)
                {
                    time = int.Parse((string)RetValue["rsp"]);
                }
                EventMediator.Trigger("DmrUpdateCurtime", time);
            }
            catch (Exception e)
            {
                Logger.E("[DMRView]--CurrentPlayTimeCB---Error: " + e);
            }
        }

        /// <summary>
        /// Read synchronously once the stream is prepared, then broadcast so the slider label and
        /// controller update through onGetDurationDone.
        /// </summary>
        private void dmrGetDuration()
        {
            int duration = 0;
            duration = SealPlayer.GetDuration();
            Logger.E("[DMRView] getDuration:" + duration);
            EventMediator.Trigger("DmrDurationDone", duration);          
        }

        /// <summary>
        /// Lets key seeks run again. When the player reports state 4 it resumes playback and
        /// restores the playing icons. If getState fails it returns 1, which leaves playback as it
        /// is.
        /// </summary>
        private void dmrSeekCompleteCB(JsonData RetValue)
        {
            Logger.E("[DMRView] SeekCompleteCB");
            seekFlag = true;
            int state = getState();
            if (state == 4)
            {
                Logger.E("[DMRView] --------------SeekCompltCB Resume------------------");
                updateDmrButtonPlayIcon();
            }
            else
            {
                Logger.E("[DMRView] --------------SeekCompltCB------------------");
            }
        }
        /// <summary>
        /// Any player error resets the duration display to 0 through DmrDurationDone and opens a
        /// message popup without a skip option.
        /// </summary>
        private void dmrErrorCB(JsonData RetValue)
        {
            Logger.E("[DMRView] ErrorCB RetValue: " + RetValue);          
            JsonData dialogParam = new JsonData();
            dialogParam["msgContent"] = "The file format is not supported.";
            dialogParam["showskip"] = false;
            EventMediator.Trigger("DmrDurationDone", 0); 

            FunctionUtil.Instance.ShowMsgPopup(parent, "musicplayer", dialogParam);
        }

        /// <summary>
        /// Falls back to 1 when GetPlayerState throws, a value the seek-complete check does not act
        /// on.
        /// </summary>
        private int getState()
        {
            try
            {
                int state = SealPlayer.GetPlayerState();
                Logger.E("[DMRView] GetPlayerState:" + state);
                return state;
            }
			catch (Exception e)
            {
                Logger.E("[DMRView] --getState---Error: " + e);
                return 1;
            }
        }

        /// <summary>
        /// Restores the normal picture on exit, after exeScreenBtnCmd or a command may have turned
        /// it off. It skips the change while Global reports PowerOff.
        /// </summary>
        private void setPictureOn()
        {
            Logger.E(" DMR View  setPictureOn poweroff:" + Global.GetInstance().PowerOff);
            if (!Global.GetInstance().PowerOff)
            {
                Logger.E("DMR View  setPictureOn  it is not power off  ");
                SealStaticApi.SetPictureNormal();
            }
        }

        /// <summary>
        /// Ends the session for a reason code; the controller receives the reason and is detached
        /// first. Reason 0 (end of stream) and reason 3 (StopPlay command) close the player and
        /// leave through exitTimer_Tick three seconds later. Any other reason, such as 1 from the
        /// back keys, hides popups, restores the picture, then raises the process-exit event when
        /// termination is pending or navigates back. The payload is cast to int.
        /// </summary>
        private void onExitDmr(object o)
        {
            int exitReason = (int)o;
            Logger.E("[DMRView] onExitDmr exitReason: " + exitReason);
            if (dmrController != null)
            {
                dmrController.sendStopReason(exitReason);
                dmrController.detachDMR();
            }
            else
			{
				Logger.E("[DMRView] onExitDmr dmrController == null");
                return;
            }

            if (exitReason == 0 || exitReason == 3)
            {
                Logger.E(" Stop reason is 0, add 3s timer to destory DMR view");
                SealPlayer.Close();
                // Stopping any earlier timer first means a repeated stop leaves a single exit
                // timer running.
                StopTimer();
                timer = new Timer(3000);
                timer.Tick += exitTimer_Tick;
                timer.Start();
            }
            else
            {
                Logger.E("[DMRView] EXIT_DMR_MUSICPLAYER");
                EventMediator.Trigger("HidePopup", null);
                setPictureOn();
                if (Global.GetInstance().GetTerminateStatus())
                {
                    Logger.E("[DMRView] EXIT_MYCONTENTS_PROCESS");
                    EventMediator.Trigger("ExitMycontentsProcess", null);
                }
                else
                {
                    Router.GetInstance().Back();
                }
				AppStatus.GetInstance().IsDMRMusicPlayerExist = false;
            }
        }

        /// <summary>
        /// Reports reason 1 and navigates back straight away, without the popup, picture or
        /// termination steps of onExitDmr.
        /// </summary>
        private void onHideDmr(object o)
        {
            if (dmrController != null)
            {
                dmrController.sendStopReason(1);
                dmrController.detachDMR();
            }
            Router.GetInstance().Back();
        }

        //timer callback
        private bool exitTimer_Tick(object source, Timer.TickEventArgs e)
        {
			Logger.E("[DMRView] timer Callback ExitTimer_Tick");
			MyContentsStatusMachine.ChangeStatus(MyContentsStatusMachine.MyContentsStatus.DMP_REQUEST_STOP);

            StopTimer();

            Logger.E("[DMRView] EXIT_DMR_MUSICPLAYER");
            Router.GetInstance().Back();
            setPictureOn();
            if (Global.GetInstance().GetTerminateStatus())
            {
                Logger.E("[DMRView] EXIT_MYCONTENTS_PROCESS");
                EventMediator.Trigger("ExitMycontentsProcess", null);
            }
			AppStatus.GetInstance().IsDMRMusicPlayerExist = false;
            return true;
        }

        /// <summary>
        /// Does nothing when no timer exists. Otherwise it stops the timer, unhooks the tick,
        /// disposes it and clears the field, so a stale tick cannot fire after navigation.
        /// </summary>
        public void StopTimer()
        {
            Logger.E("[DMRView]StopTimer");
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= exitTimer_Tick;
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Maps play-mode command strings to actions. StopPlay exits with reason 3 through the
        /// delayed path, and PlayPrevious reuses the previous-button restart and its 3000 ms rule.
        /// Unknown strings are ignored.
        /// </summary>
        private void onBixbyUpdatePlayMode(object o)
        {
            string type = (string)o;
            Logger.E("[DMRView]onBixbyUpdateRepeatMode type = " + type);
            switch (type)
            {
                case "ScreenOn":
                    SealStaticApi.SetPictureNormal();
                    break;
                case "ScreenOff":
                    SealStaticApi.SetPictureOff();
                    break;
                case "StopPlay":
                    onExitDmr(3);
                    break;
                case "Play":
                    updateDmrButtonPlayIcon();
                    break;
                case "Pause":
                    updateDmrButtonPauseIcon();
                    break;
                case "PlayPrevious":
                    exePreBtnCmd(null,null);
                    break;
            }
        }

        /// <summary>
        /// Only the picture-off command string is acted on; any other string is logged and ignored.
        /// </summary>
        private void onVoiceCommandChangePlayMode(object o)
        {
            string type = (string)o;
            Logger.E("[DMRView]onGlobalCommandUpdatePlayMode type = " + type);
            if (type.Equals(Resources.Resources.UID_PICTURE_OFF))
            {
                SealStaticApi.SetPictureOff();
                Logger.E("[DMRView]onGlobalCommandUpdatePlayMode picture off");
            }
        }

        /// <summary>
        /// Shared resume path for the button, keys, remote events and the seek-complete callback.
        /// It resumes the player and shows the pause icon and tooltip, which is the action the
        /// button now performs. It switches the small state icon to play, sets flagPlay and reports
        /// the new state to the controller.
        /// </summary>
        private void updateDmrButtonPlayIcon()
        {
            SealPlayer.Resume();
			pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
            pauseiconBtn.TooltipsText = Resources.Resources.COM_SID_PAUSE;
            ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
            recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            flagPlay = true;
            dmrController.updatePlayState();
        }

        /// <summary>
        /// Shared pause path. It pauses the player, shows the play icon and tooltip as the next
        /// action, switches the small state icon to pause, clears flagPlay and reports the state to
        /// the controller.
        /// </summary>
        private void updateDmrButtonPauseIcon()
        {
            SealPlayer.Pause();
            pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_play.png";
            pauseiconBtn.TooltipsText = Resources.Resources.COM_SID_PLAY;
            ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
            recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_pause.png");
            flagPlay = false;
            dmrController.updatePlayState();
        }

    }
}
