/*
 * Drives the music player's on-screen control bar: it lays out a seek slider and six icon buttons,
 * reacts to player, content-panel, voice and key events, and keeps the shared repeat and shuffle
 * settings, the button states, and the status strings written to Vconf in step. Events and button
 * commands end in calls on PlayViewModel (PlayingNext, PlayingPrev, SetPlayingIndex) or SealPlayer
 * (Pause, Resume, SeekTo), and the results are reflected back into icons, spoken text and
 * content-panel state. curTime and totalTime arrive through events and feed the slider, the seek
 * arithmetic and the enabling of the previous and next buttons. The host must call the
 * constructor, UpdateView, RenderView and then InitPlayView, and must finish with DestroyView,
 * which drops every event subscription and disposes the views.
 */
using Size = Tizen.NUI.Size;
using MyContents.Browser;
using Tizen.TV.NUI;
using MyContents;
using MyContents.Common;
using TextResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.Applications;
using Tizen.Multimedia;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.TV.System;
using Tizen.TV.Service.Settings;
using Tizen.TV.Service.SourceList;
using Tizen.Multimedia.Remoting;


using LitJson;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Button = Tizen.TV.NUI.Button;
using Label = Tizen.NUI.BaseComponents.TextLabel;
using Slider = Tizen.TV.NUI.Slider;



namespace MyContents.Musicplayer
{
    /// <summary>
    /// Lifecycle owner for one play session. RenderView builds every child view, so InitPlayView,
    /// updateButton and the handlers that touch buttons or the slider need RenderView to have run
    /// first. DestroyView undoes it, and after that those fields are null.
    /// </summary>
    internal class PlayView : View
    {
        /// <summary>
        /// Host view passed to the constructor. RenderView adds musicPlayView to it and DestroyView
        /// removes it, so it must be non-null before either runs.
        /// </summary>
        private View parent = null;
        /// <summary>
        /// Container for the whole bar. DestroyView detaches each control from it before disposing
        /// the container itself.
        /// </summary>
        private View musicPlayView;
        private PlayViewModel playViewModel;

        /// <summary>
        /// Singleton settings object shared with the rest of the app. RepeatMode holds "off", "one"
        /// or "all", and ShuffleMode holds "true" or "false". Every handler that changes a mode
        /// calls Save right away.
        /// </summary>
        ConfigModel appConfig = ConfigModel.GetInstance();
        private ImageView bgImage;
        private View progress_area;
        private View button_area;
        /// <summary>
        /// Playback slider, public so other classes can reach it. Its value runs from 0 to 1000 and
        /// comes through the sliderViewModel binding, not by direct assignment.
        /// </summary>
        public SAFSlider slider;
        /// <summary>
        /// Bound to the slider's current value in RenderView. onUpdateCurTime writes the 0 to 1000
        /// position here.
        /// </summary>
        private SliderViewModel sliderViewModel;

        private ImageView recordicon;
        /// <summary>
        /// Transport buttons, public so other classes can reach them. Each is created in RenderView
        /// and disposed and set to null in DestroyView.
        /// </summary>
        public SAFButton preiconBtn;
        public SAFButton pauseiconBtn;
        public SAFButton nexticonBtn;
        public SAFButton screeniconBtn;
        public SAFButton shuffleiconBtn;
        public SAFButton repeaticonBtn;

        /// <summary>
        /// True while playing, which means the centre button shows the pause icon. exePauseBtnCmd
        /// reads it to decide whether to pause or resume, and UpdateButtonPlayIcon and
        /// updateButtonPauseIcon set it.
        /// </summary>
        bool flagPlay = true;
        /// <summary>
        /// Released by updatePlayStatusBD and updateMusicPlayerStatus before they read the player
        /// state. Both have the object-parameter shape of a TimerCallback.
        /// </summary>
        private System.Threading.Timer Timer;
        private System.Threading.Timer PlayerTimer;

        /// <summary>
        /// Playlist given to UpdateView. Entries are cast to ContentBaseModel when indexed. It
        /// stays null until UpdateView runs, and updateButton skips the next-button logic while it
        /// is null.
        /// </summary>
        private List<object> Collection = null;
        /// <summary>
        /// Makes updateButton run only once, the first time playback passes 3000 ms, because the
        /// previous button's state depends on curTime being under 3000. InitPlayView sets it back
        /// to true.
        /// </summary>
        private bool updatebuttonflag = true;
        /// <summary>
        /// Title and saved date from the RenderView parameters. writeMusicPlayerStatus uses them
        /// when the view model reports no playing index (-1).
        /// </summary>
        private string title = "";
        private long lastsaved = 0l;
        /// <summary>
        /// Current position in milliseconds, because the seek code adds and subtracts sec * 1000.
        /// It is set by the UpdateCurtime event and reset to 0 by InitPlayView.
        /// </summary>
        private int curTime;
        /// <summary>
        /// Track duration in milliseconds, set by the DurationDone event. While it is 0 the slider
        /// value stays 0, which avoids a division by zero.
        /// </summary>
        private int totalTime;
        /// <summary>
        /// The toast currently on screen, if any. showToast removes and disposes it before it
        /// creates a new one, so at most one toast is shown at a time.
        /// </summary>
        ToastPopup toastPopup = null;

        /// <summary>
        /// Commands bound to the six buttons in RenderView. Their ExecuteAction delegates point at
        /// the exe*BtnCmd methods in the constructor.
        /// </summary>
        private DelegateCommand preBtnCmd;
        private DelegateCommand pauseBtnCmd;
        private DelegateCommand nextBtnCmd;
        private DelegateCommand screenBtnCmd;
        private DelegateCommand shuffleBtnCmd;
        private DelegateCommand repeatBtnCmd;
        /// <summary>
        /// Measuring label rebuilt by each showToast call to get the toast width from its natural
        /// size. DestroyView disposes the latest one.
        /// </summary>
        private SAFTextLabel tempText;

        /// <summary>
        /// Makes the track title get spoken only once, in front of the first focused button's
        /// label.
        /// </summary>
        private bool firstEnter = true;
        /// <summary>
        /// Set when a next request fails or no index is playing. onPlayNext retries PlayingNext
        /// only while it is true, and clears it first so each wait is handled once.
        /// </summary>
        private bool waitcontent = false;

        /// <summary>
        /// Last text sent to Tts by the mode and pause handlers. It is a field, but each handler
        /// sets it before use.
        /// </summary>
        private string voiceText = "";

        /// <summary>
        /// Blocks more seeks after a successful SeekTo until SetSeekFlag(true) is called. This
        /// keeps repeated key presses from stacking seek requests.
        /// </summary>
        private bool seekFlag = true;

        #region Public Method

        /// <summary>
        /// Builds the view models, subscribes the handlers to EventMediator and wires the button
        /// commands. No UI exists yet, so an event that touches the slider or the buttons before
        /// RenderView fails. onUpdateCurTime catches such errors, but the other handlers do not.
        /// </summary>
        public PlayView(View parent = null)
        {
            Logger.E("[PlayView!]" + parent);
            this.parent = parent;
            playViewModel = new PlayViewModel();
            Logger.E("[ new SliderViewModel start!]");
            sliderViewModel = new SliderViewModel();
            Logger.E("[new SliderViewModel end!]");

            // Each On call here is matched by a Remove in DestroyView. A handler added here
            // without a matching removal would keep firing on a destroyed view.
            EventMediator.On("WriteMusicPlayerstatus", wirteMusicStatus);

            EventMediator.On("UpdateCurtime", onUpdateCurTime);
            EventMediator.On("DurationDone", onGetDurationDone);
            EventMediator.On("ShowToast", showToast);
            EventMediator.On("EventTypePlayNextMusic", SkipPlayNext);

            EventMediator.On("EventTypeHighcontrastChange", onHighContrast);

            //Bixby use
            EventMediator.On("BixbyUpdatePlaymode", onBixbyUpdatePlayMode);
            EventMediator.On("ChangePlayModeVoiceCmd", onVoiceCommandChangePlayMode);

            EventMediator.On("MusicPlayerDataReady", onPlayNext);

            //ContentPanel Use
            EventMediator.On("contentPanelRepeatCB", onContentPanelRepeat);
            EventMediator.On("contentPanelShuffleCB", onContentPanelShuffle);
            EventMediator.On("contentPanelAction", onContentPanelAction);

            // ExecuteAction takes (sender, CommandEventArgs). The same exe* methods are also
            // called directly by onContentPanelAction, which passes null for the event args.
            this.preBtnCmd = new DelegateCommand();
            this.preBtnCmd.ExecuteAction = this.exePreBtnCmd;
            this.pauseBtnCmd = new DelegateCommand();
            this.pauseBtnCmd.ExecuteAction = this.exePauseBtnCmd;
            this.nextBtnCmd = new DelegateCommand();
            this.nextBtnCmd.ExecuteAction = this.exeNextBtnCmd;
            this.screenBtnCmd = new DelegateCommand();
            this.screenBtnCmd.ExecuteAction = this.exeScreenBtnCmd;
            this.shuffleBtnCmd = new DelegateCommand();
            this.shuffleBtnCmd.ExecuteAction = this.exeShuffleBtnCmd;
            this.repeatBtnCmd = new DelegateCommand();
            this.repeatBtnCmd.ExecuteAction = this.exeRepeatBtnCmd;
        }

        /// <summary>
        /// Returns true and sets waitcontent when nothing is playing (index -1), so that onPlayNext
        /// starts playback once data is ready. Otherwise it passes back PlayingNext(false), which
        /// is the only call in this class that uses the false argument.
        /// </summary>
        public bool AutoPlayNext()
        {
            Logger.E("[PlayView] AutoPlayNext!");
            int index = playViewModel.GetPlayingIndex();
            // A return of -1 means the view model has no current item, for example while the list
            // is still being filled.
            if (index == -1)
            {
                waitcontent = true;
                return true;
            }
            return playViewModel.PlayingNext(false);
        }

        /// <summary>
        /// Handler for EventTypePlayNextMusic. It moves focus to the pause button before it
        /// advances. If PlayingNext(true) fails, the request is kept in waitcontent for onPlayNext.
        /// On success the small state icon is set back to the play image.
        /// </summary>
        public void SkipPlayNext(object o)
        {
            Logger.E("[PlayView] SkipPlayNext and set focus start");
            if(this.pauseiconBtn != null)
            {
                Logger.E("[PlayView] SkipPlayNext set focus to pause button");
                // Checked for null because this event can arrive before RenderView has made the
                // buttons.
                SAFFocusMgr.GetInstance().SetFocus(this.pauseiconBtn);
            }
            Logger.E("[PlayView] SkipPlayNext and set focus end");
            
            // A false result does not end the player here. Exit happens only in onPlayNext if the
            // retry also fails.
            if (playViewModel.PlayingNext(true)== false)
            {
                waitcontent = true;
                Logger.E("[PlayView] SkipPlayNext wait content data");
            }else{
            //update recordicon
                if (recordicon != null)
                {
                    Logger.E("[PlayView] this.recordicon != null");
                    recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                }
                else
                {
                    Logger.E("[PlayView] this.recordicon == null");
                }
            } 

        }

        // from contentpanel command    
        private void onContentPanelRepeat(object o)
        {
            // Content-panel repeat callback. The boxed int maps as follows: 0 sets "off", 2 sets
            // "one", and any other value sets "all". Unlike exeRepeatBtnCmd, it does not call
            // SetRepeatMode on the content panel.
            int type = (int)o;
            Logger.E("[PlayView] onRepeat type = " + type);

            try
            {
                string description = "";
                // For example, type 1 falls through to the final else and selects "all", the same
                // as any unknown value.
                if (type == 0)
                {
                    appConfig.RepeatMode = "off";
                    appConfig.Save();
                    this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
                    voiceText = TextResources.TextResources.Resources.TV_SID_REPEAT_OFF;
                    description = "none";

                }
                else if (type == 2)
                {
                    appConfig.RepeatMode = "one";
                    appConfig.Save();
                    this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
                    voiceText = TextResources.TextResources.Resources.TV_SID_REPEAT_ONE;
                    description = "One";
                }
                else
                {
                    appConfig.RepeatMode = "all";
                    appConfig.Save();
                    this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
                    voiceText = TextResources.TextResources.Resources.TV_SID_REPEAT_ALL;
                    description = "all";
                }
                Logger.I("onContentPanelRepeat voiceText: " + voiceText);
                // The mode is announced and logged to KPI with the same event id as the repeat
                // button (EV306), so both sources report alike.
                Tts.Play(voiceText);

                //KPI Log
                string event_name = "MP_REPEAT";
                string event_id = "EV306";
                string detail = "detail=" + description;
                KpiLogger.Instance.Send(event_name, event_id, detail);
                // Repeat mode is one of the inputs that decide whether the previous and next
                // buttons are enabled, so they are re-evaluated here.
                updateButton();
            }
            catch (Exception e) { Logger.E("[PlayView] onContentPanelRepeat error: " + e.Message); }
        }

        // from contentpanel command
        private void onContentPanelShuffle(object o)
        {
            // Content-panel shuffle callback with a boxed bool. It does the same work as
            // exeShuffleBtnCmd, except that the new state comes from the argument instead of being
            // toggled.
            bool type = (bool)o;
            Logger.E("[PlayView] onContentPanelShuffle type = " + type.ToString());

            try
            {
                Logger.E("[PlayView] onContentPanelShuffle from conten panel shuffle command");
                string description = "";
                if (type == false)
                {
                    appConfig.ShuffleMode = "false";
                    appConfig.Save();
                    this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
                    voiceText = TextResources.TextResources.Resources.TV_SID_VOICEGUIDE_SUFFLE_TURNED_OFF;
                    description = "off";
                    // Echoes the state to the content panel even though the change came from it,
                    // the same way the button path does.
                    ContentPanelController.GetInstance().SetShuffleMode(false);
                }
                else
                {
                    appConfig.ShuffleMode = "true";
                    appConfig.Save();
                    this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
                    voiceText = TextResources.TextResources.Resources.TV_SID_VOICEGUIDE_SUFFLE_TURNED_ON;
                    description = "On";
                    ContentPanelController.GetInstance().SetShuffleMode(true);
                }
                Logger.I("[PlayView]  exeShuffleBtnCmd voiceText: " + voiceText);
                Tts.Play(voiceText);

                //KPI Log
                string event_name = "MP_SHUFFLE";
                string event_id = "EV305";
                string detail = "detail=" + description;
                Logger.I("[PlayView] onContentPanelShuffle description: " + detail);
                KpiLogger.Instance.Send(event_name, event_id, detail);

                // Shuffle on makes both edge rules in updateButton false, so after this the
                // previous and next buttons are enabled again.
                updateButton();
            }
            catch (Exception e) { Logger.E("[PlayView] onContentPanelShuffle error: " + e.Message); }
        }         

        /// <summary>
        /// Maps the content panel's int action codes, which are listed in the comment below, onto
        /// the button handlers. Play and Pause act only when flagPlay shows the opposite state,
        /// because exePauseBtnCmd toggles. Stop, FastForward and Rewind only log, and unknown codes
        /// do nothing.
        /// </summary>
        private void onContentPanelAction(object o)
        {
            int action = (int)o;


            Logger.E("[PlayView] onContentPanelAction type = " + action);

            try
            {
                Logger.E("");

                //contentpanel enum int
                //Play = 0,
                //Pause = 1,
                //Stop = 2,
                //Next = 3,
                //Previous = 4,
                //Fast Forward = 5,
                //Rewind = 6,


                if (action == 0) //content panel++play
                {
                    // For example, action 0 with flagPlay false makes exePauseBtnCmd take its
                    // resume branch. Action 0 while already playing would pause if it were not
                    // guarded here.
                    if(flagPlay == false)
                    {
                        this.exePauseBtnCmd(this.pauseiconBtn, null);
                    }
                    else
                    {
                        Logger.E("[PlayView] current contentpanel is playing, do nothing");
                    }
                    
                }                
                else if (action == 1) // content panel====pause
                {
                    if(flagPlay == true)
                    {
                         this.exePauseBtnCmd(this.pauseiconBtn, null);
                    }
                   else
                    {
                        Logger.E("[PlayView] current contentpanel is pause, do nothing");
                    }
                }
                else if (action == 4) // content panel >| PrevToStart
                {
                    // The handler ignores its sender argument, so passing the command here instead
                    // of the button makes no difference.
                    this.exePreBtnCmd(this.preBtnCmd,null);
                }
                else if (action == 3) // content panel |<< next
                {
                    this.exeNextBtnCmd(this.nexticonBtn, null);                
                }
                else if (action == 2) //content panel stop
                {
                    // These three actions only log. The bar shows no stop state, and seeking goes
                    // through progressKeyEvent instead.
                    Logger.E("[PlayView] contentpanel Stop");
                }
                else if (action == 5) // content panel FF
                {
                    Logger.E("[PlayView] contentpanel FastForward");
                }
                else if (action == 6) // content panel RW
                {
                    Logger.E("[PlayView] contentpanel Rewind");
                }
            }
            catch (Exception e) { Logger.E("[PlayView] onContentPanelAction error: " + e.Message); }
        }

        /// <summary>
        /// Handler for MusicPlayerDataReady. It retries a next request that AutoPlayNext,
        /// SkipPlayNext, exeNextBtnCmd or XF86NextChapter left pending. If the retry also fails,
        /// the player status machine is told playback finished and the player exits.
        /// </summary>
        public void onPlayNext(object o)
        {
            Logger.E("[PlayView] onPlayNext");
            if(this.waitcontent == true)
            {
                Logger.E("[PlayView] onPlayNext playnext");
                this.waitcontent = false;
                // waitcontent was cleared before this call, so a failure here exits instead of
                // waiting again.
                if (playViewModel.PlayingNext(true) == false)
                {
                    MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.MUSIC_PLAY_FINISH);
                    EventMediator.Trigger("ExitMusicplayer");
                 }
            }
            else
            {
                Logger.E("[PlayView] onPlayNext do not handle"); 
            }
        }

        /// <summary>
        /// Handler for UpdateCurtime. It stores the position, shows it as the slider's lower text,
        /// converts it to the slider's 0 to 1000 scale, and re-checks the buttons once after 3 s.
        /// Any failure, including a slider that does not exist yet, is caught and logged.
        /// </summary>
        private void onUpdateCurTime(object o)
        {
            Logger.E("[PlayView] onUpdateCurTime");
            try
            {
                // The payload must be a boxed int in milliseconds.
                this.curTime = (int)o;
                Logger.E("[PlayView] onUpdateCurTime curTime = " + curTime);
                string curTimeTxt = MusicPlayerUtility.Instance.GetTimeString(curTime);

                Logger.E("[PlayView] onUpdateCurTime CurTimeTxt = " + curTimeTxt);
                Logger.E("[PlayView] before onUpdateCurTime slider.BottomIndicatorText = " + this.slider.BottomIndicatorText);
                this.slider.BottomIndicatorText = curTimeTxt;
                Logger.E("[PlayView] after update onUpdateCurTime slider.BottomIndicatorText = " + this.slider.BottomIndicatorText);
                Logger.E("[PlayView] onUpdateCurTime slider.UpperIndicatorText = " + this.slider.UpperIndicatorText);

                int value = 0;
                // Until DurationDone arrives, totalTime is 0 and the value stays 0 instead of
                // dividing by zero.
                if (totalTime != 0)
                {
                    Logger.E("[PlayView] onUpdateCurTime curtime:" + curTime + "totalTime:" + totalTime);
                    // The long cast keeps curTime * 1000 from overflowing an int after about 35
                    // minutes. For example, 45000 of 180000 ms gives 45000 * 1000 / 180000 = 250,
                    // one quarter of MaxValue 1000.
                    value = (int)((long)curTime * 1000 / totalTime);
                }
                this.sliderViewModel.SliderCurValue = value;

                // Crossing 3000 ms changes the previous-button rule in updateButton, because at
                // index 0 it then restarts the track instead of being disabled. The flag makes
                // this run once per track start.
                if (curTime >= 3000 && updatebuttonflag)
                {
                    Logger.E("[PlayView] update button");
                    updateButton();
                    updatebuttonflag = false;
                }
            }
            catch (Exception e)
            {
                Logger.E("[PlayView] onUpdateCurTime Error: " + e);
            }
        }


        /// <summary>
        /// Handler for DurationDone. It stores the total in milliseconds and shows it as the
        /// slider's upper text. From then on onUpdateCurTime can compute a non-zero slider value.
        /// </summary>
        private void onGetDurationDone(object o)
        {
            totalTime = (int)o;
            string totalTimeTxt = MusicPlayerUtility.Instance.GetTimeString(totalTime);
            Logger.E("[PlayView] onGetDurationDone totaltime:" + totalTime + "totalTimeTxt:" + totalTimeTxt);
            this.slider.UpperIndicatorText = totalTimeTxt;
            Logger.E("[PlayView] onGetDurationDone slider.UpperIndicatorText = " + this.slider.UpperIndicatorText);
            Logger.E("[PlayView] onGetDurationDone slider.BottomIndicatorText = " + this.slider.BottomIndicatorText);
        }

        /// <summary>
        /// Stores the list both here, for indexing and the next-button bound, and in the view
        /// model, which does the actual navigation.
        /// </summary>
        public void UpdateView(List<object> dataList)
        {
            Logger.E("[PlayView]UpdateView!");
            Collection = dataList;
            playViewModel.SetCollection(dataList);
        }

        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[PlayView]ShowView!");
            this.Show();
        }

        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[PlayView]HideView!");
            this.Hide();
        }
       
        /// <summary>
        /// Removes every event subscription made in the constructor, clears focus, publishes a
        /// not-playing status, and then detaches and disposes each control before the container. It
        /// must run after RenderView, because each control is dereferenced without a null check,
        /// and it must run only once.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[PlayView]DestroyView!");
            EventMediator.Remove("WriteMusicPlayerstatus", wirteMusicStatus);

            EventMediator.Remove("UpdateCurtime", onUpdateCurTime);
            EventMediator.Remove("DurationDone", onGetDurationDone);
            EventMediator.Remove("ShowToast", showToast);
            EventMediator.Remove("EventTypePlayNextMusic", SkipPlayNext);
            EventMediator.Remove("BixbyUpdatePlaymode", onBixbyUpdatePlayMode);
            EventMediator.Remove("MusicPlayerDataReady", onPlayNext);
            EventMediator.Remove("ChangePlayModeVoiceCmd", onVoiceCommandChangePlayMode);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighContrast);

            EventMediator.Remove("contentPanelRepeatCB", onContentPanelRepeat);
            EventMediator.Remove("contentPanelShuffleCB", onContentPanelShuffle);
            EventMediator.Remove("contentPanelAction", onContentPanelAction);
            // Focus is cleared before the focused buttons are disposed below.
            FocusManager.Instance.ClearFocus();

            // Publishes the not-playing JSON so the shared playing-info key no longer shows this
            // player.
            writeMusicPlayerStatus(false);

            // Each control is removed from its container, disposed and set to null, so later
            // handlers see null instead of a disposed object.
            this.musicPlayView.Remove(this.repeaticonBtn);
            this.repeaticonBtn.Dispose();
            this.repeaticonBtn = null;

            this.musicPlayView.Remove(this.shuffleiconBtn);
            this.shuffleiconBtn.Dispose();
            this.shuffleiconBtn = null;

            this.musicPlayView.Remove(this.screeniconBtn);
            this.screeniconBtn.Dispose();
            this.screeniconBtn = null;

            this.musicPlayView.Remove(this.nexticonBtn);
            this.nexticonBtn.Dispose();
            this.nexticonBtn = null;

            this.musicPlayView.Remove(this.pauseiconBtn);
            this.pauseiconBtn.Dispose();
            this.pauseiconBtn = null;

            this.musicPlayView.Remove(this.preiconBtn);
            this.preiconBtn.Dispose();
            this.preiconBtn = null;

            this.musicPlayView.Remove(this.slider);
            // The key handler is detached before disposal so it is no longer attached to the
            // disposed slider.
            this.slider.KeyEvent -= this.SliderOnKeyPressed;
            this.slider.Dispose();
            this.slider = null;

            this.musicPlayView.Remove(this.recordicon);
            this.recordicon.Dispose();
            this.recordicon = null;
            
            this.musicPlayView.Remove(this.bgImage);
            this.bgImage.Dispose();
            this.bgImage = null;

            // The container comes off the host last, after all its children have been released.
            this.parent.Remove(this.musicPlayView);
            this.musicPlayView.Dispose();
            this.musicPlayView = null;

            // tempText exists only if showToast has run, so it is the one resource checked for
            // null.
            if (this.tempText != null)
            {
                this.tempText.Dispose();
                this.tempText = null;
            }
        }

        /// <summary>
        /// Starts a session at the given playlist index. It marks the device and the shared status
        /// as playing, tells the content panel playback begins at 0, resets the one-time button
        /// flag, selects the index, and forces the centre button to its pause form. It needs
        /// RenderView to have built the buttons.
        /// </summary>
        public void InitPlayView(int index)
        {
            Logger.E("[PlayView]InitPlayView!");
            // writePlayStatusBD does nothing on devices that are not BD, so this call is safe
            // everywhere.
            writePlayStatusBD("PLAY");
            writeMusicPlayerStatus(true);
            curTime = 0;
            // curTime was set to 0 just above, so the content panel starts from position 0.
            ContentPanelController.GetInstance().SetPlaybackState((int)ContentPanelController.PLAYBACK_STATE_TYPE.PLAYING, curTime);
            Logger.E("[PlayView] InitPlayView notify contentpanel to begin playing status");
            flagPlay = true;
            // Re-arming the flag lets onUpdateCurTime run updateButton again when this track
            // passes 3 s.
            updatebuttonflag = true;

            // The index is set before updateButton, which reads GetPlayingIndex to decide the edge
            // buttons.
            playViewModel.InitPlayIndex(index);
            updateButton();
             
            // The centre button shows pause while playing, to match flagPlay = true above.
            this.pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
            this.pauseiconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PAUSE;
            ControlVoiceText.SetVoiceText(this.pauseiconBtn, this.pauseiconBtn.TooltipsText);
        }

        //RenderView
        public void RenderView(ViewInfo viewInfo = null)
        {
            // Builds the whole bar from the parameters of the current view. It returns without
            // creating anything if viewInfo or its Parameter is null, and later calls that touch
            // the controls then fail. The layout is a 1100x217 container holding an 80 px progress
            // strip above a 137 px button strip.
            Logger.E("[PlayView!]RenderView");
            JsonData param = null;
            // Both null checks return early, before any view is created or added to the parent.
            if (viewInfo != null)
            {
                param = (JsonData)viewInfo.currentViewInfo.Parameter;
                Logger.E("[PlayView]RenderView param = " + param);
                if (param == null)
                {
                    Logger.E("[PlayView]RenderView param is null, return");
                    return;
                }
            }
            else
            {
                Logger.E("[PlayView]RenderView viewInfo is null, return");
                return;
            }
            // An empty or missing title is replaced by the localized "unknown" text, so spoken and
            // status output always has a name.
            if (string.IsNullOrEmpty((string)param["title"]))
            {
                title = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
            }
            else
            {
                title = (string)param["title"];
            }
            // lastsaved is read only when the key exists, so the default 0 stays otherwise.
            if (param.GetValue("lastsaved") != null)
            {
                lastsaved = (long)param["lastsaved"];
            }
            //Content panel
            Logger.E("[PlayView] To initialize content panel");
            // The content panel is initialized before any SetPlaybackState, SetShuffleMode or
            // SetRepeatMode call this class makes later.
            ContentPanelController.GetInstance().Initialize();

            //musicPlayView
            this.musicPlayView = new View();
            // The x offset 820 in reversed layouts puts the 1100 px bar flush with x = 1920, the
            // same screen width the toast centering uses.
            this.musicPlayView.Size2D = new Size2D(1100, 217);
            if (Global.GetInstance().IsReversed)
            {
                this.musicPlayView.Position = new Position(820, 863, 0);
            }
            else
            {
                this.musicPlayView.Position = new Position(0, 863, 0);
            }
            this.musicPlayView.PivotPoint = PivotPoint.TopLeft;
            this.musicPlayView.ParentOrigin = ParentOrigin.TopLeft;
            // The container is added before its children, so each child is attached to a live
            // parent.
            this.parent.Add(this.musicPlayView);

            //bgImage
            this.bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "play_bg_player.png");
            // On the lite flag the background is replaced by an ImageView built from an empty
            // path. The first ImageView is not added anywhere.
            if (MyContentsUtility.GetInstance().GetTizenLiteFlag())
            {
                this.bgImage = new ImageView("");
            }
            this.bgImage.Size2D = new Size2D(1100, 217);
            this.bgImage.Position = new Position(0, 0, 0);
            this.bgImage.PivotPoint = PivotPoint.TopLeft;
            this.bgImage.ParentOrigin = ParentOrigin.TopLeft;
            this.bgImage.Opacity = 1.0f;
            this.musicPlayView.Add(this.bgImage);

            //ProgressArea
            this.progress_area = new View();
            // The top 80 px strip holds the state icon and the slider. HighContrast paints it a
            // different colour from the button strip.
            this.progress_area.Name = "progressarea";
            this.progress_area.Size2D = new Size2D(1100, 80);
            this.progress_area.Position = new Position(0, 0, 0);
            this.progress_area.ParentOrigin = ParentOrigin.TopLeft;
            this.progress_area.PivotPoint = PivotPoint.TopLeft;
            this.musicPlayView.Add(this.progress_area);

            //recordicon
            this.recordicon = new ImageView(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            // The 26x26 state icon next to the slider. Play and pause handlers swap its image
            // between r_icon_xs_play and r_icon_xs_pause.
            this.recordicon.Size2D = new Size2D(26, 26);
            this.recordicon.Position = new Position(41, 29, 0);
            this.recordicon.PivotPoint = PivotPoint.TopLeft;
            this.recordicon.ParentOrigin = ParentOrigin.TopLeft;
            this.progress_area.Add(this.recordicon);

            //slider
            this.slider = new SAFSlider("C_SliderPlayback_White");
            // The slider is 950 px wide, starting at x 77 just right of the icon, so it ends at
            // 1027 inside the 1100 bar.
            this.slider.ParentOrigin = ParentOrigin.TopLeft;
            this.slider.PivotPoint = PivotPoint.TopLeft;
            this.slider.Size2D = new Size2D(950, 3);
            this.slider.Position = new Position(77, 40, 0);
            // The slider range 0 to 1000 matches the scaling in onUpdateCurTime, where value =
            // curTime * 1000 / totalTime.
            this.slider.StateLoadingTrackEnable = true;
            this.slider.Spacing = 20;
            this.slider.MaxValue = 1000;
            this.slider.MinValue = 0;
            this.slider.Focusable = true;
            this.slider.Name = "slider";
            this.slider.BottomIndicatorText = "00:00";
            this.slider.UpperIndicatorText = "00:00";
            this.slider.StateTooltipEnable = false;
            // SliderOnKeyPressed turns Left and Right presses on the focused slider into 10-second
            // seeks.
            this.slider.KeyEvent += this.SliderOnKeyPressed;
            this.slider.FocusGained += sliderFocusGained;
            // From here on, setting sliderViewModel.SliderCurValue moves the slider, so no code
            // writes the slider value directly.
            this.slider.BindProperty(SAFSlider.BindPropertyType.CUR_VALUE, sliderViewModel, "SliderCurValue");
            this.slider.IndicatorSize = new Size(155, 60, 0);
            this.progress_area.Add(this.slider);

            //ButtonArea 
            this.button_area = new View();
            // The bottom 137 px strip starts at y 80, directly under the progress strip, and holds
            // the six 80x80 buttons at y 28.
            this.button_area.Name = "buttonarea";
            this.button_area.Size2D = new Size2D(1100, 137);
            this.button_area.Position = new Position(0, 80, 0);
            this.button_area.ParentOrigin = ParentOrigin.TopLeft;
            this.button_area.PivotPoint = PivotPoint.TopLeft;
            this.musicPlayView.Add(this.button_area);

            //preiconBtn
            Logger.E("[PlayView]create SAFButton");
            // All six buttons follow one pattern: style, name, position depending on IsReversed,
            // icon, tooltip, voice text, a 3000 tooltip duration, command binding and a
            // FocusGained handler that reads the tooltip aloud.
            this.preiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            this.preiconBtn.Name = "preicon";
            this.preiconBtn.PivotPoint = PivotPoint.Center;
            // With PositionUsesPivotPoint false, the Position values are the buttons' top-left
            // corners despite the centre pivot.
            this.preiconBtn.PositionUsesPivotPoint = false;
            this.preiconBtn.Size2D = new Size2D(80, 80);
            // In normal layout the order left to right is previous, pause, next, screen, shuffle,
            // repeat. Reversed layout mirrors the order so repeat is leftmost at x 40.
            if (Global.GetInstance().IsReversed)
            {
                this.preiconBtn.Position = new Position(460, 28, 0);
            }
            else
            {
                this.preiconBtn.Position = new Position(360, 28, 0);
            }
            this.preiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_previous.png";
            this.preiconBtn.Focusable = true;
            this.preiconBtn.TooltipsPosition = Button.TooltipPosition.TopCenter;
            this.preiconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PREVIOUS;
            ControlVoiceText.SetVoiceText(this.preiconBtn, this.preiconBtn.TooltipsText);
            // The Names set on the buttons matter: onKeyPressedEvent checks for "repeaticon" to
            // move focus to the grid, and the info popup receives the focused item's Name.
            this.preiconBtn.TooltipDuration = 3000;
            this.button_area.Add(this.preiconBtn);

            // Binding the command makes a press call exePreBtnCmd. The FocusGained handler only
            // speaks.
            this.preiconBtn.BindCommand(this.preBtnCmd);
            this.preiconBtn.FocusGained += buttonFocusGained;

            //pauseiconBtn
            this.pauseiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            this.pauseiconBtn.Name = "pauseicon";
            this.pauseiconBtn.PivotPoint = PivotPoint.Center;
            this.pauseiconBtn.PositionUsesPivotPoint = false;
            this.pauseiconBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                this.pauseiconBtn.Position = new Position(560, 28, 0);
            }
            else
            {
                this.pauseiconBtn.Position = new Position(460, 28, 0);
            }
            // The pause icon is the starting face because playback begins playing. The icon and
            // tooltip then flip between play and pause.
            this.pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
            this.pauseiconBtn.Focusable = true;
            this.pauseiconBtn.TooltipsPosition = Button.TooltipPosition.TopCenter;
            this.pauseiconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PAUSE;
            ControlVoiceText.SetVoiceText(this.pauseiconBtn, this.pauseiconBtn.TooltipsText);
            this.pauseiconBtn.TooltipDuration = 3000;
            this.button_area.Add(this.pauseiconBtn);

            this.pauseiconBtn.BindCommand(this.pauseBtnCmd);
            this.pauseiconBtn.FocusGained += buttonFocusGained;

            //nexticonBtn
            this.nexticonBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            this.nexticonBtn.Name = "nexticon";
            this.nexticonBtn.PivotPoint = PivotPoint.Center;
            this.nexticonBtn.PositionUsesPivotPoint = false;
            this.nexticonBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                this.nexticonBtn.Position = new Position(660, 28, 0);
            }
            else
            {
                this.nexticonBtn.Position = new Position(560, 28, 0);
            }
            this.nexticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_next.png";
            this.nexticonBtn.Focusable = true;
            this.nexticonBtn.TooltipsPosition = Button.TooltipPosition.TopCenter;
            this.nexticonBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_NEXT;
            ControlVoiceText.SetVoiceText(this.nexticonBtn, this.nexticonBtn.TooltipsText);
            this.nexticonBtn.TooltipDuration = 3000;
            this.button_area.Add(this.nexticonBtn);

            this.nexticonBtn.BindCommand(this.nextBtnCmd);
            this.nexticonBtn.FocusGained += buttonFocusGained;

            //screeniconBtn
            this.screeniconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            this.screeniconBtn.Name = "screenicon";
            this.screeniconBtn.PivotPoint = PivotPoint.Center;
            this.screeniconBtn.PositionUsesPivotPoint = false;
            this.screeniconBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                this.screeniconBtn.Position = new Position(240, 28, 0);
            }
            else
            {
                this.screeniconBtn.Position = new Position(780, 28, 0);
            }
            // The screen button calls SetPictureOff. It is shown or hidden per device type after
            // the layout is built, and the focus rules skip it on BD devices.
            this.screeniconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_power.png";
            this.screeniconBtn.Focusable = true;
            this.screeniconBtn.TooltipsPosition = Button.TooltipPosition.TopCenter;
            this.screeniconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PICTURE_OFF;
            ControlVoiceText.SetVoiceText(this.screeniconBtn, this.screeniconBtn.TooltipsText);
            this.screeniconBtn.TooltipDuration = 3000;
            this.button_area.Add(this.screeniconBtn);

            this.screeniconBtn.BindCommand(this.screenBtnCmd);
            this.screeniconBtn.FocusGained += buttonFocusGained;

            //suffericonBtn
            this.shuffleiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            this.shuffleiconBtn.Name = "shuffleicon";
            this.shuffleiconBtn.PivotPoint = PivotPoint.Center;
            this.shuffleiconBtn.PositionUsesPivotPoint = false;
            this.shuffleiconBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                this.shuffleiconBtn.Position = new Position(140, 28, 0);
            }
            else
            {
                this.shuffleiconBtn.Position = new Position(880, 28, 0);
            }

            // The initial shuffle icon follows the saved setting. Any value other than "true"
            // shows the off icon.
            if (appConfig.ShuffleMode == "true")
            {
                this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
            }
            else
            {
                this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
            }

            this.shuffleiconBtn.Focusable = true;
            this.shuffleiconBtn.TooltipsPosition = Button.TooltipPosition.TopCenter;
            this.shuffleiconBtn.TooltipsText = TextResources.TextResources.Resources.SID_SHUFFLE;
            ControlVoiceText.SetVoiceText(this.shuffleiconBtn, this.shuffleiconBtn.TooltipsText);
            this.shuffleiconBtn.TooltipDuration = 3000;
            this.button_area.Add(this.shuffleiconBtn);

            this.shuffleiconBtn.BindCommand(this.shuffleBtnCmd);
            this.shuffleiconBtn.FocusGained += buttonFocusGained;

            //RepeateiconBtn
            this.repeaticonBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            this.repeaticonBtn.Name = "repeaticon";
            this.repeaticonBtn.PivotPoint = PivotPoint.Center;
            this.repeaticonBtn.PositionUsesPivotPoint = false;
            this.repeaticonBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                this.repeaticonBtn.Position = new Position(40, 28, 0);
            }
            else
            {
                this.repeaticonBtn.Position = new Position(980, 28, 0);
            }
            // The initial repeat icon follows the saved mode. Any value other than "one" or "all"
            // shows the off icon.
            if (appConfig.RepeatMode == "one")
            {
                this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
            }
            else if (appConfig.RepeatMode == "all")
            {
                this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
            }
            else
            {
                this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
            }
            this.repeaticonBtn.Focusable = true;
            this.repeaticonBtn.TooltipsPosition = Button.TooltipPosition.TopCenter;
            this.repeaticonBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_REPEAT;
            ControlVoiceText.SetVoiceText(this.repeaticonBtn, this.repeaticonBtn.TooltipsText);
            this.repeaticonBtn.TooltipDuration = 3000;
            this.button_area.Add(this.repeaticonBtn);

            this.repeaticonBtn.BindCommand(this.repeatBtnCmd);
            this.repeaticonBtn.FocusGained += buttonFocusGained;

            // When a popup is open, focus is left where it is and not moved to the pause button.
            // MusicPlayerUtility keeps that popup state because the popup is not hidden.
            Logger.E("[PlayView]set SAFButton 814 focus@@@");
            //MusicPlayerView popup is not hiding use a Variable saving its status.
            if (MusicPlayerUtility.Instance.GetPopupShow())
            {
                Logger.E("[MusicPlayerView] Popup is Showing!");
            }
            else
            {
                SAFFocusMgr.GetInstance().SetFocus(this.pauseiconBtn);
            }
            
            Logger.E("[PlayView]set SAFButton focus manager");
            // Applies the current high-contrast setting now that bgImage and both strips exist.
            // Before this point HighContrast would skip its work.
            HighContrast();
            // BD devices hide the screen button. setButtonFocusRule, called next, skips it on
            // those devices so focus never lands on a hidden control.
            if (MyContentsUtility.GetInstance().IsBdDevice())
            {
                this.screeniconBtn.Hide();
            }
            else
            {
                this.screeniconBtn.Show();
            }

            // Focus rules can be set only after all six buttons and the slider exist, so this is
            // the last step.
            this.setButtonFocusRule();
        }

        /// <summary>
        /// Sets explicit left and right focus links between neighbouring buttons to match the
        /// on-screen order for each layout direction, skipping the screen button on BD devices. It
        /// adds Down from slider to pause. Up links to the slider are handled by
        /// SetSliderFocusRule. No wrap-around is set at either end.
        /// </summary>
        private void setButtonFocusRule()
        {
            Logger.E("setButtonFocusRule");
            // Reversed order left to right is repeat, shuffle, screen, previous, pause, next. So
            // Right moves from repeat toward next, and Left goes back.
            if (Global.GetInstance().IsReversed)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(this.repeaticonBtn,View.FocusDirection.Right,this.shuffleiconBtn,false);
                // On BD devices, shuffle links directly to previous because the hidden screen
                // button sits between them.
                if (MyContentsUtility.GetInstance().IsBdDevice())
                {
                SAFFocusMgr.GetInstance().SetNextItemRule(this.shuffleiconBtn,View.FocusDirection.Right,this.preiconBtn,false);
                }
                else
                {
                SAFFocusMgr.GetInstance().SetNextItemRule(this.shuffleiconBtn,View.FocusDirection.Right,this.screeniconBtn,false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.screeniconBtn,View.FocusDirection.Right,this.preiconBtn,false);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(this.preiconBtn,View.FocusDirection.Right,this.pauseiconBtn,false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.pauseiconBtn,View.FocusDirection.Right,this.nexticonBtn,false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.nexticonBtn,View.FocusDirection.Left,this.pauseiconBtn,false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.pauseiconBtn,View.FocusDirection.Left,this.preiconBtn,false);
                if (MyContentsUtility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(this.preiconBtn,View.FocusDirection.Left,this.shuffleiconBtn,false);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(this.preiconBtn,View.FocusDirection.Left,this.screeniconBtn,false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(this.screeniconBtn,View.FocusDirection.Left,this.shuffleiconBtn,false);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(this.shuffleiconBtn,View.FocusDirection.Left,this.repeaticonBtn,false);
            }
            else
            {
                //'0:left' '1:right' '2:up' '3:down'
                SAFFocusMgr.GetInstance().SetNextItemRule(this.preiconBtn,View.FocusDirection.Right,this.pauseiconBtn,false);
                // Normal order is previous, pause, next, screen, shuffle, repeat. On BD devices
                // next links straight to shuffle.
                SAFFocusMgr.GetInstance().SetNextItemRule(this.pauseiconBtn,View.FocusDirection.Right,this.nexticonBtn,false);
                if (MyContentsUtility.GetInstance().IsBdDevice())
                {
                SAFFocusMgr.GetInstance().SetNextItemRule(this.nexticonBtn,View.FocusDirection.Right,this.shuffleiconBtn,false);
                }
                else
                {
                SAFFocusMgr.GetInstance().SetNextItemRule(this.nexticonBtn,View.FocusDirection.Right,this.screeniconBtn,false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.screeniconBtn,View.FocusDirection.Right,this.shuffleiconBtn,false);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(this.shuffleiconBtn, View.FocusDirection.Right, this.repeaticonBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.pauseiconBtn, View.FocusDirection.Left, this.preiconBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.nexticonBtn, View.FocusDirection.Left, this.pauseiconBtn, false);
                if (MyContentsUtility.GetInstance().IsBdDevice())
                {
                SAFFocusMgr.GetInstance().SetNextItemRule(this.shuffleiconBtn, View.FocusDirection.Left, this.nexticonBtn, false);
                }
                else
                {
                SAFFocusMgr.GetInstance().SetNextItemRule(this.screeniconBtn,View.FocusDirection.Left,this.nexticonBtn,false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.shuffleiconBtn,View.FocusDirection.Left,this.screeniconBtn,false);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(this.repeaticonBtn,View.FocusDirection.Left,this.shuffleiconBtn,false);
            }
            // Down from the slider always lands on the pause button, whatever the layout.
            SAFFocusMgr.GetInstance().SetNextItemRule(this.slider, View.FocusDirection.Down, this.pauseiconBtn, false);
        }

        /// <summary>
        /// Lets Up from any button reach the slider only while the player reports that seeking is
        /// available. Otherwise the Up rules are cleared, so a non-seekable track cannot focus the
        /// slider from the buttons. It must run after RenderView and must be called again when seek
        /// availability changes.
        /// </summary>
        public void SetSliderFocusRule()
        {
            // Without these rules Up follows the focus manager's default search. ClearNextItemRule
            // removes any rule set earlier for the same track.
            if (SealPlayer.IsSeekAvailable() == true)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(this.preiconBtn, View.FocusDirection.Up, this.slider, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.pauseiconBtn, View.FocusDirection.Up, this.slider, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.nexticonBtn, View.FocusDirection.Up, this.slider, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.screeniconBtn, View.FocusDirection.Up, this.slider, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.shuffleiconBtn, View.FocusDirection.Up, this.slider, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(this.repeaticonBtn, View.FocusDirection.Up, this.slider, false);
            }
            else
            {
                Logger.E("[PlayView] slider seek not avaliable");
                SAFFocusMgr.GetInstance().ClearNextItemRule(this.preiconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(this.pauseiconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(this.nexticonBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(this.screeniconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(this.shuffleiconBtn, View.FocusDirection.Up);
                SAFFocusMgr.GetInstance().ClearNextItemRule(this.repeaticonBtn, View.FocusDirection.Up);
            }
        }
        /// <summary>
        /// Speaks the position when the slider gains focus, built from curTime and totalTime. The
        /// sender must be a Slider, otherwise it returns without speaking.
        /// </summary>
        private void sliderFocusGained(object sender, EventArgs e)
        {
            Slider slider = sender as Slider;
            if (slider == null)
            {
                Logger.E("[PlayView]sliderFocusGained slider is null, return");
                return;
            }

            // Unlike progressKeyEvent, this passes the real total, so the spoken text can include
            // both values.
            string voiceText = MusicPlayerUtility.Instance.GetSliderVoiceText(curTime, totalTime);
            Logger.E("[PlayView] sliderFocusGained voiceText :" + voiceText);
            Tts.Play(voiceText);
        }

        /// <summary>
        /// Speaks the focused button's tooltip followed by the localized "button" word. On the
        /// first focus in the session the track title is spoken first.
        /// </summary>
        private void buttonFocusGained(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
            {
                Logger.E("[PlayView]Button_FocusGained button is null, return");
                return;
            }
            else if (button.TooltipsText != null)
            {
                Logger.E("--------------[PlayView]Button_FocusGained button.TooltipsText = " + button.TooltipsText);
                // The tooltip text doubles as the spoken label, which is why every path that
                // changes the pause button's icon also changes its TooltipsText.
                string tmpVoiceText = button.TooltipsText + TextResources.TextResources.Resources.TV_SID_BUTTON; 
                // For example, if the first focus lands on pause, the speech is the title, a
                // comma, then the pause label and "button". Later focus changes speak only the
                // label and the word.
                if(firstEnter == true)
                {

                    tmpVoiceText = this.title + "," + tmpVoiceText;
                    this.firstEnter = false;
                }
                Tts.Play(tmpVoiceText);
            }
        }
        
        /// <summary>
        /// Handler for EventTypeHighcontrastChange. It ignores the payload and re-reads the
        /// setting.
        /// </summary>
        public void onHighContrast(object o)
        {
            HighContrast();
        }
        
        /// <summary>
        /// Reads the accessibility high-contrast Vconf integer. Any non-zero value hides the
        /// background image and gives the two strips solid dark colours. Zero restores the image
        /// and makes the strips fully transparent. It does nothing while the views are missing.
        /// </summary>
        public void HighContrast()
        {
            float[] rgba = new float[4];
            int isHighContrast;

            // isHighContrast is an out parameter. The returned status code is not checked, so the
            // branch depends on whatever value GetInt leaves.
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out isHighContrast);
            Logger.E("PlayView AppFrameWork highContrast = " + isHighContrast);
            // GetHighContrast turns a hex colour and a 0 to 255 alpha into four floats, used here
            // as red, green, blue and alpha.
            if(isHighContrast != 0)
            {
                // The check covers musicPlayView and bgImage, but the strips are the ones being
                // coloured. All of them are created together in RenderView.
                if(this.musicPlayView != null && this.bgImage!=null)
                {
                    this.bgImage.Opacity = 0.0f;
                    rgba = MyContentsUtility.GetInstance().GetHighContrast("#363636", 255);
                    this.progress_area.BackgroundColor = new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
                    rgba = MyContentsUtility.GetInstance().GetHighContrast("#262626", 255);
                    this.button_area.BackgroundColor = new Color(rgba[0], rgba[1], rgba[2], rgba[3]);                  
                }
            }
            else {
                // Alpha 0 makes both strips fully transparent, so only the background image shows.
                if(this.bgImage!=null)
                {
                    this.bgImage.Opacity = 1.0f;
                    rgba = MyContentsUtility.GetInstance().GetHighContrast("#000000", 0);
                    this.progress_area.BackgroundColor = new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
                    rgba = MyContentsUtility.GetInstance().GetHighContrast("#000000", 0);
                    this.button_area.BackgroundColor = new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
                }
            }
        }

        #endregion

        #region Event CallBack
        /// <summary>
        /// Sets whether the previous and next buttons are enabled from the playing index, curTime,
        /// the repeat and shuffle modes, and the list length. It also shows or hides the screen
        /// button by device type. It dereferences screeniconBtn, so it needs RenderView to have
        /// run.
        /// </summary>
        private void updateButton()
        {
            int index = playViewModel.GetPlayingIndex();
            bool isBD = MyContentsUtility.GetInstance().IsBdDevice();
            // The screen button's visibility is set again on each call, keeping the BD rule after
            // other code shows or hides it.
            if (isBD)
            {
                this.screeniconBtn.Hide();
            }
            else
            {
                this.screeniconBtn.Show();
            }
            // HasBody guards against a button whose native part is gone. It is checked as well as
            // null.
            bool hasside1 = this.preiconBtn != null && this.preiconBtn.HasBody();
            if (hasside1)
            {
                // Previous is disabled only on the first track, in the first 3 s, with repeat off
                // or one and shuffle off. For example, index 0, curTime 2000, RepeatMode "one",
                // ShuffleMode "false" disables it. At curTime 4000 the same state enables it,
                // because a press then restarts the track.
                bool temp = (this.curTime < 3000 && (this.appConfig.RepeatMode == "off" || this.appConfig.RepeatMode == "one") && index == 0 && this.appConfig.ShuffleMode == "false");
                if (temp)
                {
                    Logger.E("[PlayView]updateButton preiconBtn disable");
                    this.preiconBtn.StateEnable = false;
                }
                else
                {
                    Logger.E("[PlayView]updateButton preiconBtn enable");
                    this.preiconBtn.StateEnable = true;
                }
            }
            else
            {
                Logger.E("[PlayView]preiconBtn is null");
            }

            bool hasside2 = nexticonBtn != null && nexticonBtn.HasBody();
            if (hasside2)
            {
                // With no list, the next button keeps whatever state it had.
                bool temp1 = (Collection == null);
                if (temp1)
                {
                    Logger.E("[PlayView]updateButton Collection is null:");
                }
                else
                {
                    Logger.E("[PlayView]updateButton Collection.Count:" + Collection.Count);
                    // Next is disabled on the last entry when repeat is off or one and shuffle is
                    // off. For example, with 10 items and index 9 it is disabled. With RepeatMode
                    // "all" or shuffle on it stays enabled.
                    if ((this.appConfig.RepeatMode == "off" || this.appConfig.RepeatMode == "one") &&
                       index == Collection.Count - 1 && this.appConfig.ShuffleMode == "false")
                    {
                        Logger.E("[PlayView]updateButton nexticonBtn disable");
                        this.nexticonBtn.StateEnable = false;
                    }
                    else
                    {
                        Logger.E("[PlayView]updateButton nexticonBtn enable");
                        this.nexticonBtn.StateEnable = true;
                    }
                }
            }
            else
            {
                Logger.E("[PlayView]nexticonBtn is null");
            }
        }

        /// <summary>
        /// Handler for ShowToast, also called directly for "SEEK". It shows a centred toast for
        /// "FIRST", "LAST" or "SEEK" and speaks the same text. Other type values leave the label
        /// text unset. A non-string payload throws at the cast.
        /// </summary>
        private void showToast(object o)
        {
            Logger.E("[PlayView]showToast start");
            string type = (string)o;
            Logger.E("[PlayView]showToast type: " + type);

            // The previous toast is removed from the default layer and disposed first, so quick
            // repeat calls replace the toast instead of stacking.
            if (this.toastPopup != null)
            {
                Logger.E("[PlayView] dispose toastPopup!");
                Tizen.NUI.Window.Instance.GetDefaultLayer().Remove(this.toastPopup);
                this.toastPopup.Dispose();
                this.toastPopup = null;
            }

            // A new label is created on each call and only its natural size and text are used. The
            // one it replaces is not disposed here, only the latest one in DestroyView.
            this.tempText = new SAFTextLabel();
            this.tempText.PointSize = 30.0f;
            this.tempText.FontFamily = "QuavilorOneUI_400";
            // Unknown type strings fall to default and keep the label's initial text.
            switch (type)
            {
                case "FIRST":
                    this.tempText.Text = TextResources.TextResources.Resources.TV_SID_THIS_FIRST_FILE;
                    break;

                case "LAST":
                    this.tempText.Text = TextResources.TextResources.Resources.TV_SID_THIS_LAST_FILE;
                    break;

                case "SEEK":
                    this.tempText.Text = TextResources.TextResources.Resources.COM_SID_NOT_AVAILABLE;
                    break;

                default:
                    break;
            }
            // The toast is 60 px wider than the text on each side. For example, a natural width of
            // 400 gives toastWidth 520.
            int toastWidth = this.tempText.NaturalSize2D.Width + 120;
            this.toastPopup = new ToastPopup("C_PopupToast_White");
            this.toastPopup.PositionUsesPivotPoint = false;
            this.toastPopup.ParentOrigin = ParentOrigin.TopLeft;
            this.toastPopup.PivotPoint = PivotPoint.Center;
            this.toastPopup.Text = this.tempText.Text;
            this.toastPopup.Size2D = new Size2D(toastWidth, 130);
            // With PositionUsesPivotPoint false, x is the left edge. (1920 - 520) / 2 = 700
            // centres a 520 px toast on a 1920 px wide layer, at y 480.
            this.toastPopup.Position = new Position((float)((1920 - toastWidth) / 2d), 480, 0);
            Tizen.NUI.Window.Instance.GetDefaultLayer().Add(this.toastPopup);
            this.toastPopup.RaiseToTop();
            this.toastPopup.EnlargeType = EnlargeType.NoEnlarge;
            Logger.E("[PlayView]showToast tempObj toastPopup.EnlargeType: " + this.toastPopup.EnlargeType);
            // The toast closes on its own after the 3000 value given to Show.
            this.toastPopup.Show(3000, false);
            Tts.Play(this.tempText.Text);
        }

        /// <summary>
        /// Seeks sec seconds back or forward from curTime for the named key and announces the
        /// target position. It does nothing while seekFlag is false. The target is clamped near the
        /// ends, and a successful seek blocks more seeks until SetSeekFlag(true) is called.
        /// </summary>
        private void progressKeyEvent(string keyname, int sec)
        {
            Logger.E("[PlayView]get in the progressKeyEvent "+sec);
            Logger.E("[PlayView]CurrentTime " + this.curTime + " TotalTime " + this.totalTime);

            // The block is set by a successful SeekTo below. Only SetSeekFlag clears it.
            if (this.seekFlag == false)
            {
                Logger.E("[PlayView] seek block! ");
                return;
            }

            int seekTime = 0;
            // Back seeks that would go below zero go to 1000 ms. For example, curTime 5000 with
            // sec 10 gives -5000, which is replaced by 1000.
            if (keyname.Equals("Left") || keyname.Equals("XF86AudioRewind"))
            {
                seekTime = this.curTime - sec * 1000;
                if (seekTime < 0)
                {
                    seekTime = 1000;
                }
            }
            else if (keyname.Equals("Right") || keyname.Equals("XF86AudioNext"))
            {
                // Forward seeks past the end stop 1 s short. For example, total 180000 and curTime
                // 175000 give 185000, which is clamped to 179000. A target of exactly 180000 is
                // not clamped.
                seekTime = this.curTime + sec * 1000;
                if (seekTime > totalTime)
                {
                    seekTime = totalTime - 1000;
                }
            }
            Logger.E("[PlayView]seektime " + seekTime);

            // Other key names leave seekTime at 0, which seeks to the start. The callers in this
            // class pass only the four names matched above.
            bool ret = SealPlayer.SeekTo(seekTime);
            Logger.E("[PlayView]seekto " + ret.ToString());

            // A failed seek leaves seekFlag true, so the user can try again at once.
            if (ret==true)
            {
                seekFlag = false;
            }
            
            // A total of 0 is passed here, unlike in sliderFocusGained. The spoken target is the
            // requested time, not a position read back from the player.
            string voiceText = MusicPlayerUtility.Instance.GetSliderVoiceText(seekTime, 0);
            Logger.E("[PlayView] progressKeyEvent voiceText " + voiceText);
            Tts.Play(voiceText);
        }

        /// <summary>
        /// Key handler on the slider. Left and Right presses seek 10 s through progressKeyEvent. It
        /// returns false every time, so the key still goes on to the normal focus and key handling.
        /// </summary>
        private bool SliderOnKeyPressed(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("Slider OnKeyPressed keyName = " + e.Key.KeyPressedName);
                // Only the key-down state of Left and Right is acted on. Key-up events and other
                // keys pass through with no effect.
                if (e.Key.KeyPressedName.Equals("Left") || e.Key.KeyPressedName.Equals("Right"))
                {
                    Logger.E("OnKeyPressed keyName = " + e.Key.KeyPressedName);
                    progressKeyEvent(e.Key.KeyPressedName, 10);
                }
            }
            // Returning false means not consumed. onKeyPressedEvent also returns false for Left
            // and Right, so focus navigation still happens.
            return false;
        }

        /// <summary>
        /// Key dispatcher for the player screen. Back and Stop exit. Info opens a details popup.
        /// Media keys seek, skip, play or pause. Left and Right on the edge repeat button hand
        /// focus to the grid. It returns true for keys it handles and for non-down events, and
        /// false for Left, Right and unknown keys so other handlers still get them.
        /// </summary>
        public bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[PlayView@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                // Back and Stop both record RETURN_KEY in the status machine before asking the
                // player to exit.
                if (e.Key.KeyPressedName == "XF86Back" || e.Key.KeyPressedName == "XF86AudioStop")
                {
                    MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.RETURN_KEY);
                    EventMediator.Trigger("ExitMusicplayer");
                }
                else if (e.Key.KeyPressedName == "XF86Info")
                {
                    Logger.E("OnKeyPressed Info key pressed!");
                    // A missing index (-1) falls back to 0, so the popup shows the first list
                    // entry.
                    int index = playViewModel.GetPlayingIndex();
                    if (index < 0)
                    {
                        Logger.E("OnKeyPressed index < 0 !");
                        index = 0;
                    }
                    if (this.Collection != null)
                    {
                        // The entry must be a ContentBaseModel. Its ItemData provides the fields
                        // for the popup.
                        ContentBaseModel contentBaseModel = (ContentBaseModel)this.Collection[index];
                        if (contentBaseModel != null)
                        {
                            ContentModel musicItem = contentBaseModel.ItemData;
                            Logger.E("OnKeyPressed XF86Info totalTime = " + totalTime);
                            string totalTimeText = MusicPlayerUtility.Instance.GetTimeString(totalTime);
                            Logger.E("OnKeyPressed XF86Info totalTimeText = " + totalTimeText);
                            // The measured duration from DurationDone is written back into the
                            // item, so the popup shows the player's value instead of the stored
                            // one.
                            musicItem.Duration = totalTime;
                            Logger.E("OnKeyPressed XF86Info musicItem.Duration = " + musicItem.Duration);
                            JsonData tmp = new JsonData();
                            tmp["Title"] = musicItem.ContentTitle;
                            tmp["Artist"] = musicItem.Artist;
                            tmp["Album"] = musicItem.Album;
                            tmp["Genre"] = musicItem.Genre;
                            tmp["Duration"] = MusicPlayerUtility.Instance.GetTimeString(musicItem.Duration);
                            tmp["LastSaved"] = MusicPlayerUtility.Instance.GetDateString(musicItem.Lastsaved);
                            tmp["Format"] = musicItem.Format;
                            tmp["Size"] = MusicPlayerUtility.Instance.convertSizeToText(musicItem.Size);
                            Logger.E("OnKeyPressed XF86Info tmp[Duration] = " + tmp["Duration"]);
                            // The popup is anchored by the focused view's Name. With nothing
                            // focused, no popup is shown.
                            if (SAFFocusMgr.GetInstance().GetFocus() != null)
                            {
                                MusicPlayerUtility.Instance.ShowInfoPopup(MusicPlayerUtility.Instance.BgViewInstance, SAFFocusMgr.GetInstance().GetFocus().Name, tmp);
                            }
                        }
                    }
                }
                else if (e.Key.KeyPressedName == "XF86AudioNext")
                {
                    // Fast-forward and rewind seek 10 s when the track allows it. Otherwise they
                    // show the "not available" toast.
                    if(SealPlayer.IsSeekAvailable() == true)
                    {
                        progressKeyEvent(e.Key.KeyPressedName, 10);
                    }
                    else
                    {
                        Logger.E("[PlayView] XF86AudioNext seek not available,show toast");
                        showToast("SEEK");
                    }

                }
                else if (e.Key.KeyPressedName == "XF86AudioRewind")
                {
                    if(SealPlayer.IsSeekAvailable() == true)
                    {
                        progressKeyEvent(e.Key.KeyPressedName, 10);
                    }
                    else
                    {
                        Logger.E("[PlayView] XF86AudioRewind seek not available,show toast");
                        showToast("SEEK");
                    }
                }
                else if (e.Key.KeyPressedName == "XF86NextChapter")
                {
                    Logger.E("[PlayView] XF86NextChapter!");

                    // The same as exeNextBtnCmd, except that no KPI log or content-panel state
                    // change is made.
                    writePlayStatusBD("SKIP_FORWARD");

                    // On failure the request is kept in waitcontent, and onPlayNext retries when
                    // MusicPlayerDataReady fires.
                    if (playViewModel.PlayingNext(true)== false)
                    {
                        waitcontent = true;
                        Logger.E("[PlayView] onKeyPressedEvent wait content data");
                    }else{
                        //update recordicon
                        this.recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                    }
                }
                else if (e.Key.KeyPressedName == "XF86PreviousChapter")
                {
                    Logger.E("[PlayView] XF86PreviousChapter!");
                    writePlayStatusBD("SKIP_REVERSE");

                    // After 3 s, previous restarts the current track by setting the same index
                    // again. Otherwise it goes to the previous track, and failure ends playback.
                    // For example, curTime 3500 restarts and curTime 2500 steps back.
                    if (this.curTime > 3000)
                    {
                        Logger.E("[PlayView] exePreBtnCmd curTime > 3000!");
                        int musicIndex = playViewModel.GetPlayingIndex();
                        // Setting the index the player is already on is how a restart is
                        // requested.
                        playViewModel.SetPlayingIndex(musicIndex);
                        this.recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                    }
                    else
                    {
                        if (playViewModel.PlayingPrev(true)==false)
                        {
                            MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.MUSIC_PLAY_FINISH);
                            EventMediator.Trigger("ExitMusicplayer");
                        }else{
                        //update recordicon
                            this.recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                        }
                    }
                }
                else if (e.Key.KeyPressedName == "XF863XSpeed" || e.Key.KeyPressedName == "XF86AudioPlay")
                {
                    // Resume and Pause are sent without checking the current state. The icon
                    // helpers then set flagPlay and the published status to match.
                    SealPlayer.Resume();
                    UpdateButtonPlayIcon();
                }
                else if (e.Key.KeyPressedName == "XF86AudioPause")
                {
                    SealPlayer.Pause();
                    updateButtonPauseIcon();
                }
                else if (e.Key.KeyPressedName == "XF86PlayBack")
                {
                    Logger.E("[PlayView] XF86PlayBack!");
                    // The toggle key pauses when the state is 3 and resumes when it is 4 or 1, as
                    // the inline comments label them. Any other state is left alone.
                    int state = SealPlayer.GetPlayerState();
                    if (state == 3 /*SealPlayer.Status.Playing*/ )
                    {
                        SealPlayer.Pause();
                        updateButtonPauseIcon();
                    }
                    else if (state == 4 /*SealPlayer.Status.Paused*/ 
                             || state == 1 /*SealPlayer.Status.Ready*/ )
                    {
                        SealPlayer.Resume();
                        UpdateButtonPlayIcon();
                    }
                }
                else if (e.Key.KeyPressedName == "Right")
                {
                    // Reaching past the outer end of the row means passing the repeat button in
                    // the key's direction, because repeat is rightmost normally and leftmost when
                    // reversed.
                    if (SAFFocusMgr.GetInstance().GetFocus() != null)
                    {
                        if (SAFFocusMgr.GetInstance().GetFocus().Name == "repeaticon" && !Global.GetInstance().IsReversed)
                        {
                            //move focus to gridview
                            Logger.E("[PlayView]set list focus");
                            EventMediator.Trigger("SetGridListViewIndex");
                        }
            
                    }
                    // Returning false lets the focus manager still apply the Left and Right rules
                    // from setButtonFocusRule.
                    return false;
                }
                else if (e.Key.KeyPressedName == "Left")
                {
                    if (SAFFocusMgr.GetInstance().GetFocus() != null)
                    {
                        if (SAFFocusMgr.GetInstance().GetFocus().Name == "repeaticon" && Global.GetInstance().IsReversed)
                        {
                            //move focus to gridview
                            Logger.E("[PlayView]set list focus");
                            EventMediator.Trigger("SetGridListViewIndex");
                        }
            
                    }
                    return false;
                }
                   
                else
                {
                    // Unknown keys are not consumed, so handlers further up still see them.
                    Logger.E("[PlayView] not handle!");
                    return false;
                }
            }
            // Reached by handled down keys and by every key-up event, which are all reported as
            // consumed.
            return true;
        }

        /// <summary>
        /// Writes PLAY or PAUSE to the BD status from the live player state (3 or 4 as used in the
        /// PlayBack branch), after releasing Timer. Other states write nothing.
        /// </summary>
        public void updatePlayStatusBD(object obj)
        {
            Logger.E("[MusicPlayerView] updatePlayStatusBD");

            // The Timer field is released and cleared before anything else, so it is not kept
            // after this runs.
            if (this.Timer != null)
            {
                this.Timer.Dispose();
                this.Timer = null;
            }
            // The player is queried instead of flagPlay, so the written value follows the real
            // state even if the UI flag has fallen behind.
            int state = SealPlayer.GetPlayerState();
            if (state == 3)
            {
                this.writePlayStatusBD("PLAY");
            }
            if (state == 4)
            {
                this.writePlayStatusBD("PAUSE");
            }
        }

        /// <summary>
        /// Writes a status word (PLAY, PAUSE, SKIP_FORWARD, SKIP_REVERSE) to the oled_text Vconf
        /// key. It does this only on BD devices and returns at once on others.
        /// </summary>
        private void writePlayStatusBD(string playStatus)
        {
            Logger.E("[MusicPlayerView] writePlayStatusBD playing:" + playStatus);
            // The device check is done here, so every caller can call this without checking the
            // device.
            if (!MyContentsUtility.GetInstance().IsBdDevice())
            {
                Logger.E("[MusicPlayerView] writePlayStatusBD It is not BD device return playing:" + playStatus);
                return;
            }
            // The Vconf return code is stored but not checked, so a failed write goes unnoticed.
            int res = Vconf.SetString("memory/system/oled_text", playStatus);
        }

        /// <summary>
        /// The same pattern as updatePlayStatusBD, but for the playing-info JSON. It releases
        /// PlayerTimer, then publishes playing for state 3 and not playing for state 4.
        /// </summary>
        public void updateMusicPlayerStatus(object obj)
        {
            Logger.E("[MusicPlayerView] updateMusicPlayerStatus");

            if (this.PlayerTimer != null)
            {
                this.PlayerTimer.Dispose();
                this.PlayerTimer = null;
            }
            int state = SealPlayer.GetPlayerState();

            if (state == 3)
            {
                this.writeMusicPlayerStatus(true);
            }
            if (state == 4)
            {
                this.writeMusicPlayerStatus(false);
            }
        }

        /// <summary>
        /// Publishes a JSON object with a "player" member to the content_playing_info Vconf key.
        /// When playing, it fills in the source type, the current item's name and date, and the
        /// media type. When not playing, it sets is_playing to "no" and blanks those fields. A
        /// failed write is caught and logged.
        /// </summary>
        public void writeMusicPlayerStatus(bool playing)
        {
            Logger.E("writeMusicPlayerStatus set  content_playing_info playing: " + playing.ToString());
            string strValue;
            JsonData playerObj; 
            string sourceType = LaunchParamters.GetInstance().DeviceTypeValue;
            // USB_PVR is reported as plain USB, so readers of this key see one USB type.
            if (sourceType == "USB_PVR")
            {
                sourceType = "USB";
            }
            string itemName = "";
            long date = 0;

            // The item comes from the list at the playing index. With no index (-1), the title and
            // lastsaved saved by RenderView are used.
            if(this.playViewModel != null)
            {
                int index = this.playViewModel.GetPlayingIndex();
                if (index != -1)
                {
                    // The list is indexed here without a null check, so this path depends on
                    // UpdateView having given a list that covers the index.
                    ContentBaseModel contentBaseModel = (ContentBaseModel)this.Collection[index];
                    ContentModel musicItem = contentBaseModel.ItemData;
                    itemName = musicItem.ContentTitle;
                    date = musicItem.Lastsaved;
                }
                else
                {
                    itemName = this.title;
                    date = this.lastsaved;
                }
            }

            // For example, a playing USB track gives is_playing "yes", media_type "music" and the
            // date string from GetDateString.
            if (playing)
            {
                playerObj = new JsonData();
                playerObj["player"] = new JsonData();
                playerObj["player"]["app_name"] = "My Content Music Player";
                playerObj["player"]["source_type"] = sourceType;
                playerObj["player"]["is_playing"] = "yes";
                playerObj["player"]["content_name"] = itemName;
                playerObj["player"]["media_type"] = "music";
                playerObj["player"]["date"] = MusicPlayerUtility.Instance.GetDateString(date);
            }
            else
            {
                // In the not-playing form, only app_name and source_type keep values. The item
                // fields are left empty.
                playerObj = new JsonData();
                playerObj["player"] = new JsonData();
                playerObj["player"]["app_name"] = "My Content Music Player";
                playerObj["player"]["source_type"] = sourceType;
                playerObj["player"]["is_playing"] = "no";
                playerObj["player"]["content_name"] = "";
                playerObj["player"]["media_type"] = "";
                playerObj["player"]["date"] = "";
            }
            // LitJson's ToJson turns the nested object into the string stored in Vconf.
            strValue = playerObj.ToJson();

            Logger.E("writeMusicPlayerStatus set  content_playing_info strValue:" + strValue);
            try
            {
                // Only this write is inside the try. Building the JSON above is not guarded.
                int res = Vconf.SetString("memory/iot/thing/content_playing_info", strValue);
            }
            catch (Exception e)
            {
                Logger.E("[writeMusicPlayerStatus set content_playing_info e: " + e);
            }
        }
        /// <summary>
        /// Handler for BixbyUpdatePlaymode. The string command sets repeat or shuffle, or skips,
        /// steps back or restarts. Unlike the button handlers, it does not speak, log to KPI or
        /// notify the content panel. Unknown strings do nothing.
        /// </summary>
        private void onBixbyUpdatePlayMode(object o)
        {
            String type = (string)o;
            Logger.E("[PlayView]onBixbyUpdateMode type = " + type);

            // Each mode case saves the setting, updates the icon and re-checks the edge buttons,
            // because the mode changes their rules.
            switch (type)
            {
                case "RepeatOne":
                    this.appConfig.RepeatMode = "one";
                    this.appConfig.Save();
                    this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
                    updateButton();
                    break;

                case "RepeatAll":
                    this.appConfig.RepeatMode = "all";
                    this.appConfig.Save();
                    this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
                    updateButton();
                    break;

                case "RepeatOff":
                    this.appConfig.RepeatMode = "off";
                    this.appConfig.Save();
                    this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
                    updateButton();
                    break;
                case "ShuffleOn":

                    this.appConfig.ShuffleMode = "true";
                    this.appConfig.Save();
                    this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
                    updateButton();
                    break;

                case "ShuffleOff":
                    this.appConfig.ShuffleMode = "false";
                    this.appConfig.Save();
                    this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
                    updateButton();
                    break;

                // Any open popup is hidden before navigating. If there is no previous or next
                // entry, the player finishes and exits instead of waiting for data.
                case "PlayPrevious":
                    EventMediator.Trigger("HidePopup");
                    if (playViewModel.PlayingPrev(true)==false)
                    {
                        MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.MUSIC_PLAY_FINISH);
                        EventMediator.Trigger("ExitMusicplayer");
                    }else{
                    //update recordicon
                        this.recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                    }
                    break;

                case "PlayNext":
                    EventMediator.Trigger("HidePopup");
                    
                    if (playViewModel.PlayingNext(true)==false)
                    {
                        MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.MUSIC_PLAY_FINISH);
                        EventMediator.Trigger("ExitMusicplayer");
                    }else{
                    //update recordicon
                        this.recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                    }
                    break;

                // Restarts the current track in the same way as previous after 3 s, by setting the
                // playing index to itself.
                case "Restart":
                    int musicIndex = playViewModel.GetPlayingIndex();
                    playViewModel.SetPlayingIndex(musicIndex);
                    this.recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                    break;

            }

        }
        /// <summary>
        /// Handler for ChangePlayModeVoiceCmd. The payload is compared with localized UID strings.
        /// Explicit commands set a mode directly, while plain "repeat" and "shuffle" cycle or
        /// toggle. A picture-off command calls SealStaticApi.SetPictureOff. updateButton runs at
        /// the end even if nothing matched.
        /// </summary>
        private void onVoiceCommandChangePlayMode(object o)
        {
            String type = (string)o;
            Logger.E("[PlayView]onGlobalCommandUpdatePlayMode type = " + type);

            // Equals is case-sensitive, so the payload must match the resource text exactly.
            if (type.Equals(TextResources.TextResources.Resources.UID_REPEAT_ONE))
            {
                this.appConfig.RepeatMode = "one";
                this.appConfig.Save();
                this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode Repeat one");
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_REPEAT_ALL))
            {
                this.appConfig.RepeatMode = "all";
                this.appConfig.Save();
                this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode  Repeat all");
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_REPEAT_OFF_2))
            {
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode  Repeat off");
                this.appConfig.RepeatMode = "off";
                this.appConfig.Save();
                this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_REPEAT))
            {
                // The plain repeat command follows the button's cycle: off to all, all to one, one
                // to off. Any value other than "one" or "all" counts as off.
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode  Repeat");
                if (this.appConfig.RepeatMode == "one")
                {
                    this.appConfig.RepeatMode = "off";
                    this.appConfig.Save();
                    this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
                }
                else if (this.appConfig.RepeatMode == "all")
                {
                    this.appConfig.RepeatMode = "one";
                    this.appConfig.Save();
                    this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
                }
                else
                {
                    this.appConfig.RepeatMode = "all";
                    this.appConfig.Save();
                    this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
                }
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_SHUFFLE))
            {
                // The plain shuffle command toggles. Any value other than "true" counts as off and
                // becomes "true".
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode Shuffle button");
                if (this.appConfig.ShuffleMode == "true")
                {
                    this.appConfig.ShuffleMode = "false";
                    this.appConfig.Save();
                    this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
                }
                else
                {
                    this.appConfig.ShuffleMode = "true";
                    this.appConfig.Save();
                    this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
                }
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode ShuffleMode: " + this.appConfig.ShuffleMode);
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_TURN_ON_SHUFFLE))
            {
                this.appConfig.ShuffleMode = "true";
                this.appConfig.Save();
                this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode Shuffle On");
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_TURN_OFF_SHUFFLE))
            {
                this.appConfig.ShuffleMode = "false";
                this.appConfig.Save();
                this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode Shuffle off");
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_PICTURE_OFF))
            {
                // Picture off changes no mode. The updateButton call below still runs.
                SealStaticApi.SetPictureOff();
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode picture off");
            }
            // Runs after every branch, because the repeat and shuffle modes decide whether
            // previous and next are enabled.
            updateButton();
            Logger.E("[PlayView]onGlobalCommandUpdatePlayMode end");

        }

        /// <summary>
        /// Moves the UI into the playing state. The centre button shows pause with matching tooltip
        /// and voice text, the state icon shows play, flagPlay is set to true, and the BD status,
        /// playing-info JSON and equalizer event are published. It does not start playback itself;
        /// callers call SealPlayer.Resume first.
        /// </summary>
        public void UpdateButtonPlayIcon()
        {
            this.pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
            this.pauseiconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PAUSE;
            ControlVoiceText.SetVoiceText(this.pauseiconBtn, this.pauseiconBtn.TooltipsText);
            recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            // flagPlay decides the next exePauseBtnCmd branch, so it must change with the icon.
            flagPlay = true;
            writePlayStatusBD("PLAY");
            writeMusicPlayerStatus(true);
            // The bool payload tells equalizer listeners whether playback is running.
            EventMediator.Trigger("UpdateEqualizer",true);
        }

        /// <summary>
        /// The opposite of UpdateButtonPlayIcon. The centre button offers play, the state icon
        /// shows pause, flagPlay becomes false, and paused or not-playing status is published. The
        /// caller must already have paused the player.
        /// </summary>
        private void updateButtonPauseIcon()
        {
            this.pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_play.png";
            this.pauseiconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PLAY;
            ControlVoiceText.SetVoiceText(this.pauseiconBtn, this.pauseiconBtn.TooltipsText);
            recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_pause.png");
            flagPlay = false;
            writePlayStatusBD("PAUSE");
            writeMusicPlayerStatus(false);
            EventMediator.Trigger("UpdateEqualizer",false);
        }

        #endregion

        #region Button CallBack
        /// <summary>
        /// Previous command. It logs KPI and the BD skip word. After 3 s it restarts the track.
        /// Otherwise it steps back, and if that fails playback finishes and the player exits. The
        /// content panel is then always sent PREVTOSTART at position 0, even after an exit.
        /// </summary>
        private void exePreBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[PlayView] exePreBtnCmd!");

            string description = "MP_PREV";
            string desId = "EV302";
            string detail = "";
            //KPI Log
            KpiLogger.Instance.Send(description, desId, detail);

            // This write is made before the index changes, so BD devices show the skip even if the
            // player then exits.
            writePlayStatusBD("SKIP_REVERSE");

            // The 3000 ms limit matches updateButton, which enables previous on the first track
            // only after 3 s, when a press restarts it.
            if (curTime > 3000)
            {
                Logger.E("[PlayView] exePreBtnCmd curTime > 3000!");
                int musicIndex = playViewModel.GetPlayingIndex();
                
                playViewModel.SetPlayingIndex(musicIndex);
                this.recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            }
            else
            {
                // A failed step back ends the session, while a failed step forward only waits for
                // data.
                if (playViewModel.PlayingPrev(true)==false)
                {
                    MyContentsStatusMachine.ChangeStatus(StatusMachine_Action.MUSIC_PLAY_FINISH);
                    EventMediator.Trigger("ExitMusicplayer");
                }else{
                //update recordicon
                    this.recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                }
            }
            // PreToStart
            ContentPanelController.GetInstance().SetPlaybackState((int)ContentPanelController.PLAYBACK_STATE_TYPE.PREVTOSTART, 0);
        }

        /// <summary>
        /// Play and pause toggle driven by flagPlay. It pauses or resumes SealPlayer, flips the
        /// button through the icon helpers, tells the content panel the new state at curTime, and
        /// speaks the label the button now shows.
        /// </summary>
        private void exePauseBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[PlayView] exePauseBtnCmd!");

            string description = "MP_PP";
            string desId = "EV303";
            string detail = "";
            //KPI Log
            KpiLogger.Instance.Send(description, desId, detail);

            // flagPlay true means playing, so this press pauses. onContentPanelAction depends on
            // this toggle when it calls in for Play or Pause.
            if (flagPlay)
            {
                Logger.E("[PlayView] pause!");

                SealPlayer.Pause();

                updateButtonPauseIcon();

                // The spoken text names the action now offered. After a pause the button reads
                // "play", followed by the button word.
                voiceText = TextResources.TextResources.Resources.COM_SID_PLAY + TextResources.TextResources.Resources.TV_SID_BUTTON;
                // Pause
                ContentPanelController.GetInstance().SetPlaybackState((int)ContentPanelController.PLAYBACK_STATE_TYPE.PAUSE, curTime);

            }
            else
            {
                Logger.E("[PlayView] resume!");
                SealPlayer.Resume();
                UpdateButtonPlayIcon();

                voiceText = TextResources.TextResources.Resources.COM_SID_PAUSE + TextResources.TextResources.Resources.TV_SID_BUTTON;
                // resume
                ContentPanelController.GetInstance().SetPlaybackState((int)ContentPanelController.PLAYBACK_STATE_TYPE.PLAYING, curTime);
            }
            Logger.E("exePauseBtnCmd voiceText: " + voiceText);
            Tts.Play(voiceText);
        }

        
        /// <summary>
        /// Next command. It logs KPI and the BD skip word and advances. If PlayingNext fails, the
        /// request is kept in waitcontent for onPlayNext instead of exiting. The content panel is
        /// sent NEXTTOPLAY at 0 in both cases.
        /// </summary>
        private void exeNextBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[PlayView] exeNextBtnCmd!");
            string description = "MP_NEXT";
            string desId = "EV304";
            string detail = "";
            //KPI Log
            KpiLogger.Instance.Send(description, desId, detail);

            writePlayStatusBD("SKIP_FORWARD");

            // The recordicon image is reset only when the move succeeded. A pending request leaves
            // it unchanged until onPlayNext runs.
            if (playViewModel.PlayingNext(true)== false)
            {
                waitcontent = true;
                Logger.E("[PlayView] exeNextBtnCmd wait content data");
            }else{
            //update recordicon
                this.recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            } 
            // next to play
            ContentPanelController.GetInstance().SetPlaybackState((int)ContentPanelController.PLAYBACK_STATE_TYPE.NEXTTOPLAY, 0);
            Logger.E("[PlayView] notify content panel to move to next status end");
        }

        /// <summary>
        /// Screen button. It logs KPI and turns the picture off through SealStaticApi while audio
        /// continues. No UI state here changes.
        /// </summary>
        private void exeScreenBtnCmd(object sender, CommandEventArgs e)
        {
            string description = "SCREEN_MUTE";
            string desId = "EV301";
            string detail = "";
            //KPI Log
            KpiLogger.Instance.Send(description, desId, detail);

            Logger.E("[PlayView] exeScreenBtnCmd!");
            // Nothing in this class turns the picture back on.
            SealStaticApi.SetPictureOff();
        }

        /// <summary>
        /// Toggles shuffle between "true" and "false". It saves the setting, swaps the icon, tells
        /// the content panel, speaks the result, logs KPI with on or off detail, and re-checks the
        /// edge buttons.
        /// </summary>
        private void exeShuffleBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[PlayView] exeShuffleBtnCmd!");
            string description = "";
            // Only the exact string "true" counts as on, so an unset or unknown value is treated
            // as off and this press turns shuffle on.
            if (appConfig.ShuffleMode == "true")
            {
                appConfig.ShuffleMode = "false";
                appConfig.Save();
                this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
                voiceText = TextResources.TextResources.Resources.TV_SID_VOICEGUIDE_SUFFLE_TURNED_OFF;
                description = "off";
                ContentPanelController.GetInstance().SetShuffleMode(false);
            }
            else
            {
                appConfig.ShuffleMode = "true";
                appConfig.Save();
                this.shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
                voiceText = TextResources.TextResources.Resources.TV_SID_VOICEGUIDE_SUFFLE_TURNED_ON;
                description = "On";
                ContentPanelController.GetInstance().SetShuffleMode(true);
            }
            Logger.I("exeShuffleBtnCmd voiceText: " + voiceText);
            Tts.Play(voiceText);

            //KPI Log
            string event_name = "MP_SHUFFLE";
            string event_id = "EV305";
            string detail = "detail=" + description;
            Logger.I("exeShuffleBtnCmd description: "+detail);
            KpiLogger.Instance.Send(event_name, event_id, detail);
            updateButton();
        }

    
        /// <summary>
        /// Cycles repeat through off, all and one. For example, "off" becomes "all", then "one",
        /// then "off" again. Each step saves the setting, swaps the icon, tells the content panel
        /// the matching GRID_REPEAT_TYPE, speaks it, logs KPI and re-checks the edge buttons.
        /// </summary>
        private void exeRepeatBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[PlayView] exeRepeatBtnCmd!");
            string description = "";
            // Any value other than "one" or "all", including an unset one, falls to the last
            // branch and becomes "all".
            if (appConfig.RepeatMode == "one")
            {
                appConfig.RepeatMode = "off";
                appConfig.Save();
                this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
                voiceText = TextResources.TextResources.Resources.TV_SID_REPEAT_OFF;
                description = "none";

                // notify contentpanel to set repeat off
                ContentPanelController.GetInstance().SetRepeatMode((int)ContentPanelController.GRID_REPEAT_TYPE.OFF);
                Logger.E("[PlayView] notify contentpanel to set repeat off");
            }
            else if (appConfig.RepeatMode == "all")
            {
                appConfig.RepeatMode = "one";
                appConfig.Save();
                this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
                voiceText = TextResources.TextResources.Resources.TV_SID_REPEAT_ONE;
                description = "One";
                // notify contentpanel to set repeat one
                ContentPanelController.GetInstance().SetRepeatMode((int)ContentPanelController.GRID_REPEAT_TYPE.ONE);
                Logger.E("[PlayView] notify contentpanel to set repeat one");
            }
            else
            {
                appConfig.RepeatMode = "all";
                appConfig.Save();
                this.repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
                voiceText = TextResources.TextResources.Resources.TV_SID_REPEAT_ALL;
                description = "all";
                // notify contentpanel to set repeat all
                ContentPanelController.GetInstance().SetRepeatMode((int)ContentPanelController.GRID_REPEAT_TYPE.ALL);
                Logger.E("[PlayView] notify contentpanel to set repeat on");
            }
            Logger.I("exeRepeatBtnCmd voiceText: " + voiceText);
            Tts.Play(voiceText);

            //KPI Log
            string event_name = "MP_REPEAT";
            string event_id = "EV306";
            string detail = "detail=" + description;
            KpiLogger.Instance.Send(event_name, event_id, detail);
            // Changing repeat can enable or disable previous and next. For example, "all" on the
            // last track enables next, and the step to "one" disables it again.
            updateButton();
        }

        #endregion
        /// <summary>
        /// Handler for WriteMusicPlayerstatus. It publishes the playing-info JSON for the state
        /// flagPlay currently shows, without querying the player.
        /// </summary>
        private void wirteMusicStatus(object o)
        {
            writeMusicPlayerStatus(flagPlay);
        }

        /// <summary>
        /// Re-enables or blocks progressKeyEvent. Passing true is the only way to allow seeking
        /// again after a successful SeekTo has set seekFlag to false.
        /// </summary>
        public void SetSeekFlag(bool flag)
        {
            this.seekFlag = flag;
            Logger.E("[PlayView]SetSeekFlag: "+this.seekFlag.ToString());
        }
    }
}
