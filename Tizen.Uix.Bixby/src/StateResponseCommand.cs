/*
 * Builds the reply an app sends for the path rule state now being played. OnBeforeSend reads
 * LastState from the shared client singleton and refuses to send when that state is null or no
 * rule is running. It also picks the cancel or the normal command name from the state's sequence
 * number. OnAfterSend stops the rule when that state was the last one, a cancel, or a non-SUCCESS
 * result.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Tizen.Uix.Bixby;

namespace Tizen.Uix.Bixby
{
  /// <summary>
  /// Can be used to send a state result to Bixby Inventory.
  /// </summary>
  public class StateResponseCommand : CommandBase{
    private StateResult stateResult;

    private PathRuleClientImpl pathRuleClientImpl = PathRuleClientImpl.Instance;

    public StateResponseCommand(StateResult stateResult){
      this.stateResult = stateResult;
    }

    internal override bool OnBeforeSend(){
      base.OnBeforeSend();

      State state = pathRuleClientImpl.LastState;
      if (state == null) {
        Log.Warn(Configuration.LogTag, "State information not found. Pathrule may not be running.");
        return false;
      }

      if (pathRuleClientImpl.IsRuleRunning == false) {
        Log.Warn(Configuration.LogTag, "Pathrule is not running. Please call this function while pathrule is running");
        return false;
      }

      if(state.SequenceNumber == Constant.SEQUENCE_NUMBER_RULE_CANCEL){
        Command = "esem_state_cancel_result";
      }else{
        Command = "esem_state_result";
      }

      Content = new StateResponseContent(){
        Result = Converter.StateResultToString(stateResult),
        State = state
      };
      return true;
    }

    internal override void OnAfterSend(){
      State state = pathRuleClientImpl.LastState;
      if(state.IsLastState || state.SequenceNumber == Constant.SEQUENCE_NUMBER_RULE_CANCEL || stateResult != StateResult.SUCCESS){
        Log.Warn(Configuration.LogTag, "IsRuleRunning = false");
        pathRuleClientImpl.IsRuleRunning = false;
      }

      // Clearing LastState makes a second response without a newly received state fail the null
      // check in OnBeforeSend.
      pathRuleClientImpl.LastState = null;
      pathRuleClientImpl.IsPartiallyLanded = false;
      return;
    }

    internal class StateResponseContent{
      [JsonProperty("result")]
      public string Result;

      [JsonProperty("state")]
      public State State;
    }
  }


}
