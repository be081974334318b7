using System.Collections.Generic;
using Newtonsoft.Json;


namespace Tizen.Uix.Bixby{
  /// <summary>
  /// ScreenStateInfo provides information used to send state log command.
  /// </summary>
  ///
  /// <seealso cref="ScreenStateInfo"/>
  /// <seealso cref="StateLogCommand"/>
  /// <remarks>
  /// @htmlonly
  /// <a href="ormlSpecification.htm#statelog">Refer here for the state log spec.</a>
  /// @endhtmlonly
  /// </remarks>
  public class ScreenStateInfo : IData{
    /// <summary>
    /// Gets the name of the application.
    /// </summary>
    [JsonProperty("appName")]
    internal string AppName { get; set; }

    /// <summary>
    /// Sets the name of the caller application.
    /// </summary>
    [JsonProperty("callerAppName")]
    public string CallerAppName{ internal get; set; }

    /// <summary>
    /// Gets the state identifier.
    /// </summary>
    [JsonProperty("stateIds")]
    internal List<string> StateIds { get; set; }

    /// <summary>
    /// Gets a value indicating whether the application supports Chatty Mode.
    /// </summary>
    [JsonProperty("isChattyModeSupported")]
    internal bool IsChattyModeSupported { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ScreenStateInfo" /> class.
    /// </summary>
    /// <param name="currentStateId">The current screen identifier.</param>
    public ScreenStateInfo(string currentStateId){
      // Starts a one-element list, so AddStateId can append to it later.
      StateIds = new List<string>();
      StateIds.Add(currentStateId);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ScreenStateInfo" /> class.
    /// </summary>
    /// <param name="currentStateIds">The current screen identifiers.</param>
    public ScreenStateInfo(List<string> currentStateIds){
      // Stores the caller's list by reference, so later changes by the caller show up here.
      // Passing null makes AddStateId and DescribeContents throw.
      StateIds = currentStateIds;
    }

    /// <summary>
    /// Adds the state identifier to <see cref="ScreenStateInfo"/> instance.
    /// </summary>
    /// <param name="currentStateId">The current screen identifier.</param>
    public void AddStateId(string currentStateId){
      StateIds.Add(currentStateId);
    }

    /// <summary>
    /// The prefix argument is ignored, so this output is never indented.
    /// </summary>
    public void DescribeContents(string prefix = "") {
      Log.Info(Configuration.LogTag, "- ScreenStateInfo");
      Log.Info(Configuration.LogTag, "  . AppName               : " + AppName);
      Log.Info(Configuration.LogTag, "  . CallerAppName         : " + CallerAppName);
      // With an empty list, the joined value logs as an empty string.
      Log.Info(Configuration.LogTag, "  . StateIds              : " + string.Join(",", StateIds));
      Log.Info(Configuration.LogTag, "  . IsChattyModeSupported : " + IsChattyModeSupported);
    }

    /// <summary>
    /// Newtonsoft.Json's ShouldSerialize convention: isChattyModeSupported is written only when it
    /// is true and omitted entirely when false.
    /// </summary>
    internal bool ShouldSerializeIsChattyModeSupported() {
      return IsChattyModeSupported;
    }
  }
}
