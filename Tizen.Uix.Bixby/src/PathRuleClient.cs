namespace Tizen.Uix.Bixby
{
  /// <summary>
  /// PathRule client for controlling the PathRule client inside the Application
  /// </summary>
  /// <code>
  /// using Tizen.Uix.Bixby;
  /// using Tizen.Applications;
  ///
  /// public class PathRuleClientInterface : Application, IPathRuleCallback
  /// {
  ///     protected override void OnCreate()
  ///     {
  ///         base.OnCreate();
  ///         PathRuleClient.PathRuleCallback = this;
  ///     }
  ///
  ///     public void OnPathRuleReceived(PathRuleInfo pathRuleInfo)
  ///     {
  ///         //process data of pathRuleInfo
  ///         pathRuleInfo.DescribeContents();
  ///     }
  ///
  ///     public void OnPartialPathRuleReceived(PathRuleInfo partialPathRuleInfo, ParameterFilling parameterFilling)
  ///     {
  ///         //process data of partialPathRuleInfo and parameterFilling
  ///         partialPathRuleInfo.DescribeContents();
  ///         parameterFilling.DescribeContents();
  ///     }
  ///
  ///     public void OnPartialPathStateReceived(ScreenStateInfo screenStateInfo)
  ///     {
  ///         //process data of screenStateInfo
  ///         screenStateInfo.DescribeContents();
  ///     }
  ///
  ///     public void OnPathRuleResultReceived()
  ///     {
  ///         // Do nothing. If an app does not call this API, an exception occurs.
  ///     }
  /// }
  /// </code>
  /// <remarks>
  /// @htmlonly
  /// <A href="html_PathRuleResult.htm">Refer here for an illustration of PathRule communication flow.</A>
  /// @endhtmlonly
  /// </remarks>
  public class PathRuleClient
  {
    /// <summary>
    /// Gets a value indicating whether Pathrule is being played.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is rule running]; otherwise, <c>false</c>.
    /// </value>
    public static bool IsRuleRunning
    {
      // Every member of this static facade forwards to the single PathRuleClientImpl instance, so
      // all callers in the process share one state.
      get { return PathRuleClientImpl.Instance.IsRuleRunning; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is partially landed.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is partially landed; otherwise, <c>false</c>.
    /// </value>
    public static bool IsPartiallyLanded
    {
      // Reset to false after any state response is sent; see StateResponseCommand.OnAfterSend.
      get { return PathRuleClientImpl.Instance.IsPartiallyLanded; }
    }

    /// <summary>
    /// Sets the PathRuleCallback to report PathRule events
    /// </summary>
    /// <value>
    /// The PathRuleCallback.
    /// </value>
    public static IPathRuleCallback PathRuleCallback
    {
      // Setter only. The callback can be replaced but not read back through this facade.
      set
      {
        PathRuleClientImpl.Instance.PathRuleCallback = value;
      }
    }

    /// <summary>
    /// Gets the last received PathRule information.
    /// </summary>
    /// <value>
    /// The PathRuleInfo.
    /// </value>
    public static PathRuleInfo PathRuleInfo
    {
      get
      {
        // Holds the last received rule, which may be null before any rule arrives.
        return PathRuleClientImpl.Instance.PathRuleInfo;
      }
    }

    /// <summary>
    /// Sets the callback to notify the ChatText from ChatText action.
    /// </summary>
    /// <value>
    /// The ChatTextCallback.
    /// </value>
    public static IChatTextCallback ChatTextCallback
    {
      set
      {
        PathRuleClientImpl.Instance.ChatTextCallback = value;
      }
    }

    /// <summary>
    /// Sets the callback to notify PathRules during multi task pathrules.
    /// </summary>
    /// <value>
    /// The MultiPathRuleCallback.
    /// </value>
    public static IMultiPathRuleCallback MultiPathRuleCallback
    {
      set
      {
        PathRuleClientImpl.Instance.MultiPathRuleCallback = value;
      }
    }


    /// <summary>
    /// Sets the callback to nofity TTS session result.
    /// </summary>
    /// <value>
    /// The TtsResultCallback.
    /// </value>
    public static ITtsResultCallback TtsResultCallback
    {
       set
       {
          PathRuleClientImpl.Instance.TtsResultCallback = value;
       }
    }

    /// <summary>
    /// Sets the callback to nofity NLG session end.
    /// </summary>
    /// <value>
    /// The NlgEndCallback.
    /// </value>
    public static INlgEndCallback NlgEndCallback
    {
       set
       {
          PathRuleClientImpl.Instance.NlgEndCallback = value;
       }
    }

    /// <summary>
    /// Initialize PathRule
    /// </summary>
    public static void Initialize()
    {
      // Forwards to the shared implementation. Calling Initialize and Deinitialize in pairs is
      // left to the app.
      PathRuleClientImpl.Instance.Initialize();
    }

    /// <summary>
    /// Deinitialize PathRule
    /// </summary>
    public static void Deinitialize()
    {
      PathRuleClientImpl.Instance.Deinitialize();
    }

    /// <summary>
    /// Sends a command to PathRule
    /// </summary>
    /// <param name="command">The command to send to PathRule <see cref="CommandBase"/>.</param>
    /// <returns>
    ///   <c>true</c> if success to send, <c>false</c> otherwise, if an error occurs.
    /// </returns>
    public static bool SendCommand(CommandBase command)
    {
      // The command's OnBeforeSend can veto sending. StateResponseCommand does so when no rule or
      // state is active, which yields false here.
      return PathRuleClientImpl.Instance.SendCommand(command);
    }
  }
}
