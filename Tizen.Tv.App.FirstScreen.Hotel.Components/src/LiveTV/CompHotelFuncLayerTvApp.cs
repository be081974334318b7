/*
 * Builds the live TV function layer for the hotel build, with hotel-specific target packages and a
 * hotel-specific cache behind its control.
 */
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.LiveTV;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.LiveTV
{
    public class CompHotelFuncLayerTvApp : CompFuncLayerTvApp
    {
        public CompHotelFuncLayerTvApp(Component parent, string instanceId) : base(parent, instanceId)
        {
            // Replaces the function-to-package table with three entries, so EPG, the channel list
            // and the schedule manager open these packages, including a hotel channel list.
            AppPackageName.FunctionList = new global::System.Collections.Generic.Dictionary<EParamFunction, string>()
            {
                { EParamFunction.EPG, "org.tizen.epg" },
                { EParamFunction.ChannelList, "org.tizen.ep-hotel-channellist" },
                { EParamFunction.SchedManager, "org.tizen.schedule-manager" }
            };
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompHotelFuncLayerTvApp(parent, instanceId);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            // Assigned after base.SetID, so whatever control the base sets up is replaced by one
            // backed by CacheHotelFuncLayerTvApp.
            m_control = new ComponentControl(this, new CacheHotelFuncLayerTvApp(this));
        }
    }
}
