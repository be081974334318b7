/*
 * Speaks notification text through the Tizen TTS client when the system VoiceGuide setting is on.
 * Callers go through the shared Instance. The banner overload of PlayVoiceGuide builds a prefix
 * from the view's context and adds the text from BuildVoiceText. The string overload hands the
 * text to Run, which brings the lazily created client to Ready, stopping any speech in progress,
 * and then adds and plays the text. Client event handlers keep ViewManager's HideTimer stopped
 * while speech plays and reset it afterwards.
 */
using System;
using System.Threading.Tasks;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.UI;
using Com.Quavilor.TV.NotificationApp.Views;
using Tizen.Uix.Tts;
using NotificationCenter = Com.Quavilor.TV.NotificationApp.Views.NotificationCenter;

namespace Com.Quavilor.TV.NotificationApp.Voice
{
    /// <summary>
    /// TtsHelper
    /// 
    /// This clss is a helper class for the VoiceGuide.
    ///
    /// You can use the Instance member to get the sharable instance of the class.
    /// 
    /// PlayVoiceGuide() is to be used to play VoiceGuide.
    ///
    /// To play linked VoiceGuide set, you can pass proper view instance arguement of PlayVoiceGuide().
    /// </summary>
    class TtsHelper
    {
        /// <summary>
        /// Created on the first read of Client; it stays null if construction throws, so the next
        /// read tries again.
        /// </summary>
        TtsClient client = null;
        State previousState;
        TtsClient Client
        {
            get
            {
                if (client == null)
                {
                    // A disabled VoiceGuide option is only logged here; the client is still
                    // created, and the PlayVoiceGuide overloads do the actual gating.
                    if (SystemConfig.IsTTSON == false)
                    {
                        NotiLogger.Warn("the VoiceGuide option is not enabled.");
                    }
                    try
                    {
                        client = new TtsClient()
                        {
                            CurrentMode = Tizen.Uix.Tts.Mode.ScreenReader
                        };
                        // Handlers are attached before Prepare so that a state change caused by
                        // Prepare is not missed.
                        client.StateChanged += OnVoiceGuideStateChanged;
                        client.UtteranceStarted += OnUtteranceStarted;
                        client.UtteranceCompleted += OnUtteranceCompleted;
                        client.Prepare();
                    }
                    catch (Exception e)
                    {
                        // A failure is only logged; if the constructor threw, null is returned and
                        // Run's own catch logs the resulting exception.
                        NotiLogger.Error(e.Message);
                    }
                }
                return client;
            }
            set => client = value;
        }

        /// <summary>
        /// Set between UtteranceStarted and UtteranceCompleted; OnVoiceGuideStateChanged reads it
        /// to decide whether a drop from Playing to Ready still needs the hide timer restarted.
        /// </summary>
        bool isUttPlaying = false;
        private void OnUtteranceStarted(object sender, Tizen.Uix.Tts.UtteranceEventArgs e)
        {
            isUttPlaying = true;
            NotiLogger.Info("Start");
            // Stopping HideTimer here means it cannot run out while the utterance is being spoken.
            ViewManager.Instance.HideTimer.Stop();
        }

        private void OnUtteranceCompleted(object sender, Tizen.Uix.Tts.UtteranceEventArgs e)
        {
            NotiLogger.Info("Completed");
            isUttPlaying = false;
            // Reset is applied only when the timer is in the Stop state, so a timer that is
            // already running is left alone.
            if (ViewManager.Instance.HideTimer.State == ViewManager.ViewHideTimer.TimerState.Stop)
            {
                ViewManager.Instance.HideTimer.Reset();
            }
        }

        private void OnVoiceGuideStateChanged(object sender, Tizen.Uix.Tts.StateChangedEventArgs e)
        {
            NotiLogger.Info(string.Format("Current : {0} Prev : {1}", e.Current, e.Previous));
            previousState = e.Previous;
            if (e.Current == State.Playing)
            {
                ViewManager.Instance.HideTimer.Stop();
            }
            else if (e.Current == State.Ready && e.Previous == State.Playing)
            {
                /*
                 * when ttsplayer completed the tts utterance, 
                 * previous state changed Paused to Playing and state changed to Ready in a flash.
                 */
                NotiLogger.Info("VoiceGuide was canceled");
                // isUttPlaying still true means no UtteranceCompleted has cleared it, so the timer
                // is restarted here instead, again only if it is stopped.
                if (isUttPlaying)
                {
                    if (ViewManager.Instance.HideTimer.State == ViewManager.ViewHideTimer.TimerState.Stop)
                    {
                        ViewManager.Instance.HideTimer.Reset();
                    }
                }
            }
        }

        ~TtsHelper()
        {
            if (client != null)
            {
                // Unprepare is skipped in Created, where the client was never prepared, and in
                // Generating; Dispose runs in every case.
                if (client.CurrentState != State.Created && client.CurrentState != State.Generating)
                {
                    NotiLogger.Debug("client.CurrentState: " + client.CurrentState);
                    client.Unprepare();
                }

                client.Dispose();
                client = null;
            }
        }

        /// <summary>
        /// Built once during static initialization; the TTS client itself is created only on the
        /// first Client access.
        /// </summary>
        static TtsHelper instance = new TtsHelper();
        internal static TtsHelper Instance => instance;

        /// <summary>
        /// PlayVoiceGuide method based on string data
        /// </summary>
        /// <param name="toSpeak">string to play as TTS</param>
        public async void PlayVoiceGuide(string toSpeak)
        {
            if (SystemConfig.IsTTSON == false)
            {
                NotiLogger.Debug("ttsOn is false do nothing");
                return;
            }

            // A null or empty string becomes one space, so the call still goes through Run, which
            // stops any speech that is playing.
            if (toSpeak == null || toSpeak == "")
            {
                toSpeak = " ";
            }
            // Run catches its own exceptions, so this async void method does not pass failures to
            // the caller.
            await Run(toSpeak);
        }

        /// <summary>
        /// PlayVoiceGuide method
        /// </summary>
        /// <param name="bannerView">Instance of view to play VoiceGuide</param>
        /// <param name="viewAllButtonCount">Newly added notification count</param>
        public void PlayVoiceGuide(NotificationBannerView bannerView, int viewAllButtonCount = 0)
        {
            if (SystemConfig.IsTTSON == false)
            {
                return;
            }

            if (bannerView == null)
            {
                NotiLogger.Error("bannerView is null !!");
                return;
            }

            string voiceText = null;

            // List items get a center-wide prefix only on the first entry into the notification
            // center; other list items speak just the view's own text.
            if (bannerView.IsListItem)
            {
                if (NotificationCenterView.IsFirstEnterIntoNotificationCenter)
                {
                    // The flag is cleared before the view lookup, so the prefix is tried once even
                    // if the lookup fails and voiceText stays null.
                    NotificationCenterView.IsFirstEnterIntoNotificationCenter = false;

                    NotiLogger.Info("first entered into NotificationCenter.");
                    if (ViewManager.Instance.Current is NotificationCenter notiCenter)
                    {
                        if (notiCenter.GetUIView() is NotificationCenterView centerView)
                        {
                            voiceText = TextResources.Resources.COM_SID_VOICE_NOTIFICATION + ",  " + 
                                        string.Format(TextResources.Resources.COM_SID_POPUP_WIDGET_SHOW_GUIDE, centerView.EventCount) + 
                                        ",";
                        }
                    }
                }
            }
            else
            {
                if (AppStatus.IsNewNotification)
                {
                    voiceText = TextResources.Resources.TV_SID_NOTIFI_NEW_NOTI;
                }
                else
                {
                    voiceText = TextResources.Resources.COM_SID_VOICE_NOTIFICATION;
                    // With the View All button shown and viewAllButtonCount 3, a comma and the
                    // show-guide text formatted with 3 are appended; a count of 0 or 1 adds
                    // nothing.
                    if (bannerView.IsViewAllButtonShown && viewAllButtonCount > 1)
                    {
                        voiceText += string.Format("," + TextResources.Resources.COM_SID_POPUP_WIDGET_SHOW_GUIDE, viewAllButtonCount);
                    }
                }
            }

            // If no prefix was chosen, voiceText is still null, and string concatenation treats it
            // as empty, leaving just the text built from the view.
            voiceText += BuildVoiceText(bannerView);

            PlayVoiceGuide(voiceText);
        }

        /// <summary>
        /// To be used in order to play tts for the popup.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        internal static string BuildVoiceText(NotificationInfo info)
        {
            if (info == null)
            {
                return string.Empty;
            }

            // A null info gives an empty string; the leading comma separates this text from any
            // prefix the caller puts in front of it.
            var sb = new System.Text.StringBuilder(",");
            sb.Append(info.TitleText);
            sb.Append(",").Append(info.DescriptionText);

            if (info.BannerType == BannerViewType.Progress)
            {
                // For CurrentProgressValue 40 and an ItemValueType whose int value is 0, this adds
                // ", 40 %. " plus the please-wait text; for any other type it adds ", 40" followed
                // by two spaces.
                sb.Append(", ").Append($"{info.CurrentProgressValue} {((int)info.ItemValueType == 0 ? $"%. { TextResources.Resources.COM_SID_PLEASE_WAIT_DOT_KR_MEDIA }" : " ")}");
            }

            if (info.ButtonNum > 0)
            {
                // Only the first button's text is read, followed by the word for button.
                sb.Append(",").Append(info.GetButtonText(0)).Append(",").Append(TextResources.Resources.TV_SID_BUTTON);
            }

            return sb.ToString();
        }

        /// <summary>
        /// To be used in order to play tts for the NotificationBannerView.
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        static string BuildVoiceText(NotificationBannerView view)
        {
            if (view == null)
            {
                return string.Empty;
            }

            var sb = new System.Text.StringBuilder(",");
            sb.Append(view.TitleText);
            sb.Append(",").Append(view.DescriptionText);

            // BannerType and ItemValueType come from the view's info, while the title, description
            // and progress value are read from the view itself.
            if (view.info.BannerType == BannerViewType.Progress)
            {
                sb.Append(", ").Append($"{view.CurrentProgressValue} {((int)view.info.ItemValueType == 0 ? $"%. {TextResources.Resources.COM_SID_PLEASE_WAIT_DOT_KR_MEDIA}" : " ")}");
            }

            if (view.HasButton)
            {
                // The focused or default button is preferred; FirstButton is the fallback.
                if (view.FocusedOrDefaultButton != null)
                {
                    sb.Append(",").Append(view.FocusedOrDefaultButton.Text);
                }
                else
                {
                    sb.Append(",").Append(view.FirstButton.Text);
                }
                sb.Append(",").Append(TextResources.Resources.TV_SID_BUTTON);
            }
            return sb.ToString();
        }

        /// <summary>
        /// class to run TTS asynchronously
        /// </summary>
        async Task Run(string contents)
        {
            try
            {
                NotiLogger.Info(contents);
                NotiLogger.Info("currentState: " + Client.CurrentState);

                // Created needs Prepare before text can be added, and speech that is Playing or
                // Paused is stopped so that the new text replaces it; Ready and Generating are
                // left as they are.
                switch (Client.CurrentState)
                {
                    case State.Created:
                        Client.Prepare();
                        break;
                    case State.Playing:
                    case State.Paused:
                        Client.Stop();
                        break;
                    case State.Ready:
                    case State.Generating:
                    default:
                        break;
                }

                // Prepare and Stop may not reach Ready at once, so the state is polled for up to
                // 10 one-second waits.
                if (Client.CurrentState != State.Ready)
                {
                    await WaitFlag(10);
                }

                // If Ready is still not reached, the text is dropped, not kept for later.
                if (Client.CurrentState == State.Ready)
                {
                    Client.AddText(contents, null, 0, 0);
                    Client.Play();
                }
                else
                {
                    NotiLogger.Debug("tts is not played in current state: " + Client.CurrentState);
                }
            }
            catch (Exception e)
            {
                NotiLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Polls Client.CurrentState once per second and returns as soon as it is Ready or after
        /// times waits, so 10 means at most about ten seconds. It reports nothing, so Run checks
        /// the state again itself.
        /// </summary>
        async Task WaitFlag(int times)
        {
            int count = 0;

            while (count < times)
            {
                NotiLogger.Debug("Wait currentState: " + Client.CurrentState + " /count: " + count);
                await Task.Delay(1000);

                count++;

                if (Client.CurrentState == State.Ready)
                {
                    break;
                }
                else if (count == times)
                {
                    NotiLogger.Debug("count : " + times + "   expired");
                    break;
                }
            }
        }
    }
}
