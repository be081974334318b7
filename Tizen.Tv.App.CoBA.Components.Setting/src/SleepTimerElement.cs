/*
 * Shows one sleep-timer preset: the element keeps its preset UI type and shows that preset's label
 * by default, or a label built from remaining minutes. It carries one menu item for the timer
 * settings.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// SleepTimerElement
    /// </summary>
    internal sealed class SleepTimerElement : SettingAcceleratorElementBase
    {
        private ResourceSleepTimer.UIType defaultUiType;

        public SleepTimerElement(Entity parent, ResourceSleepTimer.UIType uiType) : base(parent)
        {
            defaultUiType = uiType;
            Menu = new List<MenuItem>
            {
                new SleepTimerMenuItem(this)
            };
            ChangeMenuVisibility();
        }

        /// <summary>
        /// Update and SetDefaultData both reset to the preset label, dropping any countdown label.
        /// </summary>
        public override void Update()
        {
            UIJson = ResourceSleepTimer.Data(defaultUiType);
        }

        public void SetDefaultData()
        {
            UIJson = ResourceSleepTimer.Data(defaultUiType);
        }

        public void SetCustomData(int remainTime)
        {
            UIJson = ResourceSleepTimer.Data(remainTime);
        }
    }
}
