using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tizen.Uix.Bixby
{

  /// <summary>
  /// Can be used to send a state-log command to Bixby Inventory.
  /// Furthermore, can be used to write logs about which state is entered/exited.<br/>
  /// This command has two types: enter_state and exit_state.<br/>
  /// Available from 4.0.0.
  /// </summary>
  public class StateLogCommand : CommandBase{

    /// <summary>
    /// Wire payload for the state-log command. StateIds is one comma-joined string, not a JSON
    /// array.
    /// </summary>
    internal class StateLogCommandContent{
      [JsonProperty("appName")]
      internal string AppName { get; set; }

      [JsonProperty("logType")]
      internal string LogType { get; set; }

      [JsonProperty("stateIds")]
      internal string StateIds { get; set; }
    }

    /// <summary>
    /// The app name is read from BixbyInfo when the command is built, not when it is sent.
    /// </summary>
    private StateLogCommand(string logType, string stateId){
      Command = "esem_state_log";
      Content = new StateLogCommandContent(){
        AppName = BixbyInfo.AppName,
        LogType = logType,
        StateIds = stateId
      };
    }

    /// <summary>
    /// EnterState
    /// </summary>
    /// <param name="stateId">StateId</param>
    /// <returns>The state log command.<see cref="StateLogCommand" /> </returns>
    public static StateLogCommand EnterState(string stateId){
      StateLogCommand m= new StateLogCommand("state_enter", stateId);
      return m;
    }

    /// <summary>
    /// EnterStates
    /// </summary>
    /// <param name="stateIds">The state identifiers.</param>
    /// <returns>The state log command.<see cref="StateLogCommand" /> </returns>
    public static StateLogCommand EnterStates(List<string> stateIds){
      // Ids are joined with commas, for example a list of "A" and "B" gives "A,B". An id that
      // itself contains a comma cannot be told apart after joining.
      StateLogCommand m= new StateLogCommand("state_enter", string.Join(",", stateIds));
      return m;
    }

    /// <summary>
    /// ExitState
    /// </summary>
    /// <param name="stateId">StateId</param>
    /// <returns>The state log command.<see cref="StateLogCommand" /></returns>
    public static StateLogCommand ExitState(string stateId){
      StateLogCommand m= new StateLogCommand("state_exit", stateId);
      return m;
    }

    /// <summary>
    /// ExitStates
    /// </summary>
    /// <param name="stateIds">The state identifiers.</param>
    /// <returns>The state log command.<see cref="StateLogCommand" /></returns>
    public static StateLogCommand ExitStates(List<string> stateIds){
      // Same joining as EnterStates, but logged with the state_exit type.
      StateLogCommand m= new StateLogCommand("state_exit", string.Join(",", stateIds));
      return m;
    }
  }
}
