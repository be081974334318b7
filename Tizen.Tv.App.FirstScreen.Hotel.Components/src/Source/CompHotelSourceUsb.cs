/*
 * Creates the hotel USB source component only when USB is enabled in configuration and the source
 * manager knows the instance id; otherwise Alloc returns null.
 */
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Source;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Source
{
    public class CompHotelSourceUsb : CompSourceUsb
    {
        public CompHotelSourceUsb(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, instanceId, sourceInfo)
        {
        }

        ~CompHotelSourceUsb()
        {

        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            bool isSourceUsbEnabled;
            ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.UsbEnable, out isSourceUsbEnabled);

            // The config flag is checked before the source lookup, so with USB disabled no
            // SourceInfo is requested.
            if (!isSourceUsbEnabled)
            {
                // USB Source component is disabled.
                return null;
            }

            SourceInfo sourceInfo;
            SourceManager.GetInstance().GetSourceInfo(instanceId, out sourceInfo);
            // An instance id unknown to SourceManager yields null, and the component is not built.
            if (sourceInfo == null)
            {
                Logger.Error(string.Format("Unavailable Instance ID : [{0}]", instanceId));
                return null;
            }

            return new CompHotelSourceUsb(parent, instanceId, sourceInfo);
        }
    }
}
