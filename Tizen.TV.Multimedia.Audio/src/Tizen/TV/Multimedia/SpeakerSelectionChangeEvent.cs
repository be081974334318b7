using System;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// This represents a SpeakerSelectionChangeEvent.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
    public class SpeakerSelectionChangeEvent : EventArgs
    {
        /// <summary>
        /// Gets the output route of the speaker selection change event.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public SoundTvOutputRoute Route { get; internal set; }
    }

}
