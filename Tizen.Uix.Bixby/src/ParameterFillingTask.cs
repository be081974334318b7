/*
 * Passes a received ParameterFilling to the registered path rule callback and reports the outcome
 * back as an esem_param_filling_result command whose result is success or failure.
 */
namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Task class to handle ParameterFilling object
    /// </summary>
    internal class ParameterFillingTask : TaskBase
    {
        /// <summary>
        /// constructor of ParameterFillingTask
        /// </summary>
        public ParameterFillingTask(ParameterFilling parameterFilling) : base(parameterFilling)
        {
        }

        protected override bool RunInternal()
        {
            // Stays false when no callback is registered, so a failure reply is still sent.
            bool fillingResult = false;

            IPathRuleCallback callback = PathRuleClientImpl.Instance.PathRuleCallback;
            if (callback != null)
            {
                // The as cast hands the callback null if the stored data is not a
                // ParameterFilling.
                fillingResult = callback.OnParameterFillingReceived(GetData() as ParameterFilling);
            }

            // Return filling result
            return PathRuleClientImpl.Instance.SendCommand(new ExecutionResultCommand("esem_param_filling_result", fillingResult ? "success" : "failure"));
        }
    }
}
