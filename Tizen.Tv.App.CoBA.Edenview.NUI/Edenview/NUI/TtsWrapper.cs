/*
 * Eager singleton that speaks text through a Tizen.Uix.Tts TtsClient in screen-reader mode. Play
 * checks the view controller's TtsEnabled and the Tts config flag, then may hold a Front or Back
 * part. A Front part waits for a Back part; a Back part with no front waits up to 500 ms and is
 * then spoken alone from the timer. Once the text is ready, both parts and the toast-wait flag are
 * cleared, and the client is created on first use after waiting for the user dbus. Run then brings
 * the client to Ready, stopping any current speech, and adds and plays the text.
 */
using System;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Uix.Tts;
using System.Runtime.CompilerServices;
using Tizen.TV.System.Framework.Lwipc;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class TtsWrapper
    {
        public enum ContentPosition
        {
            Front,
            Back,
            Total
        }

         /// <summary>
         /// Created during static initialization; its constructor wires up the wait timer.
         /// </summary>
         private static readonly TtsWrapper instance = new TtsWrapper();

        public static TtsWrapper GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Stays null if creation fails, and later Play calls try again. If Prepare throws after
        /// construction, the client stays in place and Run prepares it from the Created state.
        /// </summary>
        private TtsClient client = null;
        private Tizen.NUI.Timer waitFrontContentTimer = null;
        /// <summary>
        /// Front and back parts wait here to be joined as "front, back".
        /// </summary>
        private string frontContent = null;
        private string backContent = null;

        private TtsWrapper()
        {
            // The 500 ms wait gives a Front part time to arrive after a Back part.
            waitFrontContentTimer = new Tizen.NUI.Timer(500);
            waitFrontContentTimer.Tick += WaitFrontContentTimerTick;
        }

        ~TtsWrapper()
        {
            if (client != null)
            {
                // Unprepare is called only when the client is neither Created nor Unavailable.
                if (client.CurrentState != State.Created && client.CurrentState != State.Unavailable)
                {
                    FSLogger.Debug("client.CurrentState: " + client.CurrentState);
                    client.Unprepare();
                }
                client.Dispose();
                client = null;
            }
        }

        public bool FlagEnable()
        {
            // Returns the value read for the Tts config key.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.Tts, out bool ret);
            return ret;
        }

        /// <summary>
        /// async void: exceptions here are not seen by the caller.
        /// </summary>
        public async void Play(string contents, ContentPosition position = ContentPosition.Total)
        {
            if (Singleton.Resolve<ViewController>()?.TtsEnabled != true)
            {
                FSLogger.Debug("csfs isn't focused, no need play tts");
                return;
            }
            if (FlagEnable() == false)
            {
                FSLogger.Debug("ttsOn is false do nothing");
                return;
            }
            if (contents == null || contents == "")
            {
                // Empty text becomes a single space, so it can still pass through the joining and
                // playing steps.
                contents = " ";
            }

            if(position == ContentPosition.Front)
            {
                // With no Back part waiting, the front is only stored; no timer starts, and it is
                // spoken when a Back call arrives. If a Back part is waiting, the two are joined
                // and played at once.
                if(backContent == null)
                {
                    FSLogger.Debug("Wait back content, current content is " + contents);

                    frontContent = contents;
                    return;
                }else
                {
                    contents = contents + ", " + backContent;
                }
            }else if(position == ContentPosition.Back)
            {
                // For example, a stored front "Menu" and a Back call "Tile 3" give "Menu, Tile 3".
                // If a Back part is already waiting, the new text plays as-is and the held one is
                // dropped by the reset below.
                if(backContent == null)
                {
                    if(frontContent == null)
                    {
                        FSLogger.Debug("Wait front content, current content is " + contents);

                        backContent = contents;
                        waitFrontContentTimer.Start();
                        return;
                    }else
                    {
                        contents = frontContent + ", " + contents;
                    }
                }
                else
                {
                    // content is ready
                }
            }else
            {
                FSLogger.Debug("Current call plays total content = " + contents);
            }

            // Clearing the parts and stopping the timer keeps the held Back part from being
            // replayed after this text.
            frontContent = null;
            backContent = null;
            MessageBoxView.Instance.IsWaitToastPopup = false;
            waitFrontContentTimer.Stop();

            if (client == null)
            {
                // The wait lasts up to 10 s. If it times out, the text is dropped and a later call
                // tries again.
                using (var ct = new CheckTime("CT:Wait dbus_launch_user ready"))
                {
                    // Waits up to 10 s for the user dbus; 258 is taken as the timeout result, and
                    // then the text is dropped and a later call tries again.
                    if (Lwipc.WaitEvent("/tmp/dbus_launch_user", 10000) == 258)
                    {
                        FSLogger.Error("/tmp/dbus_launch_user is not ready");
                        return;
                    }
                }
                try
                {
                    client = new TtsClient();
                    client.CurrentMode = Mode.ScreenReader;
                    client.Prepare();
                }
                catch (InvalidOperationException e)
                {
                    // An audio policy block is only logged. The client may stay null, in which
                    // case Run logs and skips.
                    if (e.Message == "AudioPolicyBlocked")
                    {
                        FSLogger.Error("AudioPolicyBlocked do nothing");
                    }
                    else
                    {
                        FSLogger.Exception(e);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
                    
            await Run(contents);
        }

        private async Task Run(string contents)
        {
            try
            {
                FSLogger.Debug("Contents : " + contents);
                FSLogger.Debug("currentState: " + client?.CurrentState);

                {
                    // Watch dog for Client,
                    var state = client?.CurrentState;
                    if(state != null)
                    {
                        // A Created client is prepared, and a Playing or Paused client is stopped,
                        // so new text cuts off earlier speech.
                        switch(state)
                        {
                            case State.Created:
                                client.Prepare();
                                break;
                            case State.Playing:
                            case State.Paused:
                                client.Stop();
                                break;
                        }
                    }
                }

                if (client?.CurrentState != State.Ready)
                {
                    // Polls for up to about 10 seconds for the client to reach Ready.
                    await WaitFlag(10);
                }

                // If the client is still not Ready after the wait, the text is only logged and not
                // spoken.
                if (client?.CurrentState == State.Ready)
                {
                    client.AddText(contents, null, 0, 0);
                    client.Play();
                }
                else
                {
                    FSLogger.Debug("tts is not played current state: " + client?.CurrentState);
                }
            }
            catch (InvalidOperationException e)
            {
                if (e.Message == "AudioPolicyBlocked")
                {
                    FSLogger.Error("AudioPolicyBlocked do nothing");
                }
                else
                {
                    FSLogger.Exception(e);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Polls the client once a second, at most times rounds, and stops early at Ready. The
        /// count + 1 == times check only logs that the wait ran out.
        /// </summary>
        private async Task WaitFlag(int times)
        {
            int count = 0;
            for (count = 0; count < times; count++)
            {
                FSLogger.Debug("Wait currentState: " + client?.CurrentState + " /count: " + count);
                await Task.Delay(1000);

                if (client?.CurrentState == State.Ready)
                {
                    break;
                }

                if (count + 1 == times)
                {
                    FSLogger.Debug("count : " + times + "   expired");
                    break;
                }
            }
        }

        /// <summary>
        /// Speaks the held Back part with the default Total position, which clears the held state.
        /// Returning false makes the timer fire only once.
        /// </summary>
        private bool WaitFrontContentTimerTick(object o, EventArgs args)
        {
            Play(backContent);
            return false;
        }
    }
}
