using System;
using Tizen.TV.System;
using Tizen.TV.System.Mbr;
using Tizen.TV.TVService;
using Tizen.TV.System.Hdmicec;
using Tizen.TV.System.Framework;
using Tizen.TV.System.Framework.EFL;
using Tizen.TV.TVService.Source.Display.PictureSetting;
using Tizen.TV.BPI;
using Tizen.TV.BPI.Display;
using Tizen.TV.BPI.Generic;
using Tizen.TV.BPI.Mbr;
using Tizen.TV.BPI.Osd;
using Tizen.TV.BPI.Source.Pip;
using Tizen.TV.BPI.Source.Mixer;
using Tizen.TV.TVService.Utils;
using Tizen.TV.TVService.Audio;
using Tizen.TV.TVService.Audio.Common;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.TV.System.Mbr.MbrCtrl;
using static Tizen.TV.BPI.PlayerSubtitle;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    /// <summary>
    /// Describes a state change of an input; Source and OldSource stay Undefined unless set, and
    /// EventType stays UNDEFINED.
    /// </summary>
    public class MbrStateChangedEventArgs : EventArgs
    {
        public EMbrStateEvent EventType = EMbrStateEvent.UNDEFINED;
        public ESourceType Source = ESourceType.Undefined;
        public ESourceType OldSource = ESourceType.Undefined;
    }
}
