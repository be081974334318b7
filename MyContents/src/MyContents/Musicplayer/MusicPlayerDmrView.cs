/*
 * Plays a song pushed from another device in a full-screen player and reports its state back
 * through DmrController. RenderView reads a JSON parameter (url, title, artist, thumbnail, start
 * position, player instance id), starts SealPlayer asynchronously on the converted URL, and builds
 * a thumbnail area above a 217-pixel control strip that holds a progress slider and six buttons.
 * From then on, SealPlayer callbacks drive playback: prepare seeks to the start position and
 * plays, time updates move the slider and toggle the previous button, and completion or the Back
 * key starts the exit path. EventMediator events registered in the constructor let other code
 * pause, resume, seek, hide, exit or load a new song. Those handlers touch controls that exist
 * only after RenderView, and DestroyView removes every registration before it disposes the views.
 */
namespace MyContents.Musicplayer
{
    using System;
    using Tizen.NUI;
    using Tizen.NUI.BaseComponents;
    using Tizen.NUI.Binding;
    using Tizen.TV.Service.SAF;
    using Tizen.TV.Service.Seal;
    using Tizen.TV.NUI;
    using Button = Tizen.TV.NUI.Button;
    using Image = Tizen.NUI.Image;
    using System.Collections.Generic;
    using System.Linq;
    using Tizen.Uix.VoiceControl;
    using Tizen.Bixby;
    using MyContents.Common;
    using TextResources;
    using static TextResources.TextResources.Resources;
    using LitJson;
    using System.Threading;
    using Window = Tizen.NUI.Window;
    using Timer = Tizen.NUI.Timer;
    using Tizen.TV.Service.Settings;
    using Tizen.TV.System;

    /// <summary>
    /// The IBaseView methods form its lifecycle: RenderView builds the UI and starts playback,
    /// ShowView and HideView toggle visibility and the music player menu, and DestroyView releases
    /// the player, events and child views.
    /// </summary>
    class MusicPlayerDmrView : View, IBaseView
    {
        /// <summary>
        /// Control strip of 1920x217 at y=863 under the thumbnail area; holds the background image,
        /// progress area and button area, and its KeyEvent handler onKeyPressedEvent receives the
        /// remote keys.
        /// </summary>
        View dmrPlayViewBg;
        /// <summary>
        /// Taken from the navigation info in RenderView; the thumbnail area and control strip are
        /// added to it and message and info popups are shown on it.
        /// </summary>
        View parent = null;

        private ConfigModel appConfig = ConfigModel.GetInstance();
        /// <summary>
        /// JSON of the song now playing; RenderView sets it and onPlayNewSong replaces it, and the
        /// info key later reads title, artist, album, creationDate and fileSize from it.
        /// </summary>
        JsonData param;
        /// <summary>
        /// Song URL as received; every start or restart passes it through HttpChangeToDlna before
        /// SealPlayer.InitPlayerAsync.
        /// </summary>
        string url;

        View thumbareaView;
        /// <summary>
        /// Built anew by UpdateMaskView with the thumbnail path and a placeholder path, then
        /// assigned to thumbgImage.Image; DestroyView disposes it.
        /// </summary>
        PropertyMap propertyMapForDmr;
        public ImageView thumbgImage;

        public SAFTextLabel titleText;
        public SAFTextLabel artistText;
        private ImageView bgImage;
        View progressArea;
        View buttonArea;

        /// <summary>
        /// Range 0..1000, with its current value bound to sliderViewModel.SliderCurValue, so the
        /// position is shown in thousandths of the duration.
        /// </summary>
        private SAFSlider slider;
        private SliderViewModel sliderViewModel;

        /// <summary>
        /// Receives duration, current time, play state and stop reasons, and is attached with the
        /// player instance id from the parameter and detached on exit or a new song.
        /// </summary>
        private DmrController dmrController;

        /// <summary>
        /// True while the centre button shows the pause icon and false while it shows play;
        /// exePauseBtnCmd reads it to choose between Pause and Resume.
        /// </summary>
        private bool flagPlay = true;

        private ImageView recordicon;
        private SAFButton preiconBtn = null;
        public SAFButton pauseiconBtn = null;
        private SAFButton nexticonBtn = null;
        private SAFButton screeniconBtn = null;
        private SAFButton shuffleiconBtn = null;
        public SAFButton repeaticonBtn = null;

        private readonly DelegateCommand preBtnCmd;
        private readonly DelegateCommand pauseBtnCmd;
        private readonly DelegateCommand screenBtnCmd;

        /// <summary>
        /// One-shot latches for the previous button: updateCurrentTime enables it once the time
        /// reaches 3000 ms and disables it once while below, and both are set back to true when a
        /// song is started or restarted.
        /// </summary>
        private bool buttonenableflag = true;
        private bool buttondisableflag = true;

        /// <summary>
        /// Name of the focused control saved when the info popup opens; onSetFocus maps it back to
        /// a button, with the empty string falling back to the pause button.
        /// </summary>
        private string focusedWidget = "";

        /// <summary>
        /// Milliseconds: curTime comes from the current-time callback and totalTime from
        /// SealPlayer.GetDuration, and both are used for the slider, the 3000 ms rule and the seek
        /// steps.
        /// </summary>
        int curTime;
        int totalTime;

        /// <summary>
        /// Scratch array of four colour components, filled by GetColor or GetHighContrast and read
        /// straight into a new Color.
        /// </summary>
        float[] color = new float[4];

        /// <summary>
        /// Start position in milliseconds from startingTimePosition; dmrPlayerPrepareCB seeks to it
        /// and plays from it, and restarts set it back to 0.
        /// </summary>
        int dmrStartPos = 0;

        /// <summary>
        /// On the first button focus after the view is built, buttonFocusGained speaks title before
        /// the button text, then clears this flag.
        /// </summary>
        bool firstEnter = true;
        string title = "";

        /// <summary>
        /// Only one toast exists at a time; showToast removes and disposes the previous one before
        /// creating a new one.
        /// </summary>
        ToastPopup toastPopup = null;

        /// <summary>
        /// False while a seek accepted by SealPlayer is pending; progressKeyEvent ignores seek keys
        /// until dmrSeekCompleteCB or dmrPlayerPrepareCB sets it true again.
        /// </summary>
        bool seekFlag = true;

        /// <summary>
        /// Exit reasons handed to onExitDmr and DmrController.sendStopReason; 0 takes the delayed
        /// exit path and 1 the immediate one.
        /// </summary>
        private int PLAY_COMPLETE_STOP_DMR = 0;
        private int USER_EXIT_DMR_BY_TV_RC = 1;

        /// <summary>
        /// Three-second timer created by onExitDmr for reasons 0 and 3; its tick finishes the exit,
        /// and StopTimer cancels it.
        /// </summary>
        private Timer exitTimer;

        /// <summary>
        /// Registers the player callbacks and event handlers only; no view is created here, so
        /// RenderView must run before any handler that touches a control.
        /// </summary>
        public MusicPlayerDmrView()
        {
            AppStatus.GetInstance().IsDMRMusicPlayerExist = true;

            Logger.E("[DMRView] new SliderViewModel start!");
            sliderViewModel = new SliderViewModel();
            Logger.E("[DMRView] new DmrController start!");
            dmrController = new DmrController();


            // The callbacks are registered once; each later InitPlayerAsync for a new or restarted
            // song reports through these same handlers.
            SealPlayer.init();
            SealPlayer.SetCBOnprepare_complete(new SealPlayer.CallbackDelegate(dmrPlayerPrepareCB));
            SealPlayer.SetCBOncurrent_time(new SealPlayer.CallbackDelegate(dmrCurrentPlayTimeCB));
            SealPlayer.SetCBOnplay_complete(new SealPlayer.CallbackDelegate(dmrStreamCompletedCB));
            SealPlayer.SetCBOnseek_complete(new SealPlayer.CallbackDelegate(dmrSeekCompleteCB));
            SealPlayer.SetCBOnerror_event(new SealPlayer.CallbackDelegate(dmrErrorCB));

            // Each of these ten registrations has a matching EventMediator.Remove in DestroyView.
            EventMediator.On("DmrSetfocus", onSetFocus);
            EventMediator.On("DmrPlayerFiledone", onExitDmr);
            EventMediator.On("DmrPlayerHide", onHideDmr);
            EventMediator.On("DmrPause", onPause);
            EventMediator.On("DmrResume", onResume);
            EventMediator.On("DmrSeek", onSeek);
            EventMediator.On("BixbyUpdatePlaymode", onBixbyUpdatePlayMode);
            EventMediator.On("ChangePlayModeVoiceCmd", onVoiceCommandChangePlayMode);
            EventMediator.On("DmrPlayNewSong", onPlayNewSong);

            // The three commands are bound in createPlayView through setButtonAttribute; the next,
            // shuffle and repeat buttons are given no command.
            preBtnCmd = new DelegateCommand();
            preBtnCmd.ExecuteAction = exePreBtnCmd;
            pauseBtnCmd = new DelegateCommand();
            pauseBtnCmd.ExecuteAction = exePauseBtnCmd;
            screenBtnCmd = new DelegateCommand();
            screenBtnCmd.ExecuteAction = exeScreenBtnCmd;
            EventMediator.On("EventTypeHighcontrastChange", onHighContrast);
        }

        /// <summary>
        /// Loads another song into the running view: cancels a pending exit, hides popups and
        /// detaches the controller, then repeats RenderView's parsing but updates the existing
        /// labels and thumbnail instead of creating them.
        /// </summary>
        private void onPlayNewSong(object o)
        {
            // Resets the centre button to the pause icon and flagPlay to true, so a song started
            // while paused does not keep showing the play icon.
            updateDmrButtonPlayIcon();
            Logger.E("[DMRView]onPlayNewSong close sealPlayer");
            StopTimer();
            EventMediator.Trigger("HidePopup", null);
            // The old instance is detached before Initialize attaches the new instance id below.
            dmrController.detachDMR();

            param = (JsonData)o;
            Logger.E("[DMRView]onPlayNewSong param = " + param);
            if (param != null)
            {
                bool isDmrStartSucceed = false;
                string playerinstanceId = (string)param["playerInstanceId"];
                // A null or empty instance id skips Initialize, leaving the controller detached.
                if (string.IsNullOrEmpty(playerinstanceId) == false)
                {
                    Logger.E("[DMRView]onPlayNewSong playerInstanceId != null");
                    dmrController.Initialize(playerinstanceId);
                }

                dmrStartPos = 0;

                // An empty value keeps the start at 0; a non-numeric value makes int.Parse throw.
                string urlpos = param["startingTimePosition"].ToString();

                if (string.IsNullOrEmpty(urlpos) == false)
                {
                    dmrStartPos = int.Parse(urlpos);
                }

                url = (string)param["url"];
                Logger.E("[DMRView] onPlayNewSong url: " + url);

                if (string.IsNullOrEmpty(url) == false)
                {
                    // Reports only whether the asynchronous start was accepted; duration and
                    // playback come later from dmrPlayerPrepareCB.
                    isDmrStartSucceed = SealPlayer.InitPlayerAsync(MyContentsUtility.GetInstance().HttpChangeToDlna(url));
                    Logger.E("[DMRView] onUrlChange Result:  " + isDmrStartSucceed.ToString());
                }
                else
                {
                    Logger.E("[DMRView] onPlayNewSong url is null!");
                }

                string thumbnail_urlPath = (string)param["thumbnailurl"];
                string thumbnail_path = "";
                if (string.IsNullOrEmpty(thumbnail_urlPath) == false)
                {
                    thumbnail_path = thumbnail_urlPath;
                }
                else
                {
                    // Without a thumbnail URL the bundled default profile image is shown.
                    thumbnail_path = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png";
                }

                UpdateMaskView(thumbnail_path);
                string titleName = param["title"].ToString();
                if (string.IsNullOrEmpty(titleName) == false)
                {
                    titleText.Text = titleName;
                }
                else
                {
                    titleText.Text = COM_SID_UNKNOWN;
                }

                string artistName = param["artist"].ToString();
                if (string.IsNullOrEmpty(artistName) == false)
                {
                    artistText.Text = artistName;
                }
                else
                {
                    artistText.Text = COM_SID_UNKNOWN;
                }

                Logger.E("[DMRView] onPlayNewSong titleText.LineCount = " + titleText.LineCount);
                // A one-line title takes 74 pixels and the artist sits at 709; with two lines the
                // title grows to 148 and the artist moves down by the same 74 pixels to 783.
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

                // On a failed start the unsupported-format popup is shown, the duration is set to
                // 0 so the slider reads zero time, and the popup is marked as shown.
                if (isDmrStartSucceed == false)
                {
                    JsonData data = new JsonData();
                    data["msgContent"] = "The file format is not supported.";
                    data["showskip"] = false;
                    getDurationDone(0);
                    MusicPlayerUtility.Instance.ShowMsgPopup(parent, "musicplayer", data);
                    MusicPlayerUtility.Instance.SetPopupShow(true);
                }
                Tts.Play(titleName);
            }
            else
            {
                Logger.E("[DMRView] onPlayNewSong param is null");
            }
            // Re-arms both latches so the new song's time updates can disable and then enable the
            // previous button again.
            buttonenableflag = true;
            buttondisableflag = true;
            // Show is called for both a null and a valid parameter, so the view becomes visible
            // either way.
            Show();
        }


        public void onHighContrast(object o)
        {
            HighContrast();
        }

        /// <summary>
        /// Reads the accessibility high-contrast setting, where any nonzero value means on. On:
        /// white text at alpha 200 and 100, a black thumbnail backdrop, a hidden strip image and
        /// dark grey progress and button areas. Off: dark text, a visible strip image and fully
        /// transparent backgrounds. progressArea and buttonArea are used without checks, so
        /// createPlayView must have run first.
        /// </summary>
        public void HighContrast()
        {
            int isHighContrastEnabled;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out isHighContrastEnabled);
            Logger.E("ThumbArea AppFrameWork highContrast = " + isHighContrastEnabled);
            bool mode = isHighContrastEnabled != 0;
            if (mode)
            {
                if (titleText != null)
                {
                    color = MusicPlayerUtility.Instance.GetColor("#ffffff", 200);
                    titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (artistText != null)
                {
                    color = MusicPlayerUtility.Instance.GetColor("#ffffff", 100);
                    artistText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                // The thumbnail area's backdrop is set only when the strip image also exists,
                // which ties it to createPlayView having run.
                if (thumbareaView != null && bgImage != null)
                {
                    color = MusicPlayerUtility.Instance.GetHighContrast("#000000", 255);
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
                color = MyContentsUtility.GetInstance().GetHighContrast("#363636", 255);
                progressArea.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                color = MyContentsUtility.GetInstance().GetHighContrast("#262626", 255);
                buttonArea.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
            }
            else
            {
                if (titleText)
                {
                    color = MusicPlayerUtility.Instance.GetColor("#000000", 255);
                    titleText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (artistText)
                {
                    color = MusicPlayerUtility.Instance.GetColor("#262626", 255);
                    artistText.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (thumbareaView != null && bgImage != null)
                {
                    bgImage.Opacity = 1;
                    color = MusicPlayerUtility.Instance.GetHighContrast("#000000", 0);
                    thumbareaView.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (bgImage != null)
                {
                    bgImage.Opacity = 1;
                    Logger.E("set bgImage.Opacity to 1.0");
                }
                color = MyContentsUtility.GetInstance().GetHighContrast("#000000", 0);
                progressArea.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
                color = MyContentsUtility.GetInstance().GetHighContrast("#000000", 0);
                buttonArea.BackgroundColor = new Color(color[0], color[1], color[2], color[3]);
            }
        }

        /// <summary>
        /// Restores focus after the info popup closes, using the name saved by the info key; any
        /// name not listed, including the initial empty string, focuses the pause button.
        /// </summary>
        private void onSetFocus(Object o)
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
        /// Turns a playback time into slider text, slider position and the enabled state of the
        /// previous button, then forwards the time to the controller. A failed cast or missing
        /// control is logged instead of thrown.
        /// </summary>
        private void updateCurrentTime(Object o)
        {
            try
            {
                curTime = (int)o;
                string TotalTimeTxt = MusicPlayerUtility.Instance.GetTimeString(curTime);
                slider.BottomIndicatorText = TotalTimeTxt;

                int value = 0;
                // The product is taken as long before dividing to stay within range. Example:
                // 90000 ms of 240000 gives 90,000,000 / 240,000 = 375 of 1000; with a zero
                // duration the slider stays at 0.
                if (totalTime != 0)
                {
                    value = (int)(((long)curTime * 1000) / totalTime);
                }
                
                sliderViewModel.SliderCurValue = value;
                // Each latch fires at most once per song: after a restart a time of 1200 disables
                // the button, a later 3500 enables it, and a seek back below 3000 afterwards
                // changes nothing until the flags are reset.
                if (curTime >= 3000 && buttonenableflag == true)
                {
                    Logger.E("[DMRView] update button enable");
                    preiconBtn.StateEnable = true;
                    buttonenableflag = false;
                }
                else if (curTime < 3000 && buttondisableflag == true)
                {
                    Logger.E("[DMRView] update button disable");
                    preiconBtn.StateEnable = false;
                    buttondisableflag = false;
                }
                dmrController.updateCurrentTime(curTime);
            }
            catch (Exception ex)
            {
                Logger.E("[DMRView] onUpdateCurTime Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the duration and the slider's upper text and tells the controller; the error paths
        /// call it with 0 so the display shows zero time.
        /// </summary>
        private void getDurationDone(int o)
        {
            totalTime = o;
            string totalTimeTxt = MusicPlayerUtility.Instance.GetTimeString(totalTime);
            Logger.E("[DMRView] onGetDurationDone totaltime:" + totalTime + "totalTimeTxt:" + totalTimeTxt);
            slider.UpperIndicatorText = totalTimeTxt;
            dmrController.updateDuration(totalTime);
        }

        /// <summary>
        /// Handles the DmrPause event by pausing the player and showing the play icon, which also
        /// sets flagPlay false and updates the controller.
        /// </summary>
        void onPause(Object o)
        {
            Logger.E("[DMRView] onPause!");
            SealPlayer.Pause();
            updateDmrButtonPauseIcon();
        }

        /// <summary>
        /// Handles the DmrResume event by resuming the player and showing the pause icon, which
        /// also sets flagPlay true.
        /// </summary>
        void onResume(Object o)
        {
            Logger.E("[DMRView] onResume!");
            SealPlayer.Resume();
            updateDmrButtonPlayIcon();
        }

        /// <summary>
        /// Handles the DmrSeek event, whose payload is the target time in milliseconds as a boxed
        /// int; an accepted seek blocks key seeks until the seek completes.
        /// </summary>
        void onSeek(Object o)
        {
            int tempValue = (int)o;
            Logger.E("[DMRView]onSeek seektime: " + tempValue);
            bool retvalue = SealPlayer.SeekTo(tempValue);
            Logger.E("[DMRView]seekto " + retvalue.ToString());
            if (retvalue == true)
            {
                seekFlag = false;
            }
        }

        /// <summary>
        /// The previous button restarts the current song only when more than 3000 ms have played;
        /// at 3000 ms or less nothing happens. The restart resets the icons, latches, flagPlay and
        /// start position, and dmrPlayerPrepareCB then plays from 0.
        /// </summary>
        void exePreBtnCmd(Object sender, CommandEventArgs e)
        {
            Logger.E("[DMRView] exePreBtnCmd!");
            if (curTime > 3000)
            {
                Logger.E("[DMRView] exePreBtnCmd curTime > 3000!");
                recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
                pauseiconBtn.TooltipsText = COM_SID_PAUSE;
                ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
                buttonenableflag = true;
                buttondisableflag = true;
                flagPlay = true;
                dmrStartPos = 0;

                // Seeking back to the start goes through a new player start, not through SeekTo.
                bool isDmrStartSucceed = SealPlayer.InitPlayerAsync(MyContentsUtility.GetInstance().HttpChangeToDlna(url));
            }
            else
            {
                Logger.E("[DMRView] exePreBtnCmd curTime < 3000!");
            }
        }

        /// <summary>
        /// Toggles playback from the shown button state and speaks the action the button now
        /// offers, so after pausing it announces play.
        /// </summary>
        void exePauseBtnCmd(Object sender, CommandEventArgs e)
        {
            Logger.E("[DMRView] exePauseBtnCmd!");
            string voiceText = "";
            // flagPlay tracks the button's shown state, not the player's, and is updated by the
            // two icon helpers and by a restart from the previous button.
            if (flagPlay)
            {
                Logger.E("[DMRView] pause!");
                SealPlayer.Pause();
                updateDmrButtonPauseIcon();
                voiceText = COM_SID_PLAY + TV_SID_BUTTON;
            }
            else
            {
                Logger.E("[DMRView] resume!");
                SealPlayer.Resume();
                updateDmrButtonPlayIcon();
                voiceText = COM_SID_PAUSE + TV_SID_BUTTON;
            }

            Logger.E("exePauseBtnCmd voiceText: " + voiceText);
            Tts.Play(voiceText);
        }

        /// <summary>
        /// Turns the TV picture off while audio continues; setPictureOn restores it on exit unless
        /// the device is powering off.
        /// </summary>
        void exeScreenBtnCmd(Object sender, CommandEventArgs e)
        {
            Logger.E("[DMRView] exeScreenBtnCmd!");
            SealStaticApi.SetPictureOff();
        }

        /// <summary>
        /// Disables the music player menu while this view is shown; HideView enables it again.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[DMRView]ShowView!");
            MenuController.disableMusicPlayerMenu();
            Show();
        }
        /// <summary>
        /// Also cancels a pending exit timer, so hiding during the 3-second delay stops the delayed
        /// navigation.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[DMRView]HideView!");
            StopTimer();
            MenuController.enableMusicPlayerMenu();
            Hide();
        }
        /// <summary>
        /// Tears down the view: marks the player gone, returns to the main view if the content
        /// browser exists, unregisters all events so no handler runs on disposed controls, closes
        /// and destroys the player, and clears the share info setting. Then each child is removed
        /// from its container and disposed before the container itself, and each field is nulled.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {

            Logger.E("[DMRView]DestroyView!");
            AppStatus.GetInstance().IsDMRMusicPlayerExist = false;
            if (AppStatus.GetInstance().IsContentBrowserExist)
            {
                EventMediator.Trigger("ShowMain");
            }
            EventMediator.Remove("DmrSetfocus", onSetFocus);
            EventMediator.Remove("DmrPause", onPause);
            EventMediator.Remove("DmrResume", onResume);
            EventMediator.Remove("DmrSeek", onSeek);
            EventMediator.Remove("DmrPlayerFiledone", onExitDmr);
            EventMediator.Remove("DmrPlayerHide", onHideDmr);
            EventMediator.Remove("BixbyUpdatePlaymode", onBixbyUpdatePlayMode);
            EventMediator.Remove("DmrPlayNewSong", onPlayNewSong);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighContrast);
            EventMediator.Remove("ChangePlayModeVoiceCmd", onVoiceCommandChangePlayMode);

            SealPlayer.Close();
            SealPlayer.Destroy();
            // PauseType is reset to 0 together with the player teardown.
            Global.GetInstance().PauseType = 0;
            StopTimer();
            Vconf.SetString("db/player/shareinfo", "");

            FocusManager.Instance.ClearFocus();
            try
            {
                // A failure disposing the property map is logged so the view disposal below still
                // runs.
                if (propertyMapForDmr != null)
                {
                    propertyMapForDmr.Dispose();
                    propertyMapForDmr = null;
                }
            }
            catch(Exception e)
            {
                Logger.E("[DMRView]DestroyView dispose propertyMapForDmr error: " + e.Message);
            }

            //repeaticonBtn 
            dmrPlayViewBg.Remove(repeaticonBtn);
            this.repeaticonBtn.Dispose();
            this.repeaticonBtn = null;
            //shuffleiconBtn
            dmrPlayViewBg.Remove(shuffleiconBtn);
            this.shuffleiconBtn.Dispose();
            this.shuffleiconBtn = null;
            //screeniconBtn
            dmrPlayViewBg.Remove(screeniconBtn);
            this.screeniconBtn.Dispose();
            this.screeniconBtn = null;
            //nexticonBtn
            dmrPlayViewBg.Remove(nexticonBtn);
            this.nexticonBtn.Dispose();
            this.nexticonBtn = null;
            //pauseiconBtn
            dmrPlayViewBg.Remove(pauseiconBtn);
            this.pauseiconBtn.Dispose();
            this.pauseiconBtn = null;
            //preiconBtn
            dmrPlayViewBg.Remove(preiconBtn);
            this.preiconBtn.Dispose();
            this.preiconBtn = null;
            //slider
            dmrPlayViewBg.Remove(slider);
            slider.KeyEvent -= SliderOnKeyPressed;
            this.slider.Dispose();
            this.slider = null;

            //recordicon
            dmrPlayViewBg.Remove(recordicon);
            this.recordicon.Dispose();
            this.recordicon = null;
            //bgImage
            dmrPlayViewBg.Remove(bgImage);
            this.bgImage.Dispose();
            this.bgImage = null;
            //dmrPlayViewBg
            parent.Remove(dmrPlayViewBg);
            this.dmrPlayViewBg.Dispose();
            this.dmrPlayViewBg = null;

            //thumbgImage
            thumbareaView.Remove(thumbgImage);
            this.thumbgImage.Dispose();
            this.thumbgImage = null;
            //titleText
            thumbareaView.Remove(titleText);
            this.titleText.Dispose();
            this.titleText = null;
            //artistText
            thumbareaView.Remove(artistText);
            this.artistText.Dispose();
            this.artistText = null;
            //thumbareaView
            parent.Remove(thumbareaView);
            this.thumbareaView.Dispose();
            this.thumbareaView = null;
        }

        /// <summary>
        /// Builds the 1920x863 area above the control strip with the centred thumbnail, title and
        /// artist. The thumbnail goes in through UpdateMaskView, which needs thumbareaView to exist
        /// already.
        /// </summary>
        private void createThumbAreaView()
        {
            Logger.E("[DMRView]Create ThumbareaView start!");
            thumbareaView = new View();
            thumbareaView.Size2D = new Size2D(1920, 863);
            thumbareaView.Position = new Position(0, 0, 0);
            thumbareaView.PivotPoint = PivotPoint.TopLeft;
            string albumArt_path = "";
            // Returns before the area is attached and before the labels exist.
            if (param == null)
            {
                Logger.E("[DMRView] createThumbAreaView param is null, return");
                return;
            }

            string thumbnail_path = (string)param["thumbnailurl"];
            if (string.IsNullOrEmpty(thumbnail_path))
            {
                Logger.E("[DMRView] thumbnail_path == null");
                albumArt_path = ResourceController.GetMusicPlayerImagePath()  + "default_thumb/p_music_profile_default.png";
            }
            else
            {
                Logger.E("[DMRView] thumbnail_path != null");
                albumArt_path = thumbnail_path;
            }
            UpdateMaskView(albumArt_path);

            // The area is attached to parent after the thumbnail is in place and before the labels
            // are added.
            parent.Add(thumbareaView);

            titleText = new SAFTextLabel();
            titleText.PivotPoint = PivotPoint.TopLeft;

            // title name
            string titleName = param["title"].ToString();
            if (string.IsNullOrEmpty(titleName) == false)
            {
                Logger.E("[DMRView] ThumbareaView title ");
                titleText.Text = titleName;
            }
            else
            {
                titleText.Text = COM_SID_UNKNOWN;
            }
            // x 632 with width 655 centres the label on a 1920 screen (632 + 327.5 = 959.5), in
            // line with the thumbnail centred at 960.
            titleText.Position = new Position(632, 633, 0);
            titleText.Size2D = new Size2D(655, 74);
            titleText.PointSize = 52;
            titleText.MultiLine = true;
            titleText.Ellipsis = true;
            Logger.E("[DMRView] titleText.LineCount = " + titleText.LineCount); 
            // LineCount is read after the text, width and MultiLine are set, so it reflects how
            // the title wraps in 655 pixels.
            if(titleText.LineCount == 1)
            {
                titleText.SizeHeight = 74;
            }
            else
            {
                titleText.SizeHeight = 148;
            }
            titleText.TextColor = Color.Black;
            titleText.FontFamily = "Sans 52px";
            titleText.HorizontalAlignment = HorizontalAlignment.Center;
            titleText.VerticalAlignment = VerticalAlignment.Center;
            thumbareaView.Add(titleText);

            // artist name
            artistText = new SAFTextLabel();
            artistText.PivotPoint = PivotPoint.TopLeft;

            // A failure reading the artist is logged and leaves the label's text unset, while its
            // layout below still runs.
            try
            {
                string artistName = param["artist"].ToString();
                if (string.IsNullOrEmpty(artistName) == false)
                {
                    artistText.Text = artistName;
                }
                else
                {
                    artistText.Text = COM_SID_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Logger.E("ThumbareaView exception error:" + e.Message);
            }

            artistText.Position = new Position(632, 709, 0);
            artistText.Size2D = new Size2D(655, 44);
            // Placed directly under the title: 709 below a one-line title, 783 below a two-line
            // one.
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
            artistText.HorizontalAlignment = HorizontalAlignment.Center;
            artistText.VerticalAlignment = VerticalAlignment.Center;
            thumbareaView.Add(artistText);

            Logger.E("[DMRView]Create ThumbareaView end!");
        }

        /// <summary>
        /// Replaces the thumbnail with a new 418x418 image view at (751,183), centred horizontally
        /// (751 + 209 = 960). An empty path falls back to the default profile image, and the
        /// property map carries both the image path and a placeholder path.
        /// </summary>
        public void UpdateMaskView(string imageurl)
        {

            Logger.E("[DmrView] UpdateMaskView imageurl: " + imageurl);
            //check imageurl is null or not
            if (string.IsNullOrEmpty(imageurl))
            {
                Logger.E("[DmrView]UpdateMaskView imageurl = null");
                imageurl = ResourceController.GetMusicPlayerImagePath() + "default_thumb/p_music_profile_default.png";
            }

            // The previous thumbnail view is removed and disposed before a new one is added, so
            // the area holds only one.
            if (thumbgImage != null)
            {
                thumbareaView.Remove(thumbgImage);
                thumbgImage.Dispose();
                thumbgImage = null;
            }

            thumbgImage = new ImageView();
            thumbgImage.Size2D = new Size2D(418, 418);
            thumbgImage.Position = new Position(751, 183, 0);
            thumbgImage.PivotPoint = PivotPoint.TopLeft;
            thumbgImage.Opacity = 1;
            thumbareaView.Add(thumbgImage);
            //place holder image
            propertyMapForDmr = new PropertyMap();
            MyContentsUtility.GetInstance().SetPropertyMap(propertyMapForDmr, "image", imageurl, ResourceController.GetMusicPlayerImagePath()  + "default_thumb/mc_playlist_thumbnail_play.png");
            thumbgImage.Image = propertyMapForDmr;
        }

        /// <summary>
        /// Speaks the focused button's tooltip followed by the button word; the first announcement
        /// after the view is built is prefixed with the song title.
        /// </summary>
        private void buttonFocusGained(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;

            if (button.TooltipsText != null)
            {
                Logger.E("[DMRView]Button_FocusGained button.TooltipsText = " + button.TooltipsText);
                string voiceText = button.TooltipsText + TV_SID_BUTTON;
                // firstEnter is cleared here and not set again elsewhere, so only one announcement
                // per view carries the title.
                if (firstEnter)
                {
                    voiceText = title + "," + voiceText;
                    firstEnter = false;
                }

                Tts.Play(voiceText);
            }
        }

        /// <summary>
        /// Lays out one control button in buttonArea, which must already exist, and wires its icon,
        /// tooltip, voice text, enabled state, command and focus announcement. A null button is
        /// logged and ignored.
        /// </summary>
        public void setButtonAttribute(SAFButton button, int width, int height, float posX, float posY, string name, string toolTipText, bool stateEnable, string iconUrl, DelegateCommand cmd)
        {
            Logger.E("[DmrView] setButtonAttribute");
            if (button == null)
            {
                Logger.E("[DmrView] setButtonAttribute button is null, return");
                return;
            }

            button.Name = name;
            button.ParentOrigin = ParentOrigin.TopLeft;
            button.PivotPoint = PivotPoint.TopLeft;
            button.Size2D = new Size2D(width, height);
            // In reversed layout x becomes 1920 - posX - width. Previous and next are also shifted
            // by 200 in opposite directions, so with width w they land at 900-w and 1100-w around
            // pause at 1000-w and keep the same left-to-right order as in normal layout.
            if (Global.GetInstance().IsReversed)
            {
                if (name.Equals("preicon"))
                {
                    button.Position = new Position(buttonArea.SizeWidth - posX - 200 - width, posY, 0);
                }
                else if (name.Equals("nexticon"))
                {
                    button.Position = new Position(buttonArea.SizeWidth - posX + 200 - width, posY, 0);
                }
                else
                {
                    button.Position = new Position(buttonArea.SizeWidth - posX - width, posY, 0);
                }
            }
            else
            {
                button.Position = new Position(posX, posY, 0);
            }
            button.IconURL = iconUrl;
            button.Focusable = true;
            button.TooltipsPosition = Button.TooltipPosition.TopCenter;
            button.TooltipsText = toolTipText;
            ControlVoiceText.SetVoiceText(button, button.TooltipsText);
            button.TooltipDuration = 3000;
            buttonArea.Add(button);

            // Buttons start enabled, so only a false value changes the state.
            if (stateEnable == false)
            {
                button.StateEnable = false;
            }
            if (cmd != null)
            {
                button.BindCommand(cmd);
            }

            // Every button set up here announces itself through buttonFocusGained on focus.
            button.FocusGained += buttonFocusGained;
        }

        /// <summary>
        /// Builds the control strip: the background image, the progress area with the play-state
        /// icon and slider, and the button area with six buttons. It then focuses the pause button,
        /// applies high contrast, hides the picture-off button on BD devices and sets the left and
        /// right focus chain.
        /// </summary>
        private void createPlayView()
        {
            //Create time background image
            Logger.E("[DMRView]Create Music play Bg!");
            dmrPlayViewBg = new View();
            dmrPlayViewBg.Size2D = new Size2D(1920, 217);
            dmrPlayViewBg.Position = new Position(0, 863, 0);
            dmrPlayViewBg.PivotPoint = PivotPoint.TopLeft;
            dmrPlayViewBg.ParentOrigin = ParentOrigin.TopLeft;
            dmrPlayViewBg.KeyEvent += onKeyPressedEvent;
            parent.Add(dmrPlayViewBg);

            bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath()  + "play_bg_player.png");
            // On Tizen Lite the strip image is replaced by one with an empty path.
            if (MyContentsUtility.GetInstance().GetTizenLiteFlag())
            {
                bgImage = new ImageView("");
            }
            bgImage.Size2D = new Size2D(1920, 217);
            bgImage.Position = new Position(0, 0, 0);
            bgImage.PivotPoint = PivotPoint.TopLeft;
            bgImage.ParentOrigin = ParentOrigin.TopLeft;
            bgImage.Opacity = 1;

            dmrPlayViewBg.Add(bgImage);

            progressArea = new View();
            progressArea.Name = "progressarea";
            progressArea.Size2D = new Size2D(1920, 80);
            progressArea.Position = new Position(0, 0, 0);
            progressArea.ParentOrigin = ParentOrigin.TopLeft;
            progressArea.PivotPoint = PivotPoint.TopLeft;
            dmrPlayViewBg.Add(progressArea);

            recordicon = new ImageView(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            recordicon.Size2D = new Size2D(26, 26);
            recordicon.Position = new Position(41, 29, 0);
            recordicon.PivotPoint = PivotPoint.TopLeft;
            recordicon.ParentOrigin = ParentOrigin.TopLeft;
            progressArea.Add(recordicon);

            slider = new SAFSlider("C_SliderPlayback_White");
            slider.ParentOrigin = ParentOrigin.TopLeft;
            slider.PivotPoint = PivotPoint.TopLeft;
            slider.Size2D = new Size2D(1800, 3);
            slider.Position = new Position(77, 40, 0);
            // Slider keys and focus are handled by SliderOnKeyPressed and Slider_FocusGained; the
            // current value follows the view model.
            slider.StateLoadingTrackEnable = true;

            slider.Spacing = 20;

            // Matches the thousandths computed in updateCurrentTime, so 1000 means the end of the
            // song.
            slider.MaxValue = 1000;
            slider.MinValue = 0;
            slider.Focusable = true;
            slider.Name = "slider";
            slider.BottomIndicatorText = ("00:00");
            slider.UpperIndicatorText = ("00:00");
            //Hide Tooltip
            slider.StateTooltipEnable = false;
            slider.KeyEvent += SliderOnKeyPressed;
            slider.FocusGained += Slider_FocusGained;
            slider.BindProperty(SAFSlider.BindPropertyType.CUR_VALUE, sliderViewModel, "SliderCurValue");
            slider.IndicatorSize = new Size(155, 60, 0);
            progressArea.Add(slider);

            buttonArea = new View();
            buttonArea.Name = "buttonarea";
            buttonArea.Size2D = new Size2D(1920, 137);
            buttonArea.Position = new Position(0, 80, 0);
            buttonArea.ParentOrigin = ParentOrigin.TopLeft;
            buttonArea.PivotPoint = PivotPoint.TopLeft;
            dmrPlayViewBg.Add(buttonArea);

            Logger.E("[DMRView]create SAFButton");
            preiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            string iconUrl = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_previous.png";
            // Previous starts disabled and is enabled by time updates after 3000 ms; next, shuffle
            // and repeat start disabled and have no command.
            setButtonAttribute(preiconBtn, OSDDefines.BtnWidth, OSDDefines.BtnHeight, 820, 28, "preicon", COM_SID_PREVIOUS, false, iconUrl, preBtnCmd);

            pauseiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            iconUrl = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
            setButtonAttribute(pauseiconBtn, OSDDefines.BtnWidth, OSDDefines.BtnHeight, 920, 28, "pauseicon", COM_SID_PAUSE, true, iconUrl, pauseBtnCmd);

            nexticonBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            iconUrl = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_next.png";
            setButtonAttribute(nexticonBtn, OSDDefines.BtnWidth, OSDDefines.BtnHeight, 1020, 28, "nexticon", COM_SID_NEXT, false, iconUrl, null);

            screeniconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            iconUrl = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_power.png";
            setButtonAttribute(screeniconBtn, OSDDefines.BtnWidth, OSDDefines.BtnHeight, 1620, 28, "screenicon", COM_SID_PICTURE_OFF, true, iconUrl, screenBtnCmd);

            shuffleiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            iconUrl = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
            setButtonAttribute(shuffleiconBtn, OSDDefines.BtnWidth, OSDDefines.BtnHeight, 1720, 28, "shuffleicon", SID_SHUFFLE, false, iconUrl, null);

            repeaticonBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            iconUrl = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
            setButtonAttribute(repeaticonBtn, OSDDefines.BtnWidth, OSDDefines.BtnHeight, 1820, 28, "repeaticon", COM_SID_REPEAT, false, iconUrl, null);

            Logger.E("[DMRView]set SAFButton focus om pause button@@@");
            SAFFocusMgr.GetInstance().SetFocus(pauseiconBtn);
            Logger.E("[DMRView]set SAFButton focus manager");

            HighContrast();
            // On BD devices the picture-off button is hidden, and the focus rules below skip it.
            if (MyContentsUtility.GetInstance().IsBdDevice())
            {
                screeniconBtn.Hide();
            }
            else
            {
                screeniconBtn.Show();
            }
            
            // Reversed layout chains Right as repeat, shuffle, picture-off, previous, pause, next,
            // which matches their mirrored positions from left to right, and Left runs the same
            // chain back.
            if (Global.GetInstance().IsReversed)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(repeaticonBtn, View.FocusDirection.Right, shuffleiconBtn);
                if (MyContentsUtility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Right, preiconBtn);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Right, screeniconBtn);
                    SAFFocusMgr.GetInstance().SetNextItemRule(screeniconBtn, View.FocusDirection.Right, preiconBtn);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(preiconBtn, View.FocusDirection.Right, pauseiconBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(pauseiconBtn, View.FocusDirection.Right, nexticonBtn);

                SAFFocusMgr.GetInstance().SetNextItemRule(nexticonBtn, View.FocusDirection.Left, pauseiconBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(pauseiconBtn, View.FocusDirection.Left, preiconBtn);
                if (MyContentsUtility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(preiconBtn, View.FocusDirection.Left, shuffleiconBtn);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(preiconBtn, View.FocusDirection.Left, screeniconBtn);
                    SAFFocusMgr.GetInstance().SetNextItemRule(screeniconBtn, View.FocusDirection.Left, shuffleiconBtn);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Left, repeaticonBtn);
            }
            else
            {
                // Normal layout chains Right as previous, pause, next, picture-off, shuffle,
                // repeat, and Left runs the same chain back.
                SAFFocusMgr.GetInstance().SetNextItemRule(preiconBtn, View.FocusDirection.Right, pauseiconBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(pauseiconBtn, View.FocusDirection.Right, nexticonBtn);
                if (MyContentsUtility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(nexticonBtn, View.FocusDirection.Right, shuffleiconBtn);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(nexticonBtn, View.FocusDirection.Right, screeniconBtn);
                    SAFFocusMgr.GetInstance().SetNextItemRule(screeniconBtn, View.FocusDirection.Right, shuffleiconBtn);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Right, repeaticonBtn);

                SAFFocusMgr.GetInstance().SetNextItemRule(pauseiconBtn, View.FocusDirection.Left, preiconBtn);
                SAFFocusMgr.GetInstance().SetNextItemRule(nexticonBtn, View.FocusDirection.Left, pauseiconBtn);
                if (MyContentsUtility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Left, nexticonBtn);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(screeniconBtn, View.FocusDirection.Left, nexticonBtn);
                    SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Left, screeniconBtn);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(repeaticonBtn, View.FocusDirection.Left, shuffleiconBtn);
            }

            // Down from the slider goes to pause; the Up rules from the buttons to the slider are
            // set by SetSliderFocusRule once a stream is prepared.
            SAFFocusMgr.GetInstance().SetNextItemRule(slider, View.FocusDirection.Down, pauseiconBtn);
        }

        /// <summary>
        /// Speaks the current position against the duration when the slider gains focus.
        /// </summary>
        private void Slider_FocusGained(object sender, EventArgs e)
        {
            Tizen.TV.NUI.Slider slider = sender as Tizen.TV.NUI.Slider;
            if(slider == null)
            {
                Logger.E("[DmrView]sliderFocusGained slider is null, return");
                return;
            }
            string voicetext = MusicPlayerUtility.Instance.GetSliderVoiceText(curTime, totalTime);
            Logger.E("[DmrView] sliderFocusGained voiceText :" + voicetext);
            Tts.Play(voicetext);
        }

        /// <summary>
        /// Runs from dmrPlayerPrepareCB: a seekable stream gets Up rules from every button to the
        /// slider; otherwise those Up rules are cleared.
        /// </summary>
        public void SetSliderFocusRule()
        {
            if (SealPlayer.IsSeekAvailable())
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(preiconBtn, View.FocusDirection.Up, slider);
                SAFFocusMgr.GetInstance().SetNextItemRule(pauseiconBtn, View.FocusDirection.Up, slider);
                SAFFocusMgr.GetInstance().SetNextItemRule(nexticonBtn, View.FocusDirection.Up, slider);
                SAFFocusMgr.GetInstance().SetNextItemRule(screeniconBtn, View.FocusDirection.Up, slider);
                SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Up, slider);
                SAFFocusMgr.GetInstance().SetNextItemRule(repeaticonBtn, View.FocusDirection.Up, slider);
            }
            else
            {
                Logger.E("[DmrView] slider seek not avaliable");
                SAFFocusMgr.GetInstance().ClearNextItemRule(preiconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(pauseiconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(nexticonBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(screeniconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(shuffleiconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(repeaticonBtn, View.FocusDirection.Up);
            }
        }

        /// <summary>
        /// Entry point that builds the view: reads the parent and the parameter, attaches the
        /// controller, starts the player, then creates the thumbnail area and control strip. With a
        /// null viewInfo or parameter nothing is built.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[DMRView]RenderView");
            parent = null;
            if (viewInfo != null)
            {
                bool isDmrStartSucceed = false;
                parent = viewInfo.navigateViewInfo.ParentView;
                param = (JsonData)viewInfo.currentViewInfo.Parameter;
                if (param == null)
                {
                    Logger.E("[DMRView]RenderView param is null, return");
                    return;
                }
                Logger.E("[DMRView]RenderView param = " + param);
                // Initialize runs for any value other than the empty string.
                if ((string)param["playerInstanceId"] != "")
                {
                    Logger.E("[DMRView] playerInstanceId != null");
                    string playerinstanceId = (string)param["playerInstanceId"];

                    dmrController.Initialize(playerinstanceId);
                }

                dmrStartPos = 0;

                string startpos = param["startingTimePosition"].ToString();

                if (string.IsNullOrEmpty(startpos) == false)
                {
                    dmrStartPos = int.Parse(startpos);
                }

                url = (string)param["url"];
                if (string.IsNullOrEmpty(url) == false)
                {
                    Logger.E("[DMRView] url: " + url);
                    isDmrStartSucceed = SealPlayer.InitPlayerAsync(MyContentsUtility.GetInstance().HttpChangeToDlna(url));
                    Logger.E("[DMRView] Result:  " + isDmrStartSucceed.ToString());
                }
                else
                {
                    Logger.E("[DMRView] url is null!");
                }

                // The title is kept only for the first focus announcement; the label text comes
                // from createThumbAreaView.
                if (string.IsNullOrEmpty((string)param["title"]))
                {
                    title = COM_SID_UNKNOWN;
                }
                else
                {
                    title = (string)param["title"];
                }

                // The strip must exist before the error path below, because dmrErrorCB writes to
                // the slider through getDurationDone.
                createThumbAreaView();
                createPlayView();
                HighContrast();
                // A rejected start shows the unsupported-format popup and marks the popup as
                // shown.
                if (isDmrStartSucceed == false)
                {
                    dmrErrorCB(null);
                    MusicPlayerUtility.Instance.SetPopupShow(true);
                }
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
        /// Seeks by sec seconds from curTime. Backward past 0 lands on 1000 (5000 - 10000 gives
        /// 1000); forward past the end lands 1000 before it (235000 + 10000 with a 240000 duration
        /// gives 239000). While a seek is pending the key is ignored, and the target is spoken with
        /// a zero duration.
        /// </summary>
        private void progressKeyEvent(string keyname, int sec)
        {
            Logger.E("[DMRView]get in the progressKeyEvent " + sec);
            Logger.E("[DMRView]CurrentTime " + curTime + " TotalTime " + totalTime);
            if (seekFlag == false)
            {
                Logger.E("[DmrView] seek block! ");
                return;
            }

            int tempvalue = 0;
            if (keyname.Equals("Left") || keyname.Equals("XF86AudioRewind"))
            {
                //Change to fast backward
                tempvalue = curTime - (sec * 1000);
                if (tempvalue < 0)
                    tempvalue = 1000;
            }
            else if (keyname.Equals("Right") || keyname.Equals("XF86AudioNext"))
            {
                //Change to fast forward
                tempvalue = curTime + (sec * 1000);
                if (tempvalue > totalTime)
                    tempvalue = totalTime - 1000;
            }
            Logger.E("[DMRView]seektime " + tempvalue);
            bool retvalue = SealPlayer.SeekTo(tempvalue);
            Logger.E("[DMRView]seekto " + retvalue.ToString());
            // Only an accepted seek blocks further key seeks, so a rejected one leaves keys
            // working.
            if (retvalue == true)
            {
                seekFlag = false;
            }
            string voicetext = MusicPlayerUtility.Instance.GetSliderVoiceText(tempvalue, 0);
            Logger.E("[DMRView]progressKeyEvent voiceText = " + voicetext);
            Tts.Play(voicetext);
        }

        /// <summary>
        /// Left and Right on the focused slider step 10 seconds. The handler returns false, so the
        /// key is not marked as consumed.
        /// </summary>
        private bool SliderOnKeyPressed(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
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
        /// Shows a 3-second "not available" toast centred horizontally, replacing any earlier one.
        /// A temporary label measures the text and is disposed afterwards.
        /// </summary>
        void showToast()
        {
            Logger.E("[DMRView]showToast start");
            if (toastPopup != null)
            {
                Logger.E("[DMRView] dispose toastPopup!");
                Window.Instance.GetDefaultLayer().Remove(toastPopup);
                toastPopup.Dispose();
                toastPopup = null;
            }

            SAFTextLabel temp = new SAFTextLabel();
            temp.PointSize = 30;
            temp.FontFamily = "QuavilorOneUI_400";
            temp.Text = COM_SID_NOT_AVAILABLE;

            // The toast is the text width plus 120; with PositionUsesPivotPoint off, a 300-pixel
            // text gives width 420 and x = (1920 - 420) / 2 = 750.
            int width = temp.NaturalSize2D.Width + 120;
            toastPopup = new ToastPopup("C_PopupToast_White");
            toastPopup.PositionUsesPivotPoint = false;
            toastPopup.ParentOrigin = ParentOrigin.TopLeft;
            toastPopup.PivotPoint = PivotPoint.Center;

            toastPopup.Text = temp.Text;
            toastPopup.Size2D = new Size2D(width, 130);
            toastPopup.Position = new Position((1920 - width) / 2f, 480, 0);
            Window.Instance.GetDefaultLayer().Add(toastPopup);

            toastPopup.RaiseToTop();
            //Small type has less padding compare to large type, so use small type for top toast
            toastPopup.EnlargeType = EnlargeType.All;
            toastPopup.Show(3000);
            Tts.Play(temp.Text);
            if (temp != null)
            {
                Logger.E("[DMRView]showToast dispose temp resource");
                temp.Dispose();
                temp = null;
            }
        }

        /// <summary>
        /// Remote-key handler for the control strip. Only key-down is acted on; handled keys return
        /// true, unknown keys return false, and key-up falls through to true.
        /// </summary>
        private bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[DMRView@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                if (e.Key.KeyPressedName == "XF86Back" || e.Key.KeyPressedName == "XF86AudioStop")
                {
                    // Back or Stop exits at once with reason 1 after telling the status machine
                    // about the return key.
                    MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.RETURN_KEY);
                    onExitDmr((object)USER_EXIT_DMR_BY_TV_RC);
                }
                else if (e.Key.KeyPressedName == "XF86Info")
                {
                    Logger.E("[DMRView] OnKeyPressed Info key pressed!");
                    // Builds the info popup from the parameter; fields it lacks are shown as "-".
                    // fileSize must parse as a long or the handler throws.
                    JsonData jsonData = new JsonData();

                    jsonData["Title"] = (string)param["title"];
                    jsonData["Artist"] = (string)param["artist"];
                    jsonData["Album"] = (string)param["album"];
                    jsonData["Genre"] = "-";
                    jsonData["Duration"] = "-";
                    jsonData["LastSaved"] = (string)param["creationDate"];
                    jsonData["Format"] = "-";
                    jsonData["Size"] = MusicPlayerUtility.Instance.convertSizeToText(long.Parse(param["fileSize"].ToString()));
                    if (SAFFocusMgr.GetInstance().GetFocus() != null)
                    {
                        // The focused control's name is saved so onSetFocus can restore it when
                        // the popup closes.
                        focusedWidget = SAFFocusMgr.GetInstance().GetFocus().Name;
                    }
                    MusicPlayerUtility.Instance.ShowInfoPopup(parent, "musicplayerDmr", jsonData);
                }
                else if (e.Key.KeyPressedName == "XF86AudioNext")
                {
                    // Seek keys are applied only to seekable streams; otherwise a toast says the
                    // action is not available.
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
                    // Restarts the song as exePreBtnCmd does, and also disables the previous
                    // button at once.
                    if (curTime > 3000)
                    {
                        Logger.E("[DMRView] exePreBtnCmd curTime > 3000!");
                        recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                        pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
                        pauseiconBtn.TooltipsText = COM_SID_PAUSE;
                        ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
                        preiconBtn.StateEnable = false;
                        buttonenableflag = true;
                        buttondisableflag = true;
                        dmrStartPos = 0;

                        bool isDmrStartSucceed = SealPlayer.InitPlayerAsync(MyContentsUtility.GetInstance().HttpChangeToDlna(url));
                    }
                    else
                    {
                        Logger.E("[DMRView] exePreBtnCmd curTime < 3000!");
                    }
                }
                else if (e.Key.KeyPressedName == "XF863XSpeed" || e.Key.KeyPressedName == "XF86AudioPlay")
                {
                    // Both key names resume playback and switch the centre button back to the
                    // pause icon.
                    SealPlayer.Resume();
                    updateDmrButtonPlayIcon();
                }
                else if (e.Key.KeyPressedName == "XF86AudioPause")
                {
                    SealPlayer.Pause();
                    updateDmrButtonPauseIcon();

                }
                else if (e.Key.KeyPressedName == "XF86PlayBack")
                {
                    Logger.E("[DMRView] XF86PlayBack!");
                    // Player state 3 pauses, states 4 and 2 resume, and any other state is
                    // ignored.
                    int dmrState = SealPlayer.GetPlayerState();
                    if (dmrState == 3)
                    {
                        SealPlayer.Pause();
                        updateDmrButtonPauseIcon();
                    }
                    else if (dmrState == 4 || dmrState == 2)
                    {
                        SealPlayer.Resume();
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
        /// The prepared CB of dmr player.Sets the duration of theslider and starts play
        /// </summary>
        /// <param name="RetValue">Ret value.</param>
        private void dmrPlayerPrepareCB(LitJson.JsonData RetValue)
        {
            Logger.E("[DMRView] PlayerPrepareCB  dmrStartPos : " + dmrStartPos);
            // The Up focus rules depend on IsSeekAvailable, so they are set for each prepared
            // stream.
            SetSliderFocusRule();
            SealPlayer.SeekTo(dmrStartPos);
            bool playret = SealPlayer.Play(dmrStartPos);
            // Re-enables key seeks that a pending seek from the previous stream may have blocked.
            seekFlag = true;
            dmrController.updatePlayState();
            // The duration is read once the stream is prepared and shown on the slider.
            dmrGetDuration();
        }
         
        /// <summary>
        /// The stream completed CB of sealplayer.Exits the dmr player
        /// </summary>
        /// <param name="RetValue">Ret value.</param>
        private void dmrStreamCompletedCB(LitJson.JsonData RetValue)
        {
            Logger.E("[DMRView] DmrStreamCompletedCB");
            // A completed stream exits with reason 0, which takes the delayed exit path.
            onExitDmr((object)PLAY_COMPLETE_STOP_DMR);
        }

        /// <summary>
        /// update current time in time display area on view from sealPlayer
        /// </summary>
        /// <param name="RetValue"></param>
        private void dmrCurrentPlayTimeCB(LitJson.JsonData RetValue)
        {
            try
            {
                // This local shadows the field; a null payload reports time 0, and a payload whose
                // "rsp" is not numeric is logged and skipped.
                int curTime = 0;
                if (RetValue != null)
                {
                    curTime = int.Parse((string)RetValue["rsp"]);
                }
                
                updateCurrentTime((object)curTime);
            }
            catch (Exception e)
            {
                Logger.E("[DMRView] dmrCurrentPlayTimeCB Error: " + e.Message);
            }
        }

        /// <summary>
        /// get duration from sealplayer
        /// </summary>
        private void dmrGetDuration()
        {
            // Reads the duration synchronously from the player and hands it to getDurationDone.
            int total = 0;
            total = SealPlayer.GetDuration();
            Logger.E("[DMRView] getDuration:" + total);
            getDurationDone(total);
        }

        /// <summary>
        /// seek complete call back
        /// </summary>
        /// <param name="RetValue"></param>
        private void dmrSeekCompleteCB(LitJson.JsonData RetValue)
        {
            Logger.E("[DMRView] SeekCompleteCB");
            // Lifts the key-seek block, then resumes only when the player reports state 4,
            // updating the icon; getState returns -1 on failure, which takes the log branch.
            seekFlag = true;
            int playerState = getState();
            if (playerState == 4)
            {
                Logger.E("[DMRView] --------------SeekCompltCB Resume------------------");
                SealPlayer.Resume();
                updateDmrButtonPlayIcon();
            }
            else
            {
                Logger.E("[DMRView] --------------SeekCompltCB------------------");
            }
                
        }

        /// <summary>
        /// Shows the unsupported-format popup and sets the duration to 0; unlike the other failure
        /// paths it does not mark the popup as shown itself.
        /// </summary>
        private void dmrErrorCB(LitJson.JsonData RetValue)
        {
            Logger.E("[DMRView] ErrorCB RetValue: " + RetValue);
            JsonData data = new JsonData();
            data["msgContent"] = "The file format is not supported.";
            data["showskip"] = false;
            getDurationDone(0);
            MusicPlayerUtility.Instance.ShowMsgPopup(parent, "musicplayer", data);
        }

        /// <summary>
        /// Gets the state of the player, -1 on error
        /// </summary>
        /// <returns>The state.</returns>
        private int getState()
        {
            try
            {
                int playerState = SealPlayer.GetPlayerState();
                Logger.E("[DMRView] GetPlayerState:" + playerState);
                return playerState;
            }
            catch (Exception e)
            {
                Logger.E("[DMRView] --getState---Error: " + e);
                return -1;
            }
        }

        /// <summary>
        /// Restores the picture that the picture-off button or voice command may have turned off,
        /// unless the device is powering off.
        /// </summary>
        private void setPictureOn()
        {
            Logger.E(" DMR View  setPictureOn poweroff:" + Global.GetInstance().PowerOff.ToString());

            if (!Global.GetInstance().PowerOff)
            {
                Logger.E("DMR View  setPictureOn  it is not power off  ");
                SealStaticApi.SetPictureNormal();
            }
        }

        /// <summary>
        /// Call back function for exiting the Dmr player.if exit reason is 0 or 3 exit after a timer, otherwise exit at once
        /// </summary>
        /// <param name="o">The exit reason.</param>
        private void onExitDmr(Object o)
        {
            // The payload must be a boxed int. The controller gets the reason and is detached
            // first; with no controller the method returns without exiting.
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
            // Reasons 0 and 3 close the player now and finish after 3 seconds in exitTimerTick.
            // Any other reason restores the picture and navigates back, or exits the process, at
            // once.
            if (exitReason == 0 || exitReason == 3)
            {
                EventMediator.Trigger("HidePopup", null);
                Logger.E(" Stop reason is 0, add 3s timer to destory DMR view");
                SealPlayer.Close();
                // Any earlier timer is cancelled first, so a second exit does not leave two timers
                // running.
                StopTimer();
                exitTimer = new Timer(3000);
                exitTimer.Tick += new EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>(exitTimerTick);
                exitTimer.Start();
            }
            else
            {
                Logger.E("[DMRView] EXIT_DMR_MUSICPLAYER");
                EventMediator.Trigger("HidePopup", null);
                //recover picture off
                setPictureOn();
                // When terminate status is set the whole process exits instead of navigating back.
                if (Global.GetInstance().GetTerminateStatus())
                {
                    Logger.E("[DMRView] EXIT_MYCONTENTS_PROCESS");
                    EventMediator.Trigger("ExitMycontentsProcess");
                }
                else
                {
                    Router.GetInstance().Back();
                    Logger.E("[DMRView] exitTimerTick browser is exist, update current source");
                    EventMediator.Trigger("SetEdenSource");
                }
                AppStatus.GetInstance().IsDMRMusicPlayerExist = false;
            }
        }

        /// <summary>
        /// Sends the user-exit reason and navigates back, without hiding popups or restoring the
        /// picture as onExitDmr does.
        /// </summary>
        private void onHideDmr(Object o)
        {
            if (dmrController != null)
            {
                //send stop
                dmrController.sendStopReason(USER_EXIT_DMR_BY_TV_RC);
                dmrController.detachDMR();
            }
                
            Router.GetInstance().Back();
        }
        /// <summary>
        /// Callback function for timer tick .goes back, then terminates my-contents or updates the current source
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool exitTimerTick(object source, Timer.TickEventArgs e)
        {
            // Returning false stops the timer after this single tick; StopTimer also disposes the
            // timer from inside its own tick.
            Logger.E("[DMRView] timer Callback ExitTimer_Tick");

            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.DMR_REQUEST_STOP);
            StopTimer();

            Logger.E("[DMRView] EXIT_DMR_MUSICPLAYER");
            Router.GetInstance().Back();
            //recover picture off
            setPictureOn();
            if (Global.GetInstance().GetTerminateStatus())
            {
                Logger.E("[DMRView] EXIT_MYCONTENTS_PROCESS");
                EventMediator.Trigger("ExitMycontentsProcess");
            }
            else
            {
                Logger.E("[DMRView] exitTimerTick browser is exist, update current source");
                EventMediator.Trigger("SetEdenSource");
            }
            AppStatus.GetInstance().IsDMRMusicPlayerExist = false;
            return false;
        }

        /// <summary>
        /// Removing the handler works with a new delegate instance because delegates with the same
        /// target and method compare equal.
        /// </summary>
        public void StopTimer()
        {
            Logger.E("[DMRView]StopTimer");
            if (exitTimer != null)
            {
                exitTimer.Stop();
                exitTimer.Tick -= new EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>(exitTimerTick);
                exitTimer.Dispose();
                exitTimer = null;
            }
        }

        /// <summary>
        /// Only "Restart" is handled: the player starts again from url with dmrStartPos unchanged,
        /// so prepare seeks to that position again.
        /// </summary>
        private void onBixbyUpdatePlayMode(Object o)
        {
            string type = (string)o;
            Logger.E("[DmrView]onBixbyUpdateMode type = " + type);
            switch (type)
            {
                case "Restart":
                    bool isDmrStartSucceed = SealPlayer.InitPlayerAsync(MyContentsUtility.GetInstance().HttpChangeToDlna(url));
                    recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                    break;
            }
        }

        /// <summary>
        /// Only the picture-off command is acted on; other types are logged and ignored.
        /// </summary>
        private void onVoiceCommandChangePlayMode(Object o)
        {
            string type = (string)o;
            Logger.E("[DMRView]onGlobalCommandUpdatePlayMode type = " + type);
            if (type.Equals(UID_PICTURE_OFF))
            {
                SealStaticApi.SetPictureOff();
                Logger.E("[DMRView]onGlobalCommandUpdatePlayMode picture off");
            }

        }

        /// <summary>
        /// Shows the playing state: pause icon, pause tooltip and voice text, play record icon,
        /// flagPlay true, and a play-state update to the controller.
        /// </summary>
        private void updateDmrButtonPlayIcon()
        {
            pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
            pauseiconBtn.TooltipsText = COM_SID_PAUSE;
            ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
            recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            flagPlay = true;
            dmrController.updatePlayState();
        }
        /// <summary>
        /// Shows the paused state: play icon, play tooltip and voice text, pause record icon,
        /// flagPlay false, and a play-state update to the controller.
        /// </summary>
        private void updateDmrButtonPauseIcon()
        {
            pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_play.png";
            pauseiconBtn.TooltipsText = COM_SID_PLAY;
            ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
            recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_pause.png");
            flagPlay = false;
            dmrController.updatePlayState();
        }
    }
}
