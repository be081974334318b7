namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Task class to hand the end of a TTS request to its callback
    /// </summary>
    internal class TtsResultTask : TaskBase
    {
        public TtsResultTask(ObjectDictionary dict) : base(dict)
        {
        }

        /// <summary>
        /// "result" is read as "complete", "stop_on_error" or "stop_on_cancel" in any case; any
        /// other value is UNKNOWN.
        /// </summary>
        protected override bool RunInternal()
        {
            ITtsResultCallback callback = PathRuleClientImpl.Instance.TtsResultCallback;
            if (callback == null)
            {
                Log.Warn(Configuration.LogTag, "TtsResultCallback is not set !");
                return false;
            }

            ObjectDictionary dict = GetData() as ObjectDictionary;
            object value = null;
            dict?.TryGetValue("result", out value);

            TtsResult result;
            switch (value?.ToString().ToLowerInvariant())
            {
                case "complete":
                    result = TtsResult.COMPLETE;
                    break;
                case "stop_on_error":
                    result = TtsResult.STOP_ON_ERROR;
                    break;
                case "stop_on_cancel":
                    result = TtsResult.STOP_ON_CANCEL;
                    break;
                default:
                    result = TtsResult.UNKNOWN;
                    break;
            }

            callback.OnTtsResultReceived(result);
            return true;
        }
    }
}
