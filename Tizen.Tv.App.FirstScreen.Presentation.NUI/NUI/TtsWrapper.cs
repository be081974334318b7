/*
 * Gates, merges and speaks text through one lazily created TtsClient in ScreenReader mode, shared
 * by everyone through a single static instance. Text is spoken only when the ViewController
 * reports TtsEnabled and the configuration flag is on. A Front or Back part that arrives alone is
 * held in a field until its partner comes. A held Back part also starts a 500 ms timer that speaks
 * it alone if no Front part arrives in time. Before the first real play, Play waits for an lwipc
 * event and creates and prepares the client. Run then stops any ongoing speech, polls up to ten
 * seconds for the Ready state, and only then queues and plays the text.
 */
using Tizen;
using System;
using Tizen.Applications;
using Tizen.Uix.Tts;
using Tizen.TV.System.Framework.Lwipc;
using System.Threading.Tasks;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class TtsWrapper
    {
        public enum ContentPosition { Front, Back, Total }

        /// <summary>
        /// Created eagerly, so the constructor, and with it the NUI timer, runs on first access to
        /// the class.
        /// </summary>
        private static readonly TtsWrapper instance = new TtsWrapper();
        public static TtsWrapper GetInstance()
        {
            return instance;
        }

        private TtsClient client = null;
        private Tizen.NUI.Timer waitFrontContentTimer = null;
        private string frontContent = null;
        private string backContent = null;

        private TtsWrapper()
        {
            waitFrontContentTimer = new Tizen.NUI.Timer(500); //ms
            waitFrontContentTimer.Tick += WaitFrontContentTimerTick;
        }

        /// <summary>
        /// The finalizer calls Unprepare only when the client has left the Created state and is not
        /// Unavailable, then disposes it.
        /// </summary>
        ~TtsWrapper()
        {
            if (client != null)
            {
                if (client.CurrentState != State.Created && client.CurrentState != State.Unavailable)
                {
                    Logger.Debug("client.CurrentState: " + client.CurrentState.ToString());
                    client.Unprepare();
                }
                client.Dispose();
                client = null;
            }
        }

        public bool FlagEnable()
        {
            // The bool result of GetConfigBool is not read, so the returned value is whatever the
            // call writes to flagValue.
            ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.Tts,out bool flagValue);
            return flagValue;
        }

        //front:main title ,back: groupCount+currentIndex
        public async void Play(string contents, ContentPosition position = ContentPosition.Total)
        {            
            // A missing ViewController counts as disabled because of the "?? false".
            if (!(Singleton.Resolve<ViewController>()?.TtsEnabled ?? false))
            {
                Logger.Debug("csfs isn't focused, no need play tts");
                return;
            }

            if (!FlagEnable())
            {
                Logger.Debug("ttsOn is false do nothing");
                return;
            }

            //CCI-1561,1666: contents may be null in Ui tts so need to swap it as " " to play the other content
            if(contents == null)
            {
                contents = " ";
            }

            //get content that plays in the first and hold the content, wait another comes and plays them together
            if (position == ContentPosition.Front)
            {
                // A Front part with no Back part held is stored without starting a timer. It is
                // then held until a Back part arrives, or until a Total play clears it. For
                // example, Front "A" followed by Back "B" is spoken as "A, B".
                if(backContent == null)
                {
                    Logger.Debug($"Wait back content, current content is {contents}");
                    frontContent = contents;
                    return;
                }
                else
                {
                    // When a Back part was already held, the two are spoken in front-then-back
                    // order.
                    contents = $"{contents}, {backContent}";
                }
            }
            else if (position == ContentPosition.Back)
            {
                // When a Back part is already held, this branch adds nothing, so the new Back text
                // is spoken alone and the held one is dropped by the reset below.
                if (backContent == null)
                {
                    if(frontContent == null)
                    {
                        Logger.Debug($"Wait front content, current content is {contents}");
                        backContent = contents;
                        waitFrontContentTimer.Start(); //backContent always plays in 500ms after received, if received another content, stop this timer
                        return;
                    }
                    else
                    {
                        contents = $"{frontContent}, {contents}";
                    }
                }
            }
            else
            {
                Logger.Debug($"Current call plays total content = {contents}");
            }

            // Clearing both parts and stopping the timer here keeps the timer from replaying text
            // that has already been merged. Resetting IsWaitToastPopup makes TtsPlayer's next call
            // send Total.
            frontContent = null;
            backContent = null;
            MessageBoxView.Instance.IsWaitToastPopup = false;
            waitFrontContentTimer.Stop();

            // The client is created only once. If its creation or Prepare throws, the exception is
            // logged, and client stays null or unprepared, so Run ends in its not-played path.
            if (client == null)
            {
                using (new CheckTime("CT:Wait dbus_launch_user ready"))
                {
                    // A return of 258 is treated as the wait ending without the event, and this
                    // returns from Play, so nothing is spoken.
                    if (Lwipc.WaitEvent("/tmp/dbus_launch_user", 10000) == 258)
                    {
                        Logger.Error("/tmp/dbus_launch_user is not ready");
                        return;
                    }
                }

                try
                {
                    client = new TtsClient();
                    client.CurrentMode = Mode.ScreenReader;
                    client.Prepare();
                }
                catch (InvalidOperationException ex)
                {
                    if (ex.Message == "AudioPolicyBlocked")
                    {
                        Logger.Error($"AudioPolicyBlocked do nothing");
                    }
                    else
                    {
                        Logger.Exception(ex);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
            await Run(contents);
        }

        private async Task Run(string contents)
        {
            try
            {
                Logger.Debug($"Contents : {contents}");
                Logger.Debug($"currentState: {client?.CurrentState.ToString()}");
                // Created moves toward Ready through Prepare, while Playing and Paused are stopped
                // so new text replaces the current speech.
                switch (client?.CurrentState)
                {
                    case State.Created:
                        client.Prepare();
                        break;
                    case State.Playing:
                    case State.Paused:
                        client.Stop();
                        break;
                    default:
                        break;
                }

                //waitting for tts client ready
                if (client?.CurrentState != State.Ready)
                {
                    await WaitFlag(10); //want to reach you 10s // no playing at server so stateChange callback and reason cann't act
                }

                // Text is queued with a null language and zeros for the voice type and speed, and
                // only in the Ready state. Otherwise the text is dropped with a log line.
                if (client?.CurrentState == State.Ready)
                {
                    client.AddText(contents, null, 0, 0);
                    client.Play();
                }
                else
                {
                    Logger.Debug($"tts is not played current state: {client?.CurrentState}");
                }
            }
            catch (InvalidOperationException ex)
            {
                // An exception whose message is "AudioPolicyBlocked" is only logged as an error,
                // so any other state stays as it is.
                if (ex.Message == "AudioPolicyBlocked")
                {
                    Logger.Error($"AudioPolicyBlocked do nothing");
                }
                else
                {
                    Logger.Exception(ex);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Checks the state once per second for up to the given number of tries. For example, 10
        /// tries means at most about ten seconds, and the loop exits at the first check that finds
        /// Ready.
        /// </summary>
        private async Task WaitFlag(int times)
        {
            for (int i = 0; i < times; i++)
            {
                Logger.Debug($"Wait currentState: {client?.CurrentState.ToString()}" + $" /count: {i}");
                await Task.Delay(1000);
                if(client?.CurrentState == State.Ready)
                    break;

                if(i + 1 == times)
                    Logger.Debug($"count : {times.ToString()}" + "   expired");
            }
        }

        /// <summary>
        /// Fires when no Front part came within 500 ms. The held Back part is spoken alone as
        /// Total, since the default position is used, and returning false makes the timer fire only
        /// once.
        /// </summary>
        private bool WaitFrontContentTimerTick(object o, EventArgs args)
        {
            Play(backContent);
            return false;
        }
    }
}
