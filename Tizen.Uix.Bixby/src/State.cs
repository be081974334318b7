using System.Collections.Generic;
using Newtonsoft.Json;


namespace Tizen.Uix.Bixby{
  /// <summary>
  /// Provides information about state which was <see cref="PathRuleInfo"/> and <see cref="ParameterFilling"/> included.
  /// </summary>
  public class State : IData{
    /// <summary>
    /// Gets the name of the application.
    /// </summary>
    [JsonProperty("appName")]
    public string AppName { get; internal set; }

    /// <summary>
    /// Gets a value indicating whether this instance is executed.
    /// </summary>
    [JsonProperty("isExecuted")]
    public bool IsExecuted { get; internal set; }

    /// <summary>
    /// Gets a value indicating whether this instance is landing state.
    /// </summary>
    [JsonProperty("isLandingState")]
    public bool IsLandingState { get; internal set; }

    /// <summary>
    /// Gets a value indicating whether this instance is last.
    /// </summary>
    [JsonProperty("isLastState")]
    public bool IsLastState { get; internal set; }

    /// <summary>
    /// Gets the parameters.
    /// </summary>
    [JsonProperty("parameters")]
    public List<Parameter> Parameters { get; internal set; }

    /// <summary>
    /// Gets the rule identifier.
    /// </summary>
    [JsonProperty("ruleId")]
    public string PathRuleId { get; internal set; }

    /// <summary>
    /// Gets the sequence number.
    /// </summary>
    /// <value>
    /// The sequence number.
    /// </value>
    [JsonProperty("seqNum")]
    public int SequenceNumber { get; internal set; }

    /// <summary>
    /// Gets the version of the spec.
    /// </summary>
    [JsonProperty("specVer")]
    internal string SpecVersion { get; set; }

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    [JsonProperty("stateId")]
    public string StateId { get; internal set; }

    /// <summary>
    /// Gets the sub-intent.
    /// </summary>
    [JsonProperty("subIntent")]
    public string SubIntent { get; internal set; }


    /// <summary>
    /// Gets the <see cref="Tizen.Uix.Bixby.Parameter"/> with the specified name.
    /// </summary>
    /// <param name="parameterName">Name of the parameter.</param>
    public Parameter GetParameterByName(string parameterName){
      // Returns null both when the list is absent and when no name matches. Only the log level
      // tells the two apart.
      if(Parameters == null){
        Log.Error(Configuration.LogTag, "Parameter field is empty !");
        return null;
      }

      // Ordinal, case-sensitive match. When names repeat, the first matching parameter wins.
      foreach (Parameter p in Parameters) {
        if (p.ParameterName == parameterName){
          return p;
        }
      }

      Log.Warn(Configuration.LogTag, "Failed to find the parameter : " + parameterName);
      return null;
    }

    /// <summary>
    /// Logs the state fields, including the internal SpecVersion, then each parameter indented two
    /// spaces deeper.
    /// </summary>
    public void DescribeContents(string prefix = "") {
      Log.Info(Configuration.LogTag, prefix + "- State");
      Log.Info(Configuration.LogTag, prefix + "  . AppName        : " + AppName);
      Log.Info(Configuration.LogTag, prefix + "  . IsExecuted     : " + IsExecuted);
      Log.Info(Configuration.LogTag, prefix + "  . IsLandingState : " + IsLandingState);
      Log.Info(Configuration.LogTag, prefix + "  . IsLastState    : " + IsLastState);
      Log.Info(Configuration.LogTag, prefix + "  . PathRuleId     : " + PathRuleId);
      Log.Info(Configuration.LogTag, prefix + "  . SequenceNumber : " + SequenceNumber);
      Log.Info(Configuration.LogTag, prefix + "  . SpecVersion    : " + SpecVersion);
      Log.Info(Configuration.LogTag, prefix + "  . StateId        : " + StateId);
      Log.Info(Configuration.LogTag, prefix + "  . SubIntent      : " + SubIntent);
      if(Parameters != null){
        foreach(var parameter in Parameters){
          parameter.DescribeContents(prefix + "  ");
        }
      }
    }
  }
}
