/*
 * Adds two hotel changes to the settings component: the settings menu can be switched off by
 * configuration, and a message port answers quick-setting requests from the editor app. The
 * constructor reads the HotelMenuDisplay flag and starts the port. OnExit stops the port.
 * OnSelected chooses between a bare selection and the base menu according to the flag.
 */
using System;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Setting;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Hotel.Common;
using Tizen.Applications.Messages;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Setting
{
    public sealed class CompHotelSetting : CompSetting
    {
        public CompHotelSetting(Component parent, string instanceId) : base(parent, instanceId)
        {
            bool isShowMenuEnabled;
            // The flag is read only once, at construction, so a later change to HotelMenuDisplay
            // has no effect on this instance.
            ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.HotelMenuDisplay, out isShowMenuEnabled);

            if (!isShowMenuEnabled)
            {
                isMenuDisplayDisabled = true;
            }

            this.messagePortHandler = new SettingMessagePortHandler();
            // The port is started here and stopped in OnExit; StopSettingMessagePort throws if the
            // port was never started, which the catch in OnExit absorbs.
            this.messagePortHandler.StartSettingMessagePort();
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompHotelSetting(parent, instanceId);
        }

        ~CompHotelSetting()
        {
        }

        public override void OnExit()
        {
            Logger.Debug("CompHotelSetting OnExit");

            try
            {
                this.messagePortHandler.StopSettingMessagePort();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public override void OnSelected(Element element)
        {
            // With the menu disabled, only the parent is marked selected and a KPI select is sent,
            // so the base settings menu never opens.
            if(isMenuDisplayDisabled == true)
            {
                Singleton<ComponentObserver>.GetInstance().SetSelected(element.Parent.ID);
                KPIManager.SendSelect(this);
            }
            else
            {
                base.OnSelected(element);
            }
        }

        private SettingMessagePortHandler messagePortHandler;

        private bool isMenuDisplayDisabled = false;
    }
}
