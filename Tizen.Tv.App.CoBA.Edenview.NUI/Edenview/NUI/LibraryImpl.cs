/*
 * Supplies the library's timer factory, returning a CSTimerImpl built from the given milliseconds.
 */
using Tizen.TV.Service.CoBA.BPI.Library;

using CSTimerImpl = Tizen.Tv.App.CoBA.Edenview.Library.CSTimerImpl;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class LibraryImpl : LibraryBase
    {
        public override CSTimer GetTimer(uint ms)
        {
            return new CSTimerImpl(ms);
        }
    }
}
