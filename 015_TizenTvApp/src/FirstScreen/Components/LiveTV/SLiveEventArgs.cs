using System;
using static Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.Hybridcast;
using static Tizen.TV.Broadcast.Hybridcast.Live.DataTypes;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.GetTuningStateEventV2;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.TuneEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.GetAvDevicesEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.PlayChannelEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.GetAvDeviceEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.GetTuningModeEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.GetBackgroundImageEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.GetAudioSettingEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.BgColourDataEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.RunScannerEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.GetSupportedPositionSizeEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.GetAvStreamEvent;
using static Tizen.TV.Broadcast.Hybridcast.Live.Event.GetProgrammeListEvent;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    /// <summary>
    /// Event data for Hybridcast live events. The event name is set by the creator of the instance.
    /// </summary>
    public class SLiveEventArgs :EventArgs
    {
        public HybridcastEvent EventName;
        /// <summary>
        /// The default of -1 marks a parameter that was not set.
        /// </summary>
        public int param1 = -1;

        public SLiveEventArgs()
        {
        }
    }
}
