/*
 * Builds and runs the bottom playback panel of the music player. The panel holds a seek slider
 * with elapsed and total time, and previous, play/pause, next, picture-off, shuffle and repeat
 * buttons. The constructor subscribes to mediator events and wires the button commands. RenderView
 * then creates the controls, InitPlayView starts a track, and DestroyView unsubscribes and
 * disposes everything, so the controls exist only between RenderView and DestroyView. Track
 * changes go through PlayViewModel and player control through SealPlayer, while shuffle and repeat
 * persist as strings in the shared ConfigModel. Play state is mirrored to vconf keys and spoken
 * through Tts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using LitJson;
using org.tizen.mycontents;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.TV.System;
using Button = Tizen.TV.NUI.Button;
using ToastPopup = Tizen.TV.NUI.ToastPopup;
using EnlargeType = Tizen.TV.NUI.EnlargeType;
using TooltipPosition = Tizen.TV.NUI.Button.TooltipPosition;

namespace org.tizen.musicplayer
{
    /// <summary>
    /// A panel view whose behaviour is driven by mediator events, bound button commands and key
    /// handlers forwarded to onKeyPressedEvent. It keeps only view-level playback state such as
    /// elapsed time and the play flag; track selection lives in playViewModel.
    /// </summary>
    internal class PlayView: View
    {
        /// <summary>
        /// The outer 1100x217 container that RenderView adds to parent. Every other control hangs
        /// beneath it, and DestroyView removes it from parent last, after its children are
        /// disposed.
        /// </summary>
        private View musicPlayView;
        private PlayViewModel playViewModel;

        /// <summary>
        /// bgImage is the themed background that high contrast hides by setting its opacity to 0.
        /// progress_area and button_area split the panel height into 80 px and 137 px strips.
        /// </summary>
        private ImageView bgImage;
        private View progress_area;
        private View button_area;
        /// <summary>
        /// Public slider that works on a 0..1000 per-mille scale of the track length. Its current
        /// value is bound to sliderViewModel, so position updates go through the view model, while
        /// its two indicator texts are set directly.
        /// </summary>
        public Tizen.TV.Service.SAF.SAFSlider slider;
        /// <summary>
        /// Holds SliderCurValue, the bound source of the slider position; onUpdateCurTime writes to
        /// it rather than to the slider itself.
        /// </summary>
        private SliderViewModel sliderViewModel;
        /// <summary>
        /// Small status icon left of the slider. It switches between the play and pause images
        /// whenever playback resumes, pauses or changes track.
        /// </summary>
        private ImageView recordicon;

        /// <summary>
        /// The buttons are public and null outside the RenderView..DestroyView window. Most
        /// handlers dereference them without a null check, so they rely on RenderView having run.
        /// </summary>
        public SAFButton preiconBtn;
        public SAFButton pauseiconBtn;
        public SAFButton nexticonBtn;
        public SAFButton screeniconBtn;
        public SAFButton shuffleiconBtn;
        public SAFButton repeaticonBtn;

        /// <summary>
        /// The container this panel is added to and removed from. It must be set through the
        /// constructor before RenderView and DestroyView run.
        /// </summary>
        private View parent = null;
        /// <summary>
        /// Shared configuration object. ShuffleMode holds "true" or "false" and RepeatMode holds
        /// "off", "all" or "one" as strings, and every change here is followed by Save().
        /// </summary>
        private ConfigModel appConfig = ConfigModel.GetInstance();
        /// <summary>
        /// True while this view treats playback as running. exePauseBtnCmd reads it to choose
        /// between pausing and resuming, and only InitPlayView, UpdateButtonPlayIcon and
        /// updateButtonPauseIcon change it.
        /// </summary>
        private bool flagPlay = true;
        /// <summary>
        /// Disposed and cleared by updatePlayStatusBD before it reads the player state. PlayerTimer
        /// plays the same role for updateMusicPlayerStatus.
        /// </summary>
        private System.Threading.Timer Timer;
        private System.Threading.Timer PlayerTimer;
        /// <summary>
        /// Elapsed and total time in milliseconds, as the seek math multiplies seconds by 1000.
        /// They are fed by the "UpdateCurtime" and "DurationDone" events.
        /// </summary>
        private int curTime;
        private int totalTime;
        /// <summary>
        /// Playlist handed in by UpdateView. Elements are cast to ContentBaseModel and indexed by
        /// the model's playing index, and Count decides when the next button is disabled.
        /// </summary>
        private List<object> Collection = null;
        /// <summary>
        /// One-shot flag so updateButton runs once when playback first reaches 3000 ms;
        /// InitPlayView resets it for each new start.
        /// </summary>
        private bool updatebuttonflag = true;
        /// <summary>
        /// Fallback title and last-saved time from the RenderView parameters. They are used in the
        /// first focus announcement and when the model reports no playing index.
        /// </summary>
        private string title = "";
        private long lastsaved = 0;
        /// <summary>
        /// The toast currently on the default layer, replaced by each showToast call. tempText is
        /// the label used to measure toast text, and DestroyView disposes it.
        /// </summary>
        ToastPopup toastPopup = null;
        TextLabel tempText = null;
        /// <summary>
        /// Cleared after the first focus-gained announcement, so the track title is spoken only
        /// once per instance.
        /// </summary>
        private bool firstEnter = true;
        /// <summary>
        /// Set when a skip to the next track could not start because the model had no content yet.
        /// onPlayNext retries once when "MusicPlayerDataReady" arrives.
        /// </summary>
        private bool waitcontent = false;
        /// <summary>
        /// Last spoken string built by the pause, shuffle or repeat handler, shared between them.
        /// </summary>
        private string voiceText = "";

        /// <summary>
        /// Command objects bound to the six buttons in RenderView. The constructor points each
        /// ExecuteAction at the matching exe*BtnCmd handler.
        /// </summary>
        DelegateCommand preBtnCmd;
        DelegateCommand pauseBtnCmd;
        DelegateCommand nextBtnCmd;
        DelegateCommand screenBtnCmd;
        DelegateCommand shuffleBtnCmd;
        DelegateCommand repeatBtnCmd;
        /// <summary>
        /// Gates key seeking. It is cleared after a successful SealPlayer.SeekTo, so later seek
        /// keys are ignored until SetSeekFlag(true) is called.
        /// </summary>
        private bool seekFlag = true;
 
        /// <summary>
        /// Creates only the view models, the eight mediator subscriptions and the commands; no
        /// control exists yet. parent must be supplied here because RenderView adds to it and
        /// DestroyView removes from it.
        /// </summary>
        public PlayView(View parent = null)
        {
            Logger.E("[PlayView!]"+parent);
            this.parent = parent;
            playViewModel = new PlayViewModel();
            Logger.E("[ new SliderViewModel start!]");
            sliderViewModel = new SliderViewModel();
            Logger.E("[new SliderViewModel end!]");

            // Each subscription has a matching Remove in DestroyView, so the two lists must be
            // kept in step when events are added.
            EventMediator.On("UpdateCurtime", onUpdateCurTime);
            EventMediator.On("DurationDone", this.onGetDurationDone);
            EventMediator.On("ShowToast", this.showToast);
            EventMediator.On("EventTypePlayNextMusic", this.SkipPlayNext);
            EventMediator.On("EventTypeHighcontrastChange", this.onHighContrast);
            EventMediator.On("BixbyUpdatePlaymode", this.onBixbyUpdatePlayMode);
            EventMediator.On("ChangePlayModeVoiceCmd", this.onVoiceCommandChangePlayMode);
            EventMediator.On("MusicPlayerDataReady", this.onPlayNext);

            // The commands are ready before RenderView binds them to the buttons, so a press can
            // never reach an unbound command.
            preBtnCmd = new DelegateCommand();
            preBtnCmd.ExecuteAction = exePreBtnCmd;
            pauseBtnCmd = new DelegateCommand();
            pauseBtnCmd.ExecuteAction = exePauseBtnCmd;
            nextBtnCmd = new DelegateCommand();
            nextBtnCmd.ExecuteAction = exeNextBtnCmd;
            screenBtnCmd = new DelegateCommand();
            screenBtnCmd.ExecuteAction = exeScreenBtnCmd;
            shuffleBtnCmd = new DelegateCommand();
            shuffleBtnCmd.ExecuteAction = exeShuffleBtnCmd;
            repeatBtnCmd = new DelegateCommand();
            repeatBtnCmd.ExecuteAction = exeRepeatBtnCmd;
        }


        /// <summary>
        /// Automatic advance at the end of a track. It passes false to PlayingNext, whereas every
        /// user-driven skip in this class passes true, and it hands the model's result back to the
        /// caller.
        /// </summary>
        public bool AutoPlayNext()
        {
            Logger.E("[PlayView] AutoPlayNext!");
            return playViewModel.PlayingNext(false);
        }

        /// <summary>
        /// Handler for "EventTypePlayNextMusic". Focus moves to the pause button first, when it
        /// exists, and then the next track is requested. A false result sets waitcontent so
        /// onPlayNext can retry once data is ready.
        /// </summary>
        public void SkipPlayNext(object o)
        {
            Logger.E("[PlayView] SkipPlayNext and set focus start");
            if (pauseiconBtn != null)
            {
                Logger.E("[PlayView] SkipPlayNext set focus to pause button");
                SAFFocusMgr.GetInstance().SetFocus(pauseiconBtn);
            }
            Logger.E("[PlayView] SkipPlayNext and set focus end");
            if (!playViewModel.PlayingNext(true))
            {
                waitcontent = true;
                Logger.E("[PlayView] SkipPlayNext wait content data");
            }
            else
            {
                // On success the status icon is reset to the play image because a new track starts
                // playing.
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

        /// <summary>
        /// Handler for "MusicPlayerDataReady". It acts only when an earlier skip left waitcontent
        /// set, and it clears the flag before retrying so a second data event does not retry again.
        /// </summary>
        public void onPlayNext(object o)
        {
            Logger.E("[PlayView] onPlayNext");
            if(waitcontent)
            {
                Logger.E("[PlayView] onPlayNext playnext");
                waitcontent = false;
                // If the retry still fails there is nothing to play. The status machine then moves
                // to state 7 and the player is asked to exit, the same path used when no previous
                // track can start.
                if (!playViewModel.PlayingNext(true))
                {
                    MyContentsStatusMachine.ChangeStatus(7);
                    EventMediator.Trigger("ExitMusicplayer",null);
                }
            }
            else
            {
                Logger.E("[PlayView] onPlayNext do not handle");
            }
        }

        /// <summary>
        /// Handler for "UpdateCurtime", whose payload is the elapsed time in milliseconds boxed as
        /// an int. It updates the elapsed label, converts the time to the slider's 0..1000 scale
        /// and fires the one-shot button refresh. Any exception, such as an invalid cast of the
        /// payload or a slider not yet created, is logged rather than thrown back to the
        /// dispatcher.
        /// </summary>
        private void onUpdateCurTime(object o)
        {
            try
            {
                curTime = (int)o;
                string curTimetxt = FunctionUtil.Instance.GetTimeString(curTime);
                slider.BottomIndicatorText = curTimetxt;
                int sliderVal = 0;
                if (totalTime != 0)
                {
                    // The product is widened to long because curTime*1000 overflows int past about
                    // 2,147,483 ms. For example, 45000 ms of a 180000 ms track gives
                    // 45000*1000/180000 = 250. The totalTime check avoids dividing by zero before
                    // "DurationDone" arrives, leaving the slider at 0.
                    sliderVal = (int)((long)curTime * 1000 / totalTime);
                }
                sliderViewModel.SliderCurValue = sliderVal;

                // The previous button's enabled state depends on curTime < 3000, so it is
                // recomputed once the threshold is crossed. The flag keeps this from running on
                // every later tick.
                if (curTime >= 3000 && updatebuttonflag)
                {
                    Logger.E("[PlayView] update button");
                    updateButton();
                    updatebuttonflag = false;
                }
            }
            catch(Exception e)
            {
                Logger.E("[PlayView]--onUpdateCurTime---Error: " + e);
            }
        }

        /// <summary>
        /// Handler for "DurationDone", whose payload is the total length in milliseconds. The value
        /// is kept for the slider ratio and seek clamping and shown as the upper indicator text.
        /// </summary>
        private void onGetDurationDone(object o)
        {
            totalTime = (int)o;
            string totalTimeTxt = FunctionUtil.Instance.GetTimeString(totalTime);
            Logger.E("[PlayView] onGetDurationDone totaltime:" + totalTime + "totalTimeTxt:" + totalTimeTxt);

            slider.UpperIndicatorText = totalTimeTxt;
        }

        /// <summary>
        /// Previous button: it sends a usage event and writes "SKIP_REVERSE" through
        /// writePlayStatusBD, which has an effect only on BD devices. It then restarts the current
        /// track or steps back.
        /// </summary>
        private void exePreBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[PlayView] exePreBtnCmd!");
            string detail = "MP_PREV";
            string eventCode = "EV302"; 
            string description = "";
            KpiLogger.Instance.Send(detail, eventCode, description);

            writePlayStatusBD("SKIP_REVERSE");
            // Past 3000 ms the current track restarts by setting the same index again. At 12000 ms
            // a press replays the current track, while at 2000 ms it moves to the prior one.
            // updateButton uses the same 3000 ms rule to enable this button on the first track.
            if (curTime > 3000)
            {
                Logger.E("[PlayView] exePreBtnCmd curTime > 3000!");
                int id = playViewModel.GetPlayingIndex();
                playViewModel.SetPlayingIndex(id);
                recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            }
            else
            {
                // A false result from PlayingPrev means no earlier track could start, so the
                // player exits via status 7.
                if (!playViewModel.PlayingPrev(true))
                {
                    MyContentsStatusMachine.ChangeStatus(7);
                    EventMediator.Trigger("ExitMusicplayer", null);
                }
                else
                {
                    recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                }
            }
        }
        /// <summary>
        /// Play/pause toggle driven by flagPlay. After a pause the button offers play, so the
        /// spoken text names the play button; after a resume it names the pause button.
        /// </summary>
        private void exePauseBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[PlayView] exePauseBtnCmd!");
            string detail = "MP_PP";
            string eventCode = "EV303"; 
            string description = "";
            KpiLogger.Instance.Send(detail, eventCode, description);

            if (flagPlay)
            {
                Logger.E("[PlayView] pause!");
                updateButtonPauseIcon();
                voiceText = TextResources.TextResources.Resources.COM_SID_PLAY + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            else
            {
                Logger.E("[PlayView] resume!");
                UpdateButtonPlayIcon();
                voiceText = TextResources.TextResources.Resources.COM_SID_PAUSE + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            Logger.E("exePauseBtnCmd voiceText: " + voiceText);
            Tts.Play(voiceText);
        }
        /// <summary>
        /// Next button: it writes "SKIP_FORWARD" and asks for the next track. If the model has no
        /// data yet, waitcontent defers a retry to onPlayNext instead of exiting.
        /// </summary>
        private void exeNextBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[PlayView] exeNextBtnCmd!");
            string detail = "MP_NEXT";
            string eventCode = "EV304"; 
            string description = "";
            KpiLogger.Instance.Send(detail, eventCode, description);
           
            writePlayStatusBD("SKIP_FORWARD");
            if (!playViewModel.PlayingNext(true))
            {
                waitcontent = true;
                Logger.E("[PlayView] exeNextBtnCmd wait content data");
            }
            else
            {
                recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            }
        }

        /// <summary>
        /// Sends a usage event, then turns the picture off through SealStaticApi. The voice and
        /// play-mode handlers reach the same call without the button.
        /// </summary>
        private void exeScreenBtnCmd(object sender, CommandEventArgs e)
        {
            string detail = "SCREEN_MUTE";
            string eventCode = "EV301";
            string description = "";
            KpiLogger.Instance.Send(detail, eventCode, description);

            Logger.E("[PlayView] exeScreenBtnCmd!");
            SealStaticApi.SetPictureOff();
        }

        /// <summary>
        /// Toggles shuffle. Only an exact "true" turns it off; any other stored value turns it on.
        /// The config is saved before the icon changes, and the new state is announced.
        /// updateButton then re-evaluates previous and next, since both disable rules require
        /// shuffle to be "false".
        /// </summary>
        private void exeShuffleBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[PlayView] exeShuffleBtnCmd!");
            string value = "";
            if (appConfig.ShuffleMode == "true")
            {
                appConfig.ShuffleMode = "false";
                appConfig.Save();
                shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
                voiceText = TextResources.TextResources.Resources.TV_SID_VOICEGUIDE_SUFFLE_TURNED_OFF;
                value = "off";
            }
            else
            {
                appConfig.ShuffleMode = "true";
                appConfig.Save();
                shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
                voiceText = TextResources.TextResources.Resources.TV_SID_VOICEGUIDE_SUFFLE_TURNED_ON;
                value = "On";
            }
            Logger.I("exeShuffleBtnCmd voiceText: " + voiceText);
            Tts.Play(voiceText);

            string detail = "MP_SHUFFLE";
            string eventCode = "EV305"; 
            string description = "detail=" + value;
            Logger.I("exeShuffleBtnCmd description: " + description);
            KpiLogger.Instance.Send(detail, eventCode, description);
            updateButton();
        }
        /// <summary>
        /// Cycles repeat in the order one -&gt; off -&gt; all -&gt; one; any unrecognised stored
        /// value falls into the last branch and becomes "all". The usage event reports "none",
        /// "One" or "all", which differ from the stored strings.
        /// </summary>
        private void exeRepeatBtnCmd(object sender, CommandEventArgs e)
        {
            Logger.E("[PlayView] exeRepeatBtnCmd!");
            string value = "";
            if (appConfig.RepeatMode == "one")
            {
                appConfig.RepeatMode = "off";
                appConfig.Save();
                repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
                voiceText = TextResources.TextResources.Resources.TV_SID_REPEAT_OFF;
                value = "none";
            }
            else if (appConfig.RepeatMode == "all")
            {
                appConfig.RepeatMode = "one";
                appConfig.Save();
                repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
                voiceText = TextResources.TextResources.Resources.TV_SID_REPEAT_ONE;
                value = "One";
            }
            else
            {
                appConfig.RepeatMode = "all";
                appConfig.Save();
                repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
                voiceText = TextResources.TextResources.Resources.TV_SID_REPEAT_ALL;
                value = "all";
            }
            Logger.I("exeRepeatBtnCmd voiceText: " + voiceText);
            Tts.Play(voiceText);

            string detail = "MP_REPEAT";
            string eventCode = "EV306"; 
            string description = "detail=" + value;

            KpiLogger.Instance.Send(detail, eventCode, description);
            // The refresh is needed because disabling previous on the first track and next on the
            // last applies only while repeat is "off".
            updateButton();
        }

        /// <summary>
        /// Stores the playlist here and in the view model. updateButton, the Info key and
        /// writeMusicPlayerStatus index this copy, so it must be set before they run with a real
        /// index.
        /// </summary>
        public void UpdateView(List<object> dataList)
        {
            Logger.E("[PlayView]UpdateView!");
            Collection = dataList;
            this.playViewModel.SetCollection(dataList);
        }

        /// <summary>
        /// Only toggles this view's visibility; the controls are created by RenderView.
        /// </summary>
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
        /// Tears down what RenderView built. It dereferences every control and musicPlayView, so it
        /// must run once and only after RenderView completed. Mediator handlers go first so no
        /// later event reaches a disposed control; then focus is cleared and a not-playing status
        /// is published.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[PlayView]DestroyView!");
            EventMediator.Remove("UpdateCurtime", onUpdateCurTime);
            EventMediator.Remove("DurationDone", this.onGetDurationDone);
            EventMediator.Remove("ShowToast", this.showToast);
            EventMediator.Remove("EventTypePlayNextMusic", this.SkipPlayNext);
            EventMediator.Remove("BixbyUpdatePlaymode", this.onBixbyUpdatePlayMode);
            EventMediator.Remove("MusicPlayerDataReady", this.onPlayNext);
            EventMediator.Remove("ChangePlayModeVoiceCmd", this.onVoiceCommandChangePlayMode);
            EventMediator.Remove("EventTypeHighcontrastChange", this.onHighContrast);

            FocusManager.Instance.ClearFocus();
            this.writeMusicPlayerStatus(false);

            // Each child is removed from musicPlayView before Dispose, and the slider's key
            // handler is detached. The container itself is removed from parent and disposed last.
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
            slider.KeyEvent -= SliderOnKeyPressed;
            slider.Dispose();
            slider = null;
            musicPlayView.Remove(recordicon);
            recordicon.Dispose();
            recordicon = null;
            musicPlayView.Remove(bgImage);
            bgImage.Dispose();
            bgImage = null;

            parent.Remove(musicPlayView);
            musicPlayView.Dispose();
            musicPlayView = null;

            // tempText exists only if showToast has run at least once.
            if (tempText != null)
            {
                tempText.Dispose();
                tempText = null;
            }
        }

        /// <summary>
        /// Sets up the UI when playback of the track at index starts. It publishes the play status,
        /// resets elapsed time, the play flag and the 3000 ms one-shot, then asks the model to
        /// start index and refreshes previous and next. It requires the buttons created by
        /// RenderView.
        /// </summary>
        public void InitPlayView(int index)
        {
            Logger.E("[PlayView]InitPlayView!");
            writePlayStatusBD("PLAY");
            this.writeMusicPlayerStatus(true);
            curTime = 0;
            flagPlay = true;
            updatebuttonflag = true;
            playViewModel.InitPlayIndex(index);
            updateButton();
            // The pause icon and tooltip are set directly because a new track starts playing,
            // whatever state the previous track left.
            pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
            pauseiconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PAUSE;
            ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
        }

        /// <summary>
        /// Builds the whole panel from viewInfo. It returns before creating anything when viewInfo
        /// or its Parameter is null, leaving every control null. The Parameter is cast to LitJson
        /// JsonData and read for "title" and "lastsaved".
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[PlayView!]RenderView");
            JsonData param = null;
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

            // A null or empty title falls back to the localised unknown string. The title is used
            // in the first focus announcement and in the status JSON.
            if (string.IsNullOrEmpty((string)param["title"]))
            {
                title = TextResources.TextResources.Resources.COM_SID_UNKNOWN;
            }
            else
            {
                title = (string)param["title"];
            }
            // lastsaved is copied only when the parameter carries a value; otherwise the field
            // keeps its earlier value.
            if (param["lastsaved"] != null)
            {
                lastsaved = (long)param["lastsaved"];
            }

            musicPlayView = new View();
            musicPlayView.Size2D = new Size2D(1100, 217);
            // In the mirrored layout the 1100 px panel is right-aligned at x = 820, since 820 +
            // 1100 = 1920; otherwise it sits at x = 0. With y = 863, its 217 px height ends at
            // 1080.
            if (Global.GetInstance().IsReversed)
            {
                musicPlayView.Position = new Position(820, 863, 0);
            }
            else
            {
                musicPlayView.Position = new Position(0, 863, 0);
            }
            musicPlayView.PivotPoint = PivotPoint.TopLeft;
            musicPlayView.ParentOrigin = ParentOrigin.TopLeft;
            parent.Add(musicPlayView);

            bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "play_bg_player.png");
            // On the lite build the themed background is replaced by an ImageView without a
            // resource path, and size, position and opacity are still applied to the replacement.
            if (Utility.GetInstance().GetTizenLiteFlag())
            {
                bgImage = new ImageView("");
            }
            bgImage.Size2D = new Size2D(1100, 217);
            bgImage.Position = new Position(0, 0, 0);
            bgImage.PivotPoint = PivotPoint.TopLeft;
            bgImage.ParentOrigin = ParentOrigin.TopLeft;
            bgImage.Opacity = 1.0f;
            musicPlayView.Add(bgImage);

            // progress_area holds the status icon and slider in the top 80 px. button_area, at y =
            // 80, holds the six buttons in the remaining 137 px.
            progress_area = new View();
            progress_area.Name = "progressarea";
            progress_area.Size2D = new Size2D(1100, 80);
            progress_area.Position = new Position(0, 0, 0);
            progress_area.ParentOrigin = ParentOrigin.TopLeft;
            progress_area.PivotPoint = PivotPoint.TopLeft;
            musicPlayView.Add(progress_area);

            // The status icon starts with the play image, matching flagPlay being true after
            // InitPlayView.
            recordicon = new ImageView(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            recordicon.Size2D = new Size2D(26, 26);
            recordicon.Position = new Position(41, 29, 0);
            recordicon.PivotPoint = PivotPoint.TopLeft;
            recordicon.ParentOrigin = ParentOrigin.TopLeft;
            progress_area.Add(recordicon);

            // The slider runs on a 0..1000 scale independent of track length, so onUpdateCurTime
            // converts milliseconds to per-mille. Left and Right presses on it go to
            // SliderOnKeyPressed for 10-second seeks, and gaining focus triggers the spoken
            // announcement.
            slider = new SAFSlider("C_SliderPlayback_White");
            slider.ParentOrigin = ParentOrigin.TopLeft;
            slider.PivotPoint = PivotPoint.TopLeft;
            slider.Size2D = new Size2D(950, 3);
            slider.Position = new Position(77, 40, 0);
            slider.StateLoadingTrackEnable = true;
            slider.Spacing = 20;
            slider.MaxValue = 1000;
            slider.MinValue = 0;
            slider.Focusable = true;
            slider.Name = "slider";
            slider.BottomIndicatorText = "00:00";
            slider.UpperIndicatorText = "00:00";
            slider.StateTooltipEnable = false; 
            slider.KeyEvent += SliderOnKeyPressed;
            slider.FocusGained += buttonFocusGained;

            // The binding makes sliderViewModel.SliderCurValue the source of the slider's current
            // value.
            slider.BindProperty(SAFSlider.BindPropertyType.CurValue, sliderViewModel, "SliderCurValue");
            slider.IndicatorSize = new Size(155, 60, 0);
            progress_area.Add(slider);

            button_area = new View();
            button_area.Name = "buttonarea";
            button_area.Size2D = new Size2D(1100, 137);
            button_area.Position = new Position(0, 80, 0);
            button_area.ParentOrigin = ParentOrigin.TopLeft;
            button_area.PivotPoint = PivotPoint.TopLeft;
            musicPlayView.Add(button_area);

            // The buttons sit 100 px apart on one row, and the mirrored layout swaps sides.
            // Previous, pause and next are at 360/460/560 normally and at 460/560/660 mirrored.
            // Picture-off, shuffle and repeat move from 780/880/980 on the right to 240/140/40 on
            // the left.
            Logger.E("[PlayView]create SAFButton");
            preiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            preiconBtn.Name = "preicon";
            preiconBtn.PivotPoint = PivotPoint.Center;
            preiconBtn.PositionUsesPivotPoint = false;
            preiconBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                preiconBtn.Position = new Position(460, 28, 0);
            }
            else
            {
                preiconBtn.Position = new Position(360, 28, 0);
            }
            preiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_previous.png";
            preiconBtn.Focusable = true;
            preiconBtn.TooltipsPosition = TooltipPosition.Left;
            preiconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PREVIOUS;
            ControlVoiceText.SetVoiceText(preiconBtn, preiconBtn.TooltipsText);
            preiconBtn.TooltipDuration = 3000;
            button_area.Add(preiconBtn);
            preiconBtn.BindCommand(preBtnCmd);
            preiconBtn.FocusGained += buttonFocusGained;

            pauseiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            pauseiconBtn.Name = "pauseicon";
            pauseiconBtn.PivotPoint = PivotPoint.Center;
            pauseiconBtn.PositionUsesPivotPoint = false;
            pauseiconBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                pauseiconBtn.Position = new Position(560, 28, 0);
            }
            else
            {
                pauseiconBtn.Position = new Position(460, 28, 0);
            }
            pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
            pauseiconBtn.Focusable = true;
            pauseiconBtn.TooltipsPosition = TooltipPosition.Left;
            pauseiconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PAUSE;
            ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
            pauseiconBtn.TooltipDuration = 3000;
            button_area.Add(pauseiconBtn);
            pauseiconBtn.BindCommand(pauseBtnCmd);
            pauseiconBtn.FocusGained += buttonFocusGained;

            nexticonBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            nexticonBtn.Name = "nexticon";
            nexticonBtn.PivotPoint = PivotPoint.Center;
            nexticonBtn.PositionUsesPivotPoint = false;
            nexticonBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                nexticonBtn.Position = new Position(660, 28, 0);
            }
            else
            {
                nexticonBtn.Position = new Position(560, 28, 0);
            }
            nexticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_next.png";
            nexticonBtn.Focusable = true;
            nexticonBtn.TooltipsPosition = TooltipPosition.Left;
            nexticonBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_NEXT;
            ControlVoiceText.SetVoiceText(nexticonBtn, nexticonBtn.TooltipsText);
            nexticonBtn.TooltipDuration = 3000;
            button_area.Add(nexticonBtn);
            nexticonBtn.BindCommand(nextBtnCmd);
            nexticonBtn.FocusGained += buttonFocusGained;

            screeniconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            screeniconBtn.Name = "screenicon";
            screeniconBtn.PivotPoint = PivotPoint.Center;
            screeniconBtn.PositionUsesPivotPoint = false;
            screeniconBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                screeniconBtn.Position = new Position(240, 28, 0);
            }
            else
            {
                screeniconBtn.Position = new Position(780, 28, 0);
            }
            screeniconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_power.png";
            screeniconBtn.Focusable = true;
            screeniconBtn.TooltipsPosition = TooltipPosition.Left;
            screeniconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PICTURE_OFF;
            ControlVoiceText.SetVoiceText(screeniconBtn, screeniconBtn.TooltipsText);
            screeniconBtn.TooltipDuration = 3000;
            button_area.Add(screeniconBtn);
            screeniconBtn.BindCommand(screenBtnCmd);
            screeniconBtn.FocusGained += buttonFocusGained;

            shuffleiconBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            shuffleiconBtn.Name = "shuffleicon";
            shuffleiconBtn.PivotPoint = PivotPoint.Center;
            shuffleiconBtn.PositionUsesPivotPoint = false;
            shuffleiconBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                shuffleiconBtn.Position = new Position(140, 28, 0);
            }
            else
            {
                shuffleiconBtn.Position = new Position(880, 28, 0);
            }
            // The initial shuffle and repeat icons follow the persisted strings, using the same
            // mapping as the toggle handlers.
            if (appConfig.ShuffleMode == "true")
            {
                shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
            }
            else
            {
                shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
            }
            shuffleiconBtn.Focusable = true;
            shuffleiconBtn.TooltipsPosition = TooltipPosition.Left;
            shuffleiconBtn.TooltipsText = TextResources.TextResources.Resources.SID_SHUFFLE;
            ControlVoiceText.SetVoiceText(shuffleiconBtn, shuffleiconBtn.TooltipsText);
            shuffleiconBtn.TooltipDuration = 3000;
            button_area.Add(shuffleiconBtn);
            shuffleiconBtn.BindCommand(shuffleBtnCmd);
            shuffleiconBtn.FocusGained += buttonFocusGained;

            repeaticonBtn = new SAFButton("C_ButtonBasic_WhiteIcon");
            repeaticonBtn.Name = "repeaticon";
            repeaticonBtn.PivotPoint = PivotPoint.Center;
            repeaticonBtn.PositionUsesPivotPoint = false;
            repeaticonBtn.Size2D = new Size2D(80, 80);
            if (Global.GetInstance().IsReversed)
            {
                repeaticonBtn.Position = new Position(40, 28, 0);
            }
            else
            {
                repeaticonBtn.Position = new Position(980, 28, 0);
            }
            if (appConfig.RepeatMode == "one")
            {
                repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
            }
            else if (appConfig.RepeatMode == "all")
            {
                repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
            }
            else
            {
                repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
            }

            repeaticonBtn.Focusable = true;
            repeaticonBtn.TooltipsPosition = TooltipPosition.Left;
            repeaticonBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_REPEAT;
            ControlVoiceText.SetVoiceText(repeaticonBtn, repeaticonBtn.TooltipsText);
            repeaticonBtn.TooltipDuration = 3000;
            button_area.Add(repeaticonBtn);
            repeaticonBtn.BindCommand(repeatBtnCmd);
            repeaticonBtn.FocusGained += buttonFocusGained;

            Logger.E("[PlayView]set SAFButton 814 focus@@@");
            // Focus goes to the pause button unless a popup is showing, so opening the panel does
            // not take focus from that popup.
            if (FunctionUtil.Instance.GetPopupShow())
            {
                Logger.E("[MusicPlayerView] Popup is Showing!");
            }
            else
            {
                SAFFocusMgr.GetInstance().SetFocus(pauseiconBtn);
            }
            Logger.E("[PlayView]set SAFButton focus manager");

            // Applies the current high-contrast setting now that progress_area and button_area
            // exist.
            HighContrast();

            // The picture-off button is hidden on BD devices, and the focus rules below skip it
            // there so left/right moves never land on a hidden control.
            if (Utility.GetInstance().IsBdDevice())
            {
                screeniconBtn.Hide();
            }
            else
            {
                screeniconBtn.Show();
            }

            // Explicit left/right chains replace default navigation. In the normal layout, Right
            // goes previous -> pause -> next -> picture-off -> shuffle -> repeat. The mirrored
            // layout follows the reversed visual order, repeat -> shuffle -> picture-off ->
            // previous -> pause -> next. No rule leaves either end of a chain, so
            // onKeyPressedEvent decides what happens past the repeat button.
            if (Global.GetInstance().IsReversed)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(repeaticonBtn, View.FocusDirection.Right, shuffleiconBtn, false);

                // On BD devices the chain jumps straight over the hidden picture-off button.
                if(Utility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Right, preiconBtn, false);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Right, screeniconBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(screeniconBtn, View.FocusDirection.Right, preiconBtn, false);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(preiconBtn, View.FocusDirection.Right, pauseiconBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(pauseiconBtn, View.FocusDirection.Right, nexticonBtn, false);

                SAFFocusMgr.GetInstance().SetNextItemRule(nexticonBtn, View.FocusDirection.Left, pauseiconBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(pauseiconBtn, View.FocusDirection.Left, preiconBtn, false);
                if(Utility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(preiconBtn, View.FocusDirection.Left, shuffleiconBtn, false);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(preiconBtn, View.FocusDirection.Left, screeniconBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(screeniconBtn, View.FocusDirection.Left, shuffleiconBtn, false);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Left, repeaticonBtn, false);
            }
            else
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(preiconBtn, View.FocusDirection.Right, pauseiconBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(pauseiconBtn, View.FocusDirection.Right, nexticonBtn, false);
                if(Utility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(nexticonBtn, View.FocusDirection.Right, shuffleiconBtn, false);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(nexticonBtn, View.FocusDirection.Right, screeniconBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(screeniconBtn, View.FocusDirection.Right, shuffleiconBtn, false);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Right, repeaticonBtn, false);

                SAFFocusMgr.GetInstance().SetNextItemRule(pauseiconBtn, View.FocusDirection.Left, preiconBtn, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(nexticonBtn, View.FocusDirection.Left, pauseiconBtn, false);
                if(Utility.GetInstance().IsBdDevice())
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Left, nexticonBtn, false);
                }
                else
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(screeniconBtn, View.FocusDirection.Left, nexticonBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Left, screeniconBtn, false);
                }
                SAFFocusMgr.GetInstance().SetNextItemRule(repeaticonBtn, View.FocusDirection.Left, shuffleiconBtn, false);
            }
            // Down from the slider always returns to the pause button. The Up rules toward the
            // slider are set separately by SetSliderFocusRule.
            SAFFocusMgr.GetInstance().SetNextItemRule(slider, View.FocusDirection.Down, pauseiconBtn, false);
        }

        /// <summary>
        /// Adds Up rules from all six buttons to the slider only when SealPlayer reports that
        /// seeking is possible. Otherwise it clears them, so Up does not reach a slider that cannot
        /// seek. It needs the buttons created by RenderView.
        /// </summary>
        public void SetSliderFocusRule()
        {
            if (SealPlayer.IsSeekAvailable())
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(preiconBtn, View.FocusDirection.Up, slider, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(pauseiconBtn, View.FocusDirection.Up, slider, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(nexticonBtn, View.FocusDirection.Up, slider, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(screeniconBtn, View.FocusDirection.Up, slider, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(shuffleiconBtn, View.FocusDirection.Up, slider, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(repeaticonBtn, View.FocusDirection.Up, slider, false);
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
        /// Announces the focused control as its tooltip text followed by the localised button word.
        /// On the first announcement of this instance the track title is put in front, separated by
        /// a comma. A sender that is not a Tizen.TV.NUI.Button ends the handler without speaking.
        /// </summary>
        private void buttonFocusGained(object sender, EventArgs e)
        {
            Button tempObj = sender as Button;
            if (tempObj == null)
            {
                Logger.E("[PlayView]Button_FocusGained button is null, return");
                return;
            }
            if (tempObj.TooltipsText != null)
            {
                Logger.E("--------------[PlayView]Button_FocusGained button.TooltipsText = " + tempObj.TooltipsText);
                string strTemp = tempObj.TooltipsText + TextResources.TextResources.Resources.TV_SID_BUTTON;
                if (firstEnter)
                {
                    strTemp = title + "," + strTemp;
                    firstEnter = false;
                }
                Tts.Play(strTemp);
            }
        }

        /// <summary>
        /// Handler for the high-contrast change event; the payload is ignored.
        /// </summary>
        public void onHighContrast(object o)
        {
            HighContrast();
        }

        /// <summary>
        /// Reads the accessibility high-contrast vconf integer. A non-zero value hides the
        /// background image and paints the progress and button areas in solid dark colours. Zero
        /// restores the image and gives both areas alpha 0. Colours come back from
        /// Utility.GetHighContrast as a four-element RGBA array.
        /// </summary>
        public void HighContrast()
        {
            float[] rgb = new float[4];
            int val;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out val);
            Logger.E("PlayView AppFrameWork highContrast = " + val);
            if (val != 0)
            {
                // The null checks let this run from the change event before RenderView or after
                // DestroyView. A non-null bgImage implies RenderView has already created both
                // areas.
                if (musicPlayView != null && bgImage != null)
                {
                    bgImage.Opacity = 0.0f;
                    rgb = Utility.GetInstance().GetHighContrast("#363636", 255);
                    progress_area.BackgroundColor = new Color(rgb[0], rgb[1], rgb[2], rgb[3]);
                    rgb = Utility.GetInstance().GetHighContrast("#262626", 255);
                    button_area.BackgroundColor = new Color(rgb[0], rgb[1], rgb[2], rgb[3]);
                }
            }
            else
            {
                if (bgImage != null)
                {
                    bgImage.Opacity = 1.0f;
                    rgb = Utility.GetInstance().GetHighContrast("#000000", 0);
                    progress_area.BackgroundColor = new Color(rgb[0], rgb[1], rgb[2], rgb[3]);
                    rgb = Utility.GetInstance().GetHighContrast("#000000", 0);
                    button_area.BackgroundColor = new Color(rgb[0], rgb[1], rgb[2], rgb[3]);
                }
            }
        }
        
        /// <summary>
        /// Shows or hides the picture-off button for BD devices and sets the enabled state of
        /// previous and next. Previous is disabled only when all of these hold: under 3000 ms,
        /// repeat "off", index 0 and shuffle "false". Next is disabled only when repeat is "off",
        /// the index is the last one and shuffle is "false". For example, with 5 items at index 4
        /// and both modes off, next is disabled; turning shuffle on enables it again.
        /// </summary>
        private void updateButton()
        {
            int index = playViewModel.GetPlayingIndex();
            bool isBD = Utility.GetInstance().IsBdDevice();
            if(isBD)
            {
                screeniconBtn.Hide();
            }
            else
            {
                screeniconBtn.Show();
            }

            // The condition uses the NUI handle's boolean conversion, which treats a null
            // reference as false.
            if (preiconBtn)
            {
                if (curTime < 3000 && appConfig.RepeatMode == "off" && index == 0 && appConfig.ShuffleMode == "false")
                {
                    Logger.E("[PlayView]updateButton preiconBtn disable");
                    preiconBtn.StateEnable = false;
                }
                else
                {
                    Logger.E("[PlayView]updateButton preiconBtn enable");
                    preiconBtn.StateEnable = true;
                }
            }
            else
            {
                Logger.E("[PlayView]preiconBtn is null");
            }
            if (nexticonBtn)
            {
                // Without a playlist, the next button keeps whatever enabled state it had before.
                if (Collection == null)
                {
                    Logger.E("[PlayView]updateButton Collection is null:");
                }
                else
                {
                    Logger.E("[PlayView]updateButton Collection.Count:" + Collection.Count);
                    if (appConfig.RepeatMode == "off" && index == Collection.Count - 1 && appConfig.ShuffleMode == "false")
                    {
                        Logger.E("[PlayView]updateButton nexticonBtn disable");
                        nexticonBtn.StateEnable = false;
                    }
                    else
                    {
                        Logger.E("[PlayView]updateButton nexticonBtn enable");
                        nexticonBtn.StateEnable = true;
                    }
                }
            }
            else
            {
                Logger.E("[PlayView]nexticonBtn is null");
            }
        }

        /// <summary>
        /// Handler for "ShowToast", also called directly for "SEEK". It replaces any visible toast
        /// and measures the text with a TextLabel to size the popup. It then shows the popup for
        /// 3000 ms at y = 480 and speaks the text. The recognised types are "FIRST", "LAST" and
        /// "SEEK".
        /// </summary>
        private void showToast(object o)
        {
            Logger.E("[PlayView]showToast start");
            string type=(string)o;
            Logger.E("[PlayView]showToast type: " + type);
            if (toastPopup != null)
            {
                Logger.E("[PlayView] dispose toastPopup!");
                Window.Instance.GetDefaultLayer().Remove(toastPopup);
                toastPopup.Dispose();
                toastPopup = null;
            }
            tempText = new TextLabel();
            tempText.PointSize = 30;
            tempText.FontFamily = "QuavilorOneUI_400";
            string file = "";
            switch (type)
            {
                case "FIRST":
                    tempText.Text = TextResources.TextResources.Resources.TV_SID_THIS_FIRST_FILE;
                    file = "IsFirst";
                    break;
                case "LAST":
                    tempText.Text = TextResources.TextResources.Resources.TV_SID_THIS_LAST_FILE;
                    file = "IsLast";
                    break;
                case "SEEK":
                    tempText.Text = TextResources.TextResources.Resources.COM_SID_NOT_AVAILABLE;
                    break;
            }
            // The width is the text's natural width plus 120 px of padding, and x = (1920 - width)
            // / 2 centres it. For example, 380 px of text gives a width of 500 and x = 710.
            int width = tempText.NaturalSize2D.Width + 120;
            toastPopup = new ToastPopup("C_PopupToast_White");
            toastPopup.PositionUsesPivotPoint = false;
            toastPopup.ParentOrigin = ParentOrigin.TopLeft;
            toastPopup.PivotPoint = PivotPoint.Center;

            toastPopup.Text = tempText.Text;
            toastPopup.Size2D = new Size2D(width, 130);
            toastPopup.Position = new Position((1920 - width) / 2.0f, 480, 0);
            Window.Instance.GetDefaultLayer().Add(toastPopup);
            toastPopup.RaiseToTop();
            toastPopup.EnlargeType = EnlargeType.ALL;
            Logger.E("[PlayView]showToast tempObj toastPopup.EnlargeType: " + toastPopup.EnlargeType);
            toastPopup.Show(3000, false);
            Tts.Play(tempText.Text);
            // First and last notices also raise a natural-language event with CurrentFileOrder set
            // to IsFirst or IsLast; "SEEK" raises none.
            if(type.Equals("FIRST")||type.Equals("LAST"))
            {
                JsonData param = new JsonData();
                param["paramName"] = "CurrentFileOrder";
                param["paramAttr"] = file;
                param["paramAttrValue"] = "Yes";
                EventMediator.Trigger("BixbyProcessNLG", param);

            }
        }

        /// <summary>
        /// Seeks by sec seconds from curTime. A backward result below 0 becomes 1000 ms, e.g. 4000
        /// - 10000 = -6000 -&gt; 1000. A forward result past totalTime becomes totalTime - 1000,
        /// e.g. 170000 + 10000 on a 175000 ms track -&gt; 174000. After SeekTo succeeds, seekFlag
        /// blocks further seeks until SetSeekFlag(true).
        /// </summary>
        private void progressKeyEvent(string keyname, int sec)
        {
            Logger.E("[PlayView]get in the progressKeyEvent " + sec);
            Logger.E("[PlayView]CurrentTime " + curTime + " TotalTime " + totalTime);
            if(!seekFlag)
            {
                Logger.E("[PlayView] seek block! ");
                return ;
            }
            int seektime=0;
            if (keyname.Equals("Left")||keyname.Equals("XF86AudioRewind"))
            {
                seektime = curTime - sec * 1000;
                if (seektime < 0)
                    seektime = 1000;
            }
            else if (keyname.Equals("Right")||keyname.Equals("XF86AudioNext"))
            {
                seektime = curTime + sec * 1000;
                if (seektime > totalTime)
                    seektime = totalTime - 1000;
            }
            Logger.E("[PlayView]seektime "+ seektime );
            bool ret = SealPlayer.SeekTo(seektime);
            Logger.E("[PlayView]seekto "+ret.ToString());
            if(ret)
            {
                seekFlag = false;
            }
        }

        /// <summary>
        /// Slider key handler: a key-down Left or Right seeks 10 seconds through progressKeyEvent.
        /// It returns false so the key is not consumed and normal handling continues.
        /// </summary>
        private bool SliderOnKeyPressed(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("Slider OnKeyPressed keyName = " + e.Key.KeyPressedName);
                if (e.Key.KeyPressedName.Equals("Left") || e.Key.KeyPressedName.Equals("Right"))
                {
                    Logger.E("OnKeyPressed keyName = " + e.Key.KeyPressedName);
                    progressKeyEvent(e.Key.KeyPressedName, 10);
                }
            }
            return false;
        }

        /// <summary>
        /// Panel-wide key handler. It returns true (consumed) for the keys it acts on, and false
        /// for Left, Right and unknown keys so default focus movement still happens. XF86Back,
        /// XF86AudioStop and XF863D exit the player with status 5.
        /// </summary>
        public bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            bool ret = true;
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[PlayView@OonKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                if (e.Key.KeyPressedName == "XF86Back" || e.Key.KeyPressedName == "XF86AudioStop" || e.Key.KeyPressedName == "XF863D")
                {
                    MyContentsStatusMachine.ChangeStatus(5);
                    EventMediator.Trigger("ExitMusicplayer", null);
                }
                else if (e.Key.KeyPressedName == "XF86Info")
                {
                    Logger.E("OnKeyPressed Info key pressed!");
                    // Info key: a negative playing index is clamped to 0 so the first item's
                    // details are shown, which requires Collection to hold ContentBaseModel
                    // entries. The measured totalTime is written into the model's Duration before
                    // the popup fields are formatted.
                    int index = playViewModel.GetPlayingIndex();
                    if(index<0)
                    {
                        Logger.E("OnKeyPressed index < 0 !");
                        index = 0;
                    }
                    ContentBaseModel itembase = (ContentBaseModel)Collection[index];
                    ContentModel model = itembase.ItemData;

                    Logger.E("OnKeyPressed XF86Info totalTime = " + totalTime);
                    string totalTimeText = FunctionUtil.Instance.GetTimeString(totalTime);
                    Logger.E("OnKeyPressed XF86Info totalTimeText = " + totalTimeText);
                    model.Duration = totalTime;
                    Logger.E("OnKeyPressed XF86Info musicItem.Duration = " + model.Duration);
                    JsonData items = new JsonData();
                    items["Title"] = model.ContentTitle;
                    items["Artist"] = model.Artist;
                    items["Album"] = model.Album;
                    items["Genre"] = model.Genre;
                    items["Duration"] = FunctionUtil.Instance.GetTimeString(model.Duration);
                    items["LastSaved"] = FunctionUtil.Instance.GetDateString(model.Lastsaved);
                    items["Format"] = model.Format;
                    items["Size"] = FunctionUtil.Instance.convertSizeToText(model.Size);
                    Logger.E("OnKeyPressed XF86Info tmp[Duration] = " + items["Duration"]);
                    FunctionUtil.Instance.ShowInfoPopup(FunctionUtil.Instance.BgViewInstance, SAFFocusMgr.GetInstance().GetFocus().Name, items);
                }
                else if (e.Key.KeyPressedName == "XF86AudioNext")
                {
                    // Media fast-forward and rewind keys seek 10 seconds only when the player
                    // allows seeking. Otherwise the "SEEK" toast reports that the action is not
                    // available.
                    if(SealPlayer.IsSeekAvailable())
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
                    if(SealPlayer.IsSeekAvailable())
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
                    // Chapter keys repeat the next and previous button logic, including
                    // waitcontent and the 3000 ms restart rule, but send no usage event.
                    Logger.E("[PlayView] XF86NextChapter!");
                    writePlayStatusBD("SKIP_FORWARD");
                    if (!playViewModel.PlayingNext(true))
                    {
                        waitcontent = true;
                        Logger.E("[PlayView] onKeyPressedEvent wait content data");
                    }
                    else
                    {
                        recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                    }
                }
                else if (e.Key.KeyPressedName == "XF86PreviousChapter")
                {
                    Logger.E("[PlayView] XF86PreviousChapter!");
                    writePlayStatusBD("SKIP_REVERSE");
                    // Same 3000 ms restart rule as exePreBtnCmd: past it the current track starts
                    // over, below it the previous track is requested.
                    if (curTime > 3000)
                    {
                        Logger.E("[PlayView] exePreBtnCmd curTime > 3000!");
                        int id = playViewModel.GetPlayingIndex();
                        playViewModel.SetPlayingIndex(id);
                        recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                    }
                    else
                    {
                        if (!playViewModel.PlayingPrev(true))
                        {
                            MyContentsStatusMachine.ChangeStatus(7);
                            EventMediator.Trigger("ExitMusicplayer", null);
                        }
                        else
                        {
                             recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                        }
                    }
                }
                //Bixby control to play back one contents, Handle play status by CP.
                else if (e.Key.KeyPressedName == "XF863XSpeed" || e.Key.KeyPressedName == "XF86AudioPlay")
                {
                    UpdateButtonPlayIcon();
                }
                //Bixby control to pause one contents, Handle play status by CP.
                else if (e.Key.KeyPressedName == "XF86AudioPause")
                {
                    updateButtonPauseIcon();
                }
                else if (e.Key.KeyPressedName == "XF86PlayBack")
                {
                    // Toggles by asking the player for its state: state 3 leads to pausing, and
                    // states 4 and 2 lead to resuming. Any other state changes nothing.
                    Logger.E("[PlayView] XF86PlayBack!");
                    int playerstatus = SealPlayer.GetPlayerState();
                    if (playerstatus == 3)
                    {
                        updateButtonPauseIcon();
                    }
                    else if(playerstatus == 4 || playerstatus == 2)
                    {
                        UpdateButtonPlayIcon();
                    }
                }
                else
                {
                    // Right on the repeat button in the normal layout, and Left on it in the
                    // mirrored layout, leave the rightmost or leftmost control. Focus is then
                    // handed to the grid list via "SetGridListViewIndex", and both branches still
                    // return false.
                    if (e.Key.KeyPressedName == "Right")
                    {
                        if(SAFFocusMgr.GetInstance().GetFocus().Name=="repeaticon"&&!Global.GetInstance().IsReversed)
                        {
                            Logger.E("[PlayView]set list focus");
                            EventMediator.Trigger("SetGridListViewIndex", null);
                        }
                        return false;
                    }
                    else if(e.Key.KeyPressedName == "Left")
                    {
                        if(SAFFocusMgr.GetInstance().GetFocus().Name=="repeaticon"&&Global.GetInstance().IsReversed)
                        {
                            Logger.E("[PlayView]set list focus");
                            EventMediator.Trigger("SetGridListViewIndex", null);
                        }
                        return false;
                    }
                    else
                    {
                        Logger.E("[PlayView] not handle!");
                        return false;
                    }
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Re-reads the player state and publishes PLAY for state 3 or PAUSE for state 4 through
        /// writePlayStatusBD; other states write nothing. The object parameter matches the
        /// TimerCallback signature.
        /// </summary>
        public void updatePlayStatusBD(object obj)
        {
            Logger.E("[MusicPlayerView] updatePlayStatusBD");
            if (Timer != null)
            {
                Timer.Dispose();
                Timer = null;
            }
            int playerStatus = SealPlayer.GetPlayerState();
            if (playerStatus == 3)
            {
                writePlayStatusBD("PLAY");
            }
            if (playerStatus == 4)
            {
                writePlayStatusBD("PAUSE");
            }
        }
        
        /// <summary>
        /// Writes the status string to the "memory/system/oled_text" vconf key on BD devices only;
        /// on other devices it returns after logging.
        /// </summary>
        private void writePlayStatusBD(string playStatus)
        {
            Logger.E("[MusicPlayerView] writePlayStatusBD playing:" + playStatus);
            if (!Utility.GetInstance().IsBdDevice())
            {
                Logger.E("[MusicPlayerView] writePlayStatusBD It is not BD device return playing:" + playStatus);
                return;
            }
            Vconf.SetString("memory/system/oled_text", playStatus);
        }

        /// <summary>
        /// Same pattern as updatePlayStatusBD, but publishes a playing flag through
        /// writeMusicPlayerStatus instead.
        /// </summary>
        public void updateMusicPlayerStatus(object obj)
        {
            Logger.E("[MusicPlayerView] updateMusicPlayerStatus");
            if (PlayerTimer != null)
            {
                PlayerTimer.Dispose();
                PlayerTimer = null;
            }
            int playerStatus = SealPlayer.GetPlayerState();
            if (playerStatus == 3)
            {
                writeMusicPlayerStatus(true);
            }
            if (playerStatus == 4)
            {
                writeMusicPlayerStatus(false);
            }
        }
        
        /// <summary>
        /// Publishes a JSON description of the current playback to the
        /// "memory/iot/thing/content_playing_info" vconf key. While playing, it carries the title,
        /// source type and formatted last-saved date of the current item. Otherwise the content
        /// fields are emptied, but app name and source type remain.
        /// </summary>
        public void writeMusicPlayerStatus(bool playing)
        {
            Logger.E("writeMusicPlayerStatus set  content_playing_info playing: "+ playing.ToString());
            string strValue;
            JsonData o;
            string SourceType = LaunchParamters.GetInstance().DeviceTypeValue;
            // "USB_PVR" sources are reported as plain "USB".
            if (SourceType == "USB_PVR")
            {
                SourceType = "USB";
            }
            string title = "";
            long time=0;
            if(this.playViewModel != null)
            {
               int index = this.playViewModel.GetPlayingIndex();
                // Index -1 means the model has no playing item, so the title and lastsaved from
                // the RenderView parameters are used. A valid index requires Collection to be set.
                // If playViewModel is null, the title stays empty and the time stays 0.
                if(index != -1)
                {
                    ContentBaseModel itembase = (ContentBaseModel)Collection[index];
                    ContentModel model=itembase.ItemData;
                    title = model.ContentTitle;
                    time = model.Lastsaved;
                }
                else
                {
                    title = this.title;
                    time = this.lastsaved;
                }
            }
            if (playing)
            {
                o = new JsonData();
                o["player"] = new JsonData();
                o["player"]["app_name"] = "My Content Music Player";
                o["player"]["source_type"] = SourceType;
                o["player"]["is_playing"] = "yes";
                o["player"]["content_name"] = title;
                o["player"]["media_type"] = "music";
                o["player"]["date"] = FunctionUtil.Instance.GetDateString(time);
            }
            else
            {
                o = new JsonData();
                o["player"] = new JsonData();
                o["player"]["app_name"] = "My Content Music Player";
                o["player"]["source_type"] = SourceType;
                o["player"]["is_playing"] = "no";
                o["player"]["content_name"] = "";
                o["player"]["media_type"] = "";
                o["player"]["date"] = "";
            }
            strValue = o.ToString();
            Logger.E("writeMusicPlayerStatus set  content_playing_info strValue:" + strValue);
            // A failed write is logged and not thrown further.
            try
            {
                int ret = Vconf.SetString("memory/iot/thing/content_playing_info", strValue);
            }
            catch (Exception e)
            {
                Logger.E("[writeMusicPlayerStatus set content_playing_info e: " + e);
            }
        }

        /// <summary>
        /// Requests a natural-language response with all three parameters empty after a play-mode
        /// change, unlike showToast, which fills them.
        /// </summary>
        private void ProcessPlayNlg()
        {
            Logger.E("[PlayView]ProcessPlayNlg ");
            JsonData param = new JsonData();
            param["paramName"] = "";
            param["paramAttr"] = "";
            param["paramAttrValue"] = "";
            EventMediator.Trigger("BixbyProcessNLG", param);
        }

        /// <summary>
        /// Handler for the play-mode update event registered in the constructor, taking a string
        /// command. The repeat and shuffle cases save the config, swap the icon, send
        /// ProcessPlayNlg and refresh previous and next. An unknown string does nothing.
        /// </summary>
        private void onBixbyUpdatePlayMode(object o)
        {
            string type=(string)o;
            Logger.E("[PlayView]onBixbyUpdateRepeatMode type = " + type);
            switch(type)
            {
                case "RepeatOne":
                    appConfig.RepeatMode = "one";
                    appConfig.Save();
                    repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
                    ProcessPlayNlg();
                    updateButton();
                break;
                case "RepeatAll":
                    appConfig.RepeatMode = "all";
                    appConfig.Save();
                    repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
                    ProcessPlayNlg();
                    updateButton();
                break;
                case "RepeatOff":
                    appConfig.RepeatMode = "off";
                    appConfig.Save();
                    repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
                    ProcessPlayNlg();
                    updateButton();
                break;
                case "ShuffleOn":
                    appConfig.ShuffleMode = "true";
                    appConfig.Save();
                    shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
                    ProcessPlayNlg();
                    updateButton();
                break;
                case "ShuffleOff":
                    appConfig.ShuffleMode = "false";
                    appConfig.Save();
                    shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
                    ProcessPlayNlg();
                    updateButton();
                break;
                case "ScreenOn":
                    SealStaticApi.SetPictureNormal();
                break;
                case "ScreenOff":
                    SealStaticApi.SetPictureOff();
                break;
                case "StopPlay":
                    MyContentsStatusMachine.ChangeStatus(6);
                    EventMediator.Trigger("ExitMusicplayer", null);
                break;
                case "Play":
                    UpdateButtonPlayIcon();
                    updateButton();
                break;
                case "Pause":
                    updateButtonPauseIcon();
                    updateButton();
                break;
                // "PlayNext" reuses exeNextBtnCmd with null arguments, which it does not read, so
                // the usage event and waitcontent handling apply too. "PlayPrevious" steps back
                // directly, without the 3000 ms restart rule. Both hide any popup first.
                case "PlayNext":
                    EventMediator.Trigger("HidePopup", null);
                    exeNextBtnCmd(null, null);
                break;
                case "PlayPrevious":
                    EventMediator.Trigger("HidePopup", null);
                    if (!playViewModel.PlayingPrev(true))
                    {
                        MyContentsStatusMachine.ChangeStatus(7);
                        EventMediator.Trigger("ExitMusicplayer", null);
                    }
                    else
                    {
                        recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
                    }
                break;
                case "ScrollDown":
                    Logger.E("move to next page");
                    EventMediator.Trigger("BixbyMusicNextPage", null);
                break;
                case "ScrollUp":
                    Logger.E("move to previous page");
                    EventMediator.Trigger("BixbyMusicPreviousPage", null);
                break;
            }
        }

        /// <summary>
        /// Handler for "ChangePlayModeVoiceCmd". It compares the payload against localised UID
        /// strings in order, and the first match sets repeat, shuffle or picture-off. updateButton
        /// runs afterwards even when nothing matched. Unlike the button handlers, nothing is spoken
        /// and no usage event is sent.
        /// </summary>
        private void onVoiceCommandChangePlayMode(object o)
        {
            string type=(string)o;
            Logger.E("[PlayView]onGlobalCommandUpdatePlayMode type = " + type);
            //----------------------------Repeat--------------------------------
            if (type.Equals(TextResources.TextResources.Resources.UID_REPEAT_ONE))
            {
                appConfig.RepeatMode = "one";
                appConfig.Save();
                repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode Repeat one");
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_REPEAT_ALL))
            {
                appConfig.RepeatMode = "all";
                appConfig.Save();
                repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode  Repeat all");
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_REPEAT_OFF_2))
            {
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode  Repeat off");
                appConfig.RepeatMode = "off";
                appConfig.Save();
                repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_REPEAT))
            {
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode  Repeat");
                // The generic repeat command cycles one -> off -> all -> one, matching
                // exeRepeatBtnCmd.
                if (appConfig.RepeatMode == "one")
                {
                    appConfig.RepeatMode = "off";
                    appConfig.Save();
                    repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatoff.png";
                }
                else if(appConfig.RepeatMode == "all")
                {
                    appConfig.RepeatMode = "one";
                    appConfig.Save();
                    repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeat1.png";
                }
                else
                {
                    appConfig.RepeatMode = "all";
                    appConfig.Save();
                    repeaticonBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_repeatall.png";
                }
            }
            //----------------Shuffle-----------------------------
            else if (type.Equals(TextResources.TextResources.Resources.UID_SHUFFLE))
            {
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode Shuffle button");
                if (appConfig.ShuffleMode == "true")
                {
                    appConfig.ShuffleMode = "false";
                    appConfig.Save();
                    shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";
                }
                else
                {
                    appConfig.ShuffleMode = "true";
                    appConfig.Save();
                    shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
                }
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode ShuffleMode: " + appConfig.ShuffleMode);
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_TURN_ON_SHUFFLE))
            {
                appConfig.ShuffleMode = "true";
                appConfig.Save();
                shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleon.png";
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode Shuffle On");
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_TURN_OFF_SHUFFLE))
            {
                appConfig.ShuffleMode = "false";
                appConfig.Save();
                shuffleiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_shuffleoff.png";

                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode Shuffle off");
            }
            else if (type.Equals(TextResources.TextResources.Resources.UID_PICTURE_OFF))
            {
                SealStaticApi.SetPictureOff();
                Logger.E("[PlayView]onGlobalCommandUpdatePlayMode picture off");
            }
            updateButton();
            Logger.E("[PlayView]onGlobalCommandUpdatePlayMode end");
        }

        /// <summary>
        /// Resumes the player and moves the UI to the playing state. The main button shows the
        /// pause icon and tooltip, the status icon shows play and flagPlay becomes true. Play
        /// status is published to both vconf paths and to the equalizer event. Key handlers and the
        /// play-mode event call it as well as the pause button.
        /// </summary>
        public void UpdateButtonPlayIcon()
        {
            SealPlayer.Resume();
            pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_pause.png";
            pauseiconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PAUSE;
            ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
            recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_play.png");
            flagPlay = true;
            writePlayStatusBD("PLAY");
            this.writeMusicPlayerStatus(true);
            EventMediator.Trigger("UpdateEqualizer", true);
        }
        /// <summary>
        /// Counterpart of UpdateButtonPlayIcon for pausing. The button switches to the play icon
        /// and tooltip so it offers the opposite action, and not-playing status is published.
        /// </summary>
        private void updateButtonPauseIcon()
        {
            SealPlayer.Pause();
            pauseiconBtn.IconURL = ResourceController.GetMusicPlayerImagePath() + "button/player_icon_w_play.png";
            pauseiconBtn.TooltipsText = TextResources.TextResources.Resources.COM_SID_PLAY;
            ControlVoiceText.SetVoiceText(pauseiconBtn, pauseiconBtn.TooltipsText);
            recordicon.SetImage(ResourceController.GetMusicPlayerImagePath() + "button/r_icon_xs_pause.png");
            flagPlay = false;
            writePlayStatusBD("PAUSE");
            this.writeMusicPlayerStatus(false);
            EventMediator.Trigger("UpdateEqualizer", false);
        }

        /// <summary>
        /// Called from outside to re-enable key seeking after progressKeyEvent blocked it following
        /// a successful SeekTo.
        /// </summary>
        public void SetSeekFlag(bool flag)
        {
            seekFlag = flag;
            Logger.E("[PlayView]SetSeekFlag: " + seekFlag);
        }
    }
}
