/*
 * Builds the Cn list from seven fixed setting IDs in display order. Senior mode is inserted after
 * game mode when the config allows it, giving 7 or 8 entries.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class LayerListCreatorCn : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            List<string> componentList = new List<string>();

            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingGameMode.CLASS_ID);
            AddSeniorMode(componentList);
            componentList.Add(CompSettingSleepTimer.CLASS_ID);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);

            return componentList;
        }
    }
}
