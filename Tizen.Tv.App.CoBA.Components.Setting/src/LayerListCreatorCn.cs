/*
 * Returns the Cn-region TV list: ten setting component ids in a fixed order, with no configuration
 * checks.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class LayerListCreatorCn : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            var componentList = new List<string>();

            componentList.Add(CompSettingEManual.CLASS_ID);
            // The aitech and device manager ids are string constants inherited from
            // LayerListCreator.
            componentList.Add(AITECH_CLASS_ID);
            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingGameMode.CLASS_ID);
            componentList.Add(CompSettingSleepTimer.CLASS_ID);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            componentList.Add(DEVICE_MANAGER_CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);
            return componentList;
        }
    }
}
