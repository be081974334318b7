namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Task class to handle a state of the running pathrule
    /// </summary>
    internal class StateChangeTask : TaskBase
    {
        public StateChangeTask(State state) : base(state)
        {
        }

        /// <summary>
        /// The state becomes LastState, which the app's StateResponseCommand answers; a state with
        /// the cancel sequence number reports the rule as canceled instead.
        /// </summary>
        protected override bool RunInternal()
        {
            State state = GetData() as State;
            if (state == null)
            {
                Log.Error(Configuration.LogTag, "State is not parsed !");
                return false;
            }

            PathRuleClientImpl impl = PathRuleClientImpl.Instance;
            impl.LastState = state;
            impl.IsRuleRunning = true;

            IPathRuleCallback callback = impl.PathRuleCallback;
            if (callback == null)
            {
                Log.Warn(Configuration.LogTag, "PathRuleCallback is not set !");
                return false;
            }

            if (state.SequenceNumber == Constant.SEQUENCE_NUMBER_RULE_CANCEL)
            {
                callback.OnRuleCanceled(state.PathRuleId);
            }
            else
            {
                callback.OnStateReceived(state);
            }
            return true;
        }
    }
}
