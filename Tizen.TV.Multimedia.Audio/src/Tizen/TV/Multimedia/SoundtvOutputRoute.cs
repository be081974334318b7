namespace Tizen.TV.Multimedia
{ 
    /// <summary>
    /// Enumeration for sound route
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
    public enum SoundTvOutputRoute{
        /// <summary>
        /// Speaker Out
        /// </summary>
        SoundTvOutputSpeaker = 0,
        /// <summary>
        /// External Speaker Out
        /// </summary>
        SoundTvOutputExternalSpeaker = 1,
        /// <summary>
        /// Receiver Out
        /// </summary>
        SoundTvOutputReceiver = 2,
        /// <summary>
        /// Sound Share Out
        /// </summary>
        SoundTvOutputSoundShare = 3,
        /// <summary>
        /// Multiroom Link Out
        /// </summary>
        SoundTvOutputMultiroomLink = 4,
        /// <summary>
        /// Bluetooth Headset Out
        /// </summary>
        SoundTvOutputBtHeadset = 5,
        /// <summary>
        /// Dual Bluetooth Speaker Out
        /// </summary>
        SoundTvOutputDualBtSpeaker = 6,
        /// <summary>
        /// Max
        /// </summary>
        SoundTvOutputMax = 7
    }
}
