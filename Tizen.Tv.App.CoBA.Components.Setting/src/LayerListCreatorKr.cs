/*
 * Returns the Kr-region TV list: eleven setting component ids in a fixed order, with no
 * configuration checks.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class LayerListCreatorKr : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            var componentList = new List<string>();

            componentList.Add(CompSettingEManual.CLASS_ID);
            componentList.Add(AITECH_CLASS_ID);
            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingGameMode.CLASS_ID);
            componentList.Add(CompSettingSleepTimer.CLASS_ID);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            // Picture size appears here and in the EU list, but not in the US, Cn or Emerging
            // lists.
            componentList.Add(CompSettingPictureSize.CLASS_ID);
            componentList.Add(DEVICE_MANAGER_CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);
            return componentList;
        }
    }
}
