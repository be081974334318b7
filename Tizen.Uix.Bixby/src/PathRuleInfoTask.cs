namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Task class to handle the information of a pathrule
    /// </summary>
    internal class PathRuleInfoTask : TaskBase
    {
        public PathRuleInfoTask(PathRuleInfo pathRuleInfo) : base(pathRuleInfo)
        {
        }

        /// <summary>
        /// Kept as the last received PathRuleInfo, then handed to the callback.
        /// </summary>
        protected override bool RunInternal()
        {
            PathRuleInfo info = GetData() as PathRuleInfo;
            PathRuleClientImpl.Instance.PathRuleInfo = info;

            IPathRuleCallback callback = PathRuleClientImpl.Instance.PathRuleCallback;
            if (callback == null)
            {
                Log.Warn(Configuration.LogTag, "PathRuleCallback is not set !");
                return false;
            }

            callback.OnPathRuleInfoReceived(info);
            return true;
        }
    }
}
