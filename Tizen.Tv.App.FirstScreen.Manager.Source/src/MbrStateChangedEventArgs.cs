/*
 * Event data for an MBR state change: the event kind plus the new and previous source, each
 * starting as an undefined value until set.
 */
using System;
using Tizen.TV.System;
using Tizen.TV.System.Mbr;
using Tizen.TV.System.Hdmicec;
using Tizen.TV.System.Framework;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    public class MbrStateChangedEventArgs : EventArgs
    {
        public EMbrStateEvent EventType = EMbrStateEvent.UNDEFINED;
        public ESourceType Source = ESourceType.Undefined;
        public ESourceType OldSource = ESourceType.Undefined;
    }
}
