/*
 * Sets up the hotel settings layer so that its items come from the current hotel setting list. Run
 * logs a voice-command initialization step and then hands over to the base layer's Run.
 */
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Setting;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Hotel.Common;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Setting
{
    public sealed class CompHotelSettingLayer : CompSettingLayer
    {
        public CompHotelSettingLayer(Component parent, string instanceId) : base(parent, instanceId)
        {
            // Replaces the control with one whose cache is CompHotelSettingLayerList, so the layer
            // lists the currently saved setting items.
            m_control = new ComponentControl(this, new CompHotelSettingLayerList());
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompHotelSettingLayer(parent, instanceId);
        }

        ~CompHotelSettingLayer()
        {
        }

        public override void Run(int syncCount = 0)
        {
            Logger.Info("CompHotelSettingLayer Run");
            // Called before base.Run on every run; it currently only writes a log line.
            InitializeHotelVoiceCommand();
            base.Run(syncCount);
        }

        private void InitializeHotelVoiceCommand()
        {
            Logger.Info("InitializeHotelVoiceCommand");
        }
    }
}
