namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Task class to handle partial landing state request
    /// </summary>
    internal class PartialLandingStateTask : TaskBase
    {
        /// <summary>
        /// constructor of PartialLandingStateTask
        /// </summary>
        public PartialLandingStateTask(ObjectDictionary dict) : base(dict)
        {
        }

        protected override bool RunInternal()
        {
            // The dictionary must contain "isLanded" as a boxed bool. A missing key throws
            // KeyNotFoundException and another type throws InvalidCastException. Any other data
            // changes nothing, and the task still returns true.
            ObjectDictionary dict = GetData() as ObjectDictionary;
            if (dict != null)
            {
                PathRuleClientImpl.Instance.IsPartiallyLanded = (bool)dict["isLanded"];
                Log.Info(Configuration.LogTag, "Set IsPartiallyLanded : " + (bool)dict["isLanded"]);
            }

            return true;
        }
    }
}
