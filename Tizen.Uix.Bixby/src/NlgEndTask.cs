namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Task class to handle NLG end signal
    /// </summary>
    internal class NlgEndTask : TaskBase
    {
        /// <summary>
        /// constructor of NlgEndTask
        /// </summary>
        public NlgEndTask() : base(null)
        {
        }

        protected override bool RunInternal()
        {
            // The callback is one-shot: it is cleared after it runs, so a later NLG end with no
            // newly set callback returns false. The task carries no data, hence base(null).
            INlgEndCallback callback = PathRuleClientImpl.Instance.NlgEndCallback;
            if (callback == null)
            {
                Log.Warn(Configuration.LogTag, "No NLG end callback is curretly set !");
                return false;
            }

            callback.OnNlgEnded();

            PathRuleClientImpl.Instance.NlgEndCallback = null;
            return true;
        }
    }
}
