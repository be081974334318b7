using System;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// This represents a MasterMuteChangeEvent.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
    public class MasterMuteChangeEvent : EventArgs
    {
        /// <summary>
        /// Gets the state of the master mute change event.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <feature>http://tizen.org/feature/multimedia.sound.tv</feature>
        public uint Mute { get; internal set; }
    }

}
