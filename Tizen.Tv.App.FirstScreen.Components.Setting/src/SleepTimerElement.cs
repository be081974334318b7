/*
 * Wraps the sleep timer as a setting element whose UIJson comes from ResourceSleepTimer, with one
 * SleepTimerMenuItem as its menu.
 */
using Tizen.Tv.App.FirstScreen.Presentation;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    internal sealed class SleepTimerElement : SettingAcceleratorElementBase
    {
        ResourceSleepTimer.EUIType defaultUiType;

        public SleepTimerElement(Entity parent, ResourceSleepTimer.EUIType uiType)
            : base(parent)
        {
            defaultUiType = uiType;

            Menu = new List<MenuItem>();
            Menu.Add(new SleepTimerMenuItem());
        }

        public override void Update()
        {
            UIJson = ResourceSleepTimer.Data(defaultUiType);
        }

        public void SetDefaultData()
        {
            UIJson = ResourceSleepTimer.Data(defaultUiType);
        }

        /// <summary>
        /// The remaining-time data lasts only until the next Update or SetDefaultData call, since
        /// both rebuild UIJson from defaultUiType.
        /// </summary>
        public void SetCustomData(int remainTime)
        {
            UIJson = ResourceSleepTimer.Data(remainTime);
        }
    }
}
