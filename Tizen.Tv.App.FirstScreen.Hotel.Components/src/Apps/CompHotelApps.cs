/*
 * Hotel variant of the apps component that adds two config gates in front of the selection
 * handling it inherits from CompApps; Alloc is the factory that builds it.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Apps;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Apps
{
    public class CompHotelApps : CompApps, ITimer, IDisclaimerChangedListener
    {
        private static readonly uint TIMER_DELAY = 300;
        private CSTimer hotelTimer = null;

        public CompHotelApps(Component parent, string instanceId) : base(parent, instanceId)
        {
        }

        ~CompHotelApps()
        {
        }

        /// <summary>
        /// Selection reaches base.OnSelected only when the AppsDownloadable config is true and the
        /// default disclaimer has been agreed. Otherwise it is logged and dropped, so the app store
        /// is not launched.
        /// </summary>
        public override void OnSelected(Element element)
        {
            ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.AppsDownloadable, out bool isUseDownloadable);
            if (!isUseDownloadable)
            {
                Logger.Info("Downloadable is off. App Store is not being launched.", "OnSelected");
                return;
            }

            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                Logger.Info("Disclaimer is not agreed", "OnSelected");
                return;
            }

            base.OnSelected(element);
        }

        /// <summary>
        /// Hides the base Alloc with new, so callers going through this type get the hotel variant.
        /// </summary>
        public new static Component Alloc(Component parent, string instanceId)
        {
            return new CompHotelApps(parent, instanceId);
        }
    }
}
