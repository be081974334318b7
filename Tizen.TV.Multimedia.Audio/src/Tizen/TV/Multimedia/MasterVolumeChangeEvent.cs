using System;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// This represents a MasterVolumeChangeEvent.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
    public class MasterVolumeChangeEvent : EventArgs
    {
        /// <summary>
        /// Gets the audio level of the master volume change event.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public uint Level { get; internal set; }
    }

}
