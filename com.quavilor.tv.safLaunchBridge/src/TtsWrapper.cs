/*
 * Speaks text through the Tizen TTS client in screen-reader mode, but only while the accessibility
 * TTS setting is on. A shared instance is created statically and returned by GetInstance. The
 * constructor subscribes to state changes and prepares the client when TTS is enabled. Play checks
 * the setting and passes the text to Run. Run stops or queues around any current speech, then
 * polls for the Ready state that TtsStateChanged records before adding the text and playing it.
 */
using System.Threading.Tasks;
using Tizen.TV.Service.Seal;
using Tizen.Uix.Tts;

namespace com.quavilor.tv.safLaunchBridge
{
    public class TtsWrapper
    {
        private static readonly TtsWrapper instance = new TtsWrapper();
        /// <summary>
        /// Copied from the client at construction and afterwards changed only by TtsStateChanged;
        /// Run and WaitFlag read it to decide whether to prepare, stop, wait or speak.
        /// </summary>
        private State currentState;

        private TtsClient client = new TtsClient();

        public static TtsWrapper GetInstance()
        {
            return instance;
        }

        public TtsWrapper()
        {
            LaunchBridgeLogger.Log("");

            client.CurrentMode = Mode.ScreenReader;
            currentState = client.CurrentState;
            client.StateChanged += new System.EventHandler<StateChangedEventArgs>(TtsStateChanged);
            // When the setting is off, the client stays Created here, and Run calls Prepare on the
            // first request instead.
            bool enableTts = SealVconf.GetVconfBool("db/setting/accessibility/tts");
            if (enableTts)
            {
                client.Prepare();
            }
        }

        ~TtsWrapper()
        {
            // A new delegate for the same instance and method compares equal, so this removes the
            // handler added in the constructor.
            client.StateChanged -= new System.EventHandler<StateChangedEventArgs>(TtsStateChanged);
            client.Unprepare();
        }

        public bool FlagEnable()
        {
            return SealVconf.GetVconfBool("db/setting/accessibility/tts");
        }

        /// <summary>
        /// Because the method is async void, it returns to the caller at the first pending wait
        /// inside Run and cannot be awaited.
        /// </summary>
        public async void Play(string contents, bool ifContinue = false)
        {
            var ttsOn = SealVconf.GetVconfBool("db/setting/accessibility/tts");
            if (!ttsOn)
            {
                LaunchBridgeLogger.Log("ttsOn is false do nothing");
                return;
            }

            if (contents == null || contents == "")
            {
                // Null or empty text becomes a single space, so the request still goes through
                // Run, which for example still stops speech that is playing.
                contents = " ";
            }

            await Run(contents, ifContinue);
        }

        private async Task Run(string contents, bool ifContinue = false)
        {
            LaunchBridgeLogger.Log("Contents : " + contents);
            LaunchBridgeLogger.Log("currentState: " + currentState.ToString());

            // Created triggers Prepare and a wait. Playing stops unless ifContinue is set, in
            // which case the text is queued. Paused stops. Ready falls straight through to
            // speaking.
            switch (currentState)
            {
                case State.Created:
                    client.Prepare();
                    break;
                case State.Playing:
                    LaunchBridgeLogger.Log("ifContinue22222:" + ifContinue.ToString());
                    if (ifContinue == false)
                    {
                        client.Stop();
                    }
                    else
                    {
                        // The text is queued behind the current speech and not added again below.
                        client.AddText(contents, null, 0, 0);
                        return;
                    }

                    break;
                case State.Paused:
                    client.Stop();
                    break;
            }

            // For example, from Created, Prepare is called and up to ten one-second polls wait for
            // Ready. If Ready never arrives, the text is dropped and only logged.
            if (currentState != State.Ready)
            {
                await WaitFlag(10);
            }

            if (currentState == State.Ready)
            {
                client.AddText(contents, null, 0, 0);
                client.Play();
            }
            else
            {
                LaunchBridgeLogger.Log("tts is not played current state: " + currentState.ToString());
            }
        }

        private void TtsStateChanged(object sender, StateChangedEventArgs e)
        {
            LaunchBridgeLogger.Log("State Changed, Previous State: " + e.Previous + " /Current State: " + e.Current);
            currentState = e.Current;
        }

        /// <summary>
        /// The state is checked only after each one-second delay, so at least one second always
        /// passes. A times of zero or less never equals count, so the loop then ends only when the
        /// state reaches Ready.
        /// </summary>
        private async Task WaitFlag(int times)
        {
            var count = 0;
            while (true)
            {
                LaunchBridgeLogger.Log("Wait currentState: " + currentState.ToString() + " /count: " + count.ToString());

                await Task.Delay(1000);
                count++;

                if (currentState == State.Ready)
                {
                    break;
                }

                if (count == times)
                {
                    LaunchBridgeLogger.Log("count : " + times.ToString() + "   expired");
                    break;
                }
            }
        }
    }
}
