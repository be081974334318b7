/*
 * A process-wide singleton that speaks text through a Tizen TTS client in screen-reader mode. Play
 * checks the TTS config flag and, on first use, waits on an LWIPC event before creating and
 * preparing the client. Run then stops any speech in progress, polls up to ten times a second for
 * the Ready state, and queues and plays the text. Failures are logged rather than thrown, and the
 * finalizer unprepares and disposes the client.
 */
using System;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Framework.Lwipc;
using Tizen.Uix.Tts;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    public class TtsWrapper
    {
        /// <summary>
        /// Stays null if the wait or the constructor fails; if Prepare throws, it stays assigned,
        /// and Run retries Prepare while the state is Created.
        /// </summary>
        TtsClient client = null;

        private TtsWrapper()
        {
        }

        ~TtsWrapper()
        {
            if (client != null)
            {
                // Unprepare is skipped when the client is Created or Unavailable.
                if (client.CurrentState != State.Created && client.CurrentState != State.Unavailable)
                {
                    FSLogger.Debug("client.CurrentState: " + client.CurrentState.ToString());
                    client.Unprepare();
                }

                client.Dispose();
                client = null;
            }
        }

        /// <summary>
        /// Read on every Play, so toggling the setting takes effect at the next call.
        /// </summary>
        public bool FlagEnable()
        {
            bool isTtsOn;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.Tts, out isTtsOn);
            return isTtsOn;
        }

        /// <summary>
        /// Being async void, callers cannot await it, and overlapping calls may each stop the
        /// other's speech inside Run.
        /// </summary>
        public async void Play(string contents)
        {
            if (!FlagEnable())
            {
                FSLogger.Debug("ttsOn is false do nothing");
                return;
            }

            // Null or empty text becomes a single space, so the call still reaches Run and AddText
            // gets non-empty text.
            if (contents == null || contents == "")
            {
                contents = " ";
            }

            FSLogger.Debug("Current call plays total content = " + contents);

            if (client == null)
            {
                // The 10000 ms wait happens only while no client exists.
                using (var check = new CheckTime("CT:Wait dbus_launch_user ready"))
                {
                    // A 258 result returns and leaves client null, so the next Play waits again.
                    if (Lwipc.WaitEvent("/tmp/dbus_launch_user", 10000) == 258)
                    {
                        FSLogger.Error("/tmp/dbus_launch_user is not ready");
                        return;
                    }
                }

                try
                {
                    // Prepare is asynchronous in the Tizen TTS API, which is why Run polls for
                    // Ready.
                    client = new TtsClient();
                    client.CurrentMode = Mode.ScreenReader;
                    client.Prepare();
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

            await Run(contents);
        }

        private const int WAIT_FLAG_DELAY = 1000;
        private async Task Run(string contents)
        {
            try
            {
                FSLogger.Debug("Contents : " + contents);
                FSLogger.Debug("currentState: " + client?.CurrentState);

                // A null client falls to default, fails both later checks and only logs. Created
                // is prepared again, and Playing or Paused is stopped so the new text replaces the
                // old.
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

                // Polls at most ten times, one second apart, about ten seconds in total.
                if (client?.CurrentState != State.Ready)
                {
                    await WaitFlag(10);
                }

                // Checked again because the wait can expire without reaching Ready.
                if (client?.CurrentState == State.Ready)
                {
                    // A null language and zero voice type and speed select the Tizen TTS defaults.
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
        /// Delays before the first check, so it always waits at least one second; times must be
        /// positive, or only Ready ends the loop.
        /// </summary>
        private async Task WaitFlag(int times)
        {
            var i = 0;
            while (true)
            {
                FSLogger.Debug("Wait currentState: " + client?.CurrentState + " /count: " + i);
                await Task.Delay(WAIT_FLAG_DELAY);

                i += 1;
                if (client?.CurrentState == State.Ready)
                {
                    break;
                }
                else if (i == times)
                {
                    FSLogger.Debug("count : " + times + "   expired");
                    break;
                }
            }
        }

        /// <summary>
        /// Created eagerly, but the constructor does no TTS work until Play.
        /// </summary>
        private static readonly TtsWrapper instance = new TtsWrapper();

        public static TtsWrapper GetInstance()
        {
            return instance;
        }
    }
}
