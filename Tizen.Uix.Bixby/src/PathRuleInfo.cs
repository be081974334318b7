using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tizen.Uix.Bixby {

  /// <summary>
  /// PathRule provides information about the PathRule.
  /// </summary>
  /// <remarks>
  /// @htmlonly
  /// <a href="ormlSpecification.htm#pathrule">Refer here for the JSON spec of PathRule.</a>
  /// @endhtmlonly
  /// </remarks>
  public class PathRuleInfo : IData {
    /// <summary>
    /// Gets the applications included in this PathRule.
    /// </summary>
    [JsonProperty("apps")]
    public List<App> Apps;

    /// <summary>
    /// Gets the intent.
    /// </summary>
    [JsonProperty("intent")]
    public string Intent;

    /// <summary>
    /// Gets a value indicating whether this instance is callee path rule.
    /// </summary>
    [JsonProperty("isCalleePathRule")]
    public bool IsCalleePathRule;

    /// <summary>
    /// Gets a value indicating whether this instance is from simulator.
    /// </summary>
    [JsonProperty("IsFromSimulator")]
    public bool IsFromSimulator;

    /// <summary>
    /// Gets the execution type.
    /// </summary>
    /// <remarks>
    /// Values can be one of SINGLE | RECURRENT | CONDITION | SEQUENCE.
    /// </remarks>
    [JsonProperty("executionType")]
    public string ExecutionType;

    /// <summary>
    /// Gets a value indicating whether this instance is root of the path rules to be played.
    /// </summary>
    [JsonProperty("isRoot")]
    public bool IsRoot;

    /// <summary>
    /// Gets the path rule identifier.
    /// </summary>
    [JsonProperty("pathRuleId")]
    public string PathRuleId;

    /// <summary>
    /// Gets the name of the pathrule.
    /// </summary>
    [JsonProperty("pathRuleName")]
    public string PathRuleName;

    /// <summary>
    /// Gets the sample utterance.
    /// </summary>
    [JsonProperty("sampleUtterance")]
    public string SampleUtterance;

    /// <summary>
    /// Gets the utterance.
    /// </summary>
    [JsonProperty("utterance")]
    public string Utterance;

    /// <summary>
    /// Gets the states.
    /// </summary>
    [JsonProperty("states")]
    public List<State> States;

    /// <summary>
    /// Logs the apps first, then the rule's scalar fields, then each state indented one level
    /// deeper.
    /// </summary>
    public void DescribeContents(string prefix = ""){
      Log.Info(Configuration.LogTag, prefix + "- PathRuleInfo");
      // Apps and States are plain fields that stay null when their JSON keys are absent, hence the
      // guards.
      if(Apps != null){
        foreach(var app in Apps){
          app.DescribeContents(prefix + "  ");
        }
      }

      Log.Info(Configuration.LogTag, prefix + "  . Intent           : " + Intent);
      Log.Info(Configuration.LogTag, prefix + "  . IsCalleePathRule : " + IsCalleePathRule);
      Log.Info(Configuration.LogTag, prefix + "  . IsFromSimulator  : " + IsFromSimulator);
      Log.Info(Configuration.LogTag, prefix + "  . ExecutionType    : " + ExecutionType);
      Log.Info(Configuration.LogTag, prefix + "  . IsRoot           : " + IsRoot);
      Log.Info(Configuration.LogTag, prefix + "  . PathRuleId       : " + PathRuleId);
      Log.Info(Configuration.LogTag, prefix + "  . PathRuleName     : " + PathRuleName);
      Log.Info(Configuration.LogTag, prefix + "  . SampleUtterance  : " + SampleUtterance);
      Log.Info(Configuration.LogTag, prefix + "  . Utterance        : " + Utterance);

      // States are logged in list order, not sorted by SequenceNumber.
      if(States != null){
        foreach(var state in States){
          state.DescribeContents(prefix + "  ");
        }
      }
    }
  }
}
