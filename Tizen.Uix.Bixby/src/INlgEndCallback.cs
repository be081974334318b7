namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Callback interface for handling the method calls from the app framework while NLG is being executed.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public interface INlgEndCallback
    {
        /// <summary>
        /// A method for receiving the notification that NLG has been completed in Bixby.
        /// </summary>
        /// <remarks>
        /// This method provides the application with the state for internal processing.
        /// One use of this method is to change the application's internal state.
        /// This is not for sending a response to Bixby.
        /// </remarks>
        /// <since_tizen> 4 </since_tizen>
        void OnNlgEnded();
    }

}
