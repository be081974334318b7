using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Tizen.Uix.Bixby;


namespace Tizen.Uix.Bixby{
  /// <summary>
  /// ParameterFilling provides information about parameter filling.
  /// </summary>
  /// <remarks>
  /// @htmlonly
  /// <a href="ormlSpecification.htm#parameterfilling">Refer here for the JSON spec of ParameterFilling.</a>
  /// @endhtmlonly
  /// </remarks>
  public class ParameterFilling : IData{
    /// <summary>
    /// Gets the utterance.
    /// </summary>
    [JsonProperty("utterance")]
    public string Utterance { get; set; }

    /// <summary>
    /// Gets the intent.
    /// </summary>
    [JsonProperty("intent")]
    public string Intent { get; set; }

    /// <summary>
    /// Gets the application name.
    /// </summary>
    [JsonProperty("appName")]
    public string AppName { get; set; }

    /// <summary>
    /// Gets the screen states.
    /// </summary>
    [JsonProperty("screenStates")]
    public List<string> ScreenStates { get; set; }

    /// <summary>
    /// Gets the screen parameters.
    /// </summary>
    [JsonProperty("screenParameters")]
    public List<ScreenParameter> ScreenParameters { get; set; }

    /// <summary>
    /// Gets the <see cref="Tizen.Uix.Bixby.ScreenParameter"/> with the specified name.
    /// </summary>
    /// <param name="parameterName">Name of the parameter.</param>
    /// <returns></returns>
    public ScreenParameter GetScreenParameterByName(string parameterName)
    {
      // Returns null both when the list is absent and when no name matches. The two cases differ
      // only in log level, error versus warning.
      if (ScreenParameters == null)
      {
        Log.Error(Configuration.LogTag, "ScreenParameter field is empty !");
        return null;
      }

      // Matching uses ordinal, case-sensitive string equality. With duplicate names only the first
      // entry is returned.
      foreach (ScreenParameter p in ScreenParameters)
      {
        if (p.ParameterName == parameterName)
        {
          return p;
        }
      }

      Log.Warn(Configuration.LogTag, "Failed to find the parameter : " + parameterName);
      return null;
    }

    /// <summary>
    /// Logs the scalar fields, then each screen parameter indented two spaces deeper.
    /// </summary>
    public void DescribeContents(string prefix = "")
    {
      Log.Info(Configuration.LogTag, prefix + "- ParameterFilling");
      Log.Info(Configuration.LogTag, prefix + "  . Utterance    : " + Utterance);
      Log.Info(Configuration.LogTag, prefix + "  . Intent       : " + Intent);
      Log.Info(Configuration.LogTag, prefix + "  . AppName      : " + AppName);
      // ScreenStates is logged as empty when the payload has no screenStates, as ScreenParameters
      // below is skipped when absent.
      Log.Info(Configuration.LogTag, prefix + "  . ScreenStates : " + (ScreenStates == null ? "" : string.Join(",", ScreenStates.ToArray())));
      if (ScreenParameters != null)
      {
        foreach (ScreenParameter screenParameter in ScreenParameters)
        {
          screenParameter.DescribeContents(prefix + "  ");
        }
      }
    }
  }
}
