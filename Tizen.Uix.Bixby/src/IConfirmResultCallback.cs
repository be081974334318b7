namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Callback interface handling the confirm result reply of the confirm recognition request.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public interface IConfirmResultCallback
    {
        /// <summary>
        /// Receives the confirm result from the recognition request.
        /// (Receiving user’s voice response could take some time, the result should be handled in concurrent execution thread.)
        /// </summary>
        /// <param name="result"> The confirm result from the recognition request.</param>
        /// <since_tizen> 4 </since_tizen>
        void OnConfirmResultReceived(ConfirmResult result);
    }
}
