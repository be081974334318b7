namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Task class to hand the user's answer to a confirm request to its callback
    /// </summary>
    internal class UserConfirmTask : TaskBase
    {
        public UserConfirmTask(ObjectDictionary dict) : base(dict)
        {
        }

        /// <summary>
        /// "result" is read as "yes", "no", "cancel" or "other" in any case; any other value is
        /// UNKNOWN. The callback is one-shot, like the NLG end callback.
        /// </summary>
        protected override bool RunInternal()
        {
            IConfirmResultCallback callback = PathRuleClientImpl.Instance.ConfirmResultCallback;
            if (callback == null)
            {
                Log.Warn(Configuration.LogTag, "ConfirmResultCallback is not set !");
                return false;
            }

            ObjectDictionary dict = GetData() as ObjectDictionary;
            object value = null;
            dict?.TryGetValue("result", out value);

            ConfirmResult result;
            switch (value?.ToString().ToLowerInvariant())
            {
                case "yes":
                    result = ConfirmResult.YES;
                    break;
                case "no":
                    result = ConfirmResult.NO;
                    break;
                case "cancel":
                    result = ConfirmResult.CANCEL;
                    break;
                case "other":
                    result = ConfirmResult.OTHER;
                    break;
                default:
                    result = ConfirmResult.UNKNOWN;
                    break;
            }

            PathRuleClientImpl.Instance.ConfirmResultCallback = null;
            callback.OnConfirmResultReceived(result);
            return true;
        }
    }
}
