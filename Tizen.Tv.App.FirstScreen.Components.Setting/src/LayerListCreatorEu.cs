/*
 * Builds the Eu list from eight fixed setting IDs, with PIP added by the display-count rule
 * between audio language and network, giving 8 or 9 entries. Unlike the Emerging list, it adds
 * audio language with no region or tuner check and has no caption or sleep timer entries.
 */
using System.Collections.Generic;


namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class LayerListCreatorEu : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            List<string> componentList = new List<string>();

            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingGameMode.CLASS_ID);
            componentList.Add(CompSettingSubtitle.CLASS_ID);
            componentList.Add(CompSettingAudioLang.CLASS_ID);
            AddPip(componentList);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);

            return componentList;
        }
    }
}
