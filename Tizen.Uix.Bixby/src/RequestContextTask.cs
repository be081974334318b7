namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Task class to answer a context request with the app's screen state
    /// </summary>
    internal class RequestContextTask : TaskBase
    {
        public RequestContextTask(ObjectDictionary dict) : base(dict)
        {
        }

        /// <summary>
        /// Sends the ScreenStateInfo the callback gives, with the app name and whether chatty mode
        /// is supported (a ChatTextCallback is set); without a callback or state, a failure.
        /// </summary>
        protected override bool RunInternal()
        {
            PathRuleClientImpl impl = PathRuleClientImpl.Instance;

            ScreenStateInfo screenStateInfo = null;
            if (impl.PathRuleCallback != null)
            {
                screenStateInfo = impl.PathRuleCallback.OnScreenStateRequested();
            }
            else
            {
                Log.Warn(Configuration.LogTag, "PathRuleCallback is not set !");
            }

            if (screenStateInfo == null)
            {
                return impl.SendCommand(new ExecutionResultCommand("esem_context_result", "failure"));
            }

            screenStateInfo.AppName = BixbyInfo.AppName;
            screenStateInfo.IsChattyModeSupported = impl.ChatTextCallback != null;

            ExecutionResultCommand command = new ExecutionResultCommand("esem_context_result");
            command.Content = screenStateInfo;
            return impl.SendCommand(command);
        }
    }
}
