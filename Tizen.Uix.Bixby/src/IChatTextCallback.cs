namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// A Callback interface that is called by Bixby API when receives chattext request to app from Bixby.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public interface IChatTextCallback
    {
        /// <summary>
        /// A callback method for receiving chattext from Bixby.
        /// </summary>
        /// <param name="chatText"> The chatText string.</param>
        /// <param name="directSend"> flag for Bixby to direct send the chatText.</param>
        /// <since_tizen> 4 </since_tizen>
        bool OnChatTextReceived(string chatText, bool directSend);
    }
}
