/*
 * Builds a TTS request command whose JSON content carries the app name, the text and the mode as a
 * string. Before sending, it stores its result callback on the shared PathRuleClientImpl instance,
 * but only while a pathrule is running; otherwise it logs a warning and returns false.
 */
using System;

namespace Tizen.Uix.Bixby
{
    public class TtsRequestCommand : CommandBase
    {
        private ITtsResultCallback ttsResultCallback;
        public TtsRequestCommand(string text, TtsMode ttsMode, ITtsResultCallback callback)
        {
            Command = "esem_request_tts";
            Content = new TtsRequestCommandContent()
            {
                AppName = BixbyInfo.AppName,
                Text = text,
                TtsMode = Converter.TtsModeToString(ttsMode)
            };
            ttsResultCallback = callback;
        }

        internal override bool OnBeforeSend()
        {
            base.OnBeforeSend();
            if (PathRuleClientImpl.Instance.IsRuleRunning)
            {
                // Replaces any callback stored earlier on the shared instance.
                PathRuleClientImpl.Instance.TtsResultCallback = ttsResultCallback;
                return true;
            }
            Log.Warn(Configuration.LogTag, "TTS request can only be made while a pathrule is running !");
            return false;
        }

        /// <summary>
        /// JsonProperty attributes set the JSON keys, for example Text serializes as text.
        /// </summary>
        internal class TtsRequestCommandContent
        {
            [Newtonsoft.Json.JsonProperty(PropertyName = "appName")]
            internal string AppName { get; set; }
            [Newtonsoft.Json.JsonProperty(PropertyName = "text")]
            internal string Text { get; set; }
            [Newtonsoft.Json.JsonProperty(PropertyName = "ttsMode")]
            internal string TtsMode { get; set; }
        }
    }
}
