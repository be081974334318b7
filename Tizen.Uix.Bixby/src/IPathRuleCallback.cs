namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Callback interface for handling the method calls from the app framework while the PathRule is being executed.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public interface IPathRuleCallback
    {
        /// <summary>
        /// Provides the pathrule information that is being executed through ScreenParser processing.
        /// </summary>
        /// <remarks>
        /// This method provides the pathrule information, including the rule ID, composite pathrules, and transition information.
        /// One use of this method is to send the composite pathrule that is being executed simultaneously.
        /// This is not for sending a response to Bixby.
        /// </remarks>
        /// <since_tizen> 4 </since_tizen>
        void OnPathRuleInfoReceived(PathRuleInfo pathRuleInfo);
        /// <summary>
        /// Provides the state information that has been changed through the ScreenParser processing.
        /// </summary>
        /// <remarks>
        /// This method provides the application with the state for internal processing.
        /// One use of this method is to change the application's internal state.
        /// This is not for sending a response to Bixby.
        /// </remarks>
        /// <since_tizen> 4 </since_tizen>
        void OnStateReceived(State state);
        /// <summary>
        /// Provides rule cancellation information in relation to the pathrule that is being executed in Bixby.
        /// The application shows the user the rule cancellation screen, if needed.
        /// </summary>
        /// <remarks>
        /// This method provides the application with rule cancellation information for state transition.
        /// One use of this method is to cancel the Tizen function.
        /// This is not for sending a response to Bixby.
        /// If an error occurs in Bixby during multiple pathrules through a functional action, then rule cancellation can be called through the server depending in the server's policy.
        /// </remarks>
        /// <since_tizen> 4 </since_tizen>
        void OnRuleCanceled(string ruleId);
        /// <summary>
        /// Provides a response method for the screen information request from the Bixby server.
        /// The application sends the response in conjunction with the current application's state ID.
        /// The current application is a running application that has received a pathrule execution request from Bixby.
        /// </summary>
        /// <returns>Returns a <see cref="Tizen.Uix.Bixby.ScreenStateInfo">ScreenStateInfo</see> instance</returns>
        /// <since_tizen> 4 </since_tizen>
        ScreenStateInfo OnScreenStateRequested();
        /// <summary>
        /// Receives parametertFilling infomation related to an action that is being executed from Bixby.
        /// It is necessary to fill in the sub-parameters related to Filling’s target state into a <see cref="Tizen.Uix.Bixby.State">State</see> object.
        /// At this point, the same state ID as that of <param name="parameterFilling"> inputted ReturnState </param> must be used.
        /// And then, the filled state can be transferred using <see cref="Tizen.Uix.Bixby.PathRuleClient.SendNlgResult">SendNlgResult</see>.
        /// The transferred sub-parameters can be processed through Bixby.
        /// </summary>
        /// <remarks>
        /// This method provides the state information related to a sub-parameter based on minimum information almost like Parameter Table 1.5.
        /// One use of this method is to create states for the parameters that are not easily converted into a state internally, like inputting a third-party password.
        /// If the client application does not process the convertable state internally, then this callback method is not required.
        /// </remarks>
        /// <since_tizen> 4 </since_tizen>
        bool OnParameterFillingReceived(ParameterFilling parameterFilling);
    }
    /// <summary>
    /// An enumeration for state results of the SVI server.
    /// </summary>
    /// <remarks>
    /// The 'RULE_COMPLETE' value for <see cref="Tizen.Uix.Bixby.StateResult">StateResult</see> is used only when
    /// the ScreenParser.OnStateRequested method of BixbyFramework needs to provide the application with state transition information
    /// and the FuncAction.OnActionExecutionRequested method does not exist.
    /// </remarks>
    /// <since_tizen> 4 </since_tizen>
    public enum StateResult
    {

        /// <summary>
        /// A case of state success.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        SUCCESS,
        /// <summary>
        /// A case of state failure.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        FAILURE,
        /// <summary>
        /// A case that ruleState values must be a RULE_COMPLETE to notify the request processing completion.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        RULE_COMPLETE,
        /// <summary>
        /// The state was received and left the screen as it was.
        /// </summary>
        NoChange,
    };
}
