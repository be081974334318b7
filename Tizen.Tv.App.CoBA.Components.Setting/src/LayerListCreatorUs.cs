/*
 * Returns the US-region TV list: fixed setting component ids that include caption and no subtitle,
 * plus auto motion between color tone and audio format only when AddAutoMotion finds support
 * enabled.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class LayerListCreatorUs : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            var componentList = new List<string>();

            // Without auto motion the list holds thirteen ids, and with it fourteen, in the order
            // they are added.
            componentList.Add(CompSettingEManual.CLASS_ID);
            componentList.Add(AITECH_CLASS_ID);
            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingGameMode.CLASS_ID);
            componentList.Add(CompSettingCaption.CLASS_ID);
            componentList.Add(CompSettingSleepTimer.CLASS_ID);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            componentList.Add(CompSettingColorTone.CLASS_ID);
            AddAutoMotion(componentList);
            componentList.Add(CompSettingAudioFormat.CLASS_ID);
            componentList.Add(DEVICE_MANAGER_CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);
            return componentList;
        }
    }
}
