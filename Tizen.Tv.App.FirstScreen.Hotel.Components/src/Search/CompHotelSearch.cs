/*
 * Makes the search component ignore selections until the disclaimer has been agreed. Once it is
 * agreed, selection goes to the normal search behavior; construction and allocation add nothing
 * else.
 */
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Search;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Search
{
    public sealed class CompHotelSearch : CompSearch, ITimer, IDisclaimerChangedListener
    {
        public CompHotelSearch(Component parent, string instanceId) : base(parent, instanceId)
        {
        }

        ~CompHotelSearch()
        {
        }

        public override void OnSelected(Element element)
        {
            // When the disclaimer check fails, the base search selection never runs, so the user
            // sees no search action at all.
            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                Logger.Info("Disclaimer is not agreed");
                return;
            }

            base.OnSelected(element);
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompHotelSearch(parent, instanceId);
        }

        static readonly uint TIMER_DELAY = 300;

        private CSTimer hotelTimer = null;
    } //class CompHotelSearch
}
