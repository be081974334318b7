using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Callback interface for handling the method calls from the app framework while multilevel pathrule is being executed. <br />
    /// To call multilevel pathrule, the derived interface from <see cref="Tizen.Uix.Bixby.IPathRuleCallback">IPathRuleCallback</see> is also required to implement.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public interface IMultiPathRuleCallback 
    {
        /// <summary>
        /// A method for receiving multilevel pathrule requeset from Bixby. <br />
        /// Bixby callBack with multilevel pathrules should send a response.
        /// Therefore, we strongly recommend to response even if the <param name="nextStateIds">input</param> state ids are null or empty.
        /// </summary>
        /// <remarks>
        /// This method should provide a proper state according to <param name="nextStateIds">input</param>.
        /// The <param name="nextStateIds">input</param> can be customized based further pathRule.
        /// If the method does not established for multilevel pathRule, then the single level pathRule will normally be executed.
        /// </remarks>
        /// <param name="nextStateIds">Ids of next state to be finilized. The returned state id must be one of this parameter.</param>
        /// <return>Correct state id from <param name="nextStateIds">input</param></return>
        /// <since_tizen> 6 </since_tizen>
        string OnSplitStateRequested(List<string> nextStateIds);
    }
}
