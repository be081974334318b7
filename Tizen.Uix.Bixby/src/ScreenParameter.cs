using System.Collections.Generic;
using Newtonsoft.Json;


namespace Tizen.Uix.Bixby{
  /// <summary>
  /// ScreenParameter provides information about parameter in screen.
  /// </summary>
  public class ScreenParameter : IData{
    /// <summary>
    /// Gets the slot type.
    /// </summary>
    [JsonProperty("slotType")]
    public string SlotType { get; internal set; }

    /// <summary>
    /// Gets the name of the slot.
    /// </summary>
    [JsonProperty("slotName")]
    public string SlotName { get; internal set; }

    /// <summary>
    /// Gets the slot value.
    /// </summary>
    [JsonProperty("slotValue")]
    public string SlotValue { get; internal set; }

    /// <summary>
    /// Gets the type of the criteria handler.
    /// </summary>
    [JsonProperty("CHObjectType")]
    public string CriteriaHandlerType { get; internal set; }

    /// <summary>
    /// Gets the CH_Objects if available.
    /// </summary>
    [JsonProperty("CH_Objects")]
    public List<CriteriaHandler> CriteriaHandlers { get; internal set; }

    /// <summary>
    /// Gets the name of the parameter.
    /// </summary>
    [JsonProperty("parameterName")]
    public string ParameterName { get; internal set; }

    /// <summary>
    /// Gets the type of the parameter.
    /// </summary>
    [JsonProperty("parameterType")]
    public string ParameterType { get; internal set; }

    /// <summary>
    /// Logs all scalar fields, including CriteriaHandlerType, then each criteria handler indented
    /// two spaces deeper.
    /// </summary>
    public void DescribeContents(string prefix = "") {
      Log.Info(Configuration.LogTag, prefix + "- ScreenParameter");
      Log.Info(Configuration.LogTag, prefix + "  . SlotType            : " + SlotType);
      Log.Info(Configuration.LogTag, prefix + "  . SlotName            : " + SlotName);
      Log.Info(Configuration.LogTag, prefix + "  . SlotValue           : " + SlotValue);
      Log.Info(Configuration.LogTag, prefix + "  . ParameterName       : " + ParameterName);
      Log.Info(Configuration.LogTag, prefix + "  . ParameterType       : " + ParameterType);
      Log.Info(Configuration.LogTag, prefix + "  . CriteriaHandlerType : " + CriteriaHandlerType);
      // CriteriaHandlers stays null when CH_Objects is missing from the JSON.
      if(CriteriaHandlers != null){
        foreach(var criteriaHandler in CriteriaHandlers){
          criteriaHandler.DescribeContents(prefix + "  ");
        }
      }
    }
  }
}
