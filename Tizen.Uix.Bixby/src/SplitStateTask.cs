namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Task class to let the app choose the next state of a multi task pathrule
    /// </summary>
    internal class SplitStateTask : TaskBase
    {
        public SplitStateTask(StringList stateIds) : base(stateIds)
        {
        }

        /// <summary>
        /// The state id the callback picks goes back as "stateId" beside a "success" result; no
        /// callback or no pick gives "failure".
        /// </summary>
        protected override bool RunInternal()
        {
            PathRuleClientImpl impl = PathRuleClientImpl.Instance;

            string nextStateId = null;
            if (impl.MultiPathRuleCallback != null)
            {
                nextStateId = impl.MultiPathRuleCallback.OnSplitStateRequested(GetData() as StringList);
            }
            else
            {
                Log.Warn(Configuration.LogTag, "MultiPathRuleCallback is not set !");
            }

            ExecutionResultCommand command = new ExecutionResultCommand("esem_split_state_result", nextStateId != null ? "success" : "failure");
            if (nextStateId != null)
            {
                command.AddExtensionData("stateId", nextStateId);
            }
            return impl.SendCommand(command);
        }
    }
}
