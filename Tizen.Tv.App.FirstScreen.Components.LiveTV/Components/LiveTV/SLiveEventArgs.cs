/*
 * Event data holding a Hybridcast event name and one integer parameter that defaults to -1.
 */
using System;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.Hybridcast;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class SLiveEventArgs :EventArgs
    {
        public HybridcastEvent EventName;
        public int param1 = -1;

        public SLiveEventArgs()
        {
        }
    }
}
