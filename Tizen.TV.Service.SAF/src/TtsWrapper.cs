/*
 * Speaks text through a Tizen TTS client in screen-reader mode, gated by the accessibility TTS
 * vconf key. The constructor creates the client and watches that key, so turning TTS on later runs
 * Init, which attaches the state and error handlers and prepares the client. Play checks the key
 * and the init flag, then Run drives the client by its current state. When the client is Ready,
 * Run truncates the text with getMaxText, queues it and plays it. Otherwise the text waits in
 * strNeedRead until TtsStateChanged sees Ready; Deinitialize detaches everything and disposes the
 * client.
 */
namespace Tizen.TV.Service.SAF
{
    using global::System;
    using Tizen.Uix.Tts;
    using Tizen.TV.System;

    public class TtsWrapper
    {
        /// <summary>
        /// Created when the type is first used, so the constructor's client creation and vconf
        /// registration happen at that point.
        /// </summary>
        private static readonly TtsWrapper instance = new TtsWrapper();

        public static TtsWrapper GetInstance()
        {
            return instance;
        }

        private TtsClient client = null;
        /// <summary>
        /// Text held while the client is not Ready, spoken and cleared by TtsStateChanged; a later
        /// Run overwrites it, so only the newest pending text is spoken.
        /// </summary>
        private string strNeedRead = null;
        /// <summary>
        /// Character limit for one AddText call; getMaxText replaces it with the client's
        /// MaxTextSize the first time it runs in Ready state while the value is still 1900.
        /// </summary>
        private uint maxTextSize = 1900;
        /// <summary>
        /// Set once Init has prepared the client; Play and Stop do nothing while it is false.
        /// </summary>
        private bool bTtsInit = false;

        public TtsWrapper()
        {
            SAFLogger.Log("new TtsClient start");
            try
            {
                // If construction throws, client stays null and each method that checks it returns
                // early.
                client = new TtsClient();
            }
            catch (Exception e)
            {
                SAFLogger.Log("new TtsClient error" + e);
            }

            SAFLogger.Log("new TtsClient end");

            // Registered regardless of the current setting, so switching TTS on later still
            // reaches Init through ttsChangedCallBack.
            Vconf.NotifyKeyChanged("db/setting/accessibility/tts", ttsChangedCallBack, IntPtr.Zero);
        }

        public uint GetMaxTextSize()
        {
            return maxTextSize;
        }

        public void Init()
        {
            SAFLogger.Log( "@devuser, init in~");

            if (client == null)
            {
                SAFLogger.Log( "tts client null");
                return;
            }

            // Also returns when already initialized, which keeps the event handlers from being
            // attached twice.
            if (!isTtsOn() || bTtsInit)
            {
                SAFLogger.Log( "Tts is off");
                return;
            }

            client.CurrentMode = Tizen.Uix.Tts.Mode.ScreenReader;
            client.StateChanged += TtsStateChanged;
            client.ErrorOccurred += ErrorOccuredChanged;
            // TtsStateChanged reacts once the client reports Ready, which is when any pending text
            // can be played.
            client.Prepare();
            bTtsInit = true;
            SAFLogger.Log("init out");
        }

        private void ttsChangedCallBack(IntPtr node, IntPtr userData)
        {
            SAFLogger.Log("tts value changed");
            bool value;
            Vconf.GetBool("db/setting/accessibility/tts", out value);
            // Only the off-to-on change is handled here; Play and Stop read the key on every call,
            // so switching off simply mutes them.
            if (value && !bTtsInit)
            {
                Init();
                bTtsInit = true;
            }
        }

        private string getMaxText(string srcStr)
        {
            SAFLogger.Log("");

            if (client == null)
            {
                SAFLogger.Log("tts client null");
                return "";
            }

            if (client.CurrentState == Tizen.Uix.Tts.State.Ready && maxTextSize == 1900)
            {
                maxTextSize = client.MaxTextSize;
            }

            // Example: with a limit of 1900, a 2500-character string is cut to its first 1900
            // characters; shorter strings pass through unchanged.
            if (srcStr.Length > maxTextSize)
            {
                srcStr = srcStr.Substring(0, Convert.ToInt32(maxTextSize));
            }

            SAFLogger.Log("src string length = " + srcStr.Length);
            return srcStr;
        }

        public void Deinitialize()
        {
            SAFLogger.Log("Deinitialize func in");
            // Removed before the on/off check so the callback is detached even when TTS is off.
            Vconf.IgnoreKeyChanged("db/setting/accessibility/tts", ttsChangedCallBack);

            if (!isTtsOn() || !bTtsInit)
            {
                SAFLogger.Log("Tts is off");
                return;
            }

            if (client != null)
            {
                client.StateChanged -= TtsStateChanged;
                client.ErrorOccurred -= ErrorOccuredChanged;
                // Playing or Paused needs Stop to get back to Ready before Unprepare, which
                // returns the client to Created, so the Ready check below does not unprepare
                // twice.
                if (client.CurrentState == Tizen.Uix.Tts.State.Playing || client.CurrentState == Tizen.Uix.Tts.State.Paused)
                {
                    client.Stop();
                    client.Unprepare();
                }

                if (client.CurrentState == Tizen.Uix.Tts.State.Ready)
                {
                    client.Unprepare();
                }

                client.Dispose();
                client = null;
            }

        }

        private bool isTtsOn()
        {
            bool ifOn = false;
            Vconf.GetBool("db/setting/accessibility/tts", out ifOn);
            return ifOn;
        }

        public void Stop()
        {
            if (client == null)
            {
                SAFLogger.Log("tts client null");
                return;
            }

            if (!isTtsOn() || !bTtsInit)
            {
                SAFLogger.Log("ttsOn is turn off, do not play tts voice, return");
                return;
            }

            // A Paused client is left untouched here.
            if (client.CurrentState == Tizen.Uix.Tts.State.Playing)
            {
                SAFLogger.Log("stop playing tts");
                client.Stop();
                SAFLogger.Log("current state = " + client.CurrentState);
            }
            else
            {
                SAFLogger.Log("tts is not playing");
            }
        }

        /// <summary>
        /// With ifContinue true, new text is appended to the current speech instead of interrupting
        /// it.
        /// </summary>
        public void Play(string contents, bool ifContinue = false)
        {

            if (string.IsNullOrEmpty(contents))
            {
                SAFLogger.Log("tts text is null or empty, return");
                return;
            }

            SAFLogger.Log(" contents.length:" + contents.Length);

            if (!isTtsOn() || !bTtsInit)
            {
                SAFLogger.Log("ttsOn is turn off, do not play tts voice, return");
                return;
            }

            Run(contents, ifContinue);

        }

        private void Run(string contents, bool ifContinue = false)
        {

            if (client == null)
            {
                SAFLogger.Log("tts client null");
                return;
            }

            SAFLogger.Log("Contents.length : " + contents.Length + ",Contents : " + contents);
            SAFLogger.Log("currentState: " + client.CurrentState);
            // Moves the client toward Ready: Created is prepared, which reaches Ready later
            // through the event; Playing without ifContinue and Paused are stopped, which lets the
            // Ready branch below speak at once.
            switch (client.CurrentState)
            {
                case Tizen.Uix.Tts.State.Created:
                    client.Prepare();
                    break;
                case Tizen.Uix.Tts.State.Playing:
                    SAFLogger.Log("ifContinue22222:" + ifContinue);
                    if (false == ifContinue)
                    {
                        client.Stop();
                    }
                    else
                    {
                        SAFLogger.Log( "current state = " + client.CurrentState);
                        contents = getMaxText(contents);
                        client.AddText(contents, null, 0, 0);
                        // Returns without calling Play because the client is already playing and
                        // speaks the appended text in turn.
                        return;
                    }
                    break;
                case Tizen.Uix.Tts.State.Paused:
                    client.Stop();
                    break;
                default:
                    break;
            }

            SAFLogger.Log("current state = " + client.CurrentState);
            if (client.CurrentState == Tizen.Uix.Tts.State.Ready)
            {
                contents = getMaxText(contents);
                client.AddText(contents, null, 0, 0);
                client.Play();
            }
            else
            {
                SAFLogger.Log("CurrentState is not ready, need to wait state==ready");
                // Spoken by TtsStateChanged when the client reaches Ready.
                strNeedRead = contents;
            }

        }

        private void TtsStateChanged(object sender, Tizen.Uix.Tts.StateChangedEventArgs e)
        {
            if (client == null)
            {
                SAFLogger.Log("tts client null");
                return;
            }

            SAFLogger.Log("State Changed, Previous State: " + e.Previous + " /Current State: " + e.Current);
            // Checks the client's state rather than e.Current, so the pending text is played only
            // if the client is Ready when the handler runs.
            if (client.CurrentState == Tizen.Uix.Tts.State.Ready)
            {
                if (!string.IsNullOrEmpty(strNeedRead))
                {
                    strNeedRead = getMaxText(strNeedRead);
                    client.AddText(strNeedRead, null, 0, 0);
                    // Cleared before Play so a later Ready transition does not speak the same text
                    // again.
                    strNeedRead = null;
                    client.Play();
                }
            }
            else
            {
                SAFLogger.Log("");
            }
        }

        private void ErrorOccuredChanged(object sender, Tizen.Uix.Tts.ErrorOccurredEventArgs e)
        {
            SAFLogger.Log("error occurred, and error=" + e.ErrorMessage);
        }
    }
}
