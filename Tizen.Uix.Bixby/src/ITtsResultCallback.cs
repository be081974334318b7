namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Callback interface handling the TTS result reply of the TTS request.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public interface ITtsResultCallback
    {
        /// <summary>
        /// Sets a callback to receive the TTS result reply.
        /// </summary>
        /// <param name="ttsResult"> The tts result from the tts request.</param>
        /// <since_tizen> 4 </since_tizen>
        void OnTtsResultReceived(TtsResult ttsResult);
    }
}
